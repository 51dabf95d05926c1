/*
 * Draws a whole radar chart in one Paint call. It first lays out a web of triangular slices, one
 * per point, with X labels and spokes on the rim and optional Y rings with value labels. It then
 * joins each series' values into a closed polygon. Positions come from GetPointOnCircle, starting
 * at the top and stepping 360/points degrees, at a radius proportional to the value above the
 * minimum. While detecting, the web and labels are skipped, DrawSegment reports hits, and the hit
 * series and point are written back to Obj. ShowLines and FillArea toggle bits in flags, which
 * DrawSegment reads and Serialize persists.
 */
using SysaVo.ChartFX;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Design;
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;

namespace SysaVo.ChartFX.GalleryObj
{
  [DesignerSerializer("SysaVo.ChartFX.Designer.GalleryObjSerializer,ChartFX.Designer", typeof (CodeDomSerializer))]
  public sealed class Radar : IGalleryType, IRequiresDisplayInfo, IPersistable
  {
    /// <summary>
    /// RadarFlags bits read by DrawSegment to choose fill and/or lines; SetDefaults leaves Lines
    /// alone set.
    /// </summary>
    private RadarFlags flags;
    private IDisplayInfo displayInfo;
    private MarkerShape markerShape;
    private int markerSize;

    public Radar()
    {
      this.SetDefaults();
    }

    private void SetDefaults()
    {
      this.flags = RadarFlags.Lines;
    }

    void IPersistable.Serialize(bool b, IPersistBase d)
    {
      // When bit 2 of d.Flags is set, each flag is persisted as its own boolean through
      // SerializeFlag: ShowLines on bit 1 with default true, FillArea on bit 2 with default false.
      // Otherwise the whole enum is stored under one "Flags" entry with default Lines.
      if (((uint)d.Flags & 2U) != 0U)
      {
        uint flag = (uint) this.flags;
        uint uFlags = GraphicsUtil.SerializeFlag(d, "ShowLines", flag, 1U, true, true);
        uint num = GraphicsUtil.SerializeFlag(d, "FillArea", uFlags, 2U, false, true);
        this.flags = (RadarFlags) (int) num;
      }
      else
        this.flags = (RadarFlags) d.Serialize("Flags", (Enum) this.flags, (Enum) RadarFlags.Lines);
    }

    void IGalleryType.Reset()
    {
    }

    int IGalleryType.GetNumSeries(int serType)
    {
      return 1;
    }

    GalleryProp IGalleryType.GetProperties(int serType)
    {
      return (GalleryProp) 78;
    }

    object IGalleryType.GetAttr(int serType, GalleryAttribute attr, int Series, PaintMarkBase Obj)
    {
      GalleryAttribute galleryAttribute = attr;
      // Attribute value 2 restores the default flags; every attribute returns null.
      if (galleryAttribute == (GalleryAttribute) 2)
        this.SetDefaults();
      return (object) null;
    }

