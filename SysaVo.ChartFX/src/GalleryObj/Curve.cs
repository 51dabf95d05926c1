/*
 * Spline curve gallery type that paints each series in two passes over its values. In the first
 * pass Paint stores each point's screen position in points until the last value, calls FindCurve
 * when native curves are off, and rewinds m_nCurVal. In the second pass the curve is drawn either
 * once through PaintCurve, split at hidden points, or segment by segment through PaintBezier,
 * which evaluates GetBezierY from secondDeriv. ClearCurve resets this state after the last value.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX;

namespace SysaVo.ChartFX.GalleryObj
{
	/******************************* Spline*******************************/
/// <exclude/>
public sealed partial class Curve : IGalleryType
{
	double lastValue;
	int lastX, lastY;
	int pointIndex;
	bool pointsCollected;
	Point[] points;
	double[] coefU, coefC, secondDeriv;
	/// <summary>
	/// Holds start and end indices in pairs, one pair per run of points ending before a hidden
	/// point; lastBreak is the index of the latest hidden point, or -1.
	/// </summary>
	ArrayList breaks;
	int lastBreak;
	bool useNativeCurve;
	bool useNativeFill;
	void IGalleryType.Reset()
	{
		ClearCurve();
	}

	int IGalleryType.GetNumSeries(int nIndex)
	{
		return 1;
	}
	GalleryProp IGalleryType.GetProperties(int nIndex)
	{
		if (nIndex==6) // Radar Curve
			return GalleryProp.SortX | GalleryProp.Cyclic | GalleryProp.NegY | GalleryProp.Connected | GalleryProp.Indexing;
		else
			return GalleryProp.SortX | GalleryProp.NegY | GalleryProp.Connected | GalleryProp.Indexing;
	}

	object IGalleryType.GetAttr(int nIndex, GalleryAttribute enumAttribute, int nSerIndex, PaintMarkBase pmb)
	{
		return null;
	}

	void IGalleryType.Paint(int nIndex, PaintMarkBase pmb, out int xOfs, out int yOfs)
	{
		xOfs = 0;
		yOfs = 1;

		if (pmb.m_bFirst)
		{
			InitCurve(pmb);
			ClearCurve();
		}

		int scr_x = pmb.m_p3DMarker.x;
		int scr_y = pmb.m_p3DMarker.y;
		if (!pointsCollected)
		{
			// build an array of values until all the points have been visited
			if (pmb.m_dValue == double.MaxValue)
				return;
			if (pmb.m_nHidden == 2 && useNativeCurve)
			{
				// Example: with lastBreak at -1, a hidden point at index 4 records the run 0 to 3
				// and sets lastBreak to 4; a hidden point at 5 then only moves lastBreak to 5.
				if (lastBreak >= pointIndex-1)
					lastBreak = lastBreak+1;
				else
				{
					breaks.Add(lastBreak+1);
					breaks.Add(pointIndex-1);
					lastBreak = pointIndex;
				}
			}
			points[pointIndex].X = scr_x;
			points[pointIndex].Y = pmb.m_xyValue;
			++pointIndex;
			++pmb.m_nValues;
			if (pmb.m_nCurVal == pmb.m_nLastVal)
			{
				pointsCollected = true;
				if (!useNativeCurve)
					FindCurve(pmb);
				pointIndex = 0;
				// Rewinds to one m_xyIncre before the first value so the values are visited again
				// for drawing.
				pmb.m_nCurVal = pmb.m_nFirstVal - pmb.m_xyIncre;
			}
			return;
		}
		else if (useNativeCurve)
		{
			// The native path draws the whole series once, at the first stored point.
			if (pointIndex == 0)
				DoPaint(pmb);
		}
		else if (pointIndex != 0 && pmb.m_bPaint)
			PaintBezier(pmb, pointIndex-1, lastX, lastY, scr_x, scr_y);

		if (pmb.m_attributesThis.m_nGallery == Gallery.Radar)
			Line.DrawPointMarker(pmb, lastX, lastY, pmb.m_p3DMarker.x, pmb.m_p3DMarker.y, (int)pmb.m_nOriginalMarkerShape != 0 && !pmb.IsType(ChartType.Bar));
		if (pmb.m_dValue != double.MaxValue)
			++pointIndex;
		if (pmb.m_nCurVal == pmb.m_nLastVal)
			ClearCurve();
		lastX = scr_x;
		lastY = scr_y;
		lastValue = pmb.m_dValue;
	}

	// Get the drawing started
	private void InitCurve(PaintMarkBase pmb)
	{
		int num = pmb.m_scaleInfo.m_nNumMark;
		if (pmb.IsType(ChartType.Bar))
			useNativeCurve = false;
		else
		{
			GraphicsExCaps caps=pmb.m_gx.Caps;
			useNativeCurve = ((int)caps&1) != 0;
			useNativeFill = ((int)caps&2) != 0;
			breaks = new ArrayList();
		}

		if (points != null && points.Length == num)
			return;
		points = new Point[num];
		coefU = new double[num];
		coefC = new double[num];
		secondDeriv = new double[num];
	}

