using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Text;

namespace SysaVo.ChartFX.Base
{
	#region Point3D
	/// <summary>
	/// A point of the chart's 3-D space in pixels: x to the right, y down the screen, z into the
	/// depth of the chart.
	/// </summary>
	public struct Point3D
	{
		public int x;
		public int y;
		public int z;

		public Point3D(int x, int y, int z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString()
		{
			return "{" + x + "," + y + "," + z + "}";
		}
	}
	#endregion

	#region RECT
	/// <summary>
	/// A rectangle held by its edges (right = left + width, bottom = top + height), or a set of
	/// four margins when used for padding.
	/// </summary>
	public struct RECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;

		public RECT(int left, int top, int right, int bottom)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}

		public int Width
		{
			get
			{
				return right - left;
			}
		}

		public int Height
		{
			get
			{
				return bottom - top;
			}
		}

		/// <summary>
		/// A rectangle with no area (right not past left, or bottom not past top) is empty.
		/// </summary>
		public bool IsEmpty()
		{
			return right <= left || bottom <= top;
		}

		/// <summary>
		/// The right and bottom edges lie outside, as for Rectangle.Contains.
		/// </summary>
		public bool Contains(Point pt)
		{
			return pt.X >= left && pt.X < right && pt.Y >= top && pt.Y < bottom;
		}

		public bool Contains(int x, int y)
		{
			return Contains(new Point(x, y));
		}

		/// <summary>
		/// Moves every edge outwards by the given amounts (negative values shrink).
		/// </summary>
		public void Inflate(int dx, int dy)
		{
			left -= dx;
			right += dx;
			top -= dy;
			bottom += dy;
		}

		/// <summary>
		/// Grows r by these four margins.
		/// </summary>
		public void InflateRectangle(ref Rectangle r)
		{
			r = Rectangle.FromLTRB(r.Left - left, r.Top - top, r.Right + right, r.Bottom + bottom);
		}

		/// <summary>
		/// Shrinks r by these four margins.
		/// </summary>
		public void DeflateRectangle(ref Rectangle r)
		{
			DeflateRectangle(ref r, true, true);
		}

		/// <summary>
		/// Shrinks r by the top and bottom margins when bVertical is set and by the left and right
		/// margins when bHorizontal is set.
		/// </summary>
		public void DeflateRectangle(ref Rectangle r, bool bVertical, bool bHorizontal)
		{
			int l = r.Left, t = r.Top, rr = r.Right, b = r.Bottom;
			if (bHorizontal)
			{
				l += left;
				rr -= right;
			}
			if (bVertical)
			{
				t += top;
				b -= bottom;
			}
			r = Rectangle.FromLTRB(l, t, Math.Max(l, rr), Math.Max(t, b));
		}

		public override bool Equals(object obj)
		{
			if (!(obj is RECT))
				return false;
			RECT r = (RECT)obj;
			return r.left == left && r.top == top && r.right == right && r.bottom == bottom;
		}

		public override int GetHashCode()
		{
			return left ^ (top << 8) ^ (right << 16) ^ (bottom << 24);
		}

		public static implicit operator Rectangle(RECT r)
		{
			return Rectangle.FromLTRB(r.left, r.top, r.right, r.bottom);
		}

