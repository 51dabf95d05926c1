using System;
using System.Collections;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace SysaVo.ChartFX.Base
{
	#region CommandBar
	/// <summary>
	/// The commands of the chart's menus and tool bars, held by position: a command's position
	/// is its id minus the first id the bar was set up with. The bar shows the menus through
	/// the shared command UI, runs a command that is pushed (CommandEvent) and lets its owner
	/// draw and measure the items it paints itself (DrawItem, MeasureItem).
	/// </summary>
	public class CommandBar : ICommandBar
	{
		#region Fields
		/// <summary>Shows the menus of every command bar.</summary>
		public static ICommandUI CmdUI;

		private ArrayList m_commands = new ArrayList();
		private Hashtable m_positions = new Hashtable();
		private ArrayList m_pictures = new ArrayList();
		private CommandPainter m_painter;
		private int m_nImageSize = 16;
		private int m_nLastID;
		private int m_nNextReserved;
		private bool m_bIgnoreDirty;
		private bool m_bDirty;
		#endregion

		#region Events
		/// <summary>A command was pushed: a button, a menu item or a list entry was chosen.</summary>
		public event CommandEventHandler CommandEvent;
		/// <summary>An item the owner paints itself is drawn.</summary>
		public event DrawItemCmdEventHandler DrawItem;
		/// <summary>An item the owner paints itself is measured.</summary>
		public event MeasureItemCmdEventHandler MeasureItem;
		/// <summary>The commands changed; what shows them (the tool bars) shows them again.</summary>
		internal event EventHandler Changed;
		#endregion

		#region Construction
		public CommandBar()
		{
			m_painter = new CommandPainter(this);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Paints the commands in menus, lists and the current choice of a drop-down.
		/// </summary>
		public CommandPainter Painter
		{
			get { return m_painter; }
		}

		/// <summary>Width and height of one picture.</summary>
		internal int ImageSize
		{
			get { return m_nImageSize; }
		}

		/// <summary>
		/// The picture at nIndex, or null when there is none.
		/// </summary>
		internal Image GetPicture(int nIndex)
		{
			if (nIndex < 0 || nIndex >= m_pictures.Count)
				return null;
			return (Image)m_pictures[nIndex];
		}
		#endregion

		#region Commands and pictures
		/// <summary>
		/// Adds a command with the id at the next position.
		/// </summary>
		public Command AddCommand(int nID)
		{
			Command command = new Command(this, nID);
			m_positions[nID] = m_commands.Count;
			m_commands.Add(command);
			SetDirty();
			return command;
		}

		/// <summary>
		/// Adds the pictures of a strip, each as wide as it is high, and returns the index of the
		/// first; the others follow it.
		/// </summary>
		public int AddPicture(Bitmap strip)
		{
			int nFirst = m_pictures.Count;
			int nSize = strip.Height;
			for (int x = 0; x + nSize <= strip.Width; x += nSize)
				m_pictures.Add(strip.Clone(new Rectangle(x, 0, nSize, nSize), strip.PixelFormat));
			SetDirty();
			return nFirst;
		}

		internal void SetDirty()
		{
			if (!m_bIgnoreDirty)
				m_bDirty = true;
		}
		#endregion

		#region ICommandBar
		bool ICommandBar.IgnoreDirty
		{
			get { return m_bIgnoreDirty; }
			set { m_bIgnoreDirty = value; }
		}

		/// <summary>
		/// Makes the commands from nFirstID up to nFirstReserved, each with the text the
		/// resources hold under its key and its picture from the resources' strip, then lays out
		/// the chart's menus, lists and groups of choices. Ids from nFirstReserved to nLastID are
		/// handed out later by GetNextReservedID. A text the resources do not hold is the key
		/// itself; without the strip the commands have no pictures.
		/// </summary>
		void ICommandBar.Init(ResourceSet resources, int nImageSize, int nFirstID, int nLastID, int nFirstReserved)
		{
			m_commands.Clear();
			m_positions.Clear();
			m_pictures.Clear();
			m_nImageSize = nImageSize;
			m_nLastID = nLastID;
			m_nNextReserved = nFirstReserved;

			bool bIgnoreDirty = m_bIgnoreDirty;
			m_bIgnoreDirty = true;
			int nFirstPicture = -1;
			Bitmap strip = (resources != null) ? resources.GetObject(c_strPictures) as Bitmap : null;
			if (strip != null)
				nFirstPicture = AddPicture(strip);
			for (int nID = nFirstID; nID < nFirstReserved; nID++)
			{
				Command command = AddCommand(nID);
				string strKey = GetKey(nID - nFirstID, nID);
				string strText = (resources != null) ? resources.GetString(strKey) : null;
				command.Text = (strText != null) ? strText : strKey;
				if (nFirstPicture != -1 && nFirstPicture + nID - nFirstID < m_pictures.Count)
					command.Picture = nFirstPicture + nID - nFirstID;
			}
			ApplyLayout();
			m_bIgnoreDirty = bIgnoreDirty;
			m_bDirty = true;
		}

		/// <summary>
		/// The command at nPos, or null when there is none.
		/// </summary>
		Command ICommandBar.GetCommandFromPos(int nPos)
		{
			if (nPos < 0 || nPos >= m_commands.Count)
				return null;
			return (Command)m_commands[nPos];
		}

		/// <summary>
		/// The position of the command with the id, or -1.
		/// </summary>
		int ICommandBar.GetCommandPosFromID(int nID)
		{
			object pos = m_positions[nID];
			return (pos != null) ? (int)pos : -1;
		}

		/// <summary>
		/// The next id free for a command added later, or -1 when the bar's ids are used up.
		/// </summary>
		int ICommandBar.GetNextReservedID()
		{
			if (m_nNextReserved > m_nLastID)
				return -1;
			return m_nNextReserved++;
		}

		/// <summary>
		/// The commands changed (ids of -1: any of them): what shows them shows them again, once
		/// for all the changes made since the last call.
		/// </summary>
		void ICommandBar.OnCommandChange(object sender, int nID, int nPos, int nID2, int nFlags)
		{
			if (!m_bDirty)
				return;
			m_bDirty = false;
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		/// <summary>
		/// Shows the menu at position nMenu at pt over control. With a handler, the chosen
		/// command goes to the handler; when the menu was opened for an object (objExtra), the
		/// handler is told a second time, after the choice was handled (afterSelect), so that it
		/// can hand the command on to that object. Without a handler the command is pushed.
		/// </summary>
		void ICommandBar.ShowCommandMenu(object sender, int nMenu, object control, Point pt, CommandEventHandler handler, bool bExternalHandler, object objExtra)
		{
			Command menu = ((ICommandBar)this).GetCommandFromPos(nMenu);
			if (menu == null || ((ICommand)menu).List == null || CmdUI == null)
				return;
			if (handler != null && objExtra != null)
				handler = new MenuChoice(handler).OnCommand;
			CmdUI.ShowMenu(control, pt, this, menu, handler, bExternalHandler, null, objExtra);
		}

		/// <summary>
		/// Runs the command at nPos: CommandEvent is raised when bNotify is set. A choice from a
		/// list (cmd being the list) reports the list's id and the place of the choice.
		/// </summary>
		void ICommandBar.PushCommand(object sender, int nPos, ICommand cmd, bool bNotify)
		{
			int nSubItem;
			int nID = ((ICommandBar)this).ProcessPush(sender, nPos, cmd, out nSubItem);
			if (!bNotify || CommandEvent == null)
				return;
			CommandsEventArgs e;
			if ((cmd.Style & CommandStyle.MenuData) != 0)
				e = new CommandsEventArgs(cmd.ID, nID);
			else
				e = new CommandsEventArgs(nID, nSubItem);
			CommandEvent(sender, e);
		}

		/// <summary>
		/// Drops the list of cmd at pt over sender; the place of the choice in the list is handed
		/// to the handler as its nID.
		/// </summary>
		void ICommandBar.PushCommand(object sender, int nPos, ICommand cmd, Point pt, CommandEventHandler handler)
		{
			if (cmd.List == null || CmdUI == null)
				return;
			CmdUI.ShowMenu(sender, pt, this, cmd, new DropChoice(sender, handler).OnCommand, true, null, null);
		}

		/// <summary>
		/// Works out what pushing the command at nPos means: for a command whose list is its data
		/// (the entries are values, not commands), nPos is the chosen value, negated, and the
		/// result is the value's place in the list, with the value in nSubItem; for any other
		/// command the result is its id.
		/// </summary>
		int ICommandBar.ProcessPush(object sender, int nPos, ICommand cmd, out int nSubItem)
		{
			if ((cmd.Style & CommandStyle.MenuData) != 0 && cmd.List != null)
			{
				nSubItem = -nPos;
				return ((Command)cmd).SubCommandID.IndexOf(nSubItem);
			}
			nSubItem = -1;
			return cmd.ID;
		}
		#endregion

		#region Menu choices
		/// <summary>
		/// Tells a handler of a menu opened for an object of the choice, then again once it has
		/// been handled.
		/// </summary>
		private sealed class MenuChoice
		{
			private CommandEventHandler m_handler;

			internal MenuChoice(CommandEventHandler handler)
			{
				m_handler = handler;
			}

			internal void OnCommand(object sender, CommandsEventArgs e)
			{
				m_handler(sender, e);
				e.nNotify = CommandEventNotify.afterSelect;
				m_handler(sender, e);
			}
		}

		/// <summary>
		/// Hands the place of the entry chosen in a dropped list to the drop-down's handler.
		/// </summary>
		private sealed class DropChoice
		{
			private object m_sender;
			private CommandEventHandler m_handler;

			internal DropChoice(object sender, CommandEventHandler handler)
			{
				m_sender = sender;
				m_handler = handler;
			}

			internal void OnCommand(object sender, CommandsEventArgs e)
			{
				if (m_handler != null)
					m_handler(m_sender, new CommandsEventArgs(e.nID2, -1));
			}
		}
		#endregion

		#region Owner drawing
		internal void OnDrawItem(DrawItemCmdEventArgs e)
		{
			if (DrawItem != null)
				DrawItem(this, e);
		}

		internal void OnMeasureItem(MeasureItemCmdEventArgs e)
		{
			if (MeasureItem != null)
				MeasureItem(this, e);
		}
		#endregion

		#region Layout
		private const string c_strPictures = "Commands.png";
		/// <summary>The position of the gallery list, which no command id names.</summary>
		private const int c_nGalleryList = 30;
		private const int c_nColors = 16;
		private const int c_nGalleries = 20;

		/// <summary>
		/// The resource key of the command at nPos: the name of its command id, of its gallery
		/// or of its choice in a group, Galleries for the gallery list, and else its id.
		/// </summary>
		private static string GetKey(int nPos, int nID)
		{
			int nGallery = nPos - (int)StyleMenuCommand.Cmm;
			if (nGallery >= 0 && nGallery < c_nGalleries)
				return ((Gallery)(nGallery + 1)).ToString();
			if (nID >= (int)CommandID.StackedNone && nID <= (int)CommandID.StackedNone + (int)Stacked.Stacked100)
				return ((Stacked)(nID - (int)CommandID.StackedNone)).ToString();
			if (nID >= (int)CommandID.View3DPerspective && nID <= (int)CommandID.View3DPerspective + (int)AxesStyle.FrameEx)
				return ((AxesStyle)(nID - (int)CommandID.View3DPerspective)).ToString();
			if (nID >= (int)CommandID.Scheme && nID <= (int)CommandID.Scheme + (int)Scheme.GradFill)
				return ((Scheme)(nID - (int)CommandID.Scheme)).ToString();
			if (nPos == c_nGalleryList)
				return "Galleries";
			if (Enum.IsDefined(typeof(CommandID), nID))
				return ((CommandID)nID).ToString();
			return nID.ToString();
		}

		/// <summary>
		/// The lists of the chart's commands: the menus its objects open (each holding the
		/// commands that object handles), the docking choices, the palette colour lists, the
		/// gallery list and the groups of choices the property pages list.
		/// </summary>
		private void ApplyLayout()
		{
			SetList((int)CommandMenu.MenuTitle, CommandStyle.None, CommandID.TitleFont, CommandID.TitleColor, CommandID.EditTitle);
			SetList(36, CommandStyle.None, CommandID.PointMarkerColor, CommandID.ChangeFont, CommandID.Separator, CommandID.TranslateGalleryProperties);
			SetList(37, CommandStyle.None, CommandID.View3D, CommandID.Light3DToggle, CommandID.Smooth, CommandID.Separator,
				CommandID.Foot, CommandID.TeeBox, CommandID.LegendAxisX, CommandID.Label, CommandID.Separator, CommandID.Serial);
			SetList(38, CommandStyle.None, CommandID.Gridlines, CommandID.Interlacing, CommandID.Display, CommandID.AutoScale,
				CommandID.Rotate, CommandID.Offset, CommandID.Separator, CommandID.Font, CommandID.TextColor, CommandID.Separator, CommandID.ShowForm);
			SetList(42, CommandStyle.None, CommandID.EditFont, CommandID.FillColor, CommandID.BorderColor);
			SetList(43, CommandStyle.None, CommandID.ContextStripeColor);
			SetList(102, CommandStyle.None, CommandID.Dock, CommandID.Font);
			SetList(CommandID.Dock - CommandID.Separator, CommandStyle.MenuData, CommandID.DockLeft, CommandID.DockTop, CommandID.DockRight, CommandID.DockNone);
			SetGroup(CommandID.Dock - CommandID.Separator);

			CommandID[] colors = { CommandID.BackgroundColor, CommandID.BorderColor, CommandID.ColorCustom1, CommandID.ColorCustom2,
				CommandID.ContextStripeColor, CommandID.FillColor, CommandID.PointMarkerColor, CommandID.TextColor, CommandID.TitleColor };
			foreach (CommandID id in colors)
			{
				Command command = CommandAt((int)(id - CommandID.Separator));
				command.Style = CommandStyle.MenuData | CommandStyle.List;
				command.InsertSubCommands(c_nColors, 0);
				for (int i = 0; i < c_nColors; i++)
					command.SubCommandID[i] = i;
			}

			Command galleries = CommandAt(c_nGalleryList);
			galleries.Style = CommandStyle.CBoxSearch;
			for (int i = 0; i < c_nGalleries; i++)
				galleries.SubCommandID.Add(CommandAt((int)StyleMenuCommand.Cmm + i).ID);
			SetChoices((int)StyleMenuCommand.Cmm, c_nGalleries);
			SetChoices(CommandID.StackedNone - CommandID.Separator, (int)Stacked.Stacked100 + 1);
			SetChoices(CommandID.View3DPerspective - CommandID.Separator, (int)AxesStyle.FrameEx + 1);
			SetChoices(CommandID.Scheme - CommandID.Separator, (int)Scheme.GradFill + 1);
		}

		private Command CommandAt(int nPos)
		{
			return ((ICommandBar)this).GetCommandFromPos(nPos);
		}

		/// <summary>
		/// Makes the command at nPos open a list of the commands ids (Separator stands for a
		/// separator line).
		/// </summary>
		private void SetList(int nPos, CommandStyle style, params CommandID[] ids)
		{
			Command command = CommandAt(nPos);
			command.Style = style;
			foreach (CommandID id in ids)
				command.SubCommandID.Add(id == CommandID.Separator ? -1 : (int)id);
		}

		/// <summary>
		/// The commands of the list of the command at nPos become one group of choices.
		/// </summary>
		private void SetGroup(int nPos)
		{
			CommandList list = CommandAt(nPos).SubCommandID;
			foreach (int nID in list)
				CommandAt(((ICommandBar)this).GetCommandPosFromID(nID)).m_group = list;
		}

		/// <summary>
		/// nCount commands from nPos are one group of choices, listed one after the other: the
		/// first starts the group (NoNewLine with ComboBoxAllItems) and all are Selected, which
		/// is how a list of them is read.
		/// </summary>
		private void SetChoices(int nPos, int nCount)
		{
			CommandList group = new CommandList();
			for (int i = 0; i < nCount; i++)
			{
				Command command = CommandAt(nPos + i);
				command.Style = CommandStyle.Selected | ((i == 0) ? CommandStyle.NoNewLine | CommandStyle.ComboBoxAllItems : CommandStyle.None);
				command.m_group = group;
				group.Add(command.ID);
			}
		}
		#endregion
	}
	#endregion

	#region CommandPaint
	/// <summary>
	/// What a drop-down paints its current choice with.
	/// </summary>
	public struct CommandPaint
	{
		public Brush brushBack;
	}
	#endregion

	#region CommandPainter
	/// <summary>
	/// Paints the commands of a bar: menu and list items (a check mark, the picture and the
	/// text, or a separator line) and the current choice of a drop-down. Every item is handed to
	/// the bar's DrawItem and MeasureItem after, so that its owner can paint over it (colour
	/// swatches, previews) or make it larger.
	/// </summary>
	public class CommandPainter
	{
		private CommandBar m_bar;
		private Font m_font;
		private Size m_sizeCheck;

		internal CommandPainter(CommandBar bar)
		{
			m_bar = bar;
			m_font = SystemInformation.MenuFont;
			m_sizeCheck = SystemInformation.MenuCheckSize;
		}

		/// <summary>
		/// Takes the menu font and check size of the command UI before a menu is built.
		/// </summary>
		public void SyncSystem(ICommandUI ctx, bool bMenu, CommandStyle style)
		{
			if (ctx == null)
				return;
			m_font = ctx.MenuFont;
			m_sizeCheck = ctx.MenuCheckSize;
		}

		/// <summary>
		/// Paints the current choice of a drop-down for cmd into r: the entry nItem of its list,
		/// or, with none chosen (-1), what the owner paints for nParam.
		/// </summary>
		public void Paint(ICommandUI ctx, ICommandBar cmds, Graphics g, ref Rectangle r, CommandPaintFlags flags, ICommand cmd, HiliteFlags hilite, ref CommandPaint pp, int nItem, int nParam)
		{
			if (pp.brushBack != null)
				g.FillRectangle(pp.brushBack, r);
			Font font = (ctx != null) ? ctx.MenuFont : m_font;
			DrawItemState state = DrawItemState.ComboBoxEdit;
			if (hilite == HiliteFlags.Focus)
				state |= DrawItemState.Focus;
			string strText = GetItemText(cmds, cmd, nItem);
			if (strText != null && (flags & CommandPaintFlags.NotifyText) != 0)
				DrawText(g, strText, font, r, SystemColors.WindowText);
			m_bar.OnDrawItem(new DrawItemCmdEventArgs(g, font, r, cmd.ID, state, nParam, nItem));
			if (hilite == HiliteFlags.Focus)
				ControlPaint.DrawFocusRectangle(g, r);
		}

		/// <summary>
		/// Draws one item of a menu or list: cmd with the position nItem, or, when cmd's list is
		/// its data, the entry nItem of that list; no command draws a separator line.
		/// </summary>
		public void OnDrawItem(ICommandUI ctx, ICommandBar cmds, DrawItemCmdEventArgs e, CommandPaintFlags flags, ICommand cmd, int nItem)
		{
			Graphics g = e.Graphics;
			Rectangle r = e.Bounds;
			bool bSelected = (e.State & DrawItemState.Selected) != 0;
			g.FillRectangle(bSelected ? SystemBrushes.Highlight : SystemBrushes.Menu, r);
			if (cmd == null)
			{
				int y = r.Top + r.Height / 2;
				g.DrawLine(SystemPens.ControlDark, r.Left + 2, y, r.Right - 2, y);
				return;
			}

			ICommand drawn = GetItemCommand(cmds, cmd, nItem);
			bool bEnabled = cmd.Enabled && (drawn == null || drawn.Enabled);
			Color clrText = !bEnabled ? SystemColors.GrayText : (bSelected ? SystemColors.HighlightText : SystemColors.MenuText);
			Rectangle rText = r;
			bool bMenu = (e.State & DrawItemState.ComboBoxEdit) == 0 && (flags & CommandPaintFlags.FontUserSize) == 0;
			if (bMenu)
			{
				Rectangle rCheck = new Rectangle(r.Left, r.Top + (r.Height - m_sizeCheck.Height) / 2, m_sizeCheck.Width, m_sizeCheck.Height);
				if (drawn != null && drawn.Checked)
					ControlPaint.DrawMenuGlyph(g, rCheck, (drawn.Style & CommandStyle.Selected) != 0 || ((Command)drawn).m_group != null ? MenuGlyph.Bullet : MenuGlyph.Checkmark);
				rText.X += m_sizeCheck.Width + 2;
				rText.Width -= m_sizeCheck.Width + 2;
			}
			Image picture = (drawn != null) ? m_bar.GetPicture(((Command)drawn).Picture) : null;
			if (picture != null)
			{
				g.DrawImage(picture, rText.Left, rText.Top + (rText.Height - picture.Height) / 2, picture.Width, picture.Height);
				rText.X += picture.Width + 2;
				rText.Width -= picture.Width + 2;
			}
			string strText = GetItemText(cmds, cmd, nItem);
			if (strText != null)
				DrawText(g, strText, e.Font != null ? e.Font : m_font, rText, clrText);
			m_bar.OnDrawItem(new DrawItemCmdEventArgs(g, e.Font, r, cmd.ID, e.State, e.Param, GetSubIndex(cmds, cmd, nItem)));
		}

		/// <summary>
		/// Measures one item of a menu or list: a separator is a thin line, any other item the
		/// room of its check mark, picture and text, or more when its owner asks for it.
		/// </summary>
		public void OnMeasureItem(ICommandUI ctx, ICommandBar cmds, MeasureItemCmdEventArgs e, CommandPaintFlags flags, ICommand cmd, int nItem)
		{
			if (cmd == null)
			{
				e.ItemWidth = 8;
				e.ItemHeight = 8;
				return;
			}
			Font font = (e.Font != null) ? e.Font : m_font;
			string strText = GetItemText(cmds, cmd, nItem);
			Size size = (strText != null) ? TextRenderer.MeasureText(strText, font) : new Size(0, font.Height);
			ICommand drawn = GetItemCommand(cmds, cmd, nItem);
			Image picture = (drawn != null) ? m_bar.GetPicture(((Command)drawn).Picture) : null;
			int nWidth = size.Width + m_sizeCheck.Width + 4 + ((picture != null) ? picture.Width + 2 : 0);
			int nHeight = Math.Max(size.Height, Math.Max(m_sizeCheck.Height, (picture != null) ? picture.Height : 0)) + 4;
			MeasureItemCmdEventArgs owner = new MeasureItemCmdEventArgs(e.Graphics, font, cmd.ID, GetSubIndex(cmds, cmd, nItem));
			m_bar.OnMeasureItem(owner);
			e.ItemWidth = Math.Max(nWidth, owner.ItemWidth);
			e.ItemHeight = Math.Max(nHeight, owner.ItemHeight);
		}

		/// <summary>
		/// Whether an item is an entry of cmd's list rather than cmd itself: cmd's list is data
		/// and nItem is not cmd's own position.
		/// </summary>
		private static bool IsData(ICommandBar cmds, ICommand cmd, int nItem)
		{
			return (cmd.Style & CommandStyle.MenuData) != 0 && cmds.GetCommandPosFromID(cmd.ID) != nItem;
		}

		/// <summary>
		/// The entry of cmd's list an item stands for: the item's value when the list is data,
		/// -1 otherwise.
		/// </summary>
		private static int GetSubIndex(ICommandBar cmds, ICommand cmd, int nItem)
		{
			return IsData(cmds, cmd, nItem) ? nItem : -1;
		}

		/// <summary>
		/// The command an item shows: the command itself, or, when its list is data and the
		/// entry is a command id, that command; null for an entry that is only a value.
		/// </summary>
		private static ICommand GetItemCommand(ICommandBar cmds, ICommand cmd, int nItem)
		{
			if (!IsData(cmds, cmd, nItem))
				return cmd;
			int nPos = cmds.GetCommandPosFromID(nItem);
			return (nPos != -1) ? cmds.GetCommandFromPos(nPos) : null;
		}

		/// <summary>
		/// The text of a menu item, "-" for a separator: the menus of some platforms size their
		/// items by it rather than by MeasureItem.
		/// </summary>
		internal static string GetMenuText(ICommandBar cmds, ICommand cmd, int nItem)
		{
			if (cmd == null)
				return "-";
			string strText = GetItemText(cmds, cmd, nItem);
			return (strText != null) ? strText : string.Empty;
		}

		private static string GetItemText(ICommandBar cmds, ICommand cmd, int nItem)
		{
			if (nItem < 0 && (cmd.Style & CommandStyle.MenuData) != 0)
				return null;
			ICommand drawn = GetItemCommand(cmds, cmd, nItem);
			if (drawn != null)
				return ((Command)drawn).Text;
			return nItem.ToString();
		}

		private static void DrawText(Graphics g, string strText, Font font, Rectangle r, Color clr)
		{
			TextRenderer.DrawText(g, strText, font, r, clr, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
		}
	}
	#endregion
}
