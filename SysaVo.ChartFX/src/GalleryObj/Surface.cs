/*
 * Draws a surface one point per Paint call. Each call stores the point's x and y for its series.
 * Past the first series and first value, it also fills the quad between this point, the series'
 * previous point and the neighbouring series' two points. DrawPatch cuts that quad into Y bands
 * colored from a gradient between the fore and back colors, one band per minor axis step. The
 * neighbouring series must be painted at the same value just before the current one, because
 * adjacentPrevY carries its previous y between calls. The gradient and border pen are built at
 * series 0 and the first value, and the pen is released after the last point.
 */
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Design;
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;

namespace SysaVo.ChartFX.GalleryObj
{
  [DesignerSerializer("SysaVo.ChartFX.Designer.GalleryObjSerializer,ChartFX.Designer", typeof (CodeDomSerializer))]
  public sealed class Surface : IGalleryType, IRequiresDisplayInfo, IPersistable
  {
    private IDisplayInfo displayInfo;
    /// <summary>
    /// Last x and y per series index, sized m_nSerie + 1; a y of -1 marks a point that was not
    /// painted.
    /// </summary>
    private IntPoint[] seriesPoints;
    /// <summary>
    /// Previous y of the series painted just before, saved before its entry is overwritten.
    /// </summary>
    private int adjacentPrevY;
    private ColorGradient colorGradient;
    private int bandCount;
    private bool showBorders;
    private Pen borderPen;

    void IRequiresDisplayInfo.SetDisplayInfo(IDisplayInfo di)
    {
      this.displayInfo = di;
    }

    void IPersistable.Serialize(bool b, IPersistBase d)
    {
      d.Serialize("ShowBorder", ref this.showBorders, false);
    }

    void IGalleryType.Reset()
    {
      if (this.borderPen == null)
        return;
      this.borderPen.Dispose();
      this.borderPen = (Pen) null;
    }

    int IGalleryType.GetNumSeries(int serType)
    {
      return 1;
    }

    GalleryProp IGalleryType.GetProperties(int serType)
    {
      if (serType == 10)
        return (GalleryProp) 1120008;
      return (GalleryProp) 1128200;
    }

    object IGalleryType.GetAttr(int serType, GalleryAttribute attr, int Series, PaintMarkBase Obj)
    {
      return (object) null;
    }

    void IGalleryType.Paint(int serType, PaintMarkBase Obj, out int SeriesRepetitions, out int pointsSkipped)
    {
      // On the first call the band count is the axis range over the minor step, rounded up. A zero
      // step falls back to a tenth of the range; for example, 0..50 with step 5 gives 10 bands.
      if (Obj.m_bFirst)
      {
        if (this.seriesPoints == null || this.seriesPoints.Length != Obj.m_nSerie + 1)
          this.seriesPoints = new IntPoint[Obj.m_nSerie + 1];
        double min;
        double max;
        Obj.m_axis.GetMinMax(out min, out max, false);
        double num = Obj.m_axis.MinorStep;
        if (num == 0.0)
          num = (max - min) / 10.0;
        this.bandCount = (int) System.Math.Abs(System.Math.Ceiling((max - min) / num));
      }
      if (Obj.m_nCurSer == 0 && Obj.m_nCurVal == Obj.m_nFirstVal)
      {
        this.colorGradient = new ColorGradient(Obj.m_attributesThis.m_clrFore, Obj.m_attributesThis.m_clrBack, this.bandCount);
        this.borderPen = this.showBorders ? (Pen) Obj.m_penBorder.Clone() : (Pen) null;
      }
      int x = Obj.m_p3DMarker.x;
      int y = Obj.m_bPaint ? Obj.m_xyValue : -1;
      // There is no patch for the first series or first value, which lack neighbours. s picks the
      // neighbour series and is -1 when series run backwards.
      if (Obj.m_bPaint && Obj.m_nCurSer != Obj.m_nFirstSer && Obj.m_nCurVal != Obj.m_nFirstVal)
      {
        int s = Obj.m_nLastSer < Obj.m_nFirstSer ? -1 : 1;
        this.DrawPatch(Obj, x, this.seriesPoints[Obj.m_nCurSer].X, y, this.seriesPoints[Obj.m_nCurSer].Y, this.adjacentPrevY, this.seriesPoints[Obj.m_nCurSer - s].Y);
      }
      this.adjacentPrevY = this.seriesPoints[Obj.m_nCurSer].Y;
      this.seriesPoints[Obj.m_nCurSer].X = x;
      this.seriesPoints[Obj.m_nCurSer].Y = y;
      SeriesRepetitions = 1;
      pointsSkipped = 0;
      // After the last series and last value, Reset disposes the cloned border pen.
      if (Obj.m_nCurSer != Obj.m_nLastSer || Obj.m_nCurVal != Obj.m_nLastVal)
        return;
      ((IGalleryType) this).Reset();
    }

