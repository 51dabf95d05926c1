using System;
using System.Drawing;

using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	public sealed partial class ScaleInfo
	{
		#region Layout
		/// <summary>
		/// Lays the chart out in cc: the margins still pending, the plot rectangle, the pixel
		/// range of the value and category axes, the 3D depth with its walls, the steps and pixel
		/// factors of the axes, the marks shown with their spacing, the series side by side or in
		/// depth, and the order in which series and points are walked. A change made on the way
		/// that moves the margins (an axis scroll bar showing up) asks UpdateLayout for a second
		/// pass through m_bNeedResize.
		/// </summary>
		private void ComputeSizes(IGraphicsEx g, ref Rectangle cc, bool bPrint)
		{
			m_bNeedResize = false;
			m_bPrint = bPrint;
			m_rcControl = (RECT)cc;

			GlobalAttributes attributes = OwnerChart.Attributes;
			ChartDataStore data = OwnerChart.dataStore;
			Axis axisX = OwnerChart.AxisX;

			m_dwTypeProp = attributes.m_dwTypeProp;
			UpdateHorizontalFlag();
			m_bUseXData = data.XValues != null && (m_dwTypeProp & GalleryProp.XYValue) != 0;
			m_bMultiStacked = (attributes.MultiFlags & MultiFlag.MultiMultiStacked) != 0;

			// The category axis is bounded before the margins: an axis's side depends on whether
			// the axis crossing it runs backwards.
			if ((axisX.Style2 & AxisStyle.AutoScale) != 0)
				ComputeAxisBounds();
			if ((PendingProps & SetPropFlag.LPROP_MARGIN_ALL) != 0)
				ComputeMargin();
			RECT offsets = OwnerChart.offsets;
			m_rcChart = new RECT(m_rcControl.left + offsets.left, m_rcControl.top + offsets.top,
				Math.Max(m_rcControl.right - offsets.right, m_rcControl.left + offsets.left + 1),
				Math.Max(m_rcControl.bottom - offsets.bottom, m_rcControl.top + offsets.top + 1));

			// The value axis grows upward (rightward on a horizontal chart) from its minimum, the
			// category axis rightward (upward) from its first point.
			if (m_bHorizontal)
			{
				m_xyMin = m_rcChart.left;
				m_xyMax = m_rcChart.right;
				m_iSig = 1;
				m_xyXMin = m_rcChart.bottom;
				m_xyXMax = m_rcChart.top;
				m_iXsig = -1;
			}
			else
			{
				m_xyMin = m_rcChart.bottom;
				m_xyMax = m_rcChart.top;
				m_iSig = -1;
				m_xyXMin = m_rcChart.left;
				m_xyXMax = m_rcChart.right;
				m_iXsig = 1;
			}
			int nLengthX = Math.Abs(m_xyXMax - m_xyXMin);
			int nLengthY = Math.Abs(m_xyMax - m_xyMin);

			// series shown, and how they share the room of one point
			int nSeries = data.SeriesCount;
			m_nVisibleSeries = 0;
			for (int s = 0; s < nSeries; s++)
			{
				if (OwnerChart.GetSeriesAttr(s, MultiFlag.Visibility).Visible)
					m_nVisibleSeries++;
			}
			int nReq = Math.Max(attributes.GetReqSeries(), 1);
			int nElements = Math.Max((m_nVisibleSeries + nReq - 1) / nReq, 1);
			bool bStacked = attributes.m_nStacked != 0;
			if (attributes.IsType(ChartType.Clustered) || (m_dwTypeProp & GalleryProp.Compound) != 0)
			{
				m_nDepth = nElements;
				m_nSideBySide = 1;
			}
			else
			{
				m_nDepth = 1;
				m_nSideBySide = (bStacked || (m_dwTypeProp & GalleryProp.NoSideBySide) != 0) ? 1 : nElements;
			}

			PaintMarkPainter painter = new PaintMarkPainter(OwnerChart, false, false);
			painter.m_gx = g;
			ComputeDepth(painter);

			// axes: range, step, hidden steps and pixels per unit
			AxisCollection axes = OwnerChart.Axis;
			axes.UpdateScales(true, false);
			if ((axisX.Style2 & AxisStyle.AutoScale) != 0)
				ComputeAxisBounds();
			axes.LayoutAxes(painter, nLengthX, nLengthY);
			axes.UpdateScaleFlags();

			// the points shown and the room each one takes along the category axis
			int nPoints = data.PointCount;
			if (m_bUseXData)
				m_nNumMark = nPoints;
			else
				m_nNumMark = Math.Max(Math.Min(nPoints, (int)Math.Round(Math.Abs(axisX.ViewMax - axisX.ViewMin))), 0);
			m_xyDist = (m_nNumMark > 0) ? nLengthX / m_nNumMark : nLengthX;
			m_nRemainder = nLengthX - m_xyDist * Math.Max(m_nNumMark, 1);

			ComputeSeriesDraw(painter, 0, Math.Max(nSeries - 1, 0));
			painter.Restore();

			if ((PendingProps & SetPropFlag.LPROP_MARGIN_ALL) != 0)
				m_bNeedResize = true;
		} // ComputeSizes

		/// <summary>
		/// The depth of the 3D box (zero when flat), the depth each series row gets, how far the
		/// box is displaced on screen, and on which sides the walls stand: the back wall and the
		/// side wall are the faces turned away from the viewer, the floor is shown when the box is
		/// seen from above.
		/// </summary>
		private void ComputeDepth(PaintMarkPainter painter)
		{
			painter.SetClusterBounds(1, -1, 100);
			m_zDist = m_zMax / Math.Max(m_nDepth, 1);

			if (!painter.IsType(ChartType.Chart3D))
			{
				m_zDesp = 0;
				m_zSig = -1;
				m_zWall = 0;
				m_x3DSig = -1;
				m_xWall = m_rcChart.left;
				m_bFloor = true;
				return;
			}

			Point3D p3D = new Point3D(0, 0, 0);
			Point ptFront = painter.m_px3D.Proyect(ref p3D);
			p3D.z = m_zMax;
			Point ptBack = painter.m_px3D.Proyect(ref p3D);
			m_zDesp = Math.Max(Math.Abs(ptBack.X - ptFront.X), Math.Abs(ptBack.Y - ptFront.Y));

			Point3D normal;
			bool bFrontVisible = painter.m_px3D.IsVisible(0, 0, 100, out normal);
			m_zSig = bFrontVisible ? -1 : 1;
			m_zWall = bFrontVisible ? 0 : m_zMax;
			bool bRightVisible = painter.m_px3D.IsVisible(100, 0, 0, out normal);
			m_x3DSig = bRightVisible ? -1 : 1;
			m_xWall = bRightVisible ? m_rcChart.left : m_rcChart.right;
			m_bFloor = painter.m_px3D.IsVisible(0, -100, 0, out normal);
		}
		#endregion

		#region Limit lines
		/// <summary>
		/// A vertical line at x across the plot. In 3D a layer line lies on the back wall and, when
		/// the floor shows, across the floor to the front; otherwise it stands in the front plane.
		/// </summary>
		internal void ShowVertLimit(PaintMarkBase pms, IGraphicsEx gx, Pen pen, int x, bool bLayer)
		{
			if (!pms.IsType(ChartType.Chart3D))
			{
				gx.DrawLine(pen, x, m_rcChart.top, x, m_rcChart.bottom);
				return;
			}
			int zFront = (m_zSig > 0) ? 0 : m_zMax;
			if (!bLayer)
			{
				pms.m_px3D.DrawLine(gx, pen, x, m_rcChart.top, zFront, x, m_rcChart.bottom, zFront);
				return;
			}
			pms.m_px3D.DrawLine(gx, pen, x, m_rcChart.top, m_zWall, x, m_rcChart.bottom, m_zWall);
			if (m_bFloor)
				pms.m_px3D.DrawLine(gx, pen, x, m_rcChart.bottom, m_zWall, x, m_rcChart.bottom, zFront);
		}

		/// <summary>
		/// A horizontal line at y across the plot. In 3D a layer line lies on the back wall and
		/// along the side wall to the front; otherwise it stands in the front plane.
		/// </summary>
		internal void ShowHorzLimit(PaintMarkBase pms, IGraphicsEx gx, Pen pen, int y, bool bLayer)
		{
			if (!pms.IsType(ChartType.Chart3D))
			{
				gx.DrawLine(pen, m_rcChart.left, y, m_rcChart.right, y);
				return;
			}
			int zFront = (m_zSig > 0) ? 0 : m_zMax;
			if (!bLayer)
			{
				pms.m_px3D.DrawLine(gx, pen, m_rcChart.left, y, zFront, m_rcChart.right, y, zFront);
				return;
			}
			pms.m_px3D.DrawLine(gx, pen, m_rcChart.left, y, m_zWall, m_rcChart.right, y, m_zWall);
			pms.m_px3D.DrawLine(gx, pen, m_xWall, y, m_zWall, m_xWall, y, zFront);
		}
		#endregion

		#region IDisplayInfo
		int IDisplayInfo.XScrToPrn(int n)
		{
			return ScreenToPrinterX(n);
		}
		#endregion
	}
}
