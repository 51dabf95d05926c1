/*
 * Builds owner-drawn Windows Forms menu items from an ICommandBar's command lists and sends their
 * measuring, drawing and clicks back through the bar. BuildMenuItems wraps a menu command in a
 * shared CommandItem and creates one CommandMenuItem per ID in its list. Each item's constructor
 * builds a submenu in turn when its own command has a non-empty list. On click, an item either
 * passes a CommandsEventArgs to the CommandItem's handler or pushes its command to the bar.
 */
namespace SysaVo.ChartFX
{
    using System;
    using Base;
    using System.Windows.Forms;

internal sealed class CommandMenuItem : MenuItem
{
    private ICommand drawCmd;
    private int nItem;
    private CommandItem data;
    private int nLevel;

    /// <summary>
    /// An nID of -1 gives a disabled item with no command. With MenuData style, nID is used as-is
    /// and drawn with the parent's command. Otherwise a null cmd means nID is a command ID to
    /// resolve to a position, and a given cmd means nID already is one.
    /// </summary>
    internal CommandMenuItem(ICommandBar cmds, CommandItem info, ICommand cmd, int nID)
    {
        data = info;
        OwnerDraw = true;
        if (nID==-1) {
            drawCmd = null;
            nItem = -1;
            Enabled = false;
            return;
        }
        if ((info.style & CommandStyle.MenuData) != 0) {
            nItem = nID;
            drawCmd = info.command;
            return;
        }
        if (cmd==null) {
            nItem = cmds.GetCommandPosFromID(nID);
            drawCmd = cmds.GetCommandFromPos(nItem);
        }
        else {
            nItem = nID;
            drawCmd = cmd;
        }

        Enabled = drawCmd.Enabled;

        ICommandList cmdList = drawCmd.List;
        // Recurses through BuildMenuItems with the parent's handlers, so nested menus share the
        // same click and display callbacks.
        if (cmdList!=null && cmdList.Count!=0)
            BuildMenuItems (cmds,drawCmd,this,info.handler,info.externalHandler,info.setupHandler,info.extra);
    }
	
    internal static void BuildMenuItems (ICommandBar cmds, ICommand menu, Menu parentMenu,
                           CommandEventHandler onMenuClick, bool pushMtx,
                           CommandEventHandler onMenuDisplay, object objExtra)
    {
        Menu.MenuItemCollection menuItems = parentMenu.MenuItems;
        CommandMenuItem item;
        int nCount = 0;

        int nWid, nHgt;
        bool isList;
        int pos;
        int i=0;

        Command cmd;
        CommandItem data = new CommandItem(cmds,menu,onMenuClick,pushMtx,onMenuDisplay,objExtra);

        ICommandList cmdList = data.command.List;
        // List-style menus are laid out as a grid; a DropNotification handler can supply its size,
        // otherwise SplitTriangularIndex derives it from the item count.
        if ( (data.style & CommandStyle.List) != 0 )
        {
            int c = cmdList.Count;
            CommandsEventArgs args = new CommandsEventArgs(data.command.ID,-1);
            args.nNotify = CommandEventNotify.DropNotification;
            if (onMenuDisplay != null)
                onMenuDisplay(null,args);
            if (args.size.IsEmpty) {
                ChartHelpers.SplitTriangularIndex (c,out nWid, out nHgt);
            }
            else {
                nWid = args.size.Width;
                nHgt = args.size.Height;
            }
            isList = true;
        }
        else {
            isList = false;
            nWid = nHgt = 0;
        }

        foreach (Int32 id in cmdList) {
            if (id != -1 && (data.style & CommandStyle.MenuData) == 0) {
                pos = cmds.GetCommandPosFromID(id);
                cmd = cmds.GetCommandFromPos(pos);
                // A MenuAsList command with exactly one sub-command is replaced by that
                // sub-command's ID with cmd null, so the constructor resolves it to a position.
                if ((cmd.Style & CommandStyle.MenuAsList) != 0 && cmd.SubCommandID.Count==1) {
                    pos = cmd.SubCommandID[0];
                    cmd = null;
                }
            }
            else {
                cmd = null;
                pos = id;
            }
            item = new CommandMenuItem(cmds, data, cmd, pos);
            item.nLevel = i;
            item.Text = CommandPainter.GetMenuText(cmds, item.drawCmd, item.nItem);
            menuItems.Add((MenuItem)item);
            nCount++;
            if (isList) {
                // A new column starts at items 1, nWid+1, 2·nWid+1 and so on; with nWid 3, items
                // 1, 4 and 7 break.
                if ((nCount % nWid) == 1)
                    item.Break = true;
            }
        }
    }
	
