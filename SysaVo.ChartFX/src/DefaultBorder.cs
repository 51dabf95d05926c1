using System;
using System.Drawing;

namespace SysaVo.ChartFX.Base
{
	#region DefaultBorder
	/// <summary>
	/// The plain border a frame or bar has when it is given no other: a line one pixel wide
	/// around it, in its colour or, when it has none, in the frame's colour.
	/// </summary>
	public class DefaultBorder : IAdornment
	{
		private const int c_nWidth = 1;

		private Color m_clr = Color.Empty;
		private IAdornmentHost m_host;

		public DefaultBorder()
		{
		}

		/// <summary>
		/// The border a border picture falls back to; every kind draws the plain line.
		/// </summary>
		public DefaultBorder(BorderType type) : this()
		{
		}

		public Color Color
		{
			get { return m_clr; }
			set { m_clr = value; }
		}

		AdornmentFlags IAdornment.Flags
		{
			get { return AdornmentFlags.None; }
		}

		IAdornmentHost IAdornment.Host
		{
			get { return m_host; }
			set { m_host = value; }
		}

		/// <summary>
		/// Draws the line around rectFull.
		/// </summary>
		AdornmentFlags IAdornment.Draw(AdornmentItem item, IGraphicsEx graph, ref Rectangle rectFull, ref AdornmentInfo info, ref PaintInfo pi)
		{
			Color clr = m_clr;
			if (clr.IsEmpty)
				clr = (m_host != null) ? m_host.FrameAmbient.GetElementColor(ElementColor.Frame, Color.Empty) : SystemColors.ControlDark;
			Rectangle r = rectFull;
			DefaultBorderCore.DrawEdge(graph, ref r, BorderCoreType.Rectangle, BorderCoreFlag.LTRB, clr, false);
			return AdornmentFlags.Handled;
		}

		void IAdornment.GetInternalOffset(IAdornment adorn, InternalBorder intrBorder, out int iPos, out int iSize)
		{
			iPos = 0;
			iSize = c_nWidth;
		}

		/// <summary>
		/// What the border leaves inside orig: the rectangle one line in.
		/// </summary>
		void IAdornment.RecalcLayout(AdornmentItem item, ref Rectangle orig, ref Rectangle cont, int nParam)
		{
			cont = Rectangle.Inflate(orig, -c_nWidth, -c_nWidth);
		}
	}
	#endregion

	#region DefaultBorderCore
	/// <summary>
	/// Draws the edges of plain borders.
	/// </summary>
	public sealed class DefaultBorderCore
	{
		private DefaultBorderCore()
		{
		}

		/// <summary>
		/// Draws the sides flags names (Left 1, Top 2, Right 4, Bottom 8) of the rectangle r in
		/// clr, without anti-aliasing when NoAntialias is set; with bDeflate, r is moved inside
		/// the sides drawn.
		/// </summary>
		public static void DrawEdge(IGraphicsEx gx, ref Rectangle r, BorderCoreType type, BorderCoreFlag flags, Color clr, bool bDeflate)
		{
			SmoothFlags smooth = gx.Smooth;
			if ((flags & BorderCoreFlag.NoAntialias) != 0)
				gx.Smooth = smooth & ~SmoothFlags.Lines;
			int nRight = r.Right - 1, nBottom = r.Bottom - 1;
			using (Pen pen = new Pen(clr))
			{
				if (((int)flags & 1) != 0)
					gx.DrawLine(pen, r.Left, r.Top, r.Left, nBottom);
				if (((int)flags & 2) != 0)
					gx.DrawLine(pen, r.Left, r.Top, nRight, r.Top);
				if (((int)flags & 4) != 0)
					gx.DrawLine(pen, nRight, r.Top, nRight, nBottom);
				if (((int)flags & 8) != 0)
					gx.DrawLine(pen, r.Left, nBottom, nRight, nBottom);
			}
			gx.Smooth = smooth;
			if (bDeflate)
			{
				int nLeft = ((int)flags & 1), nTop = ((int)flags & 2) >> 1;
				r = Rectangle.FromLTRB(r.Left + nLeft, r.Top + nTop, r.Right - (((int)flags & 4) >> 2), r.Bottom - (((int)flags & 8) >> 3));
			}
		}
	}
	#endregion
}
