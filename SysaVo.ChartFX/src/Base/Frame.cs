using System;
using System.Drawing;

namespace SysaVo.ChartFX.Base
{
	#region AdornmentInfo / PaintInfo
	/// <summary>
	/// What an adornment (border or background) is told and tells back while it lays out and
	/// paints.
	/// </summary>
	public struct AdornmentInfo
	{
		public IAdornmentHost host;
		public IAdornment adornmentBack;
		public Rectangle rBack;
		public Point ptOffset;
		public Color clrBack;
		public Color clrExternal;
		public bool bNoAdornment;
		public bool bNoBack;
		public int nParam;
		public ToolBorder toolBorder;
	}

	/// <summary>
	/// A paint pass of a bar or frame: the surfaces and the rectangles it works in.
	/// </summary>
	public struct PaintInfo
	{
		public IGraphicsEx gx;
		public Rectangle r;
		public Rectangle rAll;
		public Rectangle rClient;
		public Rectangle rMain;
		public IAdornment adornment;
		public IAdornment adornmentBack;
		public AdornmentInfo adornmentInfo;
	}
	#endregion

	#region BarBestSize
	/// <summary>
	/// The size negotiation of a docked bar: where it may dock, where it is, the room it has and
	/// the size it asks for. A class, so that the client answers in the object it is asked with.
	/// </summary>
	public class BarBestSize
	{
		public Docked nDockPos;
		public Docked nCurrDockPos;
		public Size sizeAvail;
		public Size size;
		public Rectangle rTotal;
	}
	#endregion

	#region BarLayoutEventArgs
	/// <summary>
	/// One layout pass of a frame over its bars: the rectangle still free (m_rect), the
	/// background and drawing rectangles, and where the last bar went.
	/// </summary>
	public class BarLayoutEventArgs : EventArgs
	{
		public IGraphicsEx m_gx;
		public LayoutFlag m_flags;
		public Rectangle m_rect;
		public Rectangle m_rectBack;
		public Rectangle m_rectDraw;
		public Rectangle m_rectLastBar;
		public Rectangle m_rectLastBarClient;
		public bool m_bCalcDraw;
		public bool m_bFixDraw;

		public BarLayoutEventArgs(IAdornment adornment, IAdornmentHost host, ref Rectangle rect, IGraphicsEx gx, LayoutFlag flags)
		{
			m_rect = rect;
			m_rectDraw = rect;
			m_gx = gx;
			m_flags = flags;
			m_bFixDraw = true;
		}
	}
	#endregion
}
