using System;
using System.Drawing;
using System.Windows.Forms;

namespace SysaVo.ChartFX.Base
{
	#region ToolBar
	/// <summary>
	/// A bar of buttons, one for each command of the ids it is set up with (-1 puts a gap
	/// between groups). A button shows the command's picture, or its text when the bar shows
	/// no pictures or the command has none; a checked command shows pressed, a disabled one
	/// grey. Clicking a button pushes its command, or drops its list when it has one; a right
	/// click opens the docking menu.
	/// </summary>
	public class ToolBar : IBarClient, IBarClientMouse, IToolBar, IRequiresDisplayInfo
	{
		#region Fields
		private const int c_nGap = 6;
		private const int c_nMargin = 3;
		private const int c_nArrow = 10;

		private CommandBar m_commands;
		private bool m_bShowImages = true;
		private int[] m_ids = new int[0];
		private Rectangle[] m_rcButtons = new Rectangle[0];
		private IBarImpl m_bar;
		private ScaleInfo m_scale;
		private Color m_clrBack = Color.Empty;
		private int m_nPressed = -1;
		private int m_nHot = -1;
		/// <summary>Where the buttons start in the bar, as it last painted them.</summary>
		private Point m_ptOrigin;
		#endregion

		#region Properties
		/// <summary>
		/// The commands the buttons push; the bar shows them again whenever they change.
		/// </summary>
		public CommandBar Commands
		{
			get { return m_commands; }
			set
			{
				if (m_commands != null)
					m_commands.Changed -= new EventHandler(OnCommandsChanged);
				m_commands = value;
				if (m_commands != null)
					m_commands.Changed += new EventHandler(OnCommandsChanged);
			}
		}

		/// <summary>
		/// Whether the buttons show the commands' pictures; without them they show their text.
		/// </summary>
		public bool ShowImages
		{
			get { return m_bShowImages; }
			set { m_bShowImages = value; }
		}
		#endregion

		#region IToolBar
		void IToolBar.Init(int[] ids)
		{
			m_ids = (ids != null) ? ids : new int[0];
			m_rcButtons = new Rectangle[m_ids.Length];
		}
		#endregion

		#region Layout
		private ICommandBar Bar
		{
			get { return m_commands; }
		}

		private Command GetCommand(int nIndex)
		{
			if (m_commands == null || m_ids[nIndex] == -1)
				return null;
			return Bar.GetCommandFromPos(Bar.GetCommandPosFromID(m_ids[nIndex]));
		}

		private Font BarFont
		{
			get { return (m_bar != null && m_bar.MyFont != null) ? m_bar.MyFont : SystemInformation.MenuFont; }
		}

		private bool IsVertical
		{
			get { return m_bar != null && (m_bar.Docked & (Docked.Left | Docked.Right | Docked.Vertical)) != 0; }
		}

		/// <summary>
		/// The size of a button: a picture with a margin, or the text; one with a list has room
		/// for its arrow.
		/// </summary>
		private Size MeasureButton(Graphics g, Command command)
		{
			int nImage = m_commands.ImageSize;
			Size size;
			if (m_bShowImages && m_commands.GetPicture(command.Picture) != null)
				size = new Size(nImage + 2 * c_nMargin + 1, nImage + 2 * c_nMargin);
			else
			{
				Size text = TextRenderer.MeasureText(g, command.Text != null ? command.Text : string.Empty, BarFont);
				size = new Size(text.Width + 2 * c_nMargin, Math.Max(text.Height, nImage) + 2 * c_nMargin);
			}
			if (((ICommand)command).List != null)
				size.Width += c_nArrow;
			return size;
		}

