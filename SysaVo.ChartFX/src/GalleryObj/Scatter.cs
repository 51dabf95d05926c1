/*
 * Paints one scatter point by drawing the marker at the 3D position already stored in Obj. It
 * draws only when painting is on and the point is not clipped. It reports zero series repetitions
 * and one skipped point.
 */
using SysaVo.ChartFX;
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX.GalleryObj
{
  public sealed class Scatter : IGalleryType
  {
    void IGalleryType.Reset()
    {
    }

    int IGalleryType.GetNumSeries(int serType)
    {
      return 1;
    }

    GalleryProp IGalleryType.GetProperties(int serType)
    {
      return (GalleryProp) 5728;
    }

    object IGalleryType.GetAttr(int serType, GalleryAttribute attr, int Series, PaintMarkBase Obj)
    {
      return (object) null;
    }

    void IGalleryType.Paint(int serType, PaintMarkBase Obj, out int SeriesRepetitions, out int pointsSkipped)
    {
      if (Obj.m_bPaint && Obj.m_nClipped == Outside.None)
        Obj.DrawMarker(Obj.m_p3DMarker.x, Obj.m_p3DMarker.y, Obj.m_p3DMarker.z);
      SeriesRepetitions = 0;
      pointsSkipped = 1;
    }
  }
}