    void IGalleryType.Paint(int serType, PaintMarkBase Obj, out int SeriesRepetitions, out int pointsSkipped)
    {
      SeriesRepetitions = 1;
      pointsSkipped = 0;
      IAxisBase axisY = Obj.m_axis;
      IAxisBase axisX = Obj.m_axisX;
      bool monochrome = Obj.IsTypeEx((ChartTypeEx) 4096);
      bool mDetecting = Obj.m_bDetecting;
      bool hitFound = false;
      bool stop = false;
      int hitSeries = 0;
      int hitPoint = 0;
      IData mData = Obj.m_data;
      int points = mData.Points;
      IValueFormat valueFormat = axisY.GetValueFormat(false);
      bool gridlinesY = axisY.Gridlines;
      double stepY = axisY.Step;
      AxisStyle style = axisY.Style;
      LineInfo gridY = axisY.Grid;
      bool gridlinesX = axisX.Gridlines;
      double stepX = axisX.Step;
      int firstLabel = axisX.FirstLabel;
      LineInfo gridX = axisX.Grid;
      int labelEntriesCount;
      ILabelList labelList = axisX.GetILabelList(out labelEntriesCount);
      Font labelFont = axisX.MyFont;
      Point3D[] pointsd = new Point3D[4];
      bool show3Dview = Obj.m_px3D.Show3DView;
      Rectangle rcChart = Obj.m_rcChart;
      // With a visible X axis the chart rectangle shrinks on every side by the label extent. The
      // extent is measured from the label list or, without one, from the text of the point count
      // (for 12 points, the size of "12").
      if (axisX.Visible)
      {
        Size size;
        if (labelEntriesCount != 0)
        {
          bool isGraphic;
          size = labelList.GetTextExtent(Obj.m_gx, labelFont, false, out isGraphic);
        }
        else
        {
          string str = string.Format("{0}", (object) points);
          SizeF sizeF = Obj.m_gx.MeasureString(str, labelFont);
          size = sizeF.ToSize();
        }
        rcChart.Inflate(-size.Width, -size.Height);
      }
      int centerX;
      int centerY;
      int radiusX;
      int radiusY;
      GraphicsUtil.GetSquareCenter(ref rcChart, false, out centerX, out centerY, out radiusX, out radiusY, true);
      int zMax = Obj.m_scaleInfo.m_zMax;
      Obj.XScrToPrn(5);
      // In a chart of type 256 that is not in 3D view, the web shifts left and down by zMax times
      // 0.7071. For zMax 100 that is 70 pixels, and the center moves with it.
      int depthOffset = Obj.IsType((ChartType) 256) && !show3Dview ? (int) ((double) zMax * 0.7071) : 0;
      rcChart.Width -= depthOffset;
      rcChart.Y += depthOffset;
      centerX -= depthOffset;
      centerY += depthOffset;
      double max = Obj.m_dMax;
      double min = Obj.m_dMin;
      IView3D view3D = Obj.m_px3D;
      // Angles start at 270 degrees, the top. With 6 points angleStep is 60. scale maps the value
      // range onto radiusX: 200 pixels over a 0..100 range gives 2 pixels per unit.
      double angle = 270.0;
      double angleStep = 360.0 / (double) points;
      double scale = (double) radiusX / (Obj.m_dMax - Obj.m_dMin);
      Point3D p = new Point3D();
      int valueRadius;
      // In 3D view the value radius is the projected vertical distance from the center at depth 0
      // to the rim top at depth zMax. It feeds CalculateStep when the Y step has to be computed.
      if (show3Dview)
      {
        p.x = centerX;
        p.y = centerY;
        p.z = 0;
        int baseY = view3D.Proyect(ref p).Y;
        p.y = centerY - radiusY;
        p.z = zMax;
        valueRadius = Math.Abs(baseY - view3D.Proyect(ref p).Y);
      }
      else
        valueRadius = radiusY;
      p.z = zMax;
      // pointsd is one slice triangle: the center at depth 0 plus two rim points at zMax, refilled
      // for each point.
      pointsd[0].x = centerX;
      pointsd[0].y = centerY;
      pointsd[0].z = 0;
      pointsd[1].z = pointsd[2].z = zMax;
      Color areaColor = Obj.AreaColor;
      Color shadeColor = areaColor;
      int stepR;
      int stepG;
      int stepB;
      bool shade;
      // Shading applies only to an opaque, non-monochrome area with a shadow. Each channel step is
      // that channel divided by points+1; for example, red 200 with 7 points gives 25.
      if (view3D.Shadow != Shadow.None && areaColor.A == (byte) 255 && !monochrome)
      {
        stepR = (int) areaColor.R / (points + 1);
        stepG = (int) areaColor.G / (points + 1);
        stepB = (int) areaColor.B / (points + 1);
        shade = true;
      }
      else
      {
        shade = false;
        stepB = 0;
        stepG = 0;
        stepR = 0;
      }
      Brush areaBrush = (Brush) new SolidBrush(areaColor);
      Brush sliceBrush = areaBrush;
      bool[] visible = new bool[points];
      Point3D[] points3D;
      // When the view is turned to between 90 and 270 degrees, the rim points are also collected.
      // After the slices, they are filled as one polygon.
      if (show3Dview && view3D.AngleY > 90 && view3D.AngleY < 270)
        points3D = new Point3D[points];
      else
        points3D = (Point3D[]) null;
      // labelStep falls back to 1 when the X step is not positive.
      int labelStep = stepX > 0.0 ? (int) stepX : 1;
      int x = centerX;
      int y = centerY - radiusY;
      view3D.SelectColor(Obj.m_gx, areaBrush, areaColor, BorderEffect.None);
      view3D.SelectMarker(Obj.m_gx, (object) null);
      Pen gridPen;
      if (gridlinesX)
        gridPen = Obj.CreatePen(ref gridX, ElementColor.Axis);
      else
        gridPen = (Pen) null;
      Color textColor = monochrome ? System.Drawing.Color.Black : axisX.TextColor;
      bool borderFlag;
      Pen borderPen = Obj.CreateBorderPen(Obj.AreaColor, (BorderEffect) 4, out borderFlag);
      int index;
      for (index = 0; index < points; ++index)
      {
        if (points3D != null)
        {
          points3D[index].x = x;
          points3D[index].y = y;
          points3D[index].z = zMax;
        }
        // A label shows where index + 1 + labelStep - firstLabel is a multiple of labelStep. With
        // step 2 and firstLabel 1, labels fall on indices 0, 2, 4 and so on.
        bool show = !mDetecting && axisX.Visible && (index + 1 + (labelStep - firstLabel)) % labelStep == 0;
        if (show)
        {
          StringAlignment horizontalAlignment = StringAlignment.Near;
          StringAlignment verticalAlignment = StringAlignment.Near;
          // The first spoke and an exact half-way spoke get centered labels. Other labels whose
          // angle lies in 90..270 use Far alignment, and angles of 180 or more also align
          // vertically from the far edge. This uses the angle before it advances.
          if (index == 0 || (double) index == (double) points / 2.0)
            horizontalAlignment = StringAlignment.Center;
          else if (angle >= 90.0 && angle <= 270.0)
            horizontalAlignment = StringAlignment.Far;
          if (angle >= 180.0)
            verticalAlignment = StringAlignment.Far;
          string text;
          // Without a label list, the text is the 1-based point number.
          if (labelEntriesCount != 0)
            text = labelList[index];
          else
            text = string.Format("{0}", (object) (index + 1));
          axisX.GetAxisLabel(ref text);
          p.x = x;
          p.y = y;
          Point point = Obj.m_px3D.Proyect(ref p);
          DrawText drawText = new DrawText(textColor, horizontalAlignment, verticalAlignment);
          drawText.DrawString(Obj.m_gx, labelFont, text, point);
          drawText.Dispose();
        }
        angle += angleStep;
        GraphicsUtil.NormalizeDegrees(ref angle);
        int prevX = x;
        int prevY = y;
        // x and y move to the next rim point, so each slice spans the previous and the current rim
        // point.
        GraphicsUtil.GetPointOnCircle(angle, radiusX, radiusY, centerX, centerY, out x, out y);
        // Shading darkens the slice color by one step per point through the first half and
        // lightens it through the rest. With 7 points, indices 0..3 darken and 4..6 lighten. Each
        // slice gets its own brush, disposed below.
        if (shade)
        {
          sliceBrush = (Brush) new SolidBrush(shadeColor);
          if (index >= (points + 1) / 2)
          {
            if (index == points)
              shadeColor = areaColor;
            else
              shadeColor = System.Drawing.Color.FromArgb((int) areaColor.A, (int) shadeColor.R + stepR, (int) shadeColor.G + stepG, (int) shadeColor.B + stepB);
          }
          else
            shadeColor = System.Drawing.Color.FromArgb((int) areaColor.A, (int) shadeColor.R - stepR, (int) shadeColor.G - stepG, (int) shadeColor.B - stepB);
        }
        pointsd[1].x = prevX;
        pointsd[1].y = prevY;
        pointsd[2].x = x;
        pointsd[2].y = y;
        Point3D normal;
        // visible records whether this slice faces the viewer. The Y rings and the series segments
        // reuse it, so it must be filled first.
        visible[index] = view3D.IsPlaneVisible(ref pointsd, out normal);
        if (visible[index] && !mDetecting)
        {
          view3D.Polygon3D(Obj.m_gx, pointsd, 3, sliceBrush, (Pen) null);
          view3D.MoveTo3D(Obj.m_gx, prevX, prevY, zMax);
          view3D.LineTo3D(Obj.m_gx, borderPen, x, y, zMax);
        }
        if (shade)
          sliceBrush.Dispose();
        // Spokes are drawn only for points whose label is shown, from the center at depth 0 to the
        // slice's starting rim point.
        if (gridlinesX && show)
        {
          view3D.MoveTo3D(Obj.m_gx, centerX, centerY, 0);
          view3D.LineTo3D(Obj.m_gx, gridPen, prevX, prevY, zMax);
        }
      }
      if (gridPen != null)
        gridPen.Dispose();
      if (points3D != null && !mDetecting)
      {
        view3D.Polygon3D(Obj.m_gx, points3D, points, areaBrush, (Pen) null);
        points3D = (Point3D[]) null;
      }
      areaBrush.Dispose();
      textColor = monochrome ? System.Drawing.Color.Black : axisY.TextColor;
      // Y rings and their labels are drawn only when the Labels bit of the Y axis style is clear
      // and not detecting. The formatted maximum is measured so labels can be centered vertically
      // on each ring.
      if ((style & AxisStyle.Labels) == 0 && !mDetecting)
      {
        Font font = axisY.MyFont;
        string str = valueFormat.FormatNumber(Obj.m_dMax);
        SizeF sizeF = Obj.m_gx.MeasureString(str, font);
        Size size = sizeF.ToSize();
        if (stepY <= 0.0)
        {
          axisY.CalculateStep(Obj, valueRadius);
          stepY = axisY.Step;
        }
        double step = Math.Abs(stepY);
        Pen pen = Obj.CreatePen(ref gridY, ElementColor.Axis);
        DrawText drawText = new DrawText(textColor, StringAlignment.Near, StringAlignment.Near);
        // Rings run from min+step up to max, and ring radius and depth scale with the value. With
        // min 0, scale 2, zMax 40 and radiusX 200, the ring for 25 sits at radius 50 and depth 10.
        for (double val = Obj.m_dMin + step; val <= Obj.m_dMax; val += step)
        {
          angle = 270.0;
          int ringRadiusY;
          int ringRadiusX = ringRadiusY = (int) ((val - Obj.m_dMin) * scale);
          int depth = ringRadiusX * zMax / radiusX;
          p.z = depth;
          for (index = 0; index < points; ++index)
          {
            GraphicsUtil.GetPointOnCircle(angle, ringRadiusX, ringRadiusY, centerX, centerY, out x, out y);
            if (visible[index])
            {
              // Only a ring's first point gets the value label and a 4-pixel tick. Later points
              // extend the ring line when gridlines are on; without gridlines the loop stops after
              // the label. MoveTo3D after each point chains the segments, and lines are drawn only
              // at visible slices.
              if (index != 0)
              {
                if (!gridlinesY)
                  break;
                view3D.LineTo3D(Obj.m_gx, pen, x, y, depth);
              }
              else
              {
                p.x = x + 4;
                p.y = y - size.Height / 2;
                Point point = view3D.Proyect(ref p);
                string text = valueFormat.FormatNumber(val);
                axisY.GetAxisLabel(ref text);
                drawText.DrawString(Obj.m_gx, font, text, point);
                view3D.MoveTo3D(Obj.m_gx, x - 2, y, depth);
                view3D.LineTo3D(Obj.m_gx, pen, x + 2, y, depth);
              }
            }
            if (gridlinesY)
              view3D.MoveTo3D(Obj.m_gx, x, y, depth);
            angle += angleStep;
          }
        }
        drawText.Dispose();
        pen.Dispose();
      }
      angle = -90.0;
      // Series values start at -90 degrees, the same top position as 270.
      for (int s = Obj.m_nFirstSer; s <= Obj.m_nLastSer; ++s)
      {
        Obj.m_nCurSer = s;
        // Series are joined only when the chart is not of type 8192.
        if (!Obj.IsType((ChartType) 8192))
        {
          bool firstEmpty = false;
          double prevValue = 0.0;
          int prevX = 0;
          int prevY = 0;
          int prevZ = 0;
          int depth = 0;
          int firstX = 0;
          int firstY = 0;
          int firstZ = 0;
          int pointIndex;
          for (pointIndex = 0; pointIndex < points; ++pointIndex)
          {
            Obj.m_nCurVal = pointIndex;
            view3D.SelectMarker(Obj.m_gx, s, pointIndex);
            Obj.BeginLoop();
            Obj.SelectObjects();
            // stop picks up a hit from an earlier pass. After a line or area hit with Inside set,
            // the next non-empty point is still processed, so its DrawSegment can test the marker
            // at the end of the hit segment. The loop breaks after that.
            stop = hitFound;
            double value = Obj.m_dValue;
            // For an empty value, x, y and depth still hold the last plotted point, so DrawSegment
            // with inside true handles only that point's marker. An empty first value is
            // remembered so the closing segment is treated the same way.
            if (ChartDataStore.IsEmptyValue(value))
            {
              if (pointIndex == 0)
                firstEmpty = true;
              else if (!ChartDataStore.IsEmptyValue(prevValue) && !this.DrawSegment(Obj, prevX, prevY, prevZ, x, y, depth, s, pointIndex, pointIndex - 1, true, centerX, centerY, ref hitSeries, ref hitPoint))
              {
                hitFound = true;
                if ((Obj.m_flags & PaintMarkFlags.Inside) == 0)
                  stop = true;
                if (stop)
                  break;
              }
            }
            else
            {
              // A value outside min..max leaves x and y unchanged, so no new position is plotted
              // for it.
              if (value <= max && value >= min)
              {
                value -= min;
                int pointRadiusY;
                int pointRadiusX = pointRadiusY = (int) (value * scale);
                depth = pointRadiusX * zMax / radiusX;
                GraphicsUtil.GetPointOnCircle(angle, pointRadiusX, pointRadiusY, centerX, centerY, out x, out y);
                // A segment runs from the previous point to this one only when the slice between
                // them is visible and the previous value was not empty. The first point's position
                // is kept for closing the polygon.
                if (pointIndex != 0 && visible[pointIndex - 1] && !ChartDataStore.IsEmptyValue(prevValue))
                {
                  if (!this.DrawSegment(Obj, prevX, prevY, prevZ, x, y, depth, s, pointIndex, pointIndex - 1, false, centerX, centerY, ref hitSeries, ref hitPoint))
                  {
                    hitFound = true;
                    if ((Obj.m_flags & PaintMarkFlags.Inside) == 0)
                      stop = true;
                    if (stop)
                      break;
                  }
                }
                else if (pointIndex == 0)
                {
                  firstX = x;
                  firstY = y;
                  firstZ = depth;
                }
              }
              prevX = x;
              prevY = y;
              prevZ = depth;
              this.markerShape = Obj.m_attributesThis.m_nMarkerShape;
              this.markerSize = Obj.m_attributesThis.m_nMarkerSize;
              if (stop)
                break;
            }
            prevValue = value;
            angle += angleStep;
            Obj.EndLoop(0, 0);
          }
          if (stop)
            break;
          // The closing segment joins the last plotted point back to the first, using the last
          // slice's visibility. After an empty first value it is passed as inside, so only the
          // marker is handled.
          if (visible[points - 1] && !ChartDataStore.IsEmptyValue(prevValue))
          {
            view3D.SelectMarker(Obj.m_gx, s, 0);
            if (!this.DrawSegment(Obj, x, y, depth, firstX, firstY, firstZ, s, pointIndex, pointIndex - 1, firstEmpty, centerX, centerY, ref hitSeries, ref hitPoint))
            {
              hitFound = true;
              break;
            }
          }
        }
      }
      visible = (bool[]) null;
      // After a hit, the current series and value point at it and both out counts are zeroed.
      // Otherwise m_nValues drops by points - 1 and the current value moves to the last one, since
      // this call has already run through every point.
      if (hitFound)
      {
        Obj.m_nCurSer = hitSeries;
        Obj.m_nCurVal = hitPoint;
        SeriesRepetitions = pointsSkipped = 0;
      }
      else
      {
        Obj.m_nValues -= points - 1;
        Obj.m_nCurVal = Obj.m_nLastVal;
      }
    }

