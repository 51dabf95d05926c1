using System;
using System.Collections;
using System.Drawing;
using System.Resources;

namespace SysaVo.ChartFX.Base
{
	#region Commands
	/// <summary>
	/// A command as the menus and tool bars show it.
	/// </summary>
	public interface ICommand
	{
		int ID { get; }
		bool Checked { get; set; }
		bool Enabled { get; set; }
		CommandState State { get; set; }
		CommandStyle Style { get; set; }
		ICommandList List { get; }
	}

	public interface ICommandList : IEnumerable
	{
		int Count { get; }
	}

	/// <summary>
	/// Shows context menus for commands.
	/// </summary>
	public interface ICommandUI
	{
		bool IsClient { get; }
		Size MenuCheckSize { get; }
		Font MenuFont { get; }
		void ShowMenu(object host, Point pt, ICommandBar cmds, ICommand cmd, CommandEventHandler handler, bool externalHandler, CommandEventHandler handlerSetup, object extraInfo);
	}

	/// <summary>
	/// A bar of commands (main menu, tool bar, context menus).
	/// </summary>
	public interface ICommandBar
	{
		bool IgnoreDirty { get; set; }
		CommandPainter Painter { get; }
		/// <summary>
		/// Loads the commands from the resources; ids run from nFirstID to nLastID and those from
		/// nFirstReserved on are handed out by GetNextReservedID.
		/// </summary>
		void Init(ResourceSet resources, int nImageSize, int nFirstID, int nLastID, int nFirstReserved);
		Command GetCommandFromPos(int nPos);
		int GetCommandPosFromID(int nID);
		int GetNextReservedID();
		void OnCommandChange(object sender, int nID, int nPos, int nID2, int nFlags);
		void ShowCommandMenu(object sender, int nMenu, object control, Point pt, CommandEventHandler handler, bool bExternalHandler, object objExtra);
		void PushCommand(object sender, int nPos, ICommand cmd, bool bNotify);
		void PushCommand(object sender, int nPos, ICommand cmd, Point pt, CommandEventHandler handler);
		int ProcessPush(object sender, int nPos, ICommand cmd, out int nSubItem);
	}

	public interface IToolBar
	{
		void Init(int[] ids);
	}
	#endregion
}
