/*
 * Area gallery type that reports one series and the same property flags for every gallery index,
 * and draws one area segment as 3D cubes between two x pixels. Clip splits a segment whose ends
 * lie on opposite sides of the zero line into two cubes that meet at the crossing. It then draws
 * the point marker through Line.DrawPointMarker.
 */
using System.Drawing;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX;

namespace SysaVo.ChartFX.GalleryObj
{
	/******************************* Area *******************************/
/// <exclude/>
public sealed partial class Area : IGalleryType
{
	int prevX, prevY, prevX2, prevY2;
	IntPoint[] points;
	double prevValue;
	void IGalleryType.Reset()
	{
	}

	int IGalleryType.GetNumSeries(int nIndex)
	{
		return 1;
	}
	GalleryProp IGalleryType.GetProperties(int nIndex)
	{
		return GalleryProp.Stacking | GalleryProp.Zero | GalleryProp.Connected |
			GalleryProp.Negative | GalleryProp.Indexing | GalleryProp.Marker;
	}

	object IGalleryType.GetAttr(int nIndex, GalleryAttribute enumAttribute, int nSerIndex, PaintMarkBase pmb)
	{
		return null;
	}

	/******** NEGATIVE CLIPPING ********/
	private void Clip(PaintMarkBase pmb, int x1, int y1, int x2, int y2, int y3, int y4, Face f)
	{
		//if the points are backwards, fix it
		if (x1 > x2)
		{
			// Each y value moves with its end, so y1 and y3 stay at x1 and y2 and y4 stay at x2.
			GraphicsUtil.SwapInts(ref x1, ref x2);
			GraphicsUtil.SwapInts(ref y1, ref y2);
			GraphicsUtil.SwapInts(ref y3, ref y4);
		}
		Point3D p1, p2;
		p1.z=pmb.m_p3DMarker.z;
		p2.z=pmb.m_p3DMarker.z+pmb.m_zWidth;

		int x;
		int y0 = pmb.m_axis.ValueToPixel(pmb.m_fZero);

		Brush brushClipped = pmb.m_nClipped != Outside.None? pmb.m_brushClipped: null;	// GDI+

		// The comparisons are strict, so an end lying exactly on the zero pixel takes the
		// single-cube branch.
		if ((y2 > y0 && y1 < y0) || (y2 < y0 && y1 > y0))
		{
			//clip needed
			double slope, b;
			// The crossing is taken from the y3-y4 line when that line crosses zero, otherwise
			// from the y1-y2 line.
			if ((y3 > y0 && y4 < y0) || (y3 < y0 && y4 > y0))
			{
				slope = ((double)y4-(double)y3)/((double)x2-(double)x1);
				b = (double)y3 - slope*x1;
			}
			else
			{
				slope = (double)(y2-y1)/(double)(x2-x1);
				b = (double)y1 - slope*x1;
			}

			// Example: x1=0, y1=10, x2=20, y2=30 and y0=20, with y3/y4 not crossing, give slope 1,
			// b 10 and a crossing at x 10.
			x = (int)(((double)y0-b)/slope);
	
			p1.x = x1;
			p1.y = y1;
			p2.x = x;
			p2.y = y0;
			if (y1 < y0)
				pmb.m_px3D.Cube(pmb.m_gx,
					p1, p2, pmb.m_brushFill, pmb.m_penBorder, brushClipped, f, 0, y3-y0, y0-y1);
			else
				pmb.m_px3D.Cube(pmb.m_gx,
					p1, p2, pmb.m_brushFill, pmb.m_penBorder, brushClipped, f, 0, y3 > y0? y3-y0: 0, y0-y1);

			p1.x = x;
			p1.y = y0;
			p2.x = x2;
			p2.y = y2;
			if (y2 > y0)
				pmb.m_px3D.Cube(pmb.m_gx,
					p1, p2, pmb.m_brushFill, pmb.m_penBorder, brushClipped, f, 0, y0-y2, y4 > y0? y4-y0: 0);
			else
				pmb.m_px3D.Cube(pmb.m_gx,
					p1, p2, pmb.m_brushFill, pmb.m_penBorder, brushClipped, f, 0, y0-y2, y4-y0);
		}
		else
		{
			// no clip needed
			p1.x = x1;
			p1.y = y1;
			p2.x = x2;
			p2.y = y4;
			pmb.m_px3D.Cube(pmb.m_gx,
				p1, p2, pmb.m_brushFill, pmb.m_penBorder, brushClipped, f, Flag3D.NoFront, y3-y4, y2-y1);
		}
		Line.DrawPointMarker(pmb, x1, y1, x2, y2, false);
	}
}
}
