using System.Windows.Forms;
using SysaVo.ChartFX.Base;
namespace SysaVo.ChartFX.GalleryObj { public
sealed class Pareto : IGalleryType {
 int nPrevX = 0;
 double dTotal;int nPreCurVal;
 void IGalleryType.Reset() {
 }
 int IGalleryType.GetNumSeries(int nGallery) {
  return 1;
 }
 GalleryProp IGalleryType.GetProperties(int nGallery) {
  GalleryProp nProp = 0;
  nProp = GalleryProp.Exploded
   | GalleryProp.Connected
   | GalleryProp.Marker
   | GalleryProp.NoClustering
   | GalleryProp.NoLine
   | GalleryProp.NoMaxMultiple
   | GalleryProp.NoPaintCluster
   | GalleryProp.NoSideBySide
    ;


  return nProp;
 }
 object IGalleryType.GetAttr(
  int nPropGallery,
  GalleryAttribute nAttr,
  int nIndex,
  PaintMarkBase pm) {
  return null;
 }
 void IGalleryType.Paint(int iGallery, PaintMarkBase pm, out int nShowTooltip, out int nPaintLabel) {
  int xyBegin;
  xyBegin = pm.m_xyValue;

  int xBegin;
  xBegin = pm.m_xyIndex;

  xBegin = xBegin + (pm.m_scaleInfo.m_xyDist - pm.m_xyWidth) / 2;
  // The running total restarts at the first point of each pass.
  if (pm.m_nCurVal == pm.m_nFirstVal) {
   dTotal = 0;
  }
  if (pm.m_bPaint)
  {
   Bar.PaintBar(pm,xBegin,xyBegin,pm.m_xyWidth,pm.m_scaleInfo.m_xyMin,pm.m_p3DMarker.z,pm.m_zWidth,Face.BackInside,pm.m_dMarkerValue);
   // Only non-Pareto charts move the line point to the bar's right edge; Pareto keeps it at the
   // bar's left edge.
   if (!pm.IsType(ChartType.Pareto))
    xBegin = xBegin + pm.m_xyWidth;
   if (!pm.m_bFirst && !pm.m_bDetecting) {
    int xyValueNextActual;
    int xyValue;
    // Maps the cumulative share of the series total onto the axis pixels. With a total of 100, a
    // running total of 25 and pixels 400 to 0, the point lands at y = 300. A zero series total
    // would divide by zero.
    xyValue = pm.m_scaleInfo.m_xyMin - (int)(dTotal * (pm.m_scaleInfo.m_xyMin - pm.m_scaleInfo.m_xyMax)
     / pm.m_dTotalSeries);
    xyValueNextActual = pm.m_scaleInfo.m_xyMin - (int)((dTotal+ pm.m_dMarkerValue) * (pm.m_scaleInfo.m_xyMin - pm.m_scaleInfo.m_xyMax)
     / pm.m_dTotalSeries);
    Line.DrawSegment(pm,xBegin,xyValueNextActual,nPrevX,xyValue);
    Line.DrawPointMarker(pm,nPrevX,xyValue,xBegin,xyValueNextActual,pm.m_nOriginalMarkerShape != MarkerShape.None && !pm.IsType(ChartType.Pareto));
   }
  }
  // The total is added after drawing, so the segment runs from the total before this bar to the
  // total after it.
  dTotal += pm.m_dMarkerValue;
  nPrevX = xBegin;
  nPreCurVal = pm.m_nCurVal;
  pm.m_xyIndex = pm.m_xyIndex + pm.m_scaleInfo.m_iXsig * pm.m_xyDist / 2;
  pm.GetPointPos();
  nShowTooltip = 0;
  nPaintLabel = 1;
 }
}}
