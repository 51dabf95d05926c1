using System.Drawing;
using System.Windows.Forms;
using SysaVo.ChartFX.Base;
namespace SysaVo.ChartFX.GalleryObj { public
sealed class Line : IGalleryType {

 double dPreValue;
 int oldX;
 int oldY;

 void IGalleryType.Reset() {
 }
 int IGalleryType.GetNumSeries(int nGallery) {
  return 1;
 }
 GalleryProp IGalleryType.GetProperties(int nGallery) {
  GalleryProp nProp = 0;
  switch ((Gallery)nGallery) {
   case Gallery.Area:
    nProp = GalleryProp.Connected
     | GalleryProp.Marker
     | GalleryProp.NoClusterPaint
     | GalleryProp.NoMaxMultiple
     | GalleryProp.NoSideBySide;
    break;
   case Gallery.Zone:
    nProp = GalleryProp.Connected
     | GalleryProp.Marker
     | GalleryProp.NoClusterPaint
     | GalleryProp.NoMaxMultiple
     | GalleryProp.NoSideBySide
     | GalleryProp.Zone;
    break;
   default:
    nProp = GalleryProp.Connected
     | GalleryProp.Marker
     | GalleryProp.NoClusterPaint
     | GalleryProp.NoMaxMultiple
     | GalleryProp.NoSideBySide;
    break;
  }


  return nProp;
 }
 object IGalleryType.GetAttr(
  int nPropGallery,
  GalleryAttribute nAttr,
  int nIndex,
  PaintMarkBase pm) {
  return null;
 }
 void IGalleryType.Paint(
  int iGallery,
  PaintMarkBase pm,
  out int nShowTooltip,
  out int nPaintLabel) {
  int xyBegin =  pm.m_p3DMarker.x;
  int xyValue =  pm.m_p3DMarker.y;
  if (pm.m_bPaint)
  {
   // Area charts skip the segment while the current point is clipped; other galleries always draw
   // it.
   if (pm.m_nClipped == Outside.None || pm.m_attributesThis.m_nGallery != Gallery.Area) {
    DrawClipped(pm,xyBegin,xyValue,oldX,oldY);
   }
  }
  // The previous point's marker is drawn after its outgoing segment so the line does not cover it.
  // Pareto never draws these markers.
  DrawPointMarker(pm,oldX,oldY,xyBegin,xyValue,pm.m_nOriginalMarkerShape != MarkerShape.None && !pm.IsType(ChartType.Pareto));
  oldX = xyBegin;
  oldY = xyValue;
  dPreValue = pm.m_dValue;
  nShowTooltip = 0;
  nPaintLabel = 1;
 }


 /// <summary>
 /// Draws nothing for the first point, since no previous point exists. Pareto draws a 3D plane of
 /// depth m_zWidth instead of a line. Its endpoints are swapped so x runs left to right.
 /// </summary>
 internal static void DrawSegment(PaintMarkBase pm,int xyFinishX,int xyFinishY,int xyStartX,int xyStartY) {
  if (pm.m_nCurVal == pm.m_nFirstVal) {
   return;
  }
  if (pm.IsType(ChartType.Pareto)) {
   if (xyStartX > xyFinishX)
   {
    int nTempX;
    int nTempY;

    nTempX = xyStartX;
    nTempY = xyStartY;
    xyStartX = xyFinishX;
    xyStartY = xyFinishY;
    xyFinishX = nTempX;
    xyFinishY = nTempY;
   }
   Point3D[] px3D_Points = new Point3D[4];
   px3D_Points[0].z = px3D_Points[3].z = pm.m_p3DMarker.z;
   px3D_Points[1].z = px3D_Points[2].z = pm.m_p3DMarker.z + pm.m_zWidth;

   px3D_Points[2].x = px3D_Points[3].x = xyFinishX;

   px3D_Points[2].y = px3D_Points[3].y = xyFinishY;
   px3D_Points[0].x = px3D_Points[1].x = xyStartX;

   px3D_Points[0].y = px3D_Points[1].y = xyStartY;
   pm.m_px3D.Plane(pm.m_gx, px3D_Points, 4, pm.m_brushFill, pm.m_bBorders ? pm.m_penMarker : null);
   return;
  }
  // A zero-length segment is not passed to DrawLine.
  if (xyFinishX != xyStartX || xyFinishY != xyStartY)
   pm.m_gx.DrawLine(pm.m_penBorder,xyStartX,xyStartY,xyFinishX,xyFinishY);
 }
 /// <summary>
 /// Non-area galleries draw a step: one horizontal and one vertical leg. When x decreases, the legs
 /// come in the other order. A horizontal leg is dropped when the previous point was clipped.
 /// </summary>
 internal void DrawClipped(PaintMarkBase pm,int xyFinishX,int xyFinishY,int xyStartX,int xyStartY) {
  if (pm.m_attributesThis.m_nGallery != Gallery.Area) {
   if (xyFinishX < xyStartX) {
    if (xyFinishY != xyStartY)
     DrawSegment(pm,xyStartX,xyFinishY,xyStartX,xyStartY);
    if (pm.m_nOldClipped == Outside.None)
     DrawSegment(pm,xyFinishX,xyFinishY,xyStartX,xyFinishY);
   }else {
    if (pm.m_nOldClipped == Outside.None)
     DrawSegment(pm,xyFinishX,xyStartY,xyStartX,xyStartY);
    if (xyFinishY != xyStartY)
     DrawSegment(pm,xyFinishX,xyFinishY,xyFinishX,xyStartY);
   }
  }else {
    DrawSegment(pm,xyFinishX,xyFinishY,xyStartX,xyStartY);
  }
 }
 /// <summary>
 /// Draws the previous point's marker and label while drawing the current one. The last point's
 /// marker and label are drawn at once, since no later call will draw them. Nothing is drawn while
 /// detecting.
 /// </summary>
 internal static void DrawPointMarker(PaintMarkBase pm,int xyFinishX,int xyFinishY,int xyStartX,int xyStartY, bool bShowCurrentMarker) {

  if (pm.m_bDetecting) {return; }

  if (pm.m_nCurVal != pm.m_nFirstVal && pm.m_nOldHidden < 2 && pm.m_nOldClipped == Outside.None) {
   if (bShowCurrentMarker)
   {
    pm.m_px3D.SelectMarker(pm.m_gx,pm.m_nCurSer,pm.m_nOldVal);
    pm.DrawMarker(xyFinishX,xyFinishY, pm.m_p3DMarker.z);
   }


   Point p;
   Point3D pt3D;
   pt3D.x = xyFinishX;
   pt3D.y = xyFinishY;
   pt3D.z = pm.m_p3DMarker.z;
   p = pm.m_px3D.Proyect(ref pt3D);

   pm.ShowPointLabel(ref p,true);

  }
  if (pm.m_nCurVal == pm.m_nLastVal) {
   if (pm.SelectPoint(pm.m_nCurSer,pm.m_nCurVal)) {
    pm.SelectObjects();
   }
   if (pm.m_nHidden < 2 && pm.m_nClipped == Outside.None) {
    if (bShowCurrentMarker)
    {
     // Restores the marker shape before drawing the last point's marker.
     pm.m_attributesThis.m_nMarkerShape = pm.m_nOriginalMarkerShape;
     pm.m_px3D.SelectMarker(pm.m_gx,pm.m_nCurSer,pm.m_nLastVal);
     pm.DrawMarker(xyStartX,xyStartY, pm.m_p3DMarker.z);
    }

    Point p = pm.m_px3D.Proyect(ref pm.m_p3DMarker);
    pm.ShowPointLabel(ref p,false);
   }
  }
 }
}}
