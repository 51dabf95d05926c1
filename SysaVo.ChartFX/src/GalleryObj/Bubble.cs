/*
 * Bubble gallery type that uses two series per bubble: the even series places it and the following
 * odd series gives its size. Odd series are consumed without painting. Each even point draws a
 * sphere, or a marker when ShowMarkers is set, with a radius scaled from the size value.
 */
using System.ComponentModel;
using System.Drawing;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX;

namespace SysaVo.ChartFX.GalleryObj
{
	/******************************* Bubble *******************************/
/// <exclude/>
public sealed class Bubble : IGalleryType, IRequiresDisplayInfo, IPersistable
{
	bool showMarkers;
	IDisplayInfo displayInfo;
	void IRequiresDisplayInfo.SetDisplayInfo(IDisplayInfo idi)
	{
		displayInfo = idi;
	}
	void IPersistable.Serialize(bool saving, IPersistBase persist)
	{
		persist.Serialize("ShowMarkers", ref showMarkers, false);
	}
	void IGalleryType.Reset()
	{
	}

	int IGalleryType.GetNumSeries(int nIndex)
	{
		return 2;
	}
	GalleryProp IGalleryType.GetProperties(int nIndex)
	{
		return GalleryProp.Connected | GalleryProp.Negative |
			(showMarkers? GalleryProp.Marker: 0) |
			GalleryProp.Multi;
	}

	object IGalleryType.GetAttr(int nIndex, GalleryAttribute enumAttribute, int nSerIndex, PaintMarkBase pmb)
	{
		return null;
	}

	void IGalleryType.Paint(int nIndex, PaintMarkBase pmb, out int xOfs, out int yOfs)
	{
		// Odd series only carry sizes, so they are marked as not painted and clipped.
		if ((pmb.m_nCurSer & 1) != 0)
		{
			// Get the Z component instead of the Y component.
			pmb.m_nValues -= pmb.m_scaleInfo.m_nNumMark-1;
			pmb.m_bPaint = false;
			pmb.m_nClipped = Outside.Max;
			xOfs = 1;
			yOfs = 0;
			return;
		}

		int scr_x = pmb.m_p3DMarker.x;
		int scr_y = pmb.m_p3DMarker.y;
		int r;
		double d2;
		IAxisBase axis=pmb.MultiAxis(pmb, pmb.m_nCurSer+1);
		d2 = pmb.m_data.NoHiddenValue(pmb.m_nCurSer+1, pmb.m_nCurVal);
		double x, y;
		axis.GetMinMax(out x, out y, false);
		
		// The size is scaled against the size axis range: size 5, width 40 and range 0 to 10 give
		// 5*20/10 = 10 pixels.
		r = (int)(d2*(pmb.m_xyWidth/2)/(y-x));
		if (pmb.m_bPaint && pmb.m_nClipped == Outside.None)
		{
			Point3D p3DSphere;
			p3DSphere.x = scr_x;
			p3DSphere.y = scr_y;
			p3DSphere.z = pmb.m_p3DMarker.z+pmb.m_scaleInfo.m_zDist/2;
			Graphics g=pmb.m_gx.Graphics;
			// The clip region is applied only around the drawing and is reset to m_regionFull
			// afterwards.
			if(pmb.m_regionClip != null)
				g.Clip=pmb.m_regionClip;
			if (showMarkers)
				pmb.DrawMarker(p3DSphere.x, p3DSphere.y, p3DSphere.z, r);
			else
				pmb.m_px3D.Sphere(pmb.m_gx, p3DSphere, r, pmb.m_brushFill, pmb.m_penBorder);
			if(pmb.m_regionClip != null)
				g.Clip=pmb.m_regionFull;
		}
		xOfs = 0;
		yOfs = 1;
	}

	/******** PROPERTIES ********/
	[DefaultValueAttribute(false)]
	public bool ShowMarkers
	{
		get{return showMarkers;}
		// The repaint happens only once SetDisplayInfo has supplied a display.
		set
		{
			showMarkers = value;
			if(displayInfo != null)
				displayInfo.Repaint();
		}
	}
}
}