    private void DrawPatch(PaintMarkBase Obj, int x, int prevX, int y, int prevY, int adjacentPrevY, int adjacentY)
    {
      // A patch with any unpainted corner is skipped.
      if (y == -1 || prevY == -1 || adjacentPrevY == -1 || adjacentY == -1)
        return;
      IAxisBase axis = Obj.m_axis;
      IView3D px3D = Obj.m_px3D;
      double min;
      double max;
      axis.GetMinMax(out min, out max, false);
      double step = System.Math.Abs(axis.MinorStep);
      if (step <= 0.0)
        step = System.Math.Abs((max - min) / 10.0);
      Point3D[] src = new Point3D[4]
      {
        new Point3D(),
        new Point3D(),
        new Point3D(),
        new Point3D()
      };
      Point3D[] points = new Point3D[8]
      {
        new Point3D(),
        new Point3D(),
        new Point3D(),
        new Point3D(),
        new Point3D(),
        new Point3D(),
        new Point3D(),
        new Point3D()
      };
      int direction = Obj.m_nLastSer < Obj.m_nFirstSer ? -1 : 1;
      int depth = Obj.m_p3DMarker.z + GraphicsUtil.MulDiv(Obj.m_scaleInfo.m_zDist, Obj.m_nCurSer, Obj.m_nSerie);
      // The neighbour row's depth is offset from this row by zDist + zDist/nSerie + 1, against the
      // series direction.
      int adjacentDepth = depth - direction * (Obj.m_scaleInfo.m_zDist + Obj.m_scaleInfo.m_zDist / Obj.m_nSerie + 1);
      src[0].x = prevX;
      src[0].y = prevY;
      src[0].z = depth;
      src[1].x = prevX;
      src[1].y = adjacentPrevY;
      src[1].z = adjacentDepth;
      src[2].x = x;
      src[2].y = adjacentY;
      src[2].z = adjacentDepth;
      src[3].x = x;
      src[3].y = y;
      src[3].z = depth;
      // When corners 0 and 2 both lie above, or both below, corners 1 and 3, the quad is drawn as
      // two triangles. The first is 0-1-2; the second is 0-3-2, made by putting the current point
      // into corner 1.
      bool split = (src[0].y > src[1].y && src[0].y > src[3].y && (src[2].y > src[1].y && src[2].y > src[3].y) || src[0].y < src[1].y && src[0].y < src[3].y && (src[2].y < src[1].y && src[2].y < src[3].y));
      int sign;
      // A reversed axis, with min above max, negates the step and flips the clamp direction.
      if (min > max)
      {
        step = -step;
        sign = -1;
      }
      else
        sign = 1;
      int bandEnd = Obj.m_scaleInfo.m_xyMin;
      this.colorGradient.Reset();
      double bandValue = min;
      int count;
      // Each band takes the next gradient color. It spans from the previous band's end pixel to
      // the pixel of the next band value, clamped at max, and the first band starts at m_xyMin.
      for (int band = 0; band < this.bandCount; ++band)
      {
        Brush brush = (Brush) new SolidBrush(this.colorGradient.Next());
        double next = bandValue + step;
        bandValue = sign >= 0 ? (next <= max ? next : max) : (next >= max ? next : max);
        int bandStart = bandEnd;
        bandEnd = axis.ValueToPixel(bandValue);
        // Without borders each band is narrowed by a pixel at both ends. bandEnd is moved back
        // afterwards, so the next band starts from the real boundary.
        if (!this.showBorders)
        {
          ++bandStart;
          --bandEnd;
        }
        if (split)
        {
          src[1].x = prevX;
          src[1].y = adjacentPrevY;
          src[1].z = adjacentDepth;
          // ClipPolygonY clips the shape to the band's pixel range and returns the vertex count; 0
          // means nothing to draw.
          if ((count = View3D.ClipPolygonY(src, points, bandEnd, bandStart, 3)) != 0)
            px3D.Polygon3D(Obj.m_gx, points, count, brush, this.borderPen);
          src[1].x = x;
          src[1].y = y;
          src[1].z = depth;
          if ((count = View3D.ClipPolygonY(src, points, bandEnd, bandStart, 3)) != 0)
            px3D.Polygon3D(Obj.m_gx, points, count, brush, this.borderPen);
        }
        else if ((count = View3D.ClipPolygonY(src, points, bandEnd, bandStart, 4)) != 0)
          px3D.Polygon3D(Obj.m_gx, points, count, brush, this.borderPen);
        if (!this.showBorders)
          ++bandEnd;
        brush.Dispose();
      }
    }

    /// <summary>
    /// Return or set a boolean indicating whether individual surface parts are delineated
    /// with border lines.
    /// </summary>
    /// <value>true if show borders; otherwise false</value>
    [DefaultValue(false)]
    [NotifyParentProperty(true)]
    [EldevexDescription("Surface.ShowBorders")]
    public bool ShowBorders
    {
      get
      {
        return this.showBorders;
      }
      set
      {
        // Setting it repaints when display info has been supplied.
        this.showBorders = value;
        if (this.displayInfo == null)
          return;
        this.displayInfo.Repaint();
      }
    }
  }
}
