using System;
using System.ComponentModel;
using System.Drawing;

namespace SysaVo.ChartFX.Base
{
	#region Data
	/// <summary>
	/// A data source the chart reads row by row.
	/// </summary>
	public interface IDataProvider
	{
		int Count { get; }
		object Current { get; }
		DataProviderFlags Flags { get; }
		int Position { get; set; }
		PropertyDescriptorCollection GetItemProperties();
		bool MoveNext();
	}

	public interface IDataProviderEx : IDataProvider
	{
		object GetObjectEx(DataProviderEx value);
	}

	/// <summary>
	/// The chart's value buffer as the galleries read it.
	/// </summary>
	public interface IData
	{
		double[] Buffer { get; }
		int Points { get; }
		int GetDataIndex(int nSeries, int nValue);
		double NoHiddenValue(int nSeries, int nPoint);
	}
	#endregion
}