	private void ClearCurve()
	{
		pointIndex = 0;
		pointsCollected = false;
		if (useNativeCurve)
		{
			breaks.Clear();
			lastBreak = -1;
		}
	}

	/******** PAINTING CODE ********/
	private void DoPaint(PaintMarkBase pmb)
	{
		Graphics g=pmb.m_gx.Graphics;

		if(pmb.m_regionClip != null)
			g.Clip=pmb.m_regionClip;

		if (lastBreak == -1)
		{
			if (pmb.m_scaleInfo.m_nNumMark > 1)
				PaintCurve(pmb, 0, pmb.m_scaleInfo.m_nNumMark-1);
		}
		else
		{
			int _i;
			int _count=breaks.Count;
			_i = 0;
			while (_i < _count)
			{
				int _start = (int)breaks[_i++];
				int _end = (int)breaks[_i++];
				int _length = _end-_start;
				if (_length >= 1)
					PaintCurve(pmb, _start, _length);
			}
			// After the recorded runs, the points following the last hidden point are drawn up to
			// m_nLastVal.
			_count = lastBreak+1;
			if (_count < pmb.m_nLastVal)
				PaintCurve(pmb, _count, pmb.m_nLastVal-_count);
		}

		if(pmb.m_regionClip != null)
			g.Clip=pmb.m_regionFull;
	}

	private double GetDeltaX(int x1)
	{
		return points[x1+1].X - points[x1].X;
	}

