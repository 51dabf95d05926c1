namespace SysaVo.ChartFX
{
	using System;

	/// <summary>
	/// Provides indexed access to the chart data by series and point.
	/// </summary>
	/// <remarks>
	/// <para>
	/// A series is a row in the array. A point is a column.
	/// </para>
	/// </remarks>
	public sealed class ChartDataObj
	{
		internal Chart chart;
		internal ChartDataStore data;
		internal double[] values = null;
		internal bool isYAxis = false;

		internal ChartDataObj(Chart chart, ChartDataStore data, bool bYAxis)
		{
			this.chart = chart;
			this.data = data;
			isYAxis = bYAxis;
			values = null;
		}

		/// <summary>
		/// Provides access to the data stored within ChartData.
		/// </summary>
		/// <value>
		/// Setting a value may enlarge the data storage and updates the range of the related axis.
		/// </value>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Thrown when reading while no data is allocated or when the index lies beyond the stored data.</exception>
		public double this[int nSeries, int nPoints]
		{
			get
			{
				// Reading before any storage is allocated throws instead of returning zero.
				if (values == null)
					throw new ArgumentOutOfRangeException();
				int nIdx = data.GetDataIndex(nSeries, nPoints);
				if (nIdx < values.Length)
					return values[nIdx];
				else
					throw new ArgumentOutOfRangeException();
			}
			set
			{
				int nSeries0 = nSeries;
				int nPoints0 = nPoints;

				// The point index is remapped before sizing, so growth checks use the mapped
				// index.
				nPoints0 = data.MapPointIndex(nPoints0);

				// Storage is only grown when no external buffer is in use.
				if (data.BufferLength == 0)
				{
					if (nSeries0 >= data.SeriesCount || nPoints0 >= data.PointCount)
					{
						// Series count only grows, e.g. 3 series and setting series 5 gives 6.
						int nPsetNewDim = System.Math.Max(nSeries0 + 1, data.SeriesCount);
						int nPointNewDim = data.GetRequiredPointCount(nPoints0);

						data.Resize(nPsetNewDim, nPointNewDim);
					}

					if ((data.Flags & DrawFlags.XYPRESENT) !=0)
						data.MaxPoint = System.Math.Max(data.MaxPoint, nPoints0 + 1);
				}

				// assign new value if memory exists to do so
				if (values != null)
					values[data.ComputeDataIndex(nSeries, nPoints0)] = value;

				Axis ax;
				// Y data extends the series' own axis; X data extends the X axis.
				if (isYAxis)	// is the user setting the Y axis data?
					ax = this.chart.GetSeriesAxis(null, nSeries);
				else
					ax = this.chart.AxisX;

				// keep track of min & max during assignment
				ax.ExtendRange(value);
			}
		}
	}
}