		/// <summary>
		/// Places the buttons one after the other, across the bar or down it, and returns the
		/// room they take.
		/// </summary>
		private Size LayoutButtons()
		{
			bool bVertical = IsVertical;
			int nPos = c_nMargin, nThick = 0;
			using (Bitmap bmp = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				for (int i = 0; i < m_ids.Length; i++)
				{
					Command command = GetCommand(i);
					if (command == null)
					{
						m_rcButtons[i] = Rectangle.Empty;
						nPos += c_nGap;
						continue;
					}
					Size size = MeasureButton(g, command);
					m_rcButtons[i] = bVertical ? new Rectangle(c_nMargin, nPos, size.Width, size.Height) : new Rectangle(nPos, c_nMargin, size.Width, size.Height);
					nPos += bVertical ? size.Height : size.Width;
					nThick = Math.Max(nThick, bVertical ? size.Width : size.Height);
				}
			}
			if (bVertical)
			{
				for (int i = 0; i < m_rcButtons.Length; i++)
					m_rcButtons[i].Width = m_rcButtons[i].IsEmpty ? 0 : nThick;
				return new Size(nThick + 2 * c_nMargin, nPos + c_nMargin);
			}
			for (int i = 0; i < m_rcButtons.Length; i++)
				m_rcButtons[i].Height = m_rcButtons[i].IsEmpty ? 0 : nThick;
			return new Size(nPos + c_nMargin, nThick + 2 * c_nMargin);
		}

		private int HitTest(int x, int y)
		{
			x -= m_ptOrigin.X;
			y -= m_ptOrigin.Y;
			for (int i = 0; i < m_rcButtons.Length; i++)
			{
				if (!m_rcButtons[i].IsEmpty && m_rcButtons[i].Contains(x, y))
					return i;
			}
			return -1;
		}

		private void OnCommandsChanged(object sender, EventArgs e)
		{
			if (m_bar != null)
				m_bar.Invalidate();
		}
		#endregion

		#region IBarClient
		IBarImpl IBarClient.Bar
		{
			get { return m_bar; }
		}

		Color IBarClient.BackColor
		{
			get { return m_clrBack; }
			set { m_clrBack = value; }
		}

		int IBarClient.Height
		{
			get { return m_bar.Height; }
			set { m_bar.Height = value; }
		}

		int IBarClient.Width
		{
			get { return m_bar.Width; }
			set { m_bar.Width = value; }
		}

		bool IBarClient.Visible
		{
			get { return m_bar != null && m_bar.Visible; }
			set { m_bar.Visible = value; }
		}

		Docked IBarClient.Docked
		{
			get { return m_bar.Docked; }
			set { m_bar.Docked = value; }
		}

		bool IBarClient.AutoSize
		{
			get { return m_bar.AutoSize; }
			set { m_bar.AutoSize = value; }
		}

		/// <summary>
		/// Takes its bar when it is made (docked across the top, sized to its buttons), answers
		/// the bar's best size with the buttons' room and opens the docking menu on a right click.
		/// </summary>
		int IBarClient.BarEvent(BarEvent e, object objExtra)
		{
			switch (e)
			{
				case BarEvent.BarEvent_0:
					m_bar = (IBarImpl)objExtra;
					m_bar.Docked = Docked.Top | Docked.Horizontal;
					m_bar.AutoSize = true;
					m_bar.ToolBorder = ToolBorder.None;
					break;
				case BarEvent.BEST_SIZE:
					BarBestSize best = (BarBestSize)objExtra;
					best.size = LayoutButtons();
					break;
				case BarEvent.BarRightClick:
					if (m_scale != null && m_scale.OwnerChart.ContextMenus)
						GraphicsUtil.ShowDockMenu(m_scale.OwnerChart, m_bar, (Point)objExtra, m_bar.DisplayRectangle, new CommandEventHandler(OnDockCommand));
					break;
			}
			return 0;
		}

		/// <summary>
		/// A choice from the docking menu: the bar docks where it was told, or takes the font
		/// chosen.
		/// </summary>
		private void OnDockCommand(object sender, CommandsEventArgs e)
		{
			if (!m_scale.OwnerChart.commandController.HandleCommand(e))
				return;
			switch ((CommandID)e.nID)
			{
				case CommandID.Dock:
					GraphicsUtil.SetDockedFromIndex(m_bar, e.nID2);
					break;
				case CommandID.Font:
					((Control)m_bar.Control).Font = GraphicsUtil.ShowFontDialog(BarFont);
					m_bar.RecalcFrameLayout(true);
					break;
			}
		}

		void IBarClient.GetCompactDisplay(Docked nCtrlPosValue, ref Rectangle rBar, ref Size sizeGap, ref Size sizeInt)
		{
		}

		bool IBarClient.GetToolTipText(Point pt, ref string s)
		{
			int nIndex = HitTest(pt.X, pt.Y);
			Command command = (nIndex != -1) ? GetCommand(nIndex) : null;
			s = (command != null) ? command.Text : null;
			return command != null;
		}

