using System;
using System.Drawing;
using System.Windows.Forms;

namespace SysaVo.ChartFX.Base
{
	#region Delegates
	public delegate void CommandEventHandler(object sender, CommandsEventArgs e);
	public delegate void DrawItemCmdEventHandler(object sender, DrawItemCmdEventArgs e);
	public delegate void MeasureItemCmdEventHandler(object sender, MeasureItemCmdEventArgs e);
	#endregion

	#region CommandsEventArgs
	/// <summary>
	/// A command chosen from a menu or tool bar: its id, the sub-item (for example the colour
	/// picked from a colour list), what kind of notification it is and the object it was
	/// raised for.
	/// </summary>
	public class CommandsEventArgs : EventArgs
	{
		public int nID;
		public int nID2;
		public CommandEventNotify nNotify;
		public object objExtra;
		public Size size;

		public CommandsEventArgs(int nID, int nID2)
		{
			this.nID = nID;
			this.nID2 = nID2;
			this.nNotify = CommandEventNotify.Normal;
		}

		/// <summary>
		/// A negative width or height leaves the size empty.
		/// </summary>
		public CommandsEventArgs(object objExtra, int nID, int nID2, int nWidth, int nHeight)
			: this(nID, nID2)
		{
			this.objExtra = objExtra;
			if (nWidth >= 0 && nHeight >= 0)
				this.size = new Size(nWidth, nHeight);
		}
	}
	#endregion

	#region DrawItemCmdEventArgs
	/// <summary>
	/// An owner-drawn command item to paint.
	/// </summary>
	public class DrawItemCmdEventArgs : EventArgs
	{
		private Graphics m_graphics;
		private Font m_font;
		private Rectangle m_rcBounds;
		private int m_nIndex;
		private DrawItemState m_nState;
		private int m_nParam;
		private int m_nSubIndex;

		public DrawItemCmdEventArgs(Graphics graphics, Font font, Rectangle bounds, int index, DrawItemState state, int param, int subIndex)
		{
			m_graphics = graphics;
			m_font = font;
			m_rcBounds = bounds;
			m_nIndex = index;
			m_nState = state;
			m_nParam = param;
			m_nSubIndex = subIndex;
		}

		public Graphics Graphics { get { return m_graphics; } }
		public Font Font { get { return m_font; } }
		public Rectangle Bounds { get { return m_rcBounds; } }
		public int Index { get { return m_nIndex; } }
		public DrawItemState State { get { return m_nState; } }
		public int Param { get { return m_nParam; } }
		public int SubIndex { get { return m_nSubIndex; } }
	}
	#endregion

	#region MeasureItemCmdEventArgs
	/// <summary>
	/// An owner-drawn command item to measure; the handler sets ItemWidth and ItemHeight.
	/// </summary>
	public class MeasureItemCmdEventArgs : EventArgs
	{
		private Graphics m_graphics;
		private Font m_font;
		private int m_nIndex;
		private int m_nSubIndex;
		private int m_nItemWidth;
		private int m_nItemHeight;

		public MeasureItemCmdEventArgs(Graphics graphics, Font font, int index, int subIndex)
		{
			m_graphics = graphics;
			m_font = font;
			m_nIndex = index;
			m_nSubIndex = subIndex;
		}

		public Graphics Graphics { get { return m_graphics; } }
		public Font Font { get { return m_font; } }
		public int Index { get { return m_nIndex; } }
		public int SubIndex { get { return m_nSubIndex; } }
		public int ItemWidth { get { return m_nItemWidth; } set { m_nItemWidth = value; } }
		public int ItemHeight { get { return m_nItemHeight; } set { m_nItemHeight = value; } }
	}
	#endregion
}
