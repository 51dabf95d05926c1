/*
 * Draws a single series as a pyramid of stacked slabs, where each slab's lower edge is placed so
 * the triangle above it has an area proportional to the running total. Each slab is a cylinder
 * from the 3D helper, optionally labelled with its percentage. In detection mode the loop stops at
 * the first slab that DetectCheck reports.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.Drawing;

using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Design;

namespace SysaVo.ChartFX.GalleryObj
{
    /// <summary>
    /// Encapsulates the Pyramid proyector.
    /// </summary>
    public sealed class Pyramid : IGalleryType
	{
		void	IGalleryType.Reset()
		{
		}

		int		IGalleryType.GetNumSeries(int nSeries)
		{
			return 1;
		}

		GalleryProp		IGalleryType.GetProperties(int nSeries)
		{
			return GalleryProp.ProhibitMulti | GalleryProp.RequireSorted | GalleryProp.Compound | GalleryProp.SizeVariant | GalleryProp.UpdateMulti | GalleryProp.Size | GalleryProp.ValueVariant;
		}

		object	IGalleryType.GetAttr(int nSeries, GalleryAttribute nAttr, int idxValue, PaintMarkBase paintMark)
		{
			return null;
		}
		
		void	IGalleryType.Paint(int nSeries, PaintMarkBase paintMark, out int nSeriesJump, out int nExtraSeries)
		{
			double	percentage, radValue, volume;
			int		radX;
			Point3D	ptBottom = new Point3D();
			Point3D	ptTop = new Point3D();
			int		bottom, newBottom;
			int		rcWidth, rcHeight;
			int		cx;
			
			nSeriesJump = 1;
			nExtraSeries = 0;

			PercLabelInfo plInfo = paintMark.InitPercentageLabel();
			bool	labels = paintMark.IsType(ChartType.PointLabels) || plInfo.m_nLabelCount != 0;

			IData	data = paintMark.m_data;
			int nValues = data.Points;
			Flag3D	nFlags = 0;

			// In 3D without the 3D view, zMax scaled by 0.7071 is taken from the width, top and
			// height.
			int	cMargin = paintMark.IsType(ChartType.Chart3D) && !paintMark.m_px3D.Show3DView ? (int)(paintMark.m_scaleInfo.m_zMax * 0.7071) : 0;
			Rectangle	rcTemp = paintMark.m_rcChart;
			rcTemp.Width -= cMargin;
			rcTemp.Y     += cMargin;
			rcTemp.Height-= cMargin;

			// A triangle of height h and aspect ratio H/W has area h²/(2·ratio), so h =
			// sqrt(2·area·ratio). Example: W 200, H 100, half the total accumulated gives area
			// 5000 and h ≈ 70.
			double volumeMax = (double)rcTemp.Height*(double)rcTemp.Width/2.0;
			double ratio = (double)rcTemp.Height/(double)rcTemp.Width;

			newBottom = rcTemp.Top;
			radValue = 0;
			Face faces   = Face.Bottom | Face.Smooth | (Face)paintMark.m_attributesThis.m_nBorderEffect;
			// rcWidth takes the rectangle's height and rcHeight its width.
			rcWidth = rcTemp.Height;
			rcHeight= rcTemp.Width;
			cx = (rcTemp.Right + rcTemp.Left)/2;
			DrawText	dtPercentage = new DrawText(paintMark.m_attributesThis.m_clrLabel, StringAlignment.Near, StringAlignment.Far);

			bool	bCheckResult = false;
			for(int loop=0; loop<nValues; loop++)
			{
				ptTop.x = rcTemp.Left;
				ptTop.y = newBottom;
				ptTop.z = 0;

				paintMark.m_nCurVal = loop;
				paintMark.BeginLoop();
				// Zero values draw nothing and skip EndLoop.
				if(paintMark.m_dMarkerValue == 0.0)
					continue;
				percentage = paintMark.m_dMarkerValue / paintMark.m_dTotalSeries;
				volume = paintMark.m_dAcumMax * volumeMax / paintMark.m_dTotalSeries;
				radValue = Math.Sqrt(2.0 * volume * ratio);
				bottom = newBottom = rcTemp.Top + (int)radValue;
				radX = rcWidth - (int)radValue;

				ptBottom.x = rcTemp.Right;
				ptBottom.y = bottom;
				ptBottom.z = paintMark.m_scaleInfo.m_zMax;

				if(paintMark.IsType(ChartType.Shadows))
					nFlags |= Flag3D.Shadow;
				else
					nFlags &= ~Flag3D.Shadow;

				paintMark.SelectObjects();
				paintMark.m_px3D.SelectMarker(paintMark.m_gx, paintMark.m_nCurSer, loop);
				
				// At least four sides are used, and only the last slab gets the Cut face.
				paintMark.m_px3D.Cylinder(paintMark.m_gx, ptTop, ptBottom, 
										  paintMark.m_brushFill, paintMark.m_penBorder, null, Math.Max(Math.Abs(paintMark.m_attributesThis.m_nCylSides), (short)4), 
										  (loop < nValues-1) ? faces : faces | Face.Cut, 
										  nFlags, rcWidth, radX);

				if(paintMark.m_bDetecting)
				{
					if(paintMark.DetectCheck())
					{
						bCheckResult = true;
						break;
					}
				}
				else if(labels)
				{	//Draw Labels inside the pyramid
					ptTop.x = cx + GraphicsUtil.MulDiv(rcWidth - (radX + (ptBottom.y - ptTop.y)/2), rcHeight/2, rcWidth);
					ptTop.y = (ptTop.y + ptBottom.y)/2;
					ptTop.z = paintMark.m_scaleInfo.m_zMax/2;
					Point	pt = paintMark.m_px3D.Proyect(ref ptTop);
					string	strPercentage = paintMark.GetPercentageLabel(plInfo, percentage);
					paintMark.m_attributesThis.m_axis.GetAxisLabel(ref strPercentage);
					dtPercentage.DrawString(paintMark.m_gx, paintMark.m_fontLabels, strPercentage, pt);
				}
				paintMark.EndLoop(0, 0);
			}
			// A detection hit zeroes both out values; otherwise the helper's value count and
			// current value are restored as in Pie.
			if(bCheckResult)
				nSeriesJump = nExtraSeries = 0;
			else
			{
				paintMark.m_nValues -= nValues-1;
				paintMark.m_nCurVal = paintMark.m_nLastVal;
			}
		}
	}
}