		void IBarClient.Invalidate()
		{
			if (m_bar != null)
				m_bar.Invalidate();
		}

		/// <summary>
		/// Paints the buttons: pressed while held or checked, raised under the mouse, grey when
		/// their command is disabled.
		/// </summary>
		bool IBarClient.PaintClient(PaintBar s, ref PaintInfo info)
		{
			Graphics g = info.gx.Graphics;
			LayoutButtons();
			Point ptOrigin = m_ptOrigin = info.rClient.Location;
			for (int i = 0; i < m_ids.Length; i++)
			{
				Command command = GetCommand(i);
				if (command == null)
					continue;
				Rectangle r = m_rcButtons[i];
				r.Offset(ptOrigin);
				if (i == m_nPressed || command.Checked)
					ControlPaint.DrawBorder3D(g, r, Border3DStyle.SunkenOuter);
				else if (i == m_nHot && command.Enabled)
					ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
				Rectangle rContent = Rectangle.Inflate(r, -c_nMargin, -c_nMargin);
				if (((ICommand)command).List != null)
				{
					Rectangle rArrow = new Rectangle(r.Right - c_nArrow, r.Top, c_nArrow - 2, r.Height);
					ControlPaint.DrawMenuGlyph(g, rArrow, MenuGlyph.Arrow, command.Enabled ? SystemColors.ControlText : SystemColors.GrayText, Color.Transparent);
					rContent.Width -= c_nArrow;
				}
				Image picture = m_bShowImages ? m_commands.GetPicture(command.Picture) : null;
				if (picture != null)
				{
					if (command.Enabled)
						g.DrawImage(picture, rContent.Left, rContent.Top, picture.Width, picture.Height);
					else
						ControlPaint.DrawImageDisabled(g, picture, rContent.Left, rContent.Top, SystemColors.Control);
				}
				else
					TextRenderer.DrawText(g, command.Text, BarFont, rContent, command.Enabled ? SystemColors.ControlText : SystemColors.GrayText,
						TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
			}
			return true;
		}

		bool IBarClient.ShowToolTips()
		{
			return true;
		}
		#endregion

		#region IBarClientMouse
		bool IBarClientMouse.OnMouseDown(MouseButton button, int x, int y, int nCount, int hitCode)
		{
			if (button != MouseButton.NC_PRESENT)
				return false;
			int nIndex = HitTest(x, y);
			Command command = (nIndex != -1) ? GetCommand(nIndex) : null;
			if (command == null || !command.Enabled)
				return false;
			m_nPressed = nIndex;
			m_bar.Invalidate();
			return true;
		}

		bool IBarClientMouse.OnMouseMove(MouseButton button, int x, int y, int nCount, int hitCode)
		{
			int nHot = HitTest(x, y);
			if (nHot != m_nHot)
			{
				m_nHot = nHot;
				m_bar.Invalidate();
			}
			return false;
		}

		/// <summary>
		/// Releasing the mouse on the button it was pressed on pushes its command, or drops the
		/// command's list under the button.
		/// </summary>
		bool IBarClientMouse.OnMouseUp(MouseButton button, int x, int y, int nCount, int hitCode)
		{
			int nPressed = m_nPressed;
			if (nPressed == -1)
				return false;
			m_nPressed = -1;
			m_bar.Invalidate();
			if (HitTest(x, y) != nPressed)
				return true;
			Command command = GetCommand(nPressed);
			int nPos = Bar.GetCommandPosFromID(command.ID);
			if (((ICommand)command).List != null)
			{
				if (CommandBar.CmdUI != null)
					CommandBar.CmdUI.ShowMenu(m_bar.Control, new Point(m_ptOrigin.X + m_rcButtons[nPressed].Left, m_ptOrigin.Y + m_rcButtons[nPressed].Bottom), Bar, command, null, false, null, null);
			}
			else
				Bar.PushCommand(this, nPos, command, true);
			return true;
		}

		void IBarClientMouse.OnMouseEnter()
		{
		}

		void IBarClientMouse.OnMouseLeave()
		{
			if (m_nHot != -1)
			{
				m_nHot = -1;
				m_bar.Invalidate();
			}
		}
		#endregion

		#region IRequiresDisplayInfo
		void IRequiresDisplayInfo.SetDisplayInfo(IDisplayInfo info)
		{
			m_scale = info as ScaleInfo;
		}
		#endregion
	}
	#endregion
}
