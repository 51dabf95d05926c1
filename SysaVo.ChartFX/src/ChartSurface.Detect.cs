using System;
using System.Drawing;

using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	internal sealed partial class ChartSurface
	{
		#region Hit testing of block galleries
		/// <summary>
		/// Block galleries are found by painting their markers one by one into the detection
		/// bitmap, whose pixel (0,0) is the mouse point: the first marker that covers it is the
		/// point under the mouse, and pt gets the marker's projected centre. Outside the plot,
		/// or when no marker covers the point, the surface itself is hit.
		/// </summary>
		private IUIObject HitTestBlockMarkers(PaintMarkPainter b, bool bInsideRect, int px, int py, ref Point pt)
		{
			if (!bInsideRect)
				return this;

			int nChangeSeries, nChangePoint;
			b.ResetDetect();
			while (b.m_nValues != 0)
			{
				b.BeginLoop();
				b.SelectObjects();
				b.PaintCurrentMarker(out nChangeSeries, out nChangePoint);
				if (b.DetectCheck())
				{
					pt = b.m_px3D.Proyect(ref b.m_p3DMarker);
					PointTracker ht = new PointTracker(OwnerChart, b.m_nCurSer, b.m_nCurVal);
					ht.hitType = HitType.chValueObject;
					return ht;
				}
				b.EndLoop(nChangeSeries, nChangePoint);
			}
			return this;
		}
		#endregion

		#region Zoom and crosshairs
		/// <summary>
		/// Starts the zoom rectangle (or the crosshairs) at the mouse point, kept inside the
		/// control rectangle; MouseTracking stretches it and EndMouseTrack zooms to it.
		/// </summary>
		UITrackDirection IUIObjectTrack.BeginMouseTrack(int x, int y)
		{
			x = GraphicsUtil.Clamp(x, Scale.m_rcControl.left, Scale.m_rcControl.right);
			y = GraphicsUtil.Clamp(y, Scale.m_rcControl.top, Scale.m_rcControl.bottom);
			trackRect = new RECT(x, y, x, y);
			tracking = true;
			return UITrackDirection.Both;
		}
		#endregion
	}
}
