/*
 * Owner-drawn combo box whose items are command positions in an ICommandBar. The bar's Painter
 * measures and draws each item, and PushSelected pushes the chosen one back to the bar.
 * PopulateItems fills the list from consecutive positions and can filter them through the ID list
 * of a search command.
 */
namespace SysaVo.ChartFX
{
    using System;
    using System.Windows.Forms;
    using Base;
	
internal sealed class CommandComboBox : ComboBox
{
    ICommandBar cmds;

    public CommandComboBox(ICommandBar cmds)
    {
        DrawMode = DrawMode.OwnerDrawFixed;
        this.cmds = cmds;
    }

    /// <summary>
    /// A searchPos of -1 means no filter. A count of -1 scans until a null command, a command
    /// without Selected style, or a later item with both NoNewLine and ComboBoxAllItems. Any other
    /// count takes that many positions without null checks; the do-while still takes one when count
    /// is 0.
    /// </summary>
    public void PopulateItems(int searchPos, int startPos, int count)
    {
        int i, pos;
        Command cmd;
        ICommand searchCmd;
        ObjectCollection items = Items;
        CommandList searchList = null;

        if (searchPos != -1) {
            cmd = cmds.GetCommandFromPos(searchPos);
            if ((cmd.Style & CommandStyle.CBoxSearch)!=0) {
                searchCmd = cmd;
                // The filter applies only while the search command is visible.
                if ((searchCmd.State & CommandState.Visible)!=0)
                    searchList = cmd.SubCommandID;
            }
        }

        int added=0;
        do {
            cmd = cmds.GetCommandFromPos(startPos);
            if (count==-1) {
                if (cmd==null || (cmd.Style & CommandStyle.Selected)==0)
                    break;
                if ((cmd.Style & (CommandStyle.NoNewLine|CommandStyle.ComboBoxAllItems))==(CommandStyle.NoNewLine|CommandStyle.ComboBoxAllItems) && added!=0)
                    break;
            }
            bool present = true;
            // With a filter, an item stays only if its command ID is in the search list.
            if (searchList!=null) {
                present = false;
                int id = cmd.ID;
	            foreach (Int32 listId in searchList) {
                    if (listId==id) {
                        present = true;
                        break;
                    }
                }
            }
            if (present) {
                // Items hold the position as an int; drawing and PushSelected look the command up
                // again. When several are checked, the last added wins the selection.
                i = items.Add(startPos);
                if (cmd.Checked)
                    SelectedIndex = i;
            }
            startPos++;
            added++;
        } while(count==-1||added<count);
        // IDs from the search list whose positions weren't reached in the scan are appended
        // afterwards. For example, with a list of IDs whose positions are 4 and 9 and a scan of 3
        // to 5, position 4 comes from the scan and 9 is added here.
        if (searchList!=null) {
            foreach (Int32 listId in searchList) {
                pos = cmds.GetCommandPosFromID(listId);
                if (!items.Contains(pos)) {
                    cmd = cmds.GetCommandFromPos(pos);
                    i = items.Add(pos);
                    if (cmd.Checked)
                        SelectedIndex = i;
                }
            }
        }
    }

    #region Overrides
    protected override void OnDrawItem(DrawItemEventArgs ev)
    {
        int i = ev.Index;
        if (i != -1) {
            int pos = (int)Items[i];
            Command cmd = cmds.GetCommandFromPos(pos);
            ICommandUI ctx = CommandBar.CmdUI;
            CommandPaintFlags flags = CommandPaintFlags.Transparent
                                     | CommandPaintFlags.Separator
                                     | CommandPaintFlags.NotifyText
                                     | CommandPaintFlags.NotifyState
                                     | CommandPaintFlags.FontUserSize
                                     ;
            // The edit-box part of the combo is painted with the MenuLevel1 flag.
            if ((ev.State & DrawItemState.ComboBoxEdit)!=0)
                flags |= CommandPaintFlags.MenuLevel1;

            cmds.Painter.OnDrawItem(ctx,cmds,ChartHelpers.ToDrawItemCmdArgs(ev,ctx.MenuFont,pos),flags,cmd,pos);
        }
    }


        protected override void OnMeasureItem(MeasureItemEventArgs ev)
        {
            int i = ev.Index;
            if (i != -1) {
                int pos = (int)Items[i];

                Command cmd;
                cmd = cmds.GetCommandFromPos (pos);
                ICommandUI ctx = CommandBar.CmdUI;
                cmds.Painter.OnMeasureItem(ctx,cmds,ChartHelpers.ToMeasureItemCmdArgs(ev,ctx.MenuFont,pos,ev.Index),
                                            CommandPaintFlags.Separator|CommandPaintFlags.NotifyText|CommandPaintFlags.NotifyState,
                                            cmd,
                                            pos);
            }
        }

        /// <summary>
        /// Needs a selected item, since SelectedItem is cast straight to int.
        /// </summary>
        public void PushSelected ()
        {
            int i;
            i = (int)SelectedItem;
            ICommand cmd;
            cmd = cmds.GetCommandFromPos(i);

            cmds.PushCommand(this,i,cmd,true);
        }
        #endregion
}
}