    internal static void SyncPainter(ICommandBar cmds,CommandStyle uiStyle)
    {
        cmds.Painter.SyncSystem(CommandBar.CmdUI,true,uiStyle);
    }

    internal static void DoNothing()
    {
    }
		
    #region Overrides
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            ICommandUI ctx=CommandBar.CmdUI;
            CommandPaintFlags paintFlags = data.paintFlags;
            if (nLevel != 0)
                paintFlags |= CommandPaintFlags.MenuLevel1;
            data.bar.Painter.OnDrawItem(ctx,data.bar,ChartHelpers.ToDrawItemCmdArgs(e, ctx.MenuFont, nItem),paintFlags,drawCmd,nItem);
        }

        /// <summary>
        /// Flagged data measures every item with the parent command and its ID instead of the
        /// item's own.
        /// </summary>
        private void AdjustDrawParam(out ICommand cmd, out int item)
        {
            if (data.isFlagged) {
                cmd = data.command;
                item = data.commandId;
                return;
            }
            cmd = drawCmd;
            item = nItem;
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            ICommand drawCmd;
            int nItem;
            AdjustDrawParam(out drawCmd, out nItem);

            ICommandUI ctx = CommandBar.CmdUI;
            MeasureItemCmdEventArgs args = ChartHelpers.ToMeasureItemCmdArgs(e, ctx.MenuFont, nItem, e.Index);
            CommandPaintFlags paintFlags = data.paintFlags;
            if (nLevel != 0)
                paintFlags |= CommandPaintFlags.MenuLevel1;
            data.bar.Painter.OnMeasureItem(ctx,data.bar, args, paintFlags, drawCmd, nItem);
            // The painter writes its size into the command args, so it is copied back for Windows
            // Forms.
            e.ItemWidth = args.ItemWidth;
            e.ItemHeight = args.ItemHeight;
        }

        protected override void OnClick(EventArgs e)
        {
            int newnItem = nItem;
            // MenuData positions are negated so the bar can tell data indices from command
            // positions.
            if ((data.style & CommandStyle.MenuData)!=0)
                newnItem = -nItem;
            if (data.handler!=null) {
                CommandsEventArgs cmdEvent;
                if (data.externalHandler) {
                    int mtx;
                    int nID = data.bar.ProcessPush (this, newnItem, drawCmd, out mtx);
                    ICommandList cmdList = drawCmd.List;
                    // A leaf reports its ID and the value from ProcessPush; a command with a list
                    // reports its own ID plus the chosen ID.
                    if (cmdList==null || cmdList.Count==0)
                        cmdEvent = new CommandsEventArgs (nID, mtx);
                    else
                        cmdEvent = new CommandsEventArgs (drawCmd.ID, nID);
                    ContextMenu contextMenu = GetContextMenu();
                    Control sourceControl = contextMenu.SourceControl;
                }
                else {
                    cmdEvent = new CommandsEventArgs (null, drawCmd.ID, nItem, -1, -1);
                }
                cmdEvent.objExtra = data.extra;
                data.handler (null,cmdEvent);
            }
            else {
                // With no handler, the bar pushes the command itself.
                data.bar.PushCommand(null,newnItem,drawCmd,true);
            }
        }
        #endregion
}
}
