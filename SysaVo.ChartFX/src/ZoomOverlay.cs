using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SysaVo.ChartFX
{
	/// <summary>
	/// A magnifying lens over the plot surface: it follows the mouse and shows the chart under
	/// it enlarged by its factor, framed in the palette's first colour. The surface paints it
	/// last (DrawLens) and drops it on the next click.
	/// </summary>
	internal sealed class ZoomOverlay : IDisposable
	{
		private const int c_nRadius = 60;

		private Control m_surface;
		private ColorPalette m_palette;
		private int m_nFactor;
		private Point m_ptMouse;
		private Bitmap m_bmpChart;
		private bool m_bCapturing;

		/// <summary>
		/// A lens over surface enlarging nFactor times.
		/// </summary>
		public ZoomOverlay(Control surface, ColorPalette palette, int nFactor)
		{
			m_surface = surface;
			m_palette = palette;
			m_nFactor = Math.Max(nFactor, 1);
			m_ptMouse = surface.PointToClient(Control.MousePosition);
			m_surface.MouseMove += new MouseEventHandler(OnMouseMove);
			m_surface.Invalidate();
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			m_ptMouse = new Point(e.X, e.Y);
			m_surface.Invalidate();
		}

		/// <summary>
		/// Draws the lens at the mouse over what the surface has painted: the chart is taken
		/// once, without the lens, and the part under the mouse is drawn enlarged in a circle.
		/// </summary>
		public void DrawLens(Graphics g)
		{
			if (m_bCapturing || m_surface.Width <= 0 || m_surface.Height <= 0)
				return;
			if (m_bmpChart == null)
			{
				m_bCapturing = true;
				m_bmpChart = new Bitmap(m_surface.Width, m_surface.Height);
				m_surface.DrawToBitmap(m_bmpChart, new Rectangle(Point.Empty, m_surface.Size));
				m_bCapturing = false;
			}
			Rectangle rLens = new Rectangle(m_ptMouse.X - c_nRadius, m_ptMouse.Y - c_nRadius, 2 * c_nRadius, 2 * c_nRadius);
			int nSource = 2 * c_nRadius / m_nFactor;
			Rectangle rSource = new Rectangle(m_ptMouse.X - nSource / 2, m_ptMouse.Y - nSource / 2, nSource, nSource);
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddEllipse(rLens);
				Region clip = g.Clip;
				g.SetClip(path);
				g.FillRectangle(SystemBrushes.Window, rLens);
				g.DrawImage(m_bmpChart, rLens, rSource, GraphicsUnit.Pixel);
				g.Clip = clip;
			}
			Color clrFrame = (m_palette != null && m_palette.Colors != null) ? m_palette.Colors[0] : SystemColors.ControlDark;
			using (Pen pen = new Pen(clrFrame, 2))
				g.DrawEllipse(pen, rLens);
		}

		public void Dispose()
		{
			m_surface.MouseMove -= new MouseEventHandler(OnMouseMove);
			if (m_bmpChart != null)
			{
				m_bmpChart.Dispose();
				m_bmpChart = null;
			}
		}
	}
}
