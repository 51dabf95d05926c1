/*
 * Bar gallery type. Paint works out the pixel slot of the current bar, narrowing it when several
 * series sit side by side, picks which 3D faces to draw and hands the shape to PaintBar. It then
 * moves m_xyIndex to the bar centre for GetPointPos. PaintBar turns the x, value, width and zero
 * pixels into a cube or cylinder, swapping axes for horizontal charts and, for Funnel, taking the
 * far end from the previous value.
 */
using System;
using System.Drawing;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX;

namespace SysaVo.ChartFX.GalleryObj
{
	/******************************* Bar *******************************/
/// <exclude/>
public sealed class Bar : IGalleryType
{
  void IGalleryType.Reset()
	{
	}

	int IGalleryType.GetNumSeries(int nIndex)
	{
		return 1;
	}
	GalleryProp IGalleryType.GetProperties(int nIndex)
	{
		// Indices other than 2, 12 and 20 report no properties.
		switch (nIndex)
		{
			case 2: // MultiPie
				return GalleryProp.Stacking | GalleryProp.Names;
			case 12: // Funnel
				return GalleryProp.Stacking | GalleryProp.Indexing;
			case 20: // Transparent
				return GalleryProp.Stacking | GalleryProp.Zero | GalleryProp.NegX | GalleryProp.NegY | GalleryProp.Fix;
			}
		return 0;
	}

	object IGalleryType.GetAttr(int nIndex, GalleryAttribute enumAttribute, int nSerIndex, PaintMarkBase pmb)
	{
		return null;
	}

	void IGalleryType.Paint(int nIndex, PaintMarkBase pmb, out int xOfs, out int yOfs)
	{
		int x;
		int xX = pmb.m_xyValue;
		int i;

		// Calculate parameters 'x' and 'n' for Rectangle (and other 2D properties as well)
		int previous;
		// Centres the bar in its slot: a 20-pixel slot and a 10-pixel bar give (20-10+1)/2 = 5.
		int xOffset = (pmb.m_xyDist - pmb.m_xyWidth + 1) / 2;

		x = pmb.m_xyIndex + pmb.m_scaleInfo.m_iXsig*xOffset;
		if (pmb.m_scaleInfo.m_nSideBySide > 1)
		{
			// Side n takes the nth slice of the bar width: width 30, three sides and side 1 give
			// x+10 to x+20, so i is 10.
			previous = x + pmb.m_scaleInfo.m_iXsig*GraphicsUtil.MulDiv(pmb.m_nSide+1, pmb.m_xyWidth, pmb.m_scaleInfo.m_nSideBySide);
			x += pmb.m_scaleInfo.m_iXsig*GraphicsUtil.MulDiv(pmb.m_nSide, pmb.m_xyWidth, pmb.m_scaleInfo.m_nSideBySide);
			i = Math.Abs(previous - x);
		}
		else
			i = Math.Max(pmb.m_xyWidth/pmb.m_scaleInfo.m_nSideBySide, 1);

		if (pmb.m_bPaint)
		{
			Face f;
			if (pmb.m_attributesThis.m_nStacked != Stacked.NoStack && pmb.IsType(ChartType.Bar))
			{
				f = Face.Front | Face.Back | Face.Left | Face.Right;
				// Stacked segments keep only one cap: the first series gets both, and later ones
				// get the top or the bottom by the sign of value times factor.
				if (!pmb.m_bDetecting || pmb.m_nCurSer == pmb.m_nLastSer)
				{
					if (pmb.m_nCurSer == pmb.m_nFirstSer)
						f |= Face.Top | Face.Bottom;
					else
						f |= pmb.m_dValue*pmb.m_dFactor > 0? Face.Top: Face.Bottom;
				}
			}
			else
				f = Face.All;
			if (!pmb.m_bDetecting)
				f = (Face)((int)f | (int)pmb.m_attributesThis.m_nBorderEffect);
			// xZero can be at either end, we need the end that looks more sensible (closer to the axis)
			previous = pmb.m_xyZero;

			Bar.PaintBar(pmb, x, xX, i, previous, pmb.m_p3DMarker.z, pmb.m_zWidth, f, pmb.m_dValue);
		}

		pmb.m_xyIndex = x + pmb.m_scaleInfo.m_iXsig*i/2;
		pmb.GetPointPos();
		if ((pmb.IsType(ChartType.Candle) || !pmb.IsType(ChartType.Bar)) && pmb.m_attributesThis.m_nStacked == Stacked.NoStack
			&& !pmb.m_scaleInfo.m_bMultiStacked)
		{
			xOfs = 0;
			yOfs = 1;
		}
		else
		{
			xOfs = 1;
			yOfs = 0;
		}
	}

