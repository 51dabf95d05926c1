/*
 * Custom-drawn control that looks like a combo box and shows one command from an ICommandBar. A
 * mouse down pushes that command as a popup below the control. Its callback stores the chosen ID,
 * repaints and raises SelectedIdChanged. The Painter draws the current selection and paint
 * parameter inside a sunken border beside a combo button.
 */
namespace SysaVo.ChartFX
{
    using System;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using Base;

    internal sealed class CommandDropDown : Control
    {
        private ICommandBar cmds;
        private ICommand curCmd;
        private int nCurItem;
        private bool dropped;
        /// <summary>
        /// The selected ID, -1 until a choice is made or SelectedId is set.
        /// </summary>
        private int tagItem;
        private int paintParam;
        private EventHandler onEnter;

        public CommandDropDown(ICommandBar cmds,int nCmd,int nParam)
        {
            this.cmds = cmds;
            curCmd = cmds.GetCommandFromPos(nCmd);
            nCurItem = nCmd;
            dropped = false;
            tagItem = -1;
            paintParam = nParam;
        }

        /// <summary>
        /// When draw is false, only the command area is repainted, without border or button, as on
        /// focus changes. With a 100x22 client, the border inset gives 96x18 at (2,2). The command
        /// area then ends up 77x16 at (3,3), and the 16-wide button starts at x 82.
        /// </summary>
        private void PaintCommand(Graphics ctx,bool draw)
        {
            int widComboBtn;
            Rectangle rBorder = ClientRectangle;
            if (draw)
                ControlPaint.DrawBorder3D(ctx,rBorder,Border3DStyle.Sunken);
            rBorder.Inflate(-2,-2);
            Rectangle rCombo = rBorder;
            rCombo.Width -= widComboBtn=16;

            HiliteFlags flags;

            if (Focused)
                flags = HiliteFlags.Focus;
            else
                flags = HiliteFlags.NoFocus;

            CommandPaint pp = new CommandPaint();
            pp.brushBack = Enabled ? SystemBrushes.Window : SystemBrushes.Control;
            rCombo.Width--;
            rCombo.Inflate(-1,-1);
            cmds.Painter.Paint (CommandBar.CmdUI, cmds, ctx, ref rCombo, CommandPaintFlags.Transparent|CommandPaintFlags.NotifyText|CommandPaintFlags.NotifyState,
                                curCmd,flags,ref pp,tagItem,paintParam);
            if (draw)
                ControlPaint.DrawComboButton (ctx, rBorder.Right-widComboBtn, rBorder.Top, 16, rBorder.Height, Enabled ? ButtonState.Normal : ButtonState.Inactive);
        }

        #region Overrides
        protected override void OnPaint(PaintEventArgs e)
        {
            PaintCommand (e.Graphics,true);
        }

        private void PushCallback(Object sender,CommandsEventArgs args)
        {
            tagItem = args.nID;
            Refresh();
            OnSelectedIdChanged (new EventArgs());
        }
       
        protected override void OnMouseDown (MouseEventArgs e)
        {
            // Each mouse down flips dropped, so every second one only resets it and opens nothing.
            dropped = !dropped;
            if (!dropped)
                return;

            try{Focus();}catch{}
                
            // The popup opens at the control's bottom-left corner; PushCallback gets the choice.
            cmds.PushCommand(this,nCurItem,curCmd,new Point(0,ClientSize.Height),new CommandEventHandler(PushCallback));
        }


        /// <summary>
        /// Paints straight onto a temporary Graphics outside WM_PAINT, then releases it.
        /// </summary>
        private void Redraw()
        {
            Graphics graphics=CreateGraphics();
            PaintCommand(graphics,false);
            graphics.Dispose();
        }

        protected override void OnLostFocus (EventArgs evArgs)
        {
            Redraw();
        }

        protected override void OnGotFocus (EventArgs evArgs)
        {
            Redraw();
        }

        public int SelectedId
        {
            get
            {
                return tagItem;
            }
            set
            {
                // Setting the ID here repaints without raising SelectedIdChanged; only
                // PushCallback raises it.
                tagItem = value;
                Redraw();
            }
        }

        public int ParamId
        {
            get
            {
                return paintParam;
            }
        }

        internal event EventHandler SelectedIdChanged
        {
            // Synchronized accessors lock the instance while the handler list changes.
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                onEnter += value;
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
               onEnter -= value;
            }
        }

        protected internal void OnSelectedIdChanged(EventArgs e)
        {
            if (onEnter != null)
                onEnter(this,e);
        }
        #endregion
    }
}