    /// <summary>
    /// Draws one segment from (x, y, z) to (lx, ly, lz) plus the marker at (x, y, z). It returns
    /// false when detection finds a hit, with S and V set to s and lv. With inside true, the fill
    /// and line are skipped.
    /// </summary>
    private bool DrawSegment(PaintMarkBase Obj, int x, int y, int z, int lx, int ly, int lz, int s, int v, int lv, bool inside, int centerX, int centerY, ref int S, ref int V)
    {
      bool hit = false;
      bool mDetecting = Obj.m_bDetecting;
      if (!inside)
      {
        // The fill is a triangle from the two endpoints to the center at depth 0.
        if ((this.flags & RadarFlags.Fill) != 0)
        {
          Point3D[] points = new Point3D[3]
          {
            new Point3D(),
            new Point3D(),
            new Point3D()
          };
          points[0].x = x;
          points[0].y = y;
          points[0].z = z;
          points[1].x = lx;
          points[1].y = ly;
          points[1].z = lz;
          points[2].x = centerX;
          points[2].y = centerY;
          points[2].z = 0;
          Obj.m_px3D.Polygon3D(Obj.m_gx, points, 3, Obj.m_brushFill, (Pen) null);
        }
        if ((this.flags & RadarFlags.Lines) != 0)
        {
          Obj.m_px3D.MoveTo3D(Obj.m_gx, x, y, z);
          Obj.m_px3D.LineTo3D(Obj.m_gx, Obj.m_penBorder, lx, ly, lz);
        }
        // A line or area hit sets Inside and is only reported at the end, so the marker test below
        // can still claim the hit.
        if (mDetecting && Obj.DetectCheck())
        {
          S = s;
          V = lv;
          Obj.m_flags |= PaintMarkFlags.Inside;
          hit = true;
          Obj.ResetDetect();
        }
      }
      // A negative marker step -k places markers every k points, offset by k - 1: step -3 draws at
      // v = 1, 4, 7. A positive step is raised to at least 1.
      int markerIndex = v;
      int nMarkerStep;
      if (Obj.m_attributesThis.m_nMarkerStep < 0)
      {
        nMarkerStep = -Obj.m_attributesThis.m_nMarkerStep;
        markerIndex += nMarkerStep - 1;
      }
      else
        nMarkerStep = System.Math.Max(Obj.m_attributesThis.m_nMarkerStep, (short) 1);
      if (Obj.m_attributesThis.m_nMarkerShape != MarkerShape.None && markerIndex % nMarkerStep == 0)
      {
        Obj.DrawMarker(x, y, z);
        // A marker hit clears Inside, so Paint stops at once.
        if (mDetecting && Obj.DetectCheck())
        {
          Obj.m_flags &= ~PaintMarkFlags.Inside;
          S = s;
          V = lv;
          return false;
        }
      }
      if (mDetecting)
        return !hit;
      // Point labels are drawn only for chart type 2097152, and never while detecting.
      if (Obj.IsType((ChartType) 2097152))
      {
        Point3D p = new Point3D();
        p.x = x;
        p.y = y;
        p.z = lz;
        Point point = Obj.m_px3D.Proyect(ref p);
        Obj.ShowPointLabel(ref point, true);
      }
      return true;
    }

