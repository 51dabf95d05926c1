using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX;

namespace SysaVo.ChartFX.GalleryObj
{
	public sealed partial class Curve
	{
		/// <summary>
		/// Tension of the curve the surface draws itself (a cardinal spline).
		/// </summary>
		private const float NativeTension = 0.5f;

		/// <summary>
		/// Solves the natural cubic spline through the collected points: secondDeriv gets the
		/// second derivative at each point (zero at both ends), which GetBezierY blends between
		/// neighbours. coefC keeps the width of each interval and coefU the forward pass of the
		/// tridiagonal solve. Points with equal x count one pixel apart, as in GetBezierY.
		/// </summary>
		private void FindCurve(PaintMarkBase pmb)
		{
			int n = pointIndex;
			if (n < 2)
				return;

			for (int i = 0; i < n - 1; i++)
			{
				coefC[i] = GetDeltaX(i);
				if (coefC[i] == 0)
					coefC[i] = 1;
			}

			secondDeriv[0] = coefU[0] = 0;
			for (int i = 1; i < n - 1; i++)
			{
				double hPrev = coefC[i - 1], hNext = coefC[i];
				double sig = hPrev / (hPrev + hNext);
				double p = sig * secondDeriv[i - 1] + 2;
				secondDeriv[i] = (sig - 1) / p;
				double dSlope = (points[i + 1].Y - points[i].Y) / hNext - (points[i].Y - points[i - 1].Y) / hPrev;
				coefU[i] = (6 * dSlope / (hPrev + hNext) - sig * coefU[i - 1]) / p;
			}
			secondDeriv[n - 1] = 0;
			for (int k = n - 2; k >= 0; k--)
				secondDeriv[k] = secondDeriv[k] * secondDeriv[k + 1] + coefU[k];
		}

		/// <summary>
		/// Lets the surface draw nSegments segments of the curve from point nStart; a curve area
		/// is also filled down to the zero line when the surface fills curves itself. In 3D the
		/// points are projected at the depth of the series first.
		/// </summary>
		private void PaintCurve(PaintMarkBase pmb, int nStart, int nSegments)
		{
			if (nSegments < 1)
				return;

			Point[] pts = new Point[nSegments + 1];
			Point3D p3D;
			bool b3D = pmb.IsType(ChartType.Chart3D);
			for (int i = 0; i <= nSegments; i++)
			{
				pts[i] = points[nStart + i];
				if (b3D)
				{
					p3D = new Point3D(pts[i].X, pts[i].Y, pmb.m_p3DMarker.z);
					pts[i] = pmb.m_px3D.Proyect(ref p3D);
				}
			}

			Graphics g = pmb.m_gx.Graphics;
			Gallery gallery = pmb.m_attributesThis.m_nGallery;
			if (useNativeFill && (gallery == Gallery.CurveArea || gallery == Gallery.Area))
			{
				Point ptLast = points[nStart + nSegments], ptFirst = points[nStart];
				Point[] ptsBase = new Point[] { new Point(ptLast.X, pmb.m_xyZero), new Point(ptFirst.X, pmb.m_xyZero) };
				if (b3D)
				{
					for (int i = 0; i < ptsBase.Length; i++)
					{
						p3D = new Point3D(ptsBase[i].X, ptsBase[i].Y, pmb.m_p3DMarker.z);
						ptsBase[i] = pmb.m_px3D.Proyect(ref p3D);
					}
				}
				GraphicsPath path = new GraphicsPath();
				path.AddCurve(pts, 0, nSegments, NativeTension);
				path.AddLines(ptsBase);
				path.CloseFigure();
				if (pmb.m_brushFill != null)
					pmb.m_gx.FillPath(pmb.m_brushFill, path);
				path.Dispose();
			}
			g.DrawCurve(pmb.m_penBorder, pts, 0, nSegments, NativeTension);
		}
	}
}
