using System;
using System.Drawing;
using System.Drawing.Drawing2D;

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
}
