using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace SysaVo.ChartFX.Base
{
	/// <summary>
	/// The drawing surface handed to every painter: a System.Drawing.Graphics with the chart's
	/// smoothing switches. Outlines are antialiased when Smooth has Lines, filled shapes when it
	/// has Figures, text when it has Text. Dispose releases the wrapped Graphics.
	/// </summary>
	internal sealed class GraphicsEx : IGraphicsEx, IDisposable
	{
		private Graphics		m_graphics;
		private SmoothFlags		m_nSmooth;
		private object			m_objCurrent;

		public GraphicsEx(Graphics graphics)
		{
			m_graphics = graphics;
		}

		#region Properties
		public Graphics Graphics
		{
			get
			{
				return m_graphics;
			}
		}

		public SmoothFlags Smooth
		{
			get
			{
				return m_nSmooth;
			}
			set
			{
				m_nSmooth = value;
				m_graphics.TextRenderingHint = ((value & SmoothFlags.Text) != 0) ? TextRenderingHint.AntiAlias : TextRenderingHint.SystemDefault;
			}
		}

		/// <summary>
		/// The chart element being painted (a title, stripe or axis), or null.
		/// </summary>
		public object CurrentObject
		{
			get
			{
				return m_objCurrent;
			}
			set
			{
				m_objCurrent = value;
			}
		}

		/// <summary>
		/// GDI+ draws and fills cardinal curves itself, so both curve bits are set.
		/// </summary>
		public GraphicsExCaps Caps
		{
			get
			{
				return (GraphicsExCaps)(1 | 2);
			}
		}
		#endregion

		#region Lines and outlines
		public void DrawLine(Pen pen, int x1, int y1, int x2, int y2)
		{
			SelectSmoothing(SmoothFlags.Lines);
			m_graphics.DrawLine(pen, x1, y1, x2, y2);
		}

		public void DrawArc(Pen pen, int x, int y, int width, int height, double startAngle, double sweepAngle)
		{
			SelectSmoothing(SmoothFlags.Lines);
			m_graphics.DrawArc(pen, x, y, width, height, (float)startAngle, (float)sweepAngle);
		}

		public void DrawRectangle(Pen pen, int x, int y, int width, int height)
		{
			SelectSmoothing(SmoothFlags.Lines);
			m_graphics.DrawRectangle(pen, x, y, width, height);
		}

		public void DrawRectangle(Pen pen, Rectangle rect)
		{
			DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
		}

		public void DrawEllipse(Pen pen, int x, int y, int width, int height)
		{
			SelectSmoothing(SmoothFlags.Lines);
			m_graphics.DrawEllipse(pen, x, y, width, height);
		}

		public void DrawPolygon(Pen pen, Point[] points)
		{
			SelectSmoothing(SmoothFlags.Lines);
			m_graphics.DrawPolygon(pen, points);
		}

		public void DrawPath(Pen pen, GraphicsPath path)
		{
			SelectSmoothing(SmoothFlags.Lines);
			m_graphics.DrawPath(pen, path);
		}
		#endregion

		#region Filled shapes
		public void FillRectangle(Brush brush, int x, int y, int width, int height)
		{
			SelectSmoothing(SmoothFlags.Figures);
			m_graphics.FillRectangle(brush, x, y, width, height);
		}

		public void FillRectangle(Brush brush, Rectangle rect)
		{
			FillRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height);
		}

		public void FillRectangles(Brush brush, Rectangle[] rects)
		{
			SelectSmoothing(SmoothFlags.Figures);
			m_graphics.FillRectangles(brush, rects);
		}

		public void FillEllipse(Brush brush, int x, int y, int width, int height)
		{
			SelectSmoothing(SmoothFlags.Figures);
			m_graphics.FillEllipse(brush, x, y, width, height);
		}

		public void FillPolygon(Brush brush, Point[] points)
		{
			SelectSmoothing(SmoothFlags.Figures);
			m_graphics.FillPolygon(brush, points);
		}

		public void FillPath(Brush brush, GraphicsPath path)
		{
			SelectSmoothing(SmoothFlags.Figures);
			m_graphics.FillPath(brush, path);
		}
		#endregion

		#region Images and text
		public void DrawImage(Image image, Rectangle rect)
		{
			m_graphics.DrawImage(image, rect);
		}

		public void DrawImage(Image image, int x, int y)
		{
			m_graphics.DrawImage(image, x, y);
		}

		public void DrawString(string s, Font font, Brush brush, float x, float y, StringFormat format)
		{
			m_graphics.DrawString(s, font, brush, x, y, format);
		}

		public void DrawString(string s, Font font, Brush brush, RectangleF rect, StringFormat format)
		{
			m_graphics.DrawString(s, font, brush, rect, format);
		}

		public SizeF MeasureString(string s, Font font)
		{
			return m_graphics.MeasureString(s, font);
		}

		/// <summary>
		/// The line spacing of the font on this surface, rounded up to whole pixels.
		/// </summary>
		public int GetFontHeight(Font font)
		{
			return (int)Math.Ceiling(font.GetHeight(m_graphics));
		}
		#endregion

		public void Dispose()
		{
			if (m_graphics != null)
			{
				m_graphics.Dispose();
				m_graphics = null;
			}
		}

		/// <summary>
		/// Antialiasing is on for the kind of drawing named by the flag when Smooth holds it.
		/// </summary>
		private void SelectSmoothing(SmoothFlags flag)
		{
			SmoothingMode mode = ((m_nSmooth & flag) != 0) ? SmoothingMode.AntiAlias : SmoothingMode.None;
			if (m_graphics.SmoothingMode != mode)
				m_graphics.SmoothingMode = mode;
		}
	}
}
