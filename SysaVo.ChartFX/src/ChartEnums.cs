using System;

namespace SysaVo.ChartFX
{
	/// <summary>
	/// What OpenData and CloseData work on. The low four bits pick the buffer; the bits above
	/// are options.
	/// </summary>
	[Flags]
	public enum COD
	{
		/// <summary>The values.</summary>
		Values = 1,
		/// <summary>The X values.</summary>
		XValues = 2,
		/// <summary>The initial values.</summary>
		InitialValues = 3,
		/// <summary>New slots start empty (hidden) instead of 0.</summary>
		AllocHidden = 0x10,
		/// <summary>The buffer is dropped and made anew when its size changes.</summary>
		Remove = 0x20,
		/// <summary>The points are added after the existing ones.</summary>
		AddPoints = 0x40,
		/// <summary>The points are inserted before the existing ones.</summary>
		InsertPoints = 0x80,
		/// <summary>Only the sizes are set; nothing is allocated or taken over.</summary>
		SetupOnly = 0x100,
		/// <summary>The chart does not repaint on closing.</summary>
		NoRefresh = 0x200,
		/// <summary>Real-time data: the plot scrolls or loops to the new points.</summary>
		RealTime = 0x400,
		/// <summary>With RealTime, the plot scrolls to the last point.</summary>
		ScrollToEnd = 0x800,
		/// <summary>With RealTime, the point labels scroll with the points.</summary>
		ScrollLegend = 0x1000,
		/// <summary>Passed by a data-source load, which clears the chart itself first.</summary>
		NoClear = 0x2000,
		/// <summary>Passed by a data-source load whose rows may hold labels or nulls.</summary>
		NoTypeCheck = 0x4000,
	}

	/// <summary>
	/// What ClearData clears.
	/// </summary>
	[Flags]
	public enum ClearDataFlag
	{
		/// <summary>The values.</summary>
		Value = 1,
		/// <summary>The X values.</summary>
		XValue = 2,
		/// <summary>The initial values.</summary>
		IniData = 4,
		/// <summary>Values, X values and initial values.</summary>
		Data = Value | XValue | IniData,
		/// <summary>The point labels and the series legends.</summary>
		LabelsAndLegends = 8,
		/// <summary>The data and the labels.</summary>
		All = Data | LabelsAndLegends,
	}

	/// <summary>
	/// How a real-time buffer shows its points.
	/// </summary>
	[Flags]
	public enum RealTimeStyle
	{
		/// <summary>New points push the oldest ones out at the left.</summary>
		None = 0,
		/// <summary>Points stay in place; new ones overwrite the oldest at a moving position.</summary>
		LoopPos = 1,
		NoWaitArrow = 2,
	}

	/// <summary>
	/// The axis a constant line or stripe belongs to, by its index in Chart.Axis.
	/// </summary>
	public enum AxisItem
	{
		/// <summary>The Y axis.</summary>
		Y = 0,
		/// <summary>The X axis.</summary>
		AxisX = 2,
		/// <summary>Axis 3 of Chart.Axis, the first one added after them.</summary>
		Chart = 3,
	}

	/// <summary>
	/// What a column of a data source gives the chart.
	/// </summary>
	public enum DataType
	{
		/// <summary>Not set: the role found from the column's type is kept.</summary>
		None = 0,
		/// <summary>The column is not read.</summary>
		Ignore = 1,
		/// <summary>Values.</summary>
		Value = 2,
		/// <summary>Values; the role a numeric column gets.</summary>
		Numeric = Value,
		/// <summary>X values.</summary>
		XValue = 3,
		/// <summary>Point labels; the role a text column gets.</summary>
		String = 4,
		/// <summary>Short point labels.</summary>
		LegendY = 5,
		/// <summary>Initial values.</summary>
		IniValue = 6,
		/// <summary>The index of the point the following columns of the row go to.</summary>
		Point = 7,
		/// <summary>The index of the series the following columns of the row go to.</summary>
		Series = 8,
	}

	/// <summary>
	/// Extended type flags of the chart.
	/// </summary>
	[Flags]
	public enum ChartTypeEx
	{
		Minimal = 0x1,
		AxesExternal = 0x4,
		DelayedDelete = 0x8,
		FullBackground = 0x10,
		Loading = 0x20,
		NoLabels = 0x40,
		Notify = 0x80,
		Pie = 0x100,
		Point = 0x200,
		Printer = 0x400,
		Table = 0x800,
		/// <summary>Draws in black, white and grey, as for a monochrome printer.</summary>
		BlackAndWhite = 0x1000,
		ThreeD = 0x2000,
		scatter = 0x4000,
		CalledFromUserLegendBox = 0x8000,
		TransparentPointWhenEmpty = 0x10000,
		POLAR = 0x20000,
	}
}