	private void PaintBezier(PaintMarkBase pmb, int cp, int lx, int ly, int x, int y)
	{
		int i, y1 = 0;

		// skip if entirely clipped
		if ((lx*pmb.m_scaleInfo.m_iXsig < pmb.m_scaleInfo.m_xyXMin*pmb.m_scaleInfo.m_iXsig && x*pmb.m_scaleInfo.m_iXsig < pmb.m_scaleInfo.m_xyXMin*pmb.m_scaleInfo.m_iXsig)
			|| (lx*pmb.m_scaleInfo.m_iXsig > pmb.m_scaleInfo.m_xyXMax*pmb.m_scaleInfo.m_iXsig && x*pmb.m_scaleInfo.m_iXsig > pmb.m_scaleInfo.m_xyXMax*pmb.m_scaleInfo.m_iXsig))
			return;

		// compute bottom z (and other 3d properties)
		int z1, z2b;
		z2b = z1 = pmb.m_p3DMarker.z;
		Point3D p3d;
		if (!pmb.m_px3D.IsVisible(0, 0, -100, out p3d))
			z1 += pmb.m_zWidth;
		else
			z2b += pmb.m_zWidth;

		if (pmb.IsType(ChartType.Bar))
		{
			Point3D p1, p2;
			// The 3D path steps 6 pixels at a time toward x and draws a cube per step; only the
			// step that reaches x adds the closing side face for Area.
			int xTot = lx<x? 6: -6;
			Face f;
			Face side;
			side = xTot>0? Face.Left: Face.Right;
			if (pmb.m_attributesThis.m_nGallery == Gallery.Area)
				f = Face.All & ~Face.Front & ~Face.Back;
			else
			{
				f = Face.All & ~Face.PosXYZ & ~Face.NegXYZ;
				side = 0;
			}
			
			p1.z = z1;
			p2.z = z2b;
			y1 = ly;
			for (i = lx; i != x; )
			{
				if (xTot < 0)
					i = Math.Min(i, lx);
				else
					i = Math.Max(i, lx);
				p1.x = i;
				p1.y = y1;
				i += xTot;
				if (xTot < 0)
					i = Math.Max(i, x);
				else
					i = Math.Min(i, x);
				y1 = GetBezierY(i, cp, pmb);	// compute bezier position at t
				p2.x = i;
				if (pmb.m_attributesThis.m_nGallery == Gallery.Area)
				{
					// Area clamps both ends into the range from m_xyMax to m_xyMin, while a line
					// skips steps outside that range and marks the point clipped.
					y1 = Math.Min(y1, pmb.m_scaleInfo.m_xyMin);
					y1 = Math.Max(y1, pmb.m_scaleInfo.m_xyMax);
					p1.y = Math.Min(p1.y, pmb.m_scaleInfo.m_xyMin);
					p1.y = Math.Max(p1.y, pmb.m_scaleInfo.m_xyMax);
				}
				else
				{
					if (y1 > pmb.m_scaleInfo.m_xyMin || y1 < pmb.m_scaleInfo.m_xyMax)
					{
						pmb.m_nClipped = Outside.Max;
						continue;
					}
				}
				if (i == x)
					f |= side;
				if (pmb.m_attributesThis.m_nGallery == Gallery.Area)
				{
					p2.y = pmb.m_xyZero;
					pmb.m_px3D.Cube(pmb.m_gx,
						p1, p2, pmb.m_brushFill, pmb.m_penBorder,
						pmb.m_nClipped != Outside.None? pmb.m_brushClipped: null, f, 0, 0, xTot<0? p1.y-y1: y1-p1.y);
				}
				else
				{
					p2.y = y1;
					pmb.m_px3D.Cube(pmb.m_gx,
						p1, p2, pmb.m_brushFill, pmb.m_penBorder, null, f, 0, p1.y-p2.y, p2.y-p1.y);
				}
			}
			if (pmb.m_attributesThis.m_nGallery == Gallery.Area && (pmb.IsType(ChartType.Scatter) || pmb.m_nCurVal == pmb.m_nFirstVal+1))
			{
				pmb.m_px3D.MoveTo3D(pmb.m_gx, lx, pmb.m_xyZero, z1);
				pmb.m_px3D.LineTo3D(pmb.m_gx, pmb.m_penBorder, lx, ly, z1);
				pmb.m_px3D.LineTo3D(pmb.m_gx, pmb.m_penBorder, lx, ly, z2b);
			}
		}
		else
		{
			if (lx > x)
				GraphicsUtil.SwapInts(ref lx, ref x);
			// The 2D path walks every pixel column between the ends, clamped to the x limits, and
			// uses the exact end values at the first and last column.
			lx = Math.Max(pmb.m_scaleInfo.m_xyXMin, lx);
			x = Math.Min(pmb.m_scaleInfo.m_xyXMax, x);
			bool cb1, cb2;
			cb1 = cb2 = true;
			int lxb, lyb;
			lxb = lyb = 0;
			for (i = lx; i <= x; ++i)
			{
				// compute bezier positions at t
				if (i == lx)
					y1 = ly;
				else if (i == x)
					y1 = y;
				else
					y1 = GetBezierY(i, cp, pmb);
				// check for clipping
				if (y1 > pmb.m_scaleInfo.m_xyMin || y1 < pmb.m_scaleInfo.m_xyMax)
				{
					y1 = Math.Min(y1, pmb.m_scaleInfo.m_xyMin);
					y1 = Math.Max(y1, pmb.m_scaleInfo.m_xyMax);
					cb2 = true;
					pmb.m_nClipped = Outside.Max;
				}
				else
					cb2 = false;

				if (i == lx)
				{
					lxb = i;
					lyb = y1;
				}
				// draw!
				if (!cb1 || !cb2)
				{
					// A line piece is drawn only if the current or the previous column is
					// unclipped, so a run of clipped columns collapses into one piece.
					pmb.m_gx.DrawLine(pmb.m_penBorder, lxb, lyb, i, y1);
					lxb = i;
					lyb = y1;
				}
				// Area fills each column as a one-pixel-wide rectangle down to the zero pixel.
				if (pmb.m_attributesThis.m_nGallery == Gallery.Area)
					pmb.m_gx.FillRectangle(pmb.m_brushFill, i, y1, 1, pmb.m_xyZero-y1);
				cb1 = cb2;
			}
			if (pmb.m_attributesThis.m_nGallery == Gallery.Area)
			{
				// Area outlines the baseline, plus the left edge on the first segment and the
				// right edge at the last column i-1 on the final segment or for scatter.
				pmb.m_gx.DrawLine(pmb.m_penBorder, lx, pmb.m_xyZero, x, pmb.m_xyZero);
				if (pmb.m_nCurVal == pmb.m_nFirstVal+1)
					pmb.m_gx.DrawLine(pmb.m_penBorder, lx, pmb.m_xyZero, lx, ly);
				if (pmb.m_nCurVal == pmb.m_nLastVal || pmb.IsType(ChartType.Scatter))
				{
					pmb.m_gx.DrawLine(pmb.m_penBorder, i-1, pmb.m_xyZero, i-1, y1);
				}
			}
		}
	}

	private static double SplineTerm(double x)
	{
		return x*x*x-x;
	}

	// x is screen value at time 't'
	private int GetBezierY(int x, int cp, PaintMarkBase pmb)
	{
		double t, pt;
		double ddx=GetDeltaX(cp);
		if (ddx == 0)
			ddx = 1;
		// Example: ends at x 10 and 30 with y 100 and 60 give t 0.25 at x 15 and a straight-line y
		// of 90, which the secondDeriv terms, weighted by SplineTerm(0.25) = -0.234375, then bend.
		t = (x-points[cp].X)/ddx;
		pt = t*points[cp+1].Y + (1-t)*points[cp].Y;
		double temp=GetDeltaX(cp)*GetDeltaX(cp)*(SplineTerm(t)*secondDeriv[cp+1] + SplineTerm(1-t)*secondDeriv[cp])/6;
		int ret=(int)(pt+temp);
		return ret;
	}
}
}