		public static explicit operator RECT(Rectangle r)
		{
			return new RECT(r.Left, r.Top, r.Right, r.Bottom);
		}
	}
	#endregion

	#region LineInfo
	/// <summary>
	/// The settings of a line: colour (Empty for the chart's own colour), width, dash style and
	/// caps.
	/// </summary>
	public struct LineInfo : IPersistable
	{
		public Color m_clr;
		public int m_nWidth;
		public DashStyle m_nStyle;
		public LineCap m_nStartCap;
		public LineCap m_nEndCap;

		/// <summary>
		/// Builds a pen from these settings; an empty clr takes the line's own colour. The caller
		/// owns the pen.
		/// </summary>
		public Pen CreatePen(Color clr)
		{
			Pen pen = new Pen(clr == Color.Empty ? m_clr : clr, m_nWidth);
			pen.DashStyle = m_nStyle;
			pen.StartCap = m_nStartCap;
			pen.EndCap = m_nEndCap;
			return pen;
		}

		public void Serialize(bool bSaving, IPersistBase pers)
		{
			pers.Serialize("Color", ref m_clr, Color.Empty);
			pers.Serialize("Width", ref m_nWidth, 1);
			m_nStyle = (DashStyle)pers.Serialize("Style", m_nStyle, DashStyle.Solid);
			m_nStartCap = (LineCap)pers.Serialize("StartCap", m_nStartCap, LineCap.Flat);
			m_nEndCap = (LineCap)pers.Serialize("EndCap", m_nEndCap, LineCap.Flat);
		}

		void IPersistable.Serialize(bool bSaving, IPersistBase pers)
		{
			Serialize(bSaving, pers);
		}
	}
	#endregion

	#region DrawText
	/// <summary>
	/// Draws text with an alignment and an angle. The angles are in tenths of a degree counted
	/// counter-clockwise, as the axes and titles give them (900 reads upwards). A default
	/// DrawText is empty until one of the constructors or FromDT made it.
	/// </summary>
	public struct DrawText : IDisposable
	{
		private Brush m_brush;
		private StringFormat m_format;
		private int m_nAngle;
		private int m_nTextAngle;
		private bool m_bRectRotated;

		public DrawText(Color clr, StringAlignment horizontal, StringAlignment vertical)
			: this(clr, horizontal, vertical, 0, 0, 0, false)
		{
		}

		/// <summary>
		/// bRectRotated says that a rectangle handed to DrawString was already turned to the text
		/// direction (as GraphicsUtil.RotateRectangle does), so it is used as it is.
		/// </summary>
		public DrawText(Color clr, StringAlignment horizontal, StringAlignment vertical, DT flags, int nAngle, int nTextAngle, bool bRectRotated)
		{
			m_brush = new SolidBrush(clr);
			m_format = new StringFormat();
			m_format.Alignment = horizontal;
			m_format.LineAlignment = vertical;
			ApplyFlags(m_format, flags);
			m_nAngle = nAngle;
			m_nTextAngle = nTextAngle;
			m_bRectRotated = bRectRotated;
		}

		/// <summary>
		/// Builds the text drawer from DT flags: Left/HCenter/Right pick the horizontal alignment
		/// and Top/VCenter/Bottom the vertical one.
		/// </summary>
		public static DrawText FromDT(Color clr, DT flags)
		{
			return FromDT(clr, flags, 0, 0);
		}

		public static DrawText FromDT(Color clr, DT flags, int nAngle, int nTextAngle)
		{
			StringAlignment h = StringAlignment.Near;
			StringAlignment v = StringAlignment.Near;
			if ((flags & DT.Right) != 0)
				h = StringAlignment.Far;
			else if ((flags & DT.HCenter) != 0)
				h = StringAlignment.Center;
			if ((flags & DT.Bottom) != 0)
				v = StringAlignment.Far;
			else if ((flags & DT.VCenter) != 0)
				v = StringAlignment.Center;
			return new DrawText(clr, h, v, flags, nAngle, nTextAngle, false);
		}

		private static void ApplyFlags(StringFormat format, DT flags)
		{
			StringFormatFlags ff = 0;
			if ((flags & DT.SingleLine) != 0)
				ff |= StringFormatFlags.NoWrap;
			if ((flags & DT.NoClip) != 0)
				ff |= StringFormatFlags.NoClip;
			format.FormatFlags = ff;
			format.HotkeyPrefix = (flags & DT.NoPrefix) != 0 ? HotkeyPrefix.None : HotkeyPrefix.Show;
			if ((flags & DT.SingleLine) != 0 && (flags & DT.WordBreak) == 0)
				format.Trimming = StringTrimming.None;
		}

		public bool IsEmpty
		{
			get
			{
				return m_format == null;
			}
		}

		/// <summary>
		/// Draws s inside rc with the alignment; a turned text is rotated about the centre of rc.
		/// </summary>
		public void DrawString(IGraphicsEx g, Font font, string s, ref Rectangle rc)
		{
			int nAngle = m_nTextAngle % 3600;
			if (nAngle == 0)
			{
				g.DrawString(s, font, m_brush, (RectangleF)rc, m_format);
				return;
			}
			Graphics gr = g.Graphics;
			GraphicsState state = gr.Save();
			float cx = rc.X + rc.Width / 2f;
			float cy = rc.Y + rc.Height / 2f;
			gr.TranslateTransform(cx, cy);
			gr.RotateTransform(-nAngle / 10f);
			Rectangle r = rc;
			// A rectangle given in screen form is turned to the text direction first.
			if (!m_bRectRotated && (nAngle == 900 || nAngle == 2700 || nAngle == -900 || nAngle == -2700))
				GraphicsUtil.RotateRectangle(ref r);
			RectangleF layout = new RectangleF(r.X - cx, r.Y - cy, r.Width, r.Height);
			g.DrawString(s, font, m_brush, layout, m_format);
			gr.Restore(state);
		}

		/// <summary>
		/// Draws s anchored at pt: the alignment says which side of the text lies on pt, and a
		/// turned text is rotated about pt.
		/// </summary>
		public void DrawString(IGraphicsEx g, Font font, string s, Point pt)
		{
			int nAngle = m_nTextAngle % 3600;
			if (nAngle == 0)
			{
				g.DrawString(s, font, m_brush, pt.X, pt.Y, m_format);
				return;
			}
			Graphics gr = g.Graphics;
			GraphicsState state = gr.Save();
			gr.TranslateTransform(pt.X, pt.Y);
			gr.RotateTransform(-nAngle / 10f);
			g.DrawString(s, font, m_brush, 0f, 0f, m_format);
			gr.Restore(state);
		}

		public void Dispose()
		{
			if (m_brush != null)
			{
				m_brush.Dispose();
				m_brush = null;
			}
			if (m_format != null)
			{
				m_format.Dispose();
				m_format = null;
			}
		}
	}
	#endregion

	#region PercLabelInfo
	/// <summary>
	/// What a percentage label needs: the point labels, their count, the format, a reusable
	/// builder and the measured size of a full label.
	/// </summary>
	public struct PercLabelInfo
	{
		public ILabelList m_pLabel;
		public int m_nLabelCount;
		public string m_sFormat;
		public StringBuilder m_sb;
		public Size m_szSizeLabel;
	}
	#endregion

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
		public Graphics g;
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
	/// the size it asks for.
	/// </summary>
	public struct BarBestSize
	{
		public Docked nDockPos;
		public Docked nCurrDockPos;
		public Size sizeAvail;
		public Size size;
		public Rectangle rTotal;
	}
	#endregion
}
