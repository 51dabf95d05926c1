/*
 * Holds the state of one command inside a command bar. The constructor copies the command's ID and
 * style, and keeps the click and setup handlers plus an extra object. It then derives the starting
 * paint flags and the isFlagged marker from the style bits.
 */
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
  internal sealed class CommandItem
  {
    internal CommandStyle style;
    internal ICommandBar bar;
    internal CommandPaintFlags paintFlags;
    internal ICommand command;
    internal CommandEventHandler handler;
    internal CommandEventHandler setupHandler;
    internal int commandId;
    internal bool isFlagged;
    internal bool externalHandler;
    internal object extra;

    public CommandItem(ICommandBar cmds, ICommand cmdParent, CommandEventHandler handler, bool bExternalHandler, CommandEventHandler handlerSetup, object objExtra)
    {
      this.bar = cmds;
      this.command = cmdParent;
      this.style = cmdParent.Style;
      this.handler = handler;
      this.setupHandler = handlerSetup;
      this.commandId = cmdParent.ID;
      this.isFlagged = (this.style & CommandStyle.Separator) != CommandStyle.None;
      this.externalHandler = bExternalHandler;
      this.extra = objExtra;
      // Every item starts as Normal with EnabledSet, CheckedSet and UceInvalid. The style checks
      // below then add Grayed or Editable, add UceSupported when a handler exists, and for Focused
      // styles set FocusSet while clearing UceInvalid.
      this.paintFlags = CommandPaintFlags.Normal | CommandPaintFlags.EnabledSet | CommandPaintFlags.UceInvalid | CommandPaintFlags.CheckedSet;
      if ((this.style & CommandStyle.ReadOnly) != CommandStyle.None)
      {
        this.paintFlags |= CommandPaintFlags.Grayed;
        // ReadOnly items are flagged like separators, so isFlagged is true when either style bit
        // is present.
        this.isFlagged = true;
      }
      else
        this.paintFlags |= CommandPaintFlags.Editable;
      if (handler != null)
        this.paintFlags |= CommandPaintFlags.UceSupported;
      if ((this.style & CommandStyle.Focused) != CommandStyle.None)
      {
        this.paintFlags |= CommandPaintFlags.FocusSet;
        this.paintFlags &= ~CommandPaintFlags.UceInvalid;
      }
    }
  }
}
