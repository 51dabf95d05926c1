using System;
using System.ComponentModel;

using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	public partial class Chart
	{
		#region Data
		/// <summary>
		/// Opens one of the data buffers (values, X values or initial values) for nSeries series of
		/// nPoints points; 0 keeps the current count. With AddPoints the points are added after
		/// the existing ones, and with a real-time buffer the oldest ones make room.
		/// </summary>
		public void OpenData(COD flags, int nSeries, int nPoints)
		{
			dataStore.SetupData(flags, nSeries, nPoints);
		}

		/// <summary>
		/// Closes a buffer opened by OpenData: the new data is taken over, the axes rescale and
		/// the chart repaints; with RealTime the plot scrolls to the new points.
		/// </summary>
		public void CloseData(COD flags)
		{
			dataStore.ApplyDataChanges(flags);
		}

		/// <summary>
		/// Clears what flags names: values, X values, initial values, and the point labels and
		/// series legends.
		/// </summary>
		public void ClearData(ClearDataFlag flags)
		{
			dataStore.ClearData(flags);
			if ((flags & ClearDataFlag.LabelsAndLegends) != 0)
			{
				ClearLabels(m_axisX.ValueLabels);
				ClearLabels(m_axisX.CustomLabels);
				ClearLabels(serieLabels);
				ClearLabels(serieKeys);
			}
			OnDataFlagsChanged(dataStore.Flags);
			SetPropChanged(ChartDataStore.AllDataProps);
		}

		private static void ClearLabels(LabelList labels)
		{
			if (labels != null)
				labels.Clear();
		}

		/// <summary>
		/// The values, by series and point.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartDataObj Value
		{
			get { return dataStore.ValuesObject; }
		}

		/// <summary>
		/// The X values, by series and point; null until OpenData opens them.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartDataObj XValue
		{
			get { return dataStore.XValuesObject; }
		}

		/// <summary>
		/// The initial values, by series and point; null until OpenData opens them.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartDataObj IniValue
		{
			get { return dataStore.InitialValuesObject; }
		}

		/// <summary>
		/// Labels of the points, shown on the X axis.
		/// </summary>
		[Browsable(false)]
		public LabelList Legend
		{
			get { return m_axisX.Label; }
		}

		/// <summary>
		/// Short labels of the points, shown on the X axis instead of Legend when set.
		/// </summary>
		[Browsable(false)]
		public LabelList KeyLeg
		{
			get { return m_axisX.KeyLabel; }
		}

		/// <summary>
		/// Legends of the series.
		/// </summary>
		[Browsable(false)]
		public LabelList SerLeg
		{
			get
			{
				if (serieLabels == null)
					serieLabels = new LabelList(Scale);
				return serieLabels;
			}
		}

		/// <summary>
		/// Short legends of the series.
		/// </summary>
		[Browsable(false)]
		public LabelList SerKey
		{
			get
			{
				if (serieKeys == null)
					serieKeys = new LabelList(Scale);
				return serieKeys;
			}
		}

		/// <summary>
		/// Number of series. Set before any data, it is the size of the random data shown until
		/// data is set; set on a chart with data, the data is resized.
		/// </summary>
		[DefaultValue(0)]
		public int NSeries
		{
			get { return dataStore.SeriesCount != 0 ? dataStore.SeriesCount : dataStore.PendingSeries; }
			set { SetDataSize(value, 0); }
		}

		/// <summary>
		/// Number of points of each series, as NSeries.
		/// </summary>
		[DefaultValue(0)]
		public int NValues
		{
			get { return dataStore.PointCount != 0 ? dataStore.PointCount : dataStore.PendingPoints; }
			set { SetDataSize(0, value); }
		}

		private void SetDataSize(int nSeries, int nPoints)
		{
			if ((dataStore.Flags & DrawFlags.HasData) != 0)
			{
				OpenData(COD.Values, nSeries, nPoints);
				CloseData(COD.Values);
			}
			else
			{
				if (nSeries > 0)
					dataStore.PendingSeries = nSeries;
				if (nPoints > 0)
					dataStore.PendingPoints = nPoints;
				SetPropChanged(ChartDataStore.AllDataProps);
			}
		}

		/// <summary>
		/// A text file whose data the chart shows in the designer until data is set.
		/// </summary>
		[DefaultValue(null)]
		public string DesignTimeData
		{
			get { return m_strDesignTimeData; }
			set
			{
				m_strDesignTimeData = value;
				if (DesignMode)
				{
					dataStore.TextData = value;
					dataStore.RequestRefresh(AnchorSide.Refresh);
				}
			}
		}

		/// <summary>
		/// Binding of the chart to a data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataSourceSettings DataSourceSettings
		{
			get
			{
				if (m_dataSourceSettings == null)
					m_dataSourceSettings = new DataSourceSettings(this);
				return m_dataSourceSettings;
			}
		}

		/// <summary>
		/// The data source the chart is bound to.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object DataSource
		{
			get { return DataSourceSettings.DataSource; }
			set { DataSourceSettings.DataSource = value; }
		}

		/// <summary>
		/// How the chart shows real-time data: buffer size and scrolling or looping.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RealTimeSettings RealTimeSettings
		{
			get
			{
				if (dataStore.RealTime == null)
					dataStore.RealTime = new RealTimeSettings(dataStore);
				return dataStore.RealTime;
			}
		}

		/// <summary>
		/// Called by the data store whenever its flags change: X values, when there are any,
		/// place the points instead of their indexes.
		/// </summary>
		internal void OnDataFlagsChanged(DrawFlags flags)
		{
			Scale.m_bUseXData = dataStore.XValues != null;
		}

		/// <summary>
		/// The axes take their range from the whole data again, as stacked totals need after a
		/// value changed.
		/// </summary>
		internal void RecalcScale()
		{
			dataStore.UpdateAxisRanges();
			SetPropChanged(ChartDataStore.RangeProps | ChartDataStore.RefreshProps);
		}

		/// <summary>
		/// Replaces a chart without data by random data of NSeries by NValues, as the data store
		/// does for a chart nothing was set on; a cleared chart stays empty.
		/// </summary>
		private void UpdatePendingData()
		{
			dataStore.ProcessPendingUpdate(0);
		}
		#endregion
	}
}
