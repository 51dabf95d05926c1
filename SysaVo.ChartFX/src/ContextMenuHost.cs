/*
 * Implements ICommandUI with a WinForms ContextMenu. ShowMenu syncs the menu painter to the
 * command's style, fills a new menu from the command bar through CommandMenuItem, and shows it at
 * pt over the host control. The menu font and check size come from system settings, and IsClient
 * is always true.
 */
using SysaVo.ChartFX.Base;
using System.Drawing;
using System.Windows.Forms;

namespace SysaVo.ChartFX
{
  internal sealed class ContextMenuHost : ICommandUI
  {
    void ICommandUI.ShowMenu(object host, Point pt, ICommandBar cmds, ICommand cmd, CommandEventHandler handler, bool externalHandler, CommandEventHandler handlerSetup, object extraInfo)
    {
      ContextMenu cm = new ContextMenu();
      CommandMenuItem.SyncPainter(cmds, cmd.Style);
      CommandMenuItem.BuildMenuItems(cmds, cmd, cm, handler, externalHandler, handlerSetup, extraInfo);
      cm.Show(host as Control, pt);
    }

    Font ICommandUI.MenuFont
    {
      get
      {
        return SystemInformation.MenuFont;
      }
    }

    Size ICommandUI.MenuCheckSize
    {
      get
      {
        return SystemInformation.MenuCheckSize;
      }
    }

    bool ICommandUI.IsClient
    {
      get
      {
        return true;
      }
    }
  }
}
