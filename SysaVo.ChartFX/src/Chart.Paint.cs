using System;
using System.Drawing;
using System.Windows.Forms;

using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	public partial class Chart
	{
		#region Changes
		/// <summary>
		/// Records a change: the margins named in flags are computed again, the layout is redone
		/// and the chart repaints, except while a data source is loading.
		/// </summary>
		internal void SetPropChanged(SetPropFlag flags)
		{
			Scale.PendingProps |= flags & SetPropFlag.LPROP_MARGIN_ALL;
			Scale.m_bNeedResize = true;
			if ((PendingRender & RenderFlags.DataLoading) == 0)
				Invalidate(true);
		}
		#endregion

		#region Painting
		/// <summary>
		/// Paints the chart into rc, which the plot surface has laid out: the random data of a
		/// chart without data is made first, then the background, walls, stripes, axes,
		/// constant lines, the series through their galleries, and the titles. A refused
		/// licence paints its status instead.
		/// </summary>
		internal void PaintChart(PaintBar nBar, IGraphicsEx gx, ref Rectangle rc)
		{
			if (!IsLicensed)
			{
				PaintLicenseStatus(gx.Graphics, rc);
				return;
			}
			UpdatePendingData();
			Scale.UpdateLayout(gx, false, ref rc, 0);
			PaintPlot(gx);
		}

		/// <summary>
		/// Lays the chart out in rc (printing when bPrint), so that bars and the printer can
		/// measure against it.
		/// </summary>
		internal void LayoutInRect(IGraphicsEx gx, bool bPrint, ref Rectangle rc)
		{
			UpdatePendingData();
			Scale.m_bPrint = bPrint;
			Scale.m_bNeedResize = true;
			Scale.UpdateLayout(gx, bPrint, ref rc, 0);
		}

		/// <summary>
		/// Lays the chart out in the plot surface, when it needs it.
		/// </summary>
		internal void LayoutInPlotArea(IGraphicsEx gx, bool bPrint)
		{
			// A bar asking for its best size has no graphics at hand: the plot's is used.
			if (gx == null)
			{
				using (IGraphicsEx gxPlot = GraphicsUtil.GetControlGraphics(PlotArea))
					LayoutInPlotArea(gxPlot, bPrint);
				return;
			}
			Rectangle rc = PlotArea.DisplayRectangle;
			UpdatePendingData();
			Scale.m_bPrint = bPrint;
			Scale.UpdateLayout(gx, bPrint, ref rc, 0);
		}

		private void PaintPlot(IGraphicsEx gx)
		{
			PaintMarkPainter painter = new PaintMarkPainter(this, false, true);
			painter.m_gx = gx;
			Rectangle[] rects = Scale.GetChartRects();

			painter.PaintBackdrop(gx, null, true, System.Drawing.Point.Empty);
			painter.DrawAxesFrame(gx, m_axesStyle, true, null);
			if (stripeList != null)
				stripeList.DrawStripes(painter, gx);
			m_axes.ComputeFlags(painter, gx, rects, BorderFlags.Default);
			painter.DrawAxisLines(gx, true, false);
			// Constant lines are drawn behind the series, threshold lines in front of them.
			if (constantLines != null)
				constantLines.DrawAll(painter, gx, false);
			if (painter.BeginPaint(true))
			{
				painter.PaintMarkers(gx);
				painter.EndPaint();
			}
			if (constantLines != null)
				constantLines.DrawAll(painter, gx, true);
			painter.DrawAxesFrame(gx, m_axesStyle, false, null);
			if (legend != null)
				legend.DrawTitles(painter, gx, rects);
			painter.Restore();
		}

		/// <summary>
		/// A refused chart has no plot surface showing and paints its licence status itself.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (!IsLicensed)
				PaintLicenseStatus(e.Graphics, ClientRectangle);
		}
		#endregion

		#region IFrameClient
		IDisplayInfo IFrameClient.DisplayInfo
		{
			get { return Scale; }
		}

		/// <summary>
		/// The chart makes its bars through the command UI; a saved bar it does not know is
		/// loaded as a plain bar by the frame.
		/// </summary>
		IBar IFrameClient.CreateKnownBar(int id)
		{
			return ChartBarHelper.CreateBar(this, (ChartType)id);
		}

		void IFrameClient.GetAdornmentInfo(ref AdornmentInfo info)
		{
			info.host = this;
			info.clrBack = BackColor;
			info.clrExternal = Parent != null ? Parent.BackColor : BackColor;
		}

		/// <summary>
		/// The frame has laid out its bars: the plot surface takes the room left in the middle.
		/// Finalize only ends a layout for painting, which Layout then does.
		/// </summary>
		void IFrameClient.LayoutClient(BarLayoutEventArgs args, LayoutClientState state)
		{
			switch (state)
			{
				case LayoutClientState.Values:
					PlotArea.Bounds = args.m_rect;
					break;
				case LayoutClientState.Layout:
					// A bitmap, metafile or page is laid out in the rectangle it is painted in.
					Scale.m_bNeedResize = true;
					Scale.UpdateLayout(args.m_gx, Scale.m_bPrint, ref args.m_rect, 0);
					break;
				case LayoutClientState.Reset:
					Scale.m_bNeedResize = true;
					break;
			}
		}

		/// <summary>
		/// The frame paints the chart into a bitmap, metafile or page.
		/// </summary>
		void IFrameClient.PaintClient(PaintBar flags, IGraphicsEx gx, ref Rectangle rect)
		{
			PaintChart(flags, gx, ref rect);
		}
		#endregion

		#region IAdornmentHost
		/// <summary>
		/// The chart has no element of its own for a border to place: border data numbers none
		/// that it knows, so nothing is drawn and the bounds stay as given.
		/// </summary>
		void IAdornmentHost.DrawElement(IGraphicsEx gx, AdornmentElement element, ref Rectangle rect)
		{
		}

		IFrameAmbient IAdornmentHost.FrameAmbient
		{
			get { return this; }
		}

		void IAdornmentHost.OnAdornmentDirty(bool bLayout, bool bRepaint)
		{
			if (bLayout)
			{
				using (IGraphicsEx gx = GraphicsUtil.GetControlGraphics(this))
					barFrame.RecalcLayout(gx, LayoutFlag.Reset);
			}
			if (bRepaint)
				Invalidate(true);
		}

		void IAdornmentHost.PaintBackground(ref PaintInfo info, ref Rectangle r, ToolBorder border)
		{
			GraphicsUtil.PaintBackgroundByRef(ref info, ref r, barFrame.RearAdornment, BackColor);
		}

		void IAdornmentHost.RecalcLayout(bool bForce)
		{
			if (bForce)
				SetPropChanged(SetPropFlag.All);
			else
				Invalidate(true);
		}

		Color IFrameAmbient.GetElementColor(ElementColor elem, Color color)
		{
			return ColorManager.ResolveColor(elem, color);
		}
		#endregion
	}
}