	internal static void PaintBar(PaintMarkBase pmb, int x, int y1, int w, int y0, int z, int d, Face f, double dValue)
	{
		int y2;
		int span;
		int h;
		Point3D point1, point2;
		Brush brushClipped;
		Flag3D fstyle = 0;

		z = Math.Max(z, 0);

		h = Math.Abs(pmb.m_xyZero-y0);
		w = Math.Max(w, 1);

		if (y1 == y0 && !(pmb.IsType(ChartType.Bar) || pmb.m_bBorders))
			y0++;
		bool tight = pmb.m_attributesThis.m_nGallery == Gallery.Funnel;
		// For Funnel the far end comes from the previous value pixel, offset by the width toward
		// y1 and clamped to the chart; an equal result draws nothing.
		y2 = pmb.m_xyLastValue + (y0 < y1? -w: w);
		if (pmb.m_scaleInfo.m_bHorizontal)
		{
			if (tight)
			{
				y0 = Math.Min(y2, pmb.m_rcChart.Right);
				y0 = Math.Max(y0, pmb.m_rcChart.Left);
				if (y0 == y1)
					return;
			}
			// Horizontal bars exchange the x and value roles, and the face bits are shifted by two
			// between the Left/Right and Top/Bottom masks so faces follow the swapped axes; other
			// face bits are kept.
			span = w-1;
			w = y1-y0;
			y1 = x + pmb.m_scaleInfo.m_iXsig*span;
			GraphicsUtil.SwapInts(ref x, ref y0);
			y1--;
			y0--;
			// flip tops and bottoms
			f = f & ~(Face.Left | Face.Right | Face.Top | Face.Bottom) |
				(Face)((int)f >> 2) & (Face.Left | Face.Right) |
				(Face)((int)f << 2) & (Face.Top | Face.Bottom);
		}
		else if (tight)
		{
			y0 = Math.Min(y2, pmb.m_rcChart.Bottom);
			y0 = Math.Max(y0, pmb.m_rcChart.Top);
			if (y0 == y1)
				return;
		}
		point1.x = x;
		point1.y = y1;
		point1.z = z;
		point2.x = x+w;
		point2.y = y0;
		point2.z = z+d;
		brushClipped = pmb.m_nClipped != Outside.None? pmb.m_brushClipped: null;	// GDI+

		if (pmb.m_scaleInfo.m_bHorizontal)
			fstyle |= Flag3D.RotateZero;
		if (pmb.IsType(ChartType.Scatter))
			fstyle |= Flag3D.Cut;

		// A nonzero side count draws a cylinder, which also gets h, the distance of y0 from the
		// zero pixel.
		if (pmb.m_attributesThis.m_nCylSides != 0)
			pmb.m_px3D.Cylinder(pmb.m_gx,
				point1, point2, pmb.m_brushFill, pmb.m_penBorder, brushClipped, (int)pmb.m_attributesThis.m_nCylSides, f, fstyle, 0, h);
		else
			pmb.m_px3D.Cube(pmb.m_gx,
				point1, point2, pmb.m_brushFill, pmb.m_penBorder, brushClipped, f, fstyle, 0, 0);
	}



}
}
