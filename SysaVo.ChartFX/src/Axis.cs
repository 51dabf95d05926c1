namespace SysaVo.ChartFX
{
 using System;
 using System.Text;
 using System.Drawing;
 using System.ComponentModel;

 using SysaVo.ChartFX.Base;
 using SysaVo.ChartFX.Design;
 using SysaVo.ChartFX.UI;

 /// <summary>
 /// Represents an axis. Each chart possess two axes, one vertical and one horizontal.
 /// </summary>
 public sealed class Axis : AxisBase, IPersistable, IUIObjectTrack, IUIObject
  {
   //#.1 INTERNAL CONSTRUCT/DESTRUCT CODE -------------------------

   internal Axis (bool bYData) : base (bYData) {}

   public Axis () {}

   //#.2 LOAD/SAVE CODE -------------------------------------------

    void IPersistable.Serialize (bool bSaving, IPersistBase pb)
    {
     // The style is kept before it is reassigned, so the Hide bit can be put back if the data
     // range is not written.
     AxisStyle CStyle = Style2;
     // The default is the style mask used when nothing was stored. Only bits that differ from this
     // mask count as changed.
     Style2 = (AxisStyle)(Enum)pb.Serialize ("Style", (Enum)Style2, (Enum)(AxisStyle.AutoScaleMin |
      AxisStyle.AutoScaleMax | AxisStyle.Gridlines | AxisStyle.AutoScale | AxisStyle.ForceZero));

     // When flag 2 is set, AutoScale, Notify, Visible and ForceZero are each also handled as their
     // own named entry. This is done on the combined bits, and the result is written back to
     // Style2.
     if (((int)pb.Flags & 2) != 0)
       {
        uint uS = (uint)Style2;
        uS = GraphicsUtil.SerializeFlag (pb, "AutoScale", uS, (uint)AxisStyle.AutoScale, true, true);
        uS = GraphicsUtil.SerializeFlag (pb, "Notify", uS, (uint)AxisStyle.Notify, false, true);
        uS = GraphicsUtil.SerializeFlag (pb, "Visible", uS, (uint)AxisStyle.Hide, true, false);
        uS = GraphicsUtil.SerializeFlag (pb, "ForceZero", uS, (uint)AxisStyle.ForceZero, true, true);
        Style2 = (AxisStyle)uS;
       }

     FileMask fm = (FileMask)pb.FileMask;

     if ((fm & FileMask.DynamicValues) != 0)
       {
        DefaultFormat = (ValueFormat)pb.Serialize ("LabelsFormat", DefaultFormat, "ValueFormat", ObjFlags.None);
        AlternateFormat = (ValueFormat)pb.Serialize ("DataFormat", AlternateFormat, "ValueFormat", ObjFlags.None);
        // On load, the formats are pointed back at this axis, so they stay attached to it
        // afterwards.
        if (!bSaving) { if (DefaultFormat != null) DefaultFormat.Axis = this; if (AlternateFormat != null) AlternateFormat.Axis = this; }

        pb.Serialize ("LogBase", ref LogBase2, 0.0);
        // The label angle is stored in PaddingPixels, so it goes through the same field as the
        // LabelAngle property.
        pb.Serialize ("LabelAngle", ref PaddingPixels, (short)0);
        GridLine = (Line)pb.Serialize ("Grid", GridLine, "Line", ObjFlags.None);
        MinorGridLine = (Line)pb.Serialize ("MinorGrid", MinorGridLine, "Line", ObjFlags.None);
        MajorTickMark = (TickMark)(Enum)pb.Serialize ("TickMark", (Enum)MajorTickMark, (Enum)TickMark.Inside);
        MinorTickMark2 = (TickMark)(Enum)pb.Serialize ("MinorTickMark", (Enum)MinorTickMark2, (Enum)TickMark.Outside);
        pb.Serialize ("Gridlines", ref GridlinesEnabled, false);
        pb.Serialize ("MinorGridlines", ref MinorGridlinesEnabled, false);
        pb.Serialize ("FirstLabel", ref FirstLabelIndex, 0);
        AxisLine = (Line)pb.Serialize ("Line", AxisLine, "Line", ObjFlags.None);
        Position2 = (AxisPosition)(Enum)pb.Serialize ("Position", (Enum)Position2, (Enum)AxisPosition.Near);
        pb.Serialize ("Separation", ref LayoutIndex, 0);
       }

     if ((fm & FileMask.Ticks) != 0)
       {
        ValueLabels = (LabelList)pb.Serialize ("LabelList", ValueLabels, "LabelList", ObjFlags.Existing);
        CustomLabels = (LabelList)pb.Serialize ("KeyList", CustomLabels, "LabelList", ObjFlags.Existing);
        // On load, both label lists are told whether this is an X axis driven by data values,
        // matching how the getters create them.
        if (!bSaving) { if (ValueLabels != null) ValueLabels.UsesDataValues = IsXAxisWithData(); if (CustomLabels != null) CustomLabels.UsesDataValues = IsXAxisWithData(); }
       }

     if ((fm & FileMask.Font) != 0)
       {
        CustomFont = (System.Drawing.Font)pb.SerializeAsFont ("Font", CustomFont, ObjFlags.None);
        pb.Serialize ("TextColor", ref TextColorValue, Color.Empty);
       }

     // The default is true unless the axis uses X data labels and is not already marked as a Y
     // axis. Only values that differ from this default count as changed.
     bool bY = !UseXDataLabels || IsYAxis;
     pb.Serialize ("YAxis", ref IsYAxis, bY);

     if ((fm & FileMask.DataRange) != 0)
       {
        // On save with AutoScale on, the current limits are the defaults, so they count as
        // unchanged. Otherwise, and on load, the defaults are MaxValue and MinValue, the sentinel
        // for "no range".
        if (bSaving && (Style2 & AxisStyle.AutoScale) != 0)
          {pb.Serialize ("Min", ref DataMin, DataMin); pb.Serialize ("Max", ref DataMax, DataMax);}
        else
          {pb.Serialize ("Min", ref DataMin, double.MaxValue); pb.Serialize ("Max", ref DataMax, double.MinValue);}

        pb.Serialize ("ScrollMin", ref ViewMin, ViewMin);
        pb.Serialize ("ScrollMax", ref ViewMax, ViewMax);
        if (!bSaving) {ScaleMin = DataMin; ScaleMax = DataMax;}
        // A negative step is its own default, so it counts as unchanged. A non-negative step is
        // compared against 0.
        pb.Serialize ("Step", ref Step2, Step2 >= 0.0 ? 0.0 : Step2);
        pb.Serialize ("MinorStep", ref MinorStep2, MinorStep2 >= 0.0 ? 0.0 : MinorStep2);
        pb.Serialize ("ScaleUnit", ref UnitDivisor, 1.0);
        pb.Serialize ("LabelValue", ref LabelStep, 1.0);
        // The default spacing is 0 pixels per unit for a Y axis and 40 for any other axis.
        double dPixPerUnitDef = IsYAxis ? 0 : 40;
        pb.Serialize ("PixPerUnit", ref PixelSpacing, dPixPerUnitDef);

        if (pb.FileVersion >= 7)
          {
           // On load with flag 2, a null array becomes empty before the entry is read.
           if (!bSaving && CustomSteps2 == null && ((int)pb.Flags & 2) != 0) CustomSteps2 = new double[0];
           CustomSteps2 = (double[])pb.Serialize ("CustomSteps", CustomSteps2, string.Empty, ObjFlags.NonCollectible);
           // An empty array always ends as null, so callers only ever see null or a non-empty
           // array.
           if (CustomSteps2 != null && CustomSteps2.Length == 0) CustomSteps2 = null;
          }
       }
     else if (!bSaving)
       {
        // If the data range was not saved, the Visible bit goes back to its value from before this
        // call. The other style bits keep what the serializer returned.
        Style2 &= (~AxisStyle.Hide);
        Style2 |= (CStyle & AxisStyle.Hide);
       }

     if ((fm & FileMask.TitleInfo) != 0)
        AxisTitle = (Title)pb.Serialize ("Title", AxisTitle, "Title", ObjFlags.None);
    }
   //#.3 PROCESSING CODE ------------------------------------------

   protected override void GetAxisLabelX (ref string sLabel)
    {
     // Handlers are only asked for a label when the Notify style is on. Otherwise the label passes
     // through unchanged.
     if ((Style2 & AxisStyle.Notify) != 0)
       {
        AxisLabelEventArgs gl = new AxisLabelEventArgs (this, sLabel);
        Scale.OwnerChart.OnGetAxisLabel (gl);
        // The label is replaced only if a handler assigned one. An empty assigned string still
        // replaces it.
        if (gl.LabelAssigned) sLabel = gl.label;
       }
    }

   protected override bool GetPointLabelX (ref string sLabel, int nSeries, int nPoint)
    {
     if ((Style2 & AxisStyle.Notify) != 0)
       {
        PointLabelEventArgs gl = new PointLabelEventArgs (sLabel, nSeries, nPoint, this);
        Scale.OwnerChart.OnGetPointLabel (gl);
        if (gl.LabelAssigned) sLabel = gl.label;
       // Returning false tells the caller the handler took care of this point label itself.
       if (gl.handled) return false;
       }

     return true;
    }

   //#.4 EXTERNAL CODE --------------------------------------------

   // Styling -----------------------------------------------------

   internal bool HasStyle (AxisStyle uS)
    {return ((Style2 & uS) != 0);}

   internal void SetStyle (AxisStyle uS, bool bOn, bool bNotify)
    {if (bOn) Style2 |= uS; else Style2 &= ~uS;
     // The change is only announced when bNotify is true. AutoScale and ForceZero pass false, so
     // setting them triggers no update from here.
     if (bNotify) Scale.ApplyProperties (SetPropFlag.Axis);}

   // Properties --------------------------------------------------

   [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
   [Browsable (false)]
   public ValueFormat DataFormat
    {get {if (AlternateFormat == null) AlternateFormat = new ValueFormat (this); return AlternateFormat;}}

   /// <summary>
   /// Returns or sets a value indicating factors by which labels' output is divided. For instance,
   /// you could set it so that the labels are displayed in thousands (yielding less crowded
   /// axis extents) instead of full units. On numeric axis only.
   /// </summary>
   /// <example>
   /// The following only affect labels displayed, not the actual axis:
   /// <para>
   /// <code>
   /// Axis axis = Chart.AxisY; // or Chart.AxisY2, Chart.AxisX, Chart.AxisX2
   ///
   /// axis.ScaleUnit = 1000;    // thousands (491 displayed as .49)
   /// axis.ScaleUnit = 1000000; // millions (459000 displayed as .45)
   /// axis.ScaleUnit = 5;       // (38 displayed as 7.6)
   /// </code>
   /// </para>
   /// </example>
   [NotifyParentProperty (true)]
   [EldevexDescription ("Axis.ScaleUnit")]
   [DefaultValue (1.0)]
   public double ScaleUnit
    {
    get {return UnitDivisor;}
    // Any pending flags are sent together with the axis and scale flags.
    set {UnitDivisor = value; Scale.ApplyProperties (PendingFlags | SetPropFlag.Axis | SetPropFlag.AxisScale);}
    }

   /// <summary>
   /// Return or sets the step between automatically generated labels.
   /// If zero or negative any step appropriate for current axis span will be generated.
   /// On numeric axis only.
   /// </summary>
   /// <example>
   /// The following means every two minutes:
   /// <para>
   /// <code>
   /// Axis axis = Chart.AxisX;
   ///
   /// axis.TimeScale = TimeScale.Minutes;
   /// axis.Step = 2;
   /// </code>
   /// </para>
   /// </example>
   [EldevexDescription ("Axis.Step")]
   [NotifyParentProperty (true)]
   [DefaultValue (0.0)]
   public double Step
    {get {return (Step2 > 0.0) ? Step2 : 0.0;} set {Step2 = value; Scale.ApplyProperties (SetPropFlag.AxisScale | SetPropFlag.Axis);}}

   /// <summary>
   /// Returns or sets the step between minor gridlines,
   /// if minor gridlines are turned on. On normal axis only.
   /// </summary>
   [NotifyParentProperty (true)]
   [EldevexDescription ("Axis.MinorStep")]
   [DefaultValue (0.0)]
   public double MinorStep
    {get {return (MinorStep2 > 0.0) ? MinorStep2 : 0.0;} set {MinorStep2 = value; Scale.ApplyProperties (SetPropFlag.AxisScale | SetPropFlag.Axis);}}

   /// <summary>
   /// If 0, normal axis, if > 0, then log scale, base is LogBase.
   /// If equals to  -1, extra short log axis is used.
   /// </summary>
   [DefaultValue (0.0)]
   [NotifyParentProperty (true)]
   [EldevexDescription ("Axis.LogBase")]
   public double LogBase
    {get {return LogBase2;}
    // Changing the log base also requires the minor scale to be rebuilt.
    set {LogBase2 = value; Scale.ApplyProperties (PendingFlags | SetPropFlag.Axis | SetPropFlag.AxisScale | SetPropFlag.AxisMinorScale);}}

   /// <summary>
   /// Returns or sets the font for labels.
   /// </summary>
   [EldevexDescription ("Axis.Font")]
   public System.Drawing.Font Font
    {get {return MyFont;} set {CustomFont = value; Scale.ApplyProperties (PendingFlags | SetPropFlag.Axis);}}

   /// <summary>
   /// Returns or sets type of axis and other styles. On normal axis only.
   /// </summary>
   /// <example>
   /// To turn off the gridlines:
   /// <para>
   /// <code>
   /// Axis axis = Chart.AxisY2;
   ///
   /// axis.Style = AxisStyle.None;
   /// </code>
   /// </para>
   /// </example>
   [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
   [Browsable (false)]
   public AxisStyle Style
    {
    get {return Style2;}
    set {Style2 = value; Scale.ApplyProperties (PendingFlags | SetPropFlag.Axis | SetPropFlag.AxisScale | SetPropFlag.Perimeter | SetPropFlag.Markers);}
    }

   /// <summary>
   /// Returns or sets the type of tick marks to be drawn, if any.
   /// </summary>
   [EldevexDescription ("Axis.TickMark")]
   [NotifyParentProperty (true)]
   [DefaultValue (TickMark.Inside)]
   public TickMark TickMark
    {get {return MajorTickMark;} set {MajorTickMark = value; Scale.ApplyProperties (SetPropFlag.Axis);}}

   /// <summary>
   /// Returns or sets resolution of the axis, which can be inferred from TimeScale and ValueFormat, or
   /// stated directly.
   /// </summary>
   [Browsable (false)]
   [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
   public double PixPerUnit
    {get {return PixelSpacing;} set {PixelSpacing = value; Scale.ApplyProperties (SetPropFlag.AxisScale | SetPropFlag.Axis);}}

   /// <summary>
   /// Sets span of axis. Normally, you leave it at 0. On numeric axis, if non-zero,
   /// the numeric value shown in the label will be divided by this number to
   /// determine the label shown. You can use this to change the displayed range of numbers
   /// without changing the range in points shown. For instance, if your axis range varies
   /// between -1000 and 1000, but you want to show it from -1 to 1, you would set the
   /// ValueFormat.Step to 1000; if you then set LabelValue to 1 (default) you'd get
   /// labels from -1 to 1. On time axis, this applies to both TimeAxis or TextAxis.
   /// </summary>
   [EldevexDescription ("Axis.LabelValue")]
   [NotifyParentProperty (true)]
   [DefaultValue (1.0)]
   public double LabelValue
    {get {return LabelStep;} set {LabelStep = value; Scale.ApplyProperties (SetPropFlag.Axis);}}

   /// <summary>
   /// <para>
   /// On TextAxis, returns all data labels, in order they appear on the chart. On TimeAxis,
   /// returns Labels.Count if labels came from LabelList; you can assign existing LabelList here.
   /// On TextAxis, you can set the axis to autogenerate labels from data; to do this,
   /// call Labels.Clear() or set Labels property to EmptyList.
   /// </para>
   /// <para>
   /// On NumericAxis, if labels were already provided to chart (say, during the
   /// LoadingData event) you can add new ones here.
   /// </para>
   /// </summary>
   /// <example>
   /// This sample shows how to add labels from an array:
   /// <para>
   /// <code>
   /// using System;
   ///
   /// private void Function (object sender EventArgs e)
   ///  {
   ///   string[] allLabels = new string[20];
   ///   for (int i = 0; i < allLabels.Length; i ++) allLabels[i] = i.ToString();
   ///   // ... fill additional strings here
   ///   Axis axis = this.Chart.AxisX;
   ///   // set any attribute for all labels...
   ///   axis.Label.Font = new Font ("Arial Black", 10);
   ///   // Set your own labels:
   ///   axis.Label.AddRange (allLabels);
   ///  }
   /// </code>
   /// </para>
   /// </example>
   [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
   [Browsable (false)]
   public LabelList Label
    {get {if (ValueLabels == null) ValueLabels = new LabelList (Scale, IsXAxisWithData()); return ValueLabels;}}

   /// <summary>
   /// On NumericAxis, if labels were provided to chart (say, during the
   /// LoadingData event) you can add new ones here.
   /// </summary>
   /// <example>
   /// This sample shows how to add key labels from an array:
   /// <para>
   /// <code>
   /// using System;
   ///
   /// private void Function (object sender EventArgs e)
   ///  {
   ///   string[] allLabels = new string[20];
   ///   for (int i = 0; i < allLabels.Length; i ++) allLabels[i] = i.ToString();
   ///   // ... fill additional strings here
   ///   Axis axis = this.Chart.AxisX;
   ///   // Set your own labels:
   ///   axis.KeyLabel.AddRange (allLabels);
   ///  }
   /// </code>
   /// </para>
   /// </example>
   [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
   [Browsable (false)]
   public LabelList KeyLabel
    {get {if (CustomLabels == null) CustomLabels = new LabelList (Scale, IsXAxisWithData()); return CustomLabels;}}

   /// <summary>
   /// Returns or sets type of minor tick marks to be drawn, if any.
   /// </summary>
   [EldevexDescription ("Axis.MinorTickMark")]
   [DefaultValue (TickMark.Outside)]
   [NotifyParentProperty (true)]
   public TickMark MinorTickMark
    {get {return MinorTickMark2;} set {MinorTickMark2 = value; Scale.ApplyProperties (SetPropFlag.Axis);}}

   /// <summary>
   /// Returns the Line object used to draw minor gridlines. On normal axis only.
   /// </summary>
   /// <example>
   /// The following makes the minor gridlines red:
   /// <para>
   /// <code>
   /// Chart.AxisY2.MinorGrid.Color = Color.Red;
   /// </code>
   /// </para>
   /// </example>
   [NotifyParentProperty (true)]
   [DesignerSerializationVisibility (DesignerSerializationVisibility.Content)]
   [EldevexDescription ("Axis.MinorGrid")]
   public Line MinorGrid
    {get {if (MinorGridLine == null) MinorGridLine = CreateLine(); return MinorGridLine;}}

   /// <summary>
   /// Returns or sets the angle (in degrees, counter-clockwise from horizontal) to draw labels.
   /// </summary>
   [EldevexDescription ("Axis.LabelAngle")]
   [NotifyParentProperty (true)]
   [DefaultValue ((short)0)]
   public short LabelAngle
    {
    get {return PaddingPixels;} 
    set 
     {
      PaddingPixels = value;
      while (PaddingPixels < 0) PaddingPixels += 360;
      Scale.ApplyProperties (PendingFlags | SetPropFlag.Axis | SetPropFlag.Perimeter | SetPropFlag.Markers);
     }
    }

   /// <summary>
   /// If true, minor gridlines are turned on. On numeric axis only.
   /// </summary>
   [EldevexDescription ("Axis.MinorGridlines")]
   [NotifyParentProperty (true)]
   [DefaultValue (false)]
   public bool MinorGridlines
    {get {return MinorGridlinesEnabled;} set {MinorGridlinesEnabled = value; Scale.ApplyProperties (SetPropFlag.Axis);}}

   /// <summary>
   /// If <see langword="true"/>, scales the axis automatically. When set to <see langword="false"/>, <c>ScrollMin</c> and
   /// <c>ScrollMax</c> could be used to manually set minimum and maximum values respectively. On numeric axis only.
   /// </summary>
   [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
   [Browsable (false)]
   public bool AutoScale
    {get {return HasStyle (AxisStyle.AutoScale);} set {SetStyle (AxisStyle.AutoScale, value, false);}}

   /// <summary>
   /// If <see langword="true"/>, you are notified via GetAxisLabel and GetPointLabel events
   /// about just before an axis label is shown, and last chance is given to supply
   /// a replacement string. On numeric axis only.
   /// </summary>
   [NotifyParentProperty (true)]
   [DefaultValue (false)]
   [EldevexDescription ("Axis.Notify")]
   public bool Notify
    {get {return HasStyle (AxisStyle.Notify);} set {SetStyle (AxisStyle.Notify, value, true);}}


   /// <summary>
   /// Returns or sets first data label, when labels are set to be staggered or rotated 90 degrees.
   /// </summary>
   [DefaultValue (0)]
   [NotifyParentProperty (true)]
   [EldevexDescription ("Axis.FirstLabel")]
   public int FirstLabel
    {get {return FirstLabelIndex;} set {FirstLabelIndex = value; Scale.ApplyProperties (SetPropFlag.Axis);}}

   /// <summary>
   /// If <see langword="true"/>, then, if Min and Max are both positive, 0.0 will be included.
   /// If both Min and Max are negative, 0.0 will be included as the Max value.
   /// </summary>
   [DefaultValue (true)]
   [EldevexDescription ("Axis.ForceZero")]
   [NotifyParentProperty (true)]
   public bool ForceZero
    {get {return HasStyle (AxisStyle.ForceZero);} set {SetStyle (AxisStyle.ForceZero, value, false);}}

   /// <summary>
   /// If <see langword="true"/>, text labels are staggered; rows of text labels are offset inward
   /// slightly. Does not apply to TimeAxis (always staggered) and numeric
   /// axis), when LabelAngle is 90 or -90. On both normal <b>and</b> numeric axis.
   /// </summary>
   [EldevexDescription ("Axis.Staggered")]
   [NotifyParentProperty (true)]
   [DefaultValue (false)]
   public bool Staggered
    {
    // Staggered shares the style bits with the other flags. The setter notifies once through
    // SetStyle and then again with the layout flags.
    get {return HasStyle (AxisStyle.Staggered);} 
    set 
     {
      SetStyle (AxisStyle.Staggered, value, true); 
      Scale.ApplyProperties (PendingFlags | SetPropFlag.Axis | SetPropFlag.AxisScale | SetPropFlag.Perimeter | SetPropFlag.Markers);
     }
    }

   /// <summary>
   /// If <see langword="true"/>, alternate backgrounds are drawn behind axis area (in between ticks).
   /// On normal axis only.
   /// </summary>
   [EldevexDescription ("Axis.Interlaced")]
   [DefaultValue (false)]
   [NotifyParentProperty (true)]
   public bool Interlaced
    {
    get {return HasStyle (AxisStyle.Interlaced);} 
    set 
     {
      SetStyle (AxisStyle.Interlaced, value, false); 
      Scale.ApplyProperties (SetPropFlag.Axis | SetPropFlag.Perimeter | SetPropFlag.Markers);
     }
    }

   /// <summary>
   /// If <see langword="true"/>, draws the axis from high to low end, instead of from low to high.
   /// Y axis increases upwards by default; setting this property causes the axis to
   /// draw from top downwards. The numbers on the axis will still increment going up. On normal axis only.
   /// For time axis, date and time always increment ("go up") as the axis moves from left
   /// to right, and from top to bottom.
   /// </summary>
   [EldevexDescription ("Axis.Inverted")]
   [NotifyParentProperty (true)]
   [DefaultValue (false)]
   public bool Inverted
    {
    get {return HasStyle (AxisStyle.Inverted);} 
    set
     {
      // DataMin equal to MaxValue means no range has been set yet, so nothing is swapped.
      // Otherwise the pairs are swapped so an inverted axis holds Min > Max, and a normal one Min
      // < Max.
      if (DataMin != double.MaxValue && ((value && DataMin < DataMax) || (!value && DataMin > DataMax))) SwapMinMaxPairs();
      SetStyle (AxisStyle.Inverted, value, true);
      // Inverting changes the whole chart layout, not just this axis.
      Scale.OwnerChart.SetPropChanged (SetPropFlag.Chart | SetPropFlag.ChartGallery | SetPropFlag.ChartLayout | SetPropFlag.ChartSize);
      if (Scale.OwnerChart.IsInDesigner) Scale.OwnerChart.dataStore.RequestRefresh (AnchorSide.This);
     }
    }

   /// <summary>
   /// Returns or sets the custom format of label text. Refer to <see cref="CustomFormat"/> for more information.
   /// </summary>
   [System.Obsolete ("Use LabelsFormat.CustomFormat instead"), EditorBrowsable (EditorBrowsableState.Never)]
   [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
   [Browsable (false)]
   public string CustomFormat
    {
    // The labels format must already exist, because this property does not create it.
    get {return DefaultFormat.CustomFormat;}
    set {DefaultFormat.CustomFormat = value;}
    }

   /// <summary>
   /// Returns the current axis position.
   /// </summary>
   [EldevexDescription ("Axis.Position")]
   [NotifyParentProperty (true)]
   public AxisPosition Position
    {
    get {return Position2;}
    set
     {
      Position2 = value;
      // The pending flags are captured before UpdateSetPropFlags runs. Flags from both the old and
      // the new position are then sent together.
      SetPropFlag u1 = PendingFlags;
      // The title is only reconfigured when one exists, so no title is created just by moving the
      // axis.
      if (AxisTitle != null) ConfigureTitle();
      UpdateSetPropFlags (true);
      Scale.ApplyProperties (SetPropFlag.Axis | u1 | PendingFlags);
     }
    }

   /// <summary>
   /// Sets the distance from the axis line to its corresponding title in pixels.
   /// Default is 0.
   /// </summary>
   [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
   [Browsable (false)]
   public int Separation
    {get {return LayoutIndex;} set {LayoutIndex = value; Scale.ApplyProperties (PendingFlags | SetPropFlag.Axis);}}

   /// <summary>
   /// Returns the Line object used to draw axis line. On normal axis only.
   /// </summary>
   /// <example>
   /// The following makes the y2 axis dashed;
   /// <para>
   /// <code>
   /// Chart.AxisY2.Line.DashStyle = DashStyle.Dashed;
   /// </code>
   /// </para>
   /// </example>
   [DesignerSerializationVisibility (DesignerSerializationVisibility.Content)]
   [NotifyParentProperty (true)]
   [EldevexDescription ("Axis.Line")]
   public Line Line
    {get {if (AxisLine == null) AxisLine = CreateLine(); return AxisLine;}}

   /// <summary>
   /// Returns <see langword="true"/> for the <b>primary</b> Y axis controlling <b>left side</b>.
   /// On normal axis only.
   /// </summary>
   [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
   [Browsable (false)]
   public bool YAxis
    {get {return IsYAxis;} set {IsYAxis = value; Scale.ApplyProperties (SetPropFlag.Chart | SetPropFlag.ChartGallery | SetPropFlag.ChartLayout | SetPropFlag.ChartSize | SetPropFlag.Axis);}}

   /// <summary>
   /// Returns or sets the current axis scroll position.
   /// See also <see cref="ScrollSize"/>.
   /// </summary>
   /// <example>
   /// <para>int nSize = System.Math.Min (40, Chart.AxisY.ScrollSize)</para>
   /// <para>Chart.AxisY.ScrollPosition = 0 // goes to start</para>
   /// <para>Chart.AxisY.ScrollPosition = Chart.AxisY.ScrollSize // goes to end</para>
   /// </example>
   [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
   [Browsable (false)]
   public int ScrollPosition
    {
    get {return FirstTickIndex;} 
    set 
     {
      // Scrolling here is not clamped. ScrollToPosition is the clamped path used by the UI.
      FirstTickIndex = value; 
      UpdateViewRange(); 
      Scale.ApplyProperties (SetPropFlag.Axis);
     }
    }

   /// <summary>
   /// Returns the postitive number of ticks thart can be scrolled from. See also <see cref="ScrollPosition"/>.
   /// </summary>
   [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
   [Browsable (false)]
   public int ScrollSize
    {get {return TickCount;}}

   /// <summary>
   /// Returns <see langword="true"/> for axis that is horizontal irrespective of chart orientation (X or X2 axes).
   /// </summary>
   [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
   [Browsable (false)]
   public bool Horizontal
    {get {return IsHorizontal();}}

   /// <summary>
   /// <para>Sets range's custom steps. If non-null, overrides automatically-generated sequence of steps.</para>
   /// <para>Setting to empty array will cause rebuild of internal tables.</para>
   /// </summary>
   [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
   [Browsable (false)]
   public double[] CustomSteps
    {
    get {return CustomSteps2;}
    set {CustomSteps2 = value; Scale.ApplyProperties (SetPropFlag.Axis);}
    }

   [EditorBrowsable (EditorBrowsableState.Never)]
   public bool ShouldSerializePosition()
    {return ((UseXDataLabels && Position2 != AxisPosition.Near) || (!UseXDataLabels && Position2 != AxisPosition.Far));}

   [EditorBrowsable (EditorBrowsableState.Never)]
   public bool ShouldSerializeFont ()
    {return CustomFont != null;}

   //#.5 TICKS GENERATION CODE ------------------------------------

   internal void AlignScrollRange()
    {
     // The sign of the stored minor step is ignored here. With a minor step of 0 the view stays
     // unaligned.
     double dMinorStep = Math.Abs (MinorStep2);
     if (dMinorStep == 0.0) return;

     // On a log axis the view limits are rounded outward to whole numbers.
     if (LogBase2 != 0.0)
       {
        ViewMin = Math.Floor (ViewMin);
        ViewMax = Math.Ceiling (ViewMax);
       }
     else if (ScaleMin < ScaleMax)
       {
        // The view is widened to the nearest minor step, counted from ScaleMin. For example,
        // ScaleMin 0, step 5 and view 3..12 becomes 0..15.
        ViewMin = ScaleMin + Math.Floor ((ViewMin-ScaleMin) / dMinorStep) * dMinorStep;
        ViewMax = ScaleMin + Math.Ceiling ((ViewMax-ScaleMin) / dMinorStep) * dMinorStep;
       }
     else
       {
        // When the scale is reversed (Min > Max), the rounding directions swap so the view still
        // expands along the axis direction.
        ViewMin = ScaleMin + Math.Ceiling ((ViewMin-ScaleMin) / dMinorStep) * dMinorStep;
        ViewMax = ScaleMin + Math.Floor ((ViewMax-ScaleMin) / dMinorStep) * dMinorStep;
       }
    }

   public void SetScrollView (double dMin, double dMax)
    {
     // On an X axis driven by data, the scale is refreshed first so the clamping below uses
     // current limits.
     if (IsXAxisWithData()) Scale.ComputeAxisBounds();

     // On a category X axis, each point occupies ±0.5 around its index. A request for 2..5 becomes
     // 1.5..5.5.
     if (!IsYAxis && !Scale.m_bUseXData)
       {dMin -= 0.5; dMax += 0.5;}

     // On a reversed scale, the request is clamped with Min and Max swapped. If the clamped range
     // is empty or inverted, nothing changes.
     if (ScaleMin > ScaleMax)
       {
        dMin = Math.Min (dMin, ScaleMin);
        dMax = Math.Max (dMax, ScaleMax);
        if (dMin <= dMax) return;
       }
     else
       {
        // The view is clamped into the scale. If nothing is left (dMin >= dMax), the call is
        // ignored.
        dMin = Math.Max (dMin, ScaleMin);
        dMax = Math.Min (dMax, ScaleMax);
        if (dMin >= dMax) return;
       }

     // The pixel spacing is cleared so that the fixed range, not the spacing, decides the view.
     ViewMin = ToScaledValue (dMin); ViewMax = ToScaledValue (dMax); PixelSpacing = 0.0;
     UseFixedRange = true; AlignScrollRange(); SetPropFlag zf = SetPropFlag.Axis | SetPropFlag.AxisScale | SetPropFlag.AxisMinorScale |
      SetPropFlag.AxisLabels | SetPropFlag.AxisView | SetPropFlag.ScrollBar;
     if (IsXAxisWithData()) zf |= SetPropFlag.ChartData;
     Scale.ApplyProperties (zf);
    }

   /// <summary>
   /// This reverses the ±0.5 widening from SetScrollView, so a category view set to 2..5 reads back
   /// as 2..5.
   /// </summary>
   public void GetScrollView (out double pdMin, out double pdMax)
    {
     pdMin = ViewMin; pdMax = ViewMax;
     if (!IsYAxis && !Scale.m_bUseXData) {pdMin += 0.5; pdMax -= 0.5;}
    }

   public void Zoom (double dMin, double dMax)
    {
     // PixelSpacing is saved only on the first zoom, so repeated zooms still restore the original
     // spacing in ZoomOff.
     if (!ForceLabelRounding) {ForceLabelRounding = true; savedPixelSpacing = PixelSpacing;}
     SetScrollView (dMin, dMax);
    }

   public void ZoomOff()
    {
     // This does nothing unless Zoom was called since the last ZoomOff.
     if (!ForceLabelRounding) return;

     // The fixed range from SetScrollView is left set. Only the spacing and the rounding flag are
     // restored.
     PixelSpacing = savedPixelSpacing; ForceLabelRounding = false;
     SetPropFlag zf = SetPropFlag.Axis | SetPropFlag.AxisScale | SetPropFlag.AxisMinorScale |
      SetPropFlag.AxisLabels | SetPropFlag.AxisView | SetPropFlag.ScrollBar;
     if (IsXAxisWithData()) zf |= SetPropFlag.ChartData;
     Scale.ApplyProperties (zf);
    }

   //#.6 UI/MOUSE CODE --------------------------------------------

   internal void ScrollToPosition (int nPos)
    {
     // The position is clamped to 0..TickCount. The scroll event fires only when the position
     // actually changes.
     if (nPos < 0) nPos = 0; if (nPos > TickCount) nPos = TickCount;
     if (nPos != FirstTickIndex)
       {
        FirstTickIndex = nPos; UpdateViewRange (); AxisEventArgs zp = new AxisEventArgs (this);
        Scale.OwnerChart.OnUserScroll (zp); Scale.ApplyProperties (SetPropFlag.Axis);
       }
    }

   string IUIObject.GetString (UIString uw)
    {
     switch (uw)
       {
        case UIString.PropSheetTitle:
         // The title text is preferred. The localized axis name is used only when there is no
         // title.
         if (AxisTitle != null) return AxisTitle.TextValue; return Scale.OwnerChart.ResourceString (IsYAxis ? "YAxis" : "XAxis");
        case UIString.PropSheetDescription:
         if (AxisTitle != null) return AxisTitle.UrlValue; return null;
        default:
         return null;
       }
    }

   Color IUIObject.GetColor (UIColor uq)
    {if (uq == UIColor.Font) return TextColor; return Color.Empty;}

   void IUIObject.OnCommandEvent (object oSource, CommandsEventArgs ns)
    {
     switch ((CommandID)ns.nID)
       {
        case CommandID.Gridlines: Gridlines = !Gridlines; break;
        case CommandID.Interlacing: Interlaced = !Interlaced; break;
        case CommandID.Display: Visible = !Visible; break;
        case CommandID.AutoScale: AutoScale = !AutoScale; break;
        case CommandID.Rotate: LabelAngle = (LabelAngle == 0) ? (short)90 : (short)0; break;
        case CommandID.Offset: Staggered = !Staggered; break;
        case CommandID.Font: Font = GraphicsUtil.ShowFontDialog (Font); break;
        // nID2 indexes the command's color table.
        case CommandID.TextColor: TextColor = Scale.OwnerChart.ColorManager.Colors[ns.nID2]; break;
        case CommandID.ShowForm: PropertyFrame.ShowObject (Scale.OwnerChart.PlotArea, Scale.OwnerChart, this, Scale.OwnerChart.GetResourceSet ("UI.PropertyFrame", typeof (ResourceAnchor)), 2); break;
       }
    }

   int IUIObject.GetCommandMenu (object oSource, int x, int y)
    {
     ICommandBar cy = Scale.OwnerChart.Commands;
     // The check marks are refreshed from the current state every time the menu is built.
     cy.GetCommandFromPos (86).Checked = Gridlines;
     cy.GetCommandFromPos (91).Checked = Staggered;
     cy.GetCommandFromPos (90).Checked = (LabelAngle == 90);
     cy.GetCommandFromPos (87).Checked = Interlaced;
     return 38;
    }

   /// <summary>
   /// While a drag is in progress, the axis is hit-tested as a line rather than a frame.
   /// </summary>
   HitType IUIObject.HitType {get {return isTracking ? HitType.Line : HitType.Frame;}}
   bool IUIObject.MouseTrack (int x, int y) {return isTracking;}

   UITrackDirection IUIObjectTrack.BeginMouseTrack (int x, int y)
    {
     // The drag direction follows the axis orientation, so only movement along the axis scrolls
     // it.
     StripePainter.OnMouseDown (x, y);
     return IsHorizontal() ? UITrackDirection.Horizontal : UITrackDirection.Vertical;
    }

   /// <summary>
   /// The axis scrolls only when the painter reports a new position. ScrollToPosition then clamps
   /// it.
   /// </summary>
   void IUIObjectTrack.MouseTracking (int x, int y) {if (StripePainter.UpdateValueFromMouse (x, y)) ScrollToPosition (StripePainter.Value);}
   /// <summary>
   /// Tracking is cleared when the drag ends, so hit-testing returns to Frame.
   /// </summary>
   void IUIObjectTrack.EndMouseTrack (int x, int y) {StripePainter.EndDrag(); isTracking = false;}

   //#.7 GLOBAL MEMBER DATA ---------------------------------------

   internal bool isTracking;
   /// <summary>
   /// This holds the pixel spacing from before the first Zoom. It is valid only while
   /// ForceLabelRounding is true.
   /// </summary>
   private double savedPixelSpacing;
  };
}