    void IRequiresDisplayInfo.SetDisplayInfo(IDisplayInfo di)
    {
      this.displayInfo = di;
    }

    /// <summary>
    /// Sets or clears the bits, then repaints when display info has been supplied.
    /// </summary>
    private void SetFlag(RadarFlags w, bool b)
    {
      if (b)
        this.flags = this.flags | w;
      else
        this.flags = (RadarFlags) ((int) this.flags & ~(int) w);
      if (this.displayInfo == null)
        return;
      this.displayInfo.Repaint();
    }

    /// <summary>Return or set a boolean indicating whether the radar chart points are joined by lines.</summary>
    /// <value>true if show link lines; otherwise false</value>
    [EldevexDescription("Radar.ShowLines")]
    [DefaultValue(true)]
    [NotifyParentProperty(true)]
    public bool ShowLines
    {
      get
      {
        return (this.flags & RadarFlags.Lines) != 0;
      }
      set
      {
        this.SetFlag(RadarFlags.Lines, value);
      }
    }

    /// <summary>Return or set a boolean indicating whether the area enclosed by each series is filled.</summary>
    /// <value>true if fill area; otherwise false</value>
    [EldevexDescription("Radar.FillArea")]
    [NotifyParentProperty(true)]
    [DefaultValue(false)]
    public bool FillArea
    {
      get
      {
        return (this.flags & RadarFlags.Fill) != 0;
      }
      set
      {
        this.SetFlag(RadarFlags.Fill, value);
      }
    }

    /// <summary>
    /// Outline has the same value as Lines, so both names test the same bit.
    /// </summary>
    private enum RadarFlags
    {
      Lines = 1,
      Fill = 2,
      Outline = 1,
    }
  }
}
