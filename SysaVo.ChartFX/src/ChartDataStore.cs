/*
 * Holds chart data in flat double arrays laid out series by series, where a sentinel value marks
 * an empty point, and supports an optional ring-buffer mode for real-time charts. SetupData sizes
 * or resets one buffer and records what changed in Flags. ApplyDataChanges then reads those flags,
 * moves the ring head, scrolls the axis and reports property groups to the owning chart. Randomize
 * shows the expected order: SetupData, write values, then ApplyDataChanges. When no data has been
 * supplied, ProcessPendingUpdate fills the Y buffer with random-walk or gallery-designed values,
 * sized by earlier RequestUpdate calls.
 */
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
  sealed internal class ChartDataStore : IPersistable, IData
  {

    /// <summary>
    /// Sentinel for an empty point. It is compared with ==, so only this exact value counts as
    /// empty, and readers such as GetValue turn it into 0.
    /// </summary>
    internal const double EmptyValue = 1e+108;

    /// <summary>
    /// Keeps the low four bits of a command, which select the buffer (Values, XValues or
    /// InitialValues); the higher bits are option flags that SetupData and ApplyDataChanges read
    /// separately.
    /// </summary>
    internal const COD DataCommandMask = (COD)0x000F;

    private const ObjFlags ExportIdFlag = (ObjFlags)32;
    private const MultiFlag VisibleSeriesFlag = (MultiFlag)4194304u;
    private const MultiFlag StackedSeriesFlag = (MultiFlag)262144u;
    private const MultiFlag NoDesignSeriesFlag = (MultiFlag)1048576u;
    private const GalleryAttribute DesignAttribute = (GalleryAttribute)1;
    private const ScaleFlag ScaleChangedFlag = (ScaleFlag)16;
    internal const SetPropFlag DataProps = (SetPropFlag)64;
    internal const SetPropFlag RefreshProps = (SetPropFlag)32;
    internal const SetPropFlag RangeProps = (SetPropFlag)15;
    internal const SetPropFlag SeriesChangedProps = (SetPropFlag)4224;
    internal const SetPropFlag PointsChangedProps = (SetPropFlag)4352;
    /// <summary>
    /// Reported as a whole when an update is requested and when the ring buffer size changes.
    /// </summary>
    internal const SetPropFlag AllDataProps = (SetPropFlag)5088;
    private const int TotalScaleTypeProp = 2097152;
    private const int MarkerTypeProp = 64;
    private const int FixedRandomSeedFlag = 65536;
    private const int DefaultRangeStyle = (int)AxisStyle.AutoScale;

    #region member

    /// <summary>
    /// Shared between SetupData and ApplyDataChanges: SetupData sets change bits such as
    /// PointsAppended or Looped, and ApplyDataChanges copies and then clears them.
    /// </summary>
    internal DrawFlags      Flags;
    internal int            PointCount, // total points
                            SeriesCount;
    /// <summary>
    /// All three buffers share one layout: series s, point p sits at SeriesStride * s plus the
    /// point's slot, as GetDataIndex works it out.
    /// </summary>
    internal double[]       XValues;
    internal double[]       Values;
    internal double[]       InitialValues;
    internal Chart          Owner;
    internal int            MarkInterval;
    internal ScaleInfo      Scale;
    internal ChartDataObj   ValuesObject, InitialValuesObject, XValuesObject;

    /// <summary>
    /// Ring length for real-time mode; 0 means plain linear buffers. While it is non-zero,
    /// HeadIndex is the slot that holds logical point 0.
    /// </summary>
    internal int            BufferLength;
    internal int            HeadIndex;      // head pointer
    /// <summary>
    /// Row length of every buffer. Resize sets it to the new point count, which in ring mode is
    /// BufferLength.
    /// </summary>
    internal int            SeriesStride;
    internal int            LastSeriesCount;
    internal RealTimeStyle  StyleMode;

    /// <summary>
    /// AddedPoints is the size of the last add or insert and MaxPoint the point count before it;
    /// both feed the head move in ApplyDataChanges and MapPointIndex. DataOffset counts scroll
    /// steps, and LabelOffset follows it when legends scroll.
    /// </summary>
    internal int            AddedPoints,    // added points
                            DataOffset,
                            LabelOffset,
                            MaxPoint,
                            PendingSeries,
                            PendingPoints;
    /// <summary>
    /// RequestUpdate stores the pending series count, point count and this mask;
    /// ProcessPendingUpdate consumes them and then resets them.
    /// </summary>
    private AnchorSide PendingMask;
    internal RealTimeSettings RealTime;
    /// <summary>
    /// When non-empty, Randomize loads this text through a TextProvider instead of generating
    /// values.
    /// </summary>
    internal string TextData = null;

    #endregion member

    #region construction
    /// <summary>
    /// bRandom is not used here. Only the Y value wrapper is created now; the X and initial
    /// wrappers are created later, when those buffers are first needed.
    /// </summary>
    internal ChartDataStore(Chart chart, bool bRandom)
    {
      Owner = chart;
      Scale = chart.Scale;

      ValuesObject = new ChartDataObj(chart, this, true);
      // Block size for variable point counts: SetupData with -1 points reserves at least this
      // many, and GetRequiredPointCount rounds up past multiples of it.
      MarkInterval = 10;
    } // ChartDataStore

    #endregion construction

    #region IPersistable implementation
    /// <summary>
    /// Reads and writes run through the same calls in the same order, so any new field has to go in
    /// at the same position for both directions. On load, existing wrappers are re-pointed to the
    /// loaded arrays.
    /// </summary>
    void IPersistable.Serialize(bool bSaving, IPersistBase ad)
    {
      Flags = (DrawFlags)ad.Serialize("Flags", Flags, default(DrawFlags));

      ad.Serialize("Point", ref PointCount, 0);
      ad.Serialize("Series", ref SeriesCount, 0);
      Values = (double[])ad.Serialize
        ("Data", Values, null, ExportIdFlag);
      XValues = (double[])ad.Serialize
        ("XData", XValues, null, ExportIdFlag);
      InitialValues = (double[])ad.Serialize
        ("IniData", InitialValues, null, ExportIdFlag);

      // Ring state is saved with the arrays, so a loaded ring buffer keeps its head and length and
      // maps points to the same slots.
      ad.Serialize("MaxValues", ref BufferLength, 0);
      ad.Serialize("HeadValues", ref HeadIndex, 0);
      ad.Serialize("NumPoint", ref SeriesStride, 0);
      ad.Serialize("NumSeries", ref LastSeriesCount, 0);
      StyleMode = (RealTimeStyle)ad.Serialize
        ("RealTime", StyleMode, RealTimeStyle.None);
      ad.Serialize("AddedPoints", ref AddedPoints, 0);
      ad.Serialize("DataOffset", ref DataOffset, 0);
      ad.Serialize("LabelOffset", ref LabelOffset, 0);
      ad.Serialize("MaxPoint", ref MaxPoint, 0);

      if (!bSaving)
      {
        if (ValuesObject != null)
          ValuesObject.values = Values;
        if (XValuesObject != null)
          XValuesObject.values = XValues;
        if (InitialValuesObject != null)
          InitialValuesObject.values = InitialValues;
      } // if
    } // Serialize
    #endregion IPersistable implementation


    #region IData implementation

    /// <summary>
    /// Returns the live Values array itself, so writes through it change the chart data.
    /// </summary>
    double[] IData.Buffer
    {
      get
      {
        return Values;
      }
    }

    int IData.Points
    {
      get
      {
        return PointCount;
      }
    }
    #endregion IData implementation

    #region member function
    /// <summary>
    /// Takes a flat index, not a series/point pair; empty points read as 0.
    /// </summary>
    internal double GetValue(int i)
    {
      if (Values[i] != EmptyValue)
        return Values[i];
      return 0;
    }

    /// <summary>
    /// Solves the y Data value at given series and point. 
    /// </summary>
    /// <param name="nSeries">Series index. 0 is the first series.</param>
    /// <param name="nPoints">Point index. 0 is the first data point.</param>
    public double NoHiddenValue(int nSeries, int nPoints)
    {
      // Same as GetValue after mapping through GetDataIndex, so empty points come back as 0.
      return GetValue(GetDataIndex( nSeries, nPoints ) );
    }

    /// <summary>
    /// Raw accessors keep the EmptyValue sentinel and use the same ring-aware index for all three
    /// buffers; the X and initial accessors index arrays that are null until SetupData allocates
    /// them.
    /// </summary>
    internal double GetRawValue(int nSeries, int nValue)
    {
      return Values[GetDataIndex(nSeries, nValue)];
    }

    internal double GetXValue(int nSeries, int nValue)
    {
      return XValues[GetDataIndex(nSeries, nValue)];
    }

    internal double GetInitialValue(int nSeries, int nValue)
    {
      return InitialValues[GetDataIndex(nSeries, nValue)];
    }

    internal void SetRawValue(int nSeries, int nValue, double dValue)
    {
      Values[GetDataIndex(nSeries, nValue)] = dValue;
    }

    internal void SetXValue(int nSeries, int nValue, double dValue)
    {
      XValues[GetDataIndex(nSeries, nValue)] = dValue;
    }

    internal void SetInitialValue(int nSeries, int nValue, double dValue)
    {
      InitialValues[GetDataIndex(nSeries, nValue)] = dValue;
    }

    /// <summary>
    /// Takes a flat index. A point is empty if its Y is the sentinel, or, when the scale uses X
    /// data and X exists, if its X is the sentinel.
    /// </summary>
    internal bool IsEmptyPoint(int nPointIndex)
    {
      return (Values[nPointIndex] == EmptyValue)
        || (Scale.m_bUseXData 
        && XValues != null 
        && XValues[nPointIndex] == EmptyValue);
    }

    internal static bool IsEmptyValue(double dValue)
    {
      return dValue == EmptyValue ;
    }

    /// <summary>
    /// Sums absolute Y values across all series at one point index, with empties counting as 0:
    /// values 2, -3 and empty give 5.
    /// </summary>
    internal double GetAbsoluteSum(int value)
    {
      double dValue = 0;
      for (int i = 0; i < SeriesCount; i++)
      {
        double val = GetValue(GetDataIndex(i, value));
        dValue += System.Math.Abs(val);
      }
      // if all values are zero
      if (dValue == 0)
        dValue = 1;
      return dValue;
    }

	  /// <summary>
	  /// Solves the index of the data array for a given x and y data point corresponding
	  /// to that series and value. Intented for user code usage.
	  /// </summary>
	  /// <param name="nSeries">Series index. 0 is the first series.</param>
	  /// <param name="nValue">Point index. 0 is the first data point.</param>
	  public int GetDataIndex(int nSeries, int nValue)
	  {
      // In ring mode the point is shifted by HeadIndex and wrapped: stride 100, length 100, head
      // 95, series 1, point 10 gives 100 + 105 % 100 = 105. With the LoopPos style the head offset
      // is skipped, so points are read in physical order.
      if (BufferLength != 0 && (StyleMode & RealTimeStyle.LoopPos) == 0)
        return (SeriesStride) * nSeries + ((nValue + HeadIndex) % (BufferLength));

      return (SeriesStride) * nSeries + nValue;
	  }

    /// <summary>
    /// Like GetDataIndex, but in ring mode it always applies the head offset, whatever the style.
    /// </summary>
    internal int ComputeDataIndex(int nSeries, int nValue)
    {

      if (BufferLength != 0)
        return (SeriesStride) * nSeries + ((nValue + HeadIndex) % (BufferLength));

      return (SeriesStride) * nSeries + nValue;
    }

    /// <summary>
    /// Largest per-series sum of absolute non-empty Y values. -1 scans every series; otherwise only
    /// the given series is scanned. The inner variable iSeries walks points. Series sums of 6 and 9
    /// give 9.
    /// </summary>
    internal double GetMaxAbsoluteSum(int nSeriesIndex)
    {
      double dValue, dv;
      int iSeries;
      int i, nStart, nEnd;

      // if series number is -1 then parse thru all series, otherwise
      // just parse passed series
      if (nSeriesIndex == -1)
      {
        nStart = 0;
        nEnd = SeriesCount - 1;
      }
      else
      {
        nStart = nSeriesIndex;
        nEnd = nSeriesIndex;
      }

      dValue = 0;

      for (i = nStart; i <= nEnd; i++)
      {
        dv = 0;
        for (iSeries = 0; iSeries < (PointCount); iSeries++)
        {
          double dTemp = Values[GetDataIndex(i, iSeries)];
          if (!IsEmptyValue(dTemp))
          {
            dv += System.Math.Abs(dTemp);
          }
        }

        dValue = System.Math.Max(dValue, dv);
      }
      return dValue;
    }

    /// <summary>
    /// With variable points, dim1 is rounded past the next MarkInterval multiple: dim1 23 with
    /// interval 10 gives 30, and dim1 20 also gives 30. Otherwise one more than dim1 is needed.
    /// Neither result drops below PointCount.
    /// </summary>
    internal int GetRequiredPointCount(int dim1)
    {
      if ((Flags & DrawFlags.VariablePoints) != 0)
        return System.Math.Max((PointCount),
          ((dim1 / MarkInterval) + 1) * (MarkInterval));
      else
        return System.Math.Max((dim1 + 1), (PointCount));
    }

    internal void UpdateAxisRanges()
    {
      // There is nothing to measure before the Y buffer exists.
      if (Values == null)
        return;

      int s, v;
      double dTemp;
      Axis ax;

      // Total-scale charts span 0 to the largest series' absolute sum, and the per-point scan is
      // skipped.
      if (((int)Scale.m_dwTypeProp & TotalScaleTypeProp) != 0)
      {
        ax = Owner.AxisY;
        ax.ScaleMin = ax.DataMin = 0;
        ax.ScaleMax 
          = ax.DataMax = GetMaxAbsoluteSum(-1);
        ax.RangeMin = ax.DataMin;
        ax.RangeMax = ax.DataMax;
        return;
      }

      // Full-stacked charts use a fixed range of 0 to 1 when labels show percentages, and 0 to 100
      // otherwise.
      if (Owner.Attributes.m_nStacked == Stacked.Stacked100)
      {
        ax = Owner.AxisY;
        ax.ScaleMin = ax.DataMin = 0;
        ax.ScaleMax = ax.DataMax
          = (ax.LabelsFormat.Format == AxisFormat.Percentage) ? 1 : 100;
        ax.RangeMin = ax.DataMin;
        ax.RangeMax = ax.DataMax;
        return;
      }

      // Resets the axis extents first, so the loop below can only widen them from the reset start.
      Owner.Axis.ResetScales(XValues != null);
      Axis axX = Owner.AxisX;

      // For each point, stacked series pile positives and negatives separately: stacked 3, -2 and
      // 4 give dPos 7 and dNeg -2. A non-stacked series replaces both with its own value. Each
      // running total is checked against the axis of the series just read, and hidden series are
      // skipped.
      for (v = 0; v < (PointCount); v++)
      {
        double dNeg, dPos;
        dNeg = dPos = 0;

        for (s = 0; s < (SeriesCount); s++)
        {
          if (!Owner.GetSeriesAttr(s, VisibleSeriesFlag).Visible)
            continue;

          int index = GetDataIndex(s, v);

          ax = Owner.GetSeriesAxis(null, s);

          dTemp = Values[index];
          if (IsEmptyValue(dTemp))
            continue;

          if (Owner.GetSeriesAttr(s, StackedSeriesFlag).Stacked)
          {
            if (dTemp >= 0)
              dPos += dTemp;
            else
              dNeg += dTemp;
          }
          else
          {
            dNeg = dPos = dTemp;
          }

          if (dNeg < ax.DataMin)
          {
            ax.ScaleMin = ax.DataMin = dNeg;
            ax.RangeMin = dNeg;
          }
          if (dPos > ax.DataMax)
          {
            ax.ScaleMax = ax.DataMax = dPos;
            ax.RangeMax = dPos;
          }

          // X extents grow from every visible, non-empty point whose X value is also non-empty.
          if (XValues != null && !IsEmptyValue(XValues[index]))
          {
            dTemp = XValues[index];
            if (dTemp < Owner.AxisX.DataMin)
            {
              axX.ScaleMin = axX.DataMin = dTemp;
              axX.RangeMin = dTemp;
            }
            if (dTemp > Owner.AxisX.DataMax)
            {
              axX.ScaleMax = axX.DataMax = dTemp;
              axX.RangeMax = dTemp;
            }
          }
        }
      }
      // Applies the gathered extents to the axis scales, including X when X data exists.
      Owner.Axis.UpdateScales(true, XValues != null);
    }

    /// <summary>
    /// Writes dInitValue into the first nPoints slots of each series row, then skips to the next
    /// row of nXtraRow slots; when nXtraRow equals nPoints the whole buffer is filled.
    /// </summary>
    private void FillBuffer(double[] pBuffer, int nSeries
      , int nPoints, int nXtraRow, double dInitValue)
    {
        int s, v;
        int k = 0;

        for (s = 0; s < nSeries; s++)
        {
          for (v = 0; v < nPoints; v++)
          {
            pBuffer[k++] = dInitValue;
          }
          k += nXtraRow - nPoints; // skip xtra cols
        }
    }

    /// <summary>
    /// Always allocates a new zeroed array. The EmptyValue fill applies only when pBuffer comes in
    /// null and InitEmpty is set; every call in this class passes null.
    /// </summary>
    private void AllocateBuffer(ref double[] pBuffer, int nSeries, int nPoints)
    {
      double[] pBufferTemp;
      int iLen = nSeries * nPoints;

      pBufferTemp = new double[iLen];
      if (pBuffer == null && (Flags & DrawFlags.InitEmpty) != 0)
        this.FillBuffer(pBufferTemp, nSeries, nPoints
          , nPoints, EmptyValue);

      // set pointer
      pBuffer = pBufferTemp;
    }

    /// <summary>
    /// Returns the same array when the shape is unchanged. Otherwise it copies the overlapping
    /// corner row by row: going from 2 series of 5 points to 3 of 4 copies 4 values from offsets 0
    /// and 5 to 0 and 4, and leaves the third series at its initial fill.
    /// </summary>
    private double[] ResizeBuffer(double[] pcBuffer, int nPrevSeries
      , int nPrevPoint, int nSeries, int nPoints)
    {
       double[] pBuffer = null;
       int i;
       int iMaxSeries, iMaxPoints;
       int iFrom, iTo;
 
      if (nPrevSeries == nSeries && nPrevPoint == nPoints)
        return pcBuffer;

      pBuffer = null;
      this.AllocateBuffer(ref pBuffer, nSeries, nPoints);

      iMaxSeries = System.Math.Min(nSeries, nPrevSeries);
      iMaxPoints = System.Math.Min(nPoints, nPrevPoint);
      iFrom = iTo = 0;
      for (i = 0; i < iMaxSeries; i++)
      {
        System.Array.Copy(pcBuffer, iFrom, pBuffer, iTo, iMaxPoints);

        iFrom += nPrevPoint;
        iTo += nPoints;
      }

      return pBuffer;
    }

    /// <summary>
    /// Marks what changed for ApplyDataChanges, reshapes each existing buffer using the old
    /// SeriesCount and PointCount, then adopts the new size. Buffers that are still null stay null,
    /// and each reshaped buffer's wrapper is pointed at the new array.
    /// </summary>
    internal void Resize(int nSeriesCount, int nPointCount)
    {
      if (nSeriesCount != SeriesCount)
        Flags |= DrawFlags.SeriesChanged;

      if (nPointCount != (PointCount))
        Flags |= DrawFlags.PointsChanged;

      if (Values != null)
        ValuesObject.values = Values = ResizeBuffer(Values,
          SeriesCount, (PointCount), nSeriesCount, nPointCount);

      if (InitialValues != null)
      {
        if (InitialValuesObject == null)
          InitialValuesObject = new ChartDataObj(Owner, this, true);
        InitialValuesObject.values = InitialValues = ResizeBuffer(InitialValues,
          SeriesCount, (PointCount), nSeriesCount, nPointCount);
      }

      if (XValues != null)
      {
        if (XValuesObject == null)
          XValuesObject = new ChartDataObj(Owner, this, false);
        XValuesObject.values = XValues = ResizeBuffer(XValues,
          SeriesCount, (PointCount), nSeriesCount, nPointCount);
      }

      // The stride is set to the full new point count; in ring mode SetupData passes BufferLength
      // here.
      LastSeriesCount = SeriesCount = nSeriesCount;
      SeriesStride = PointCount = nPointCount;
    }

    /// <summary>
    /// Allocate spaces for the charting data.
    /// </summary>
    /// <param name="id">Identifies the buffer to be set.</param>
    /// <param name="nSeries">Number of series.</param>
    /// <param name="nPoints">Number of points in each series.</param>
    internal void SetupData(COD id, int nSeries, int nPoints)
    {
      int iSeries = 0, iPoint = 0;
      int nRealPoints = 0;
      double[] buffer = null;

      // AllocHidden makes newly allocated buffers start as EmptyValue; ApplyDataChanges clears the
      // flag again.
      if ((id & COD.AllocHidden) != 0 )
        Flags = Flags | DrawFlags.InitEmpty;

      // Remove lets the buffer be dropped, but only when the final size differs from the current
      // one.
      bool bReset = (id & COD.Remove) != 0;
      COD options = id;
      id = id & DataCommandMask;

      // check first if any of nSeries or nPoints is not
      // specified. 0 means not specified
      switch (nSeries)
      {
        // -1 is rejected; 0 keeps the current series count unless removing.
        case -1:
          throw new System.ArgumentOutOfRangeException(
            "n1",
            "Series number cannot be undetermined");
        case 0:
          if (!bReset)
            iSeries = SeriesCount;
          break;
      }
      switch (nPoints)
      {
        // -1 points starts variable-point mode with at least MarkInterval slots: interval 10 with
        // 3 current points reserves 10.
        case -1:
          MaxPoint = 0;
          iPoint = System.Math.Max(MarkInterval, (PointCount));
          Flags |= DrawFlags.VariablePoints;
          break;
        case 0: // unknown
          if (!bReset)
            iPoint = (PointCount);
          break;
      }
      // Any count not filled in above is taken as given.
      if (iSeries == 0)
        iSeries = nSeries;
      if (iPoint == 0)
        iPoint = nPoints;

      bReset = bReset && (iSeries != SeriesCount
        || iPoint != (PointCount));
      // Only the three buffer ids are handled; any other id returns without a change or a
      // notification.
      switch (id)
      {
        case COD.Values:
          if (bReset)
            Values = null;
          buffer = Values;
          break;
        case COD.XValues:
          if (bReset)
            XValues = null;
          buffer = XValues;
          break;
        case COD.InitialValues:
          if (bReset)
            InitialValues = null;
          buffer = InitialValues;
          break;
        default:
          return;
      }
      // The Y scale is reset unless auto-scaling is on or data was cleared.
      if ((this.Flags & (DrawFlags.AutoScale | DrawFlags.Cleared))
        == 0)
        Owner.AxisY.ResetScale();

      // In ring mode every buffer is BufferLength wide, and the logical count is kept in
      // nRealPoints. Adding 10 points to 95 with length 100 gives 105, which sets Looped, and
      // PointCount later becomes min(105, 100) = 100.
      if (BufferLength != 0)
      {
        if (buffer == null)
        { // first time or switching from non real-time
          iSeries = nSeries;
          Flags &= ~DrawFlags.Looped;
          HeadIndex = 0; // reset head pointer
          DataOffset = LabelOffset = 0;
        }
        else
        {
          iSeries = SeriesCount; // can't change series count now
        }
        MaxPoint = PointCount; // save current points
        nRealPoints = iPoint;

        if ((options & (COD.InsertPoints | COD.AddPoints)) != 0)
        { // added points
          AddedPoints = iPoint;
          nRealPoints += PointCount; // allocate enough space
          // Insert and append are told apart here, so ApplyDataChanges can move the head backward
          // or forward.
          Flags |= ((options & COD.InsertPoints) == 0) ? DrawFlags.PointsAppended : DrawFlags.PointsInserted;
        }

        if (nRealPoints > BufferLength)
          Flags |= DrawFlags.Looped;

        iPoint = BufferLength;
      }
      else if ((options & (COD.InsertPoints | COD.AddPoints)) != 0)
      {// added points
        // Without a ring, adding grows the buffer: 5 points plus 3 makes 8, with MaxPoint 5, so
        // MapPointIndex sends new point 0 to slot 5. Inserts are also recorded as appends here.
        AddedPoints = iPoint;
        iSeries = SeriesCount;
        MaxPoint = PointCount;
        Flags |= DrawFlags.PointsAppended;
        iPoint = PointCount + nPoints;
      }

      // SetupOnly records sizes and flags without touching the buffers.
      if ((options & COD.SetupOnly) == 0)
      {
        // An existing ring buffer keeps its shape; otherwise Resize reshapes any buffers already
        // present.
        if (buffer == null || BufferLength == 0)
        { // Allocate buffer
          if (iSeries != SeriesCount
            || iPoint != (PointCount))
          {
            Resize(iSeries, iPoint);
          }
        }
        // The target buffer is allocated at the final size only if it is still null after the
        // resize, and its wrapper is created or re-pointed.
        switch (id)
        {
          case COD.Values:
            if (Values == null)
            {
              AllocateBuffer(ref Values, iSeries, iPoint);
            }

            // Setting Y values marks the store as holding data and as auto-scaled.
            Flags |= DrawFlags.HasData | DrawFlags.AutoScale;
            ValuesObject.values = Values;
            break;
          case COD.XValues:
            if (XValues == null)
            {
              AllocateBuffer(ref XValues, iSeries, iPoint);
            }
            if (XValuesObject == null)
              XValuesObject = new ChartDataObj(Owner, this, false);
            XValuesObject.values = XValues;
            break;
          case COD.InitialValues:
            if (InitialValues == null)
            {
              AllocateBuffer(ref InitialValues, iSeries, iPoint);
            }
            if (InitialValuesObject == null)
              InitialValuesObject = new ChartDataObj(Owner, this, true);
            InitialValuesObject.values = InitialValues;
            break;
        }
      }

      // Ring mode never reports more points than the ring holds.
      if (BufferLength != 0)
      {
        nRealPoints = System.Math.Min(nRealPoints, BufferLength);
        if (nRealPoints != (PointCount))
        {
          PointCount = nRealPoints;
          Flags |= DrawFlags.PointsChanged;
        }
      }

      // The owner sees the new flags here, before ApplyDataChanges clears the transient ones.
      Owner.OnDataFlagsChanged(Flags);
    }

    /// <summary>
    /// Second half of a data update: it copies Flags, clears the transient change bits, then acts
    /// on the copy. Command options decide whether a refresh is sent, whether the axis scrolls and
    /// which property groups are reported.
    /// </summary>
    internal void ApplyDataChanges(COD id)
    {

      // InitEmpty lasts only until the data is applied, even for SetupOnly.
      Flags &= ~DrawFlags.InitEmpty;

      if ((id & COD.SetupOnly) != 0)
        return;

      bool bDataChange = (id & COD.NoRefresh) == 0;
      bool bDataType = (id & COD.ScrollLegend) != 0;
      bool rangeflag;

      COD options = id;
      id &= DataCommandMask;
      ScaleFlag flagPrev = Scale.m_dwFlags;
      DrawFlags flags = Flags;

      Flags &= ~(DrawFlags.VariablePoints | DrawFlags.SeriesChanged | DrawFlags.PointsChanged
        | DrawFlags.PointsAppended | DrawFlags.PointsInserted);
      Scale.m_dwFlags &= ~ScaleChangedFlag;

      // check if we are doing real-time
      bool bloop = BufferLength != 0
        && (flags & DrawFlags.Looped) != 0;

      // Range properties are reported only when series or points changed and the ring is not
      // looping.
      rangeflag = (flags & (DrawFlags.SeriesChanged | DrawFlags.PointsChanged)) != 0 && !bloop;

      switch (id)
      {
        case COD.Values:
          // Variable-point sizing ends here: the buffers are reshaped to MaxPoint points.
          if ((flags & DrawFlags.VariablePoints) != 0)
            Resize(SeriesCount, MaxPoint);
          Owner.OnDataFlagsChanged(flags);
          // Only Y values notify the owner again; all three buffer ids let an extended gallery
          // type convert the data.
          ConvertGalleryData(id);
          break;
        case COD.InitialValues:
        case COD.XValues:
          if ((flags & DrawFlags.VariablePoints) != 0)
            Resize(SeriesCount, MaxPoint);
          ConvertGalleryData(id);
          break;
        default:
          return;
      }

      if (id == COD.Values)
      {
        // handle real-time
        int nLastHeadVal = HeadIndex;
        bool bAdd = (flags & DrawFlags.PointsInserted) != 0;
        bool bDel = (flags & DrawFlags.PointsAppended) != 0;

        // A looping ring moves its head. Appending 5 with length 100 moves head 0 to 5, so the
        // oldest points drop off the front; inserting 5 moves head 0 to (0 + 100 - 5) % 100 = 95.
        if (bloop)
        {
          if (bDel)
          {
            HeadIndex = (HeadIndex + AddedPoints) % BufferLength;
          }
          else if (bAdd)
          {
            HeadIndex = (HeadIndex + BufferLength - AddedPoints) % BufferLength;
          }
        }

        Axis ax = Owner.AxisX;

        // For real-time commands, when ticks are set or the ring is looping, the full refresh is
        // replaced by a scroll or a marker redraw.
        if ((options & COD.RealTime) != 0)
        {
          if (ax.TickCount != 0 || bloop)
          {
            bDataChange = false;
            if (!bloop)
            {
              // Without looping, the tick count is the point count minus the mark count, divided
              // by the absolute minor step.
              ax.TickCount =
                (PointCount - Scale.m_nNumMark)/(int)System.Math.Abs(ax.MinorStep2);
              ax.UpdateViewRange();
              rangeflag = false;
            }

            // With LoopPos, the view jumps to the old head only when that head lies outside the
            // view and ScrollToEnd was requested. The marker at the old head is then redrawn,
            // widened by marker size plus loop line width when the scale's marker bit is set.
            if (((StyleMode & RealTimeStyle.LoopPos) != 0) && bloop)
            {
              if (nLastHeadVal + 1 < ax.ViewMin || nLastHeadVal + 1 > ax.ViewMax)
              {
                if ((options & (COD.RealTime | COD.ScrollToEnd))
                  == (COD.RealTime | COD.ScrollToEnd))
                {
                  ax.FirstTickIndex = (int)(nLastHeadVal / System.Math.Abs(ax.MinorStep2));
                  ax.UpdateViewRange();
                }
              }

              int nMarkerExt = 0;
              if (((int)Scale.m_dwTypeProp & MarkerTypeProp) != 0)
              {
                nMarkerExt = Owner.Attributes.m_nMarkerSize
                  + (Owner.LoopPosLine == null ? 1 : Owner.LoopPosLine.Width);
              }
              Owner.PlotArea.InvalidateMarker(nLastHeadVal,
                Scale.m_dwTypeProp, true, bDataType, nMarkerExt);
            }
            else if (bloop) // scroll points left/right
            {
              // Otherwise the plot area scrolls by the added count, forward for appends and
              // backward for inserts, and DataOffset counts the step; scrolling legends copy it
              // into LabelOffset.
              if (bDel)
              {
                DataOffset++;
                Owner.PlotArea.ScrollAxis(2, AddedPoints,
                  bDataType, false);
              }
              else if (bAdd)
              {
                DataOffset++;
                Owner.PlotArea.ScrollAxis(2, -AddedPoints,
                  bDataType, false);
              }

              if ( bDataType )
                LabelOffset = DataOffset;

            }
            else if ((options & (COD.RealTime | COD.ScrollToEnd))
              == (COD.RealTime | COD.ScrollToEnd))
            {
              // Without a ring, ScrollToEnd moves the first tick to the scroll size; a refresh is
              // still sent only under LoopPos.
              ax.FirstTickIndex = ax.ScrollSize;
              ax.UpdateViewRange();
              bDataChange = (StyleMode & RealTimeStyle.LoopPos) != 0;
            }
          }
        }
      }

      // A scale change recorded before this call forces a scale update, a refresh and range
      // reporting.
      if ((flagPrev & ScaleChangedFlag) != 0)
      {
        Owner.Axis.UpdateScales(true, true);
        bDataChange = rangeflag = true;
      }


      // Data properties are always reported; the refresh, range, series and point groups are added
      // as decided above.
      SetPropFlag props = DataProps;

      if (bDataChange)
        props |= RefreshProps;

      if (rangeflag)
      {
        props |= RangeProps;
        if ((flags & DrawFlags.SeriesChanged) != 0)
          props |= SeriesChangedProps;
        if ((flags & DrawFlags.PointsChanged) != 0)
          props |= PointsChangedProps;
      }
      Owner.SetPropChanged(props);
    }

    internal void ClearData(ClearDataFlag id)
    {
      // Cleared stops SetupData from resetting the Y scale and stops ProcessPendingUpdate from
      // generating data while nothing is pending.
      Flags |= DrawFlags.Cleared;
      if ((id & ClearDataFlag.Value) != 0)
      {
        // Clearing Y also leaves ring mode, since BufferLength goes to 0, and resets the head and
        // offsets; the Y wrapper is kept with a null array.
        ValuesObject.values = Values = null;
        SeriesCount = PointCount = SeriesStride = BufferLength = 0;
        HeadIndex = DataOffset = LabelOffset = 0;
        Flags &= ~(DrawFlags.HasData | DrawFlags.AutoScale | DrawFlags.Looped);
      }
      if ((id & ClearDataFlag.XValue) != 0)
      {
        // The X and initial wrappers are dropped and rebuilt when SetupData next allocates those
        // buffers.
        XValues = null;
        XValuesObject = null;
      }
      if ((id & ClearDataFlag.IniData) != 0)
      {
        InitialValues = null;
        InitialValuesObject = null;
      }
    }

    /// <summary>
    /// Returns false when the gallery has no extended type; otherwise returns whatever its
    /// ConvertData reports.
    /// </summary>
    private bool ConvertGalleryData(COD id)
    {
      GlobalAttributes g = Owner.Attributes;
      return g.m_pGalleryTypeEx != null
        && g.m_pGalleryTypeEx.ConvertData(g.m_nGalleryIndex, id);
    }

    /// <summary>
    /// Only positive counts replace the stored pending ones, and masks accumulate, so several
    /// requests merge into one update that ProcessPendingUpdate runs.
    /// </summary>
    internal void RequestUpdate(int nSeries, int nPoints, AnchorSide updat)
    {
      Flags |= DrawFlags.UpdatePending;
      Owner.SetPropChanged(AllDataProps);
      if (nSeries > 0)
        PendingSeries = nSeries;
      if (nPoints > 0)
        PendingPoints = nPoints;
      PendingMask |= updat;
    }

    /// <summary>
    /// Requests a pass that keeps any pending counts.
    /// </summary>
    internal void RequestRefresh(AnchorSide updat)
    {
      this.RequestUpdate(0, 0, updat);
    }

    /// <summary>
    /// Randomizes the data value.
    /// </summary>
    /// <param name="nSerieCount">
    /// Specifies new series count. 0 or less keeps the current count</param>
    /// <param name="nPointCount">
    /// Specifies new point count. 0 or less keeps the current count</param>
    /// <param name="mask">Specifies the flags for randomizing</param>
    private void Randomize(int nSerieCount, int nPointCount, AnchorSide mask)
    {
      int iSeries, iPoint;
      ChartDataObj values;
      System.Random ran; 
      double dValue, range, halfRange;
      double dv1, dv2, dTemp1;
      double oldMin, oldMax;
      int nPoly, nPolyCount;
      RandomSeriesState[] states;
      double[] dGDValues = null;
      bool bRandom;
      int i;

      // Text data takes priority: it is loaded by setting the data source to a TextProvider and
      // then restoring the previous source, and stacked charts get their ranges recomputed. Any
      // exception falls through to random generation.
      if (TextData != null && TextData.Length > 0)
      {
        try
        {
          object obj = Owner.DataSource;
          Owner.DataSource = new TextProvider(TextData);
          Owner.DataSource = obj;
          if (Owner.Attributes.m_nStacked != 0
            || Owner.AnySeriesHas(null, StackedSeriesFlag))
            UpdateAxisRanges();
          return;
        }
        catch
        {
        }
      }
        // Missing counts fall back to the current size, or to 2 series of 5 points for an empty
        // store.
        if (nSerieCount <= 0)
          nSerieCount = SeriesCount <= 0 ? 2 : SeriesCount;
        if (nPointCount <= 0)
          nPointCount = PointCount <= 0 ? 5 : PointCount;
        // A debug flag fixes the seed at 0 so the values repeat.
        if (((int)Owner.DebugFlags & FixedRandomSeedFlag) != 0)
          ran = new System.Random(0);
        else
          ran = new System.Random();

      Axis axis = Owner.AxisY;
      oldMin = dv2 = axis.Min;
      oldMax = axis.Max;
      double maxRange = oldMax;
      // An auto-scaled axis, or one with extreme bounds, gets a 0 to 100 band and bRandom false;
      // otherwise the axis' own Min and Max are used and bRandom is true.
      if (((int)axis.Style2 & DefaultRangeStyle) != 0
        || dv2 == double.MaxValue
        || dv2 == double.MinValue
        || maxRange == double.MaxValue
        || maxRange == double.MinValue)
      {
        maxRange = 100;
        dv2 = 0;
        bRandom = false;
      }
      else
      {
        bRandom = true;
      }
      // Inverted bounds are swapped so that dv2 is the low end and dv1 the span.
      if (maxRange < dv2)
      {
        dTemp1 = maxRange;
        maxRange = dv2;
        dv2 = dTemp1;
      }
      dv1 = maxRange - dv2;

      // modify max and min slightly
      maxRange -= dv1 / 10;
      // Trims a tenth off each side: for 0 to 100 the band becomes 10 to 90, with a step range of
      // 20 and a halfRange of 10.
      dv2 += dv1 / 10;
      range = dv1 / 5;
      halfRange = range / 2;
      // Series grouped by a gallery design share one random value per point, which the design
      // expands. Without a design, or when any series carries the no-design flag, each series
      // walks on its own.
      if (Owner.AnySeriesHas(null, NoDesignSeriesFlag))
      {
        states = null;
      }
      else
      {
        GlobalAttributes g = Owner.Attributes;
        IGalleryDesign design = (IGalleryDesign)g.m_pGalleryType.GetAttr(
          g.m_nGalleryIndex, DesignAttribute, 0, null);
        if (design == null)
        {
          states = null;
          // Without a design, PreserveData leaves existing data untouched.
          if ((mask & AnchorSide.PreserveData) != 0
            && (Flags & DrawFlags.HasData) != 0)
            return;
        }
        else
        {
          nPoly = g.m_pGalleryType.GetNumSeries(
            g.m_nGalleryIndex);
          range = design.SetRange(dv2, maxRange); // returns the range
          // Integer division: 7 series with 3 per group give 2 groups.
          nPolyCount = nSerieCount / nPoly;
          states = new RandomSeriesState[nPolyCount];
          for (i = 0; i < nPolyCount; i++)
          {
            states[i] = new RandomSeriesState();
            states[i].GalleryDesign = design;
            states[i].SeriesCount = nPoly;
            states[i].Range = range;
          }

          dGDValues = new double[nPoly];
        }
      }

      // add to state any user specified flags
      DrawFlags auxStateFlags = Flags;

        // if automatically generated, then update scaling
        // otherwise let user decide range
        if (bRandom)
          Flags |= DrawFlags.AutoScale;

        // Sizes the Y buffer. With bRandom the store is auto-scaled for now, and its previous
        // state is restored afterwards.
        this.SetupData( COD.Values, nSerieCount, nPointCount );

        values = Owner.Value;
        // assumes sets are independent
      if (states == null)
      {
        // Each series starts at a uniform value in [dv2, dv2 + dv1) and moves by up to halfRange
        // per point; a step that leaves the trimmed band is pulled back by one range.
        for (iSeries = 0; iSeries < nSerieCount; iSeries++)
        { // calc new Data
          dValue = ran.NextDouble() * dv1 + dv2;
          for (iPoint = 0; iPoint < nPointCount; iPoint++)
          {
            dValue += ran.NextDouble() * range - halfRange;
            if (dValue < dv2)
              dValue += range;
            else if (dValue > maxRange)
              dValue -= range;

            values[iSeries, iPoint] = dValue;
          }
        }
      }
      else
      { // we have to create polys
        // Each group gets a start offset. For each point, a value around that offset goes in the
        // first slot, the design fills the rest, and the group's series are written in order, so i
        // runs over all grouped series.
        foreach (RandomSeriesState gdata in states)
        {
          gdata.Offset = ran.NextDouble() * dv1 + dv2;
          gdata.HalfRange = gdata.Range / 2;
        }
        for (iPoint = 0; iPoint < nPointCount; iPoint++)
        {
          i = 0;
          foreach (RandomSeriesState gdata in states)
          {
            dValue = gdata.Offset
              + ran.NextDouble() * gdata.Range - gdata.HalfRange;
            if (dValue < dv2)
              dValue += gdata.Range;
            else if (dValue > maxRange)
              dValue -= gdata.Range;

            dGDValues[0] = dValue; // first value is always passed

            if (gdata.GalleryDesign != null)
            {
              gdata.GalleryDesign.GetRandomData(dGDValues, ran);
            }

            for (iSeries = 0; iSeries < gdata.SeriesCount; iSeries++)
            {
              values[i, iPoint]
                = dGDValues[iSeries];
              i++;
            }
          }
        }
      }

      {
        COD 
          flags = COD.Values;
          // NoRefresh is added unless the mask asks for a refresh.
          if ((mask & AnchorSide.Refresh) == 0)
            flags |= COD.NoRefresh;
          this.ApplyDataChanges(flags);
          // AutoScale is dropped again if it was off before, and the axis gets its old bounds back
          // unless KeepRange is set.
          if (bRandom)
          {
            if ((auxStateFlags & DrawFlags.AutoScale) == 0)
              Flags &= ~DrawFlags.AutoScale;
            if ((mask & AnchorSide.KeepRange) == 0)
            {
              Owner.AxisY.Min = oldMin;
              Owner.AxisY.Max = oldMax;
            }
          }
          else if ((Owner.Attributes.m_nStacked != 0)
            || Owner.AnySeriesHas(null, StackedSeriesFlag))
          {
            // Generated 0 to 100 data on stacked charts needs stacked extents.
            UpdateAxisRanges();
          }
      }
    }

    /// <summary>
    /// Remaps a point index using the flags of the last add. In a ring, appends add MaxPoint unless
    /// the ring is looping, and inserts count back from the end, so point 0 with length 100 maps to
    /// 99. Without a ring, only appends are shifted.
    /// </summary>
    internal int MapPointIndex(int nPoint)
    {
      if (BufferLength != 0)
      {
        bool bLoop = (Flags & DrawFlags.Looped) != 0;

        if ((Flags & DrawFlags.PointsAppended) != 0)
        {
          nPoint = bLoop ? nPoint : nPoint + MaxPoint;
        }
        else if ((Flags & DrawFlags.PointsInserted) != 0)
        {
          if (bLoop)
            nPoint = BufferLength - nPoint - 1;
          else
          {
            nPoint = BufferLength - nPoint - 1;
            // This is reached only when nPoint was at least BufferLength.
            if (nPoint < 0)
              nPoint += BufferLength;
          }
        }

        return nPoint;
      }
      if ((Flags & DrawFlags.PointsAppended) != 0)
        nPoint += MaxPoint;
      return nPoint;
    }

    internal void ProcessPendingUpdate(AnchorSide arMask)
    {
      // Runs when the store has never had data and was not cleared, or when a request is pending.
      // The request's counts and masks drive Randomize and are then reset.
      if ((Flags & (DrawFlags.HasData | DrawFlags.Cleared)) == 0
        || (Flags & DrawFlags.UpdatePending) != 0)
      {
        // reset mask
        Flags &= ~DrawFlags.UpdatePending;
        Randomize(PendingSeries, PendingPoints, arMask | PendingMask);
        if ((arMask & AnchorSide.NoAutoScale) != 0)
          Flags &= ~DrawFlags.AutoScale;
        // Axis bounds are recomputed after NoAutoScale has been applied.
        Owner.Scale.ComputeAxisBounds();
        PendingSeries = PendingPoints = 0;
        PendingMask = 0;
      }
    } // ProcessPendingUpdate
    #endregion member function

    /// <summary>
    /// Per-group state for design-driven random data: the group's series count, value range, start
    /// offset and half range.
    /// </summary>
    private class RandomSeriesState
    {
      public double Offset;
      public double Range;
      public double HalfRange;
      public IGalleryDesign GalleryDesign;
      public int SeriesCount;
    }

  } // ChartDataStore
}
