using System;

namespace SysaVo.ChartFX
{
	#region Gallery
	/// <summary>
	/// The chart types. Built-in galleries run from 1 to 20 (TStock is the last): their value is
	/// also their slot in the chart's gallery cache and their index for the gallery object
	/// (Bar 2, Curve 6, Surface 10 and the Bar object's 12 and 20 are the indexes the gallery
	/// objects test). Higher values are galleries added as extensions.
	/// </summary>
	public enum Gallery
	{
		Lines = 1,
		Bar = 2,
		Area = 3,
		Scatter = 4,
		Pie = 5,
		Curve = 6,
		Pareto = 7,
		Step = 8,
		/// <summary>High-low-close: three series per point.</summary>
		HiLow = 9,
		Surface = 10,
		Radar = 11,
		Funnel = 12,
		Doughnut = 13,
		Pyramid = 14,
		Bubble = 15,
		/// <summary>Open-high-low-close ticks: four series per point.</summary>
		OpenHighLowClose = 16,
		/// <summary>Open-high-low-close with a body: four series per point.</summary>
		Candlestick = 17,
		Contour = 18,
		CurveArea = 19,
		TStock = 20,
		Zone = 21,
	}
	#endregion

	#region ChartType
	/// <summary>
	/// The type mask of the chart and of each series. Bars carry the values the persistence
	/// writes them with (PointLabels 2097152, Chart3D 256, ToolBar 1024, LegendBox 4096,
	/// UserLegend 16384, DataEditor 262144, MultipleColors 65536, Clustered 131072, SerLegBox
	/// 1073741824, NoBorder 67108864 and the tool bar at 4194304); the default mask is 524289
	/// (Lines and Shadows). Those 32 bits are what the per-series masks and the persistence
	/// carry; fastScroll, a switch of the chart only, lies above them.
	/// </summary>
	[Flags]
	public enum ChartType : long
	{
		Lines = 0x00000001,
		Values = 0x00000002,
		EventPaintMarker = 0x00000004,
		Bar = 0x00000008,
		Area = 0x00000010,
		/// <summary>The chart plots against X values.</summary>
		Scatter = 0x00000020,
		Pareto = 0x00000040,
		Candle = 0x00000080,
		Chart3D = 0x00000100,
		Polar = 0x00000200,
		ToolBar = 0x00000400,
		Bubble = 0x00000800,
		LegendBox = 0x00001000,
		Hidden = 0x00002000,
		UserLegend = 0x00004000,
		Nomarkers = 0x00008000,
		MultipleColors = 0x00010000,
		Clustered = 0x00020000,
		DataEditor = 0x00040000,
		Shadows = 0x00080000,
		SWAP = 0x00100000,
		PointLabels = 0x00200000,
		ToolBarRight = 0x00400000,
		NoLegend = 0x00800000,
		LabelBelow = 0x01000000,
		/// <summary>Borders of transparent-border galleries take the series colour.</summary>
		TransparentPointsOff = 0x02000000,
		NoBorder = 0x04000000,
		ForceLabels = 0x08000000,
		/// <summary>The series gets no cell of its own in a multi-series grid.</summary>
		DirectionY = 0x10000000,
		User = 0x20000000,
		SerLegBox = 0x40000000,
		ThresholdLine = 0x80000000,
		/// <summary>Scrolling moves the plotted pixels instead of repainting.</summary>
		fastScroll = 0x100000000,
		/// <summary>The bits a series override can not change.</summary>
		CoordinateFlags = Scatter | Polar | SWAP,
	}
	#endregion

	#region Markers and borders
	/// <summary>
	/// Marker shapes, in the order the marker list shows them. Negative values stand for
	/// characters of a marker font.
	/// </summary>
	public enum MarkerShape
	{
		None = 0,
		Square = 1,
		Ellipse = 2,
		Triangle = 3,
		Diamond = 4,
		InvDiamond = 5,
		HorzLine = 6,
		VertLine = 7,
		Cross = 8,
		DiagCross = 9,
		BrightEllipse = 10,
		Bubble = 11,
		Conical = 12,
		Image = 13,
		Auto = 14,
	}

	/// <summary>
	/// Border effects, in the order the effect list shows them. They fit in Face.Border, so a
	/// face mask can carry one; Glass is a bit that combines with the others.
	/// </summary>
	public enum BorderEffect
	{
		None = 0,
		Flat = 1,
		Raised = 2,
		Lowered = 3,
		Shadow = 4,
		Drop = 5,
		Emboss = 6,
		HighLight = 7,
		Line = 8,
		SoftBorder = 9,
		CY = 10,
		Glass = 16,
	}

	/// <summary>
	/// How a series is filled, in the order the scheme list shows them.
	/// </summary>
	public enum Scheme
	{
		Solid = 0,
		/// <summary>Black-on-white hatch (monochrome).</summary>
		HatchPatterned = 1,
		/// <summary>The picture, or else the hatch pattern in the fore and back colours.</summary>
		ImageFill = 2,
		/// <summary>A gradient from the fore to the back colour.</summary>
		GradFill = 3,
	}

	[Flags]
	public enum SmoothFlags
	{
		None = 0,
		Lines = 1,
		Figures = 2,
		Text = 4,
	}

	/// <summary>
	/// Carries the same bits as Base.DT's alignment part.
	/// </summary>
	public enum LabelAlign
	{
	}

	/// <summary>
	/// Stacking of series, in the order the stacking list and menu show them.
	/// </summary>
	public enum Stacked
	{
		NoStack = 0,
		Normal = 1,
		/// <summary>Stacked to 100 percent.</summary>
		Stacked100 = 2,
	}

	public enum YAxis
	{
		Main = 0,
	}
	#endregion

	#region Axes
	[Flags]
	public enum AxisStyle
	{
		None = 0,
		Notify = 0x00000001,
		Hide = 0x00000002,
		ForceZero = 0x00000004,
		AutoScaleMin = 0x00000008,
		AutoScaleMax = 0x00000010,
		Gridlines = 0x00000020,
		/// <summary>Axes with this bit get a usable range when their data has none.</summary>
		AutoScale = 0x00000040,
		SingleLine = 0x00000080,
		BreakZero = 0x00000100,
		LongTick = 0x00000200,
		HideText = 0x00000400,
		Staggered = 0x00000800,
		Interlaced = 0x00001000,
		Inverted = 0x00002000,
		InverseScale = 0x00004000,
		Centered = 0x00008000,
		DoubleArrow = 0x00010000,
		IgnoreLabels = 0x00020000,
		Labels = 0x00040000,
		NoGridOverlap = 0x00080000,
		NoStepRounding = 0x00100000,
		NoWidthLimit = 0x00200000,
		Offset = 0x00400000,
		Rotate3D = 0x00800000,
		ShowEnds = 0x01000000,
		ValuesUseHorizontally = 0x02000000,
		Zero = 0x04000000,
		hasDataFlow = 0x10000000,
	}

	/// <summary>
	/// Label formats. The numeric ones come first: anything from ShortDate on is a date or time.
	/// </summary>
	public enum AxisFormat
	{
		General = 0,
		Number = 1,
		Currency = 2,
		Scientific = 3,
		Percentage = 4,
		ShortDate = 5,
		LongDate = 6,
		Time = 7,
		DateTime = 8,
	}

	public enum AxisPosition
	{
		Near = 0,
		Far = 1,
	}

	/// <summary>
	/// Tick marks, in the order the tick list shows them.
	/// </summary>
	public enum TickMark
	{
		None = 0,
		Inside = 1,
		Outside = 2,
	}

	/// <summary>
	/// Axes drawing styles, in the order the axes list and menu show them.
	/// </summary>
	public enum AxesStyle
	{
		None = 0,
		Simple = 1,
		Frame = 2,
		FrameEx = 3,
		Math = 4,
	}
	#endregion

	#region Docking and bars
	/// <summary>
	/// Title sides; each side n maps to the margin flag 1 &lt;&lt; n.
	/// </summary>
	public enum DockArea
	{
		Left = 0,
		Top = 1,
		Right = 2,
		Bottom = 3,
	}

	/// <summary>
	/// How a bar docks: a side (Top is the near and Bottom the far end, Left and Right the
	/// sides) and the direction it lays out in.
	/// </summary>
	[Flags]
	public enum Docked
	{
		Top = 0x01,
		Bottom = 0x02,
		Left = 0x04,
		Right = 0x08,
		Horizontal = 0x10,
		Vertical = 0x20,
		Floating = 0x40,
		Toolbar = 0x80,
	}

	/// <summary>
	/// Placement of a bar's content; Disable turns the compact layout off.
	/// </summary>
	public enum ToolAlignment
	{
		Disable = 0,
		LeftTop = 1,
		CenterCenter = 2,
		RightBottom = 3,
	}

	public enum ToolBorder
	{
		None = 0,
		ToolWindows = 1,
		ForcedBorder = 2,
	}

	public enum Interlaced
	{
		None = 0,
		Horizontal = 1,
		Vertical = 2,
	}

	[Flags]
	public enum LegendBoxFlag
	{
		MenuOnRightClick = 0x01,
		Fixed = 0x02,
		AboveMark = 0x04,
		NoMarkers = 0x08,
		ReverseOrder = 0x10,
		NoEmptyLabels = 0x20,
		OriginalSettings = 0x40,
	}

	/// <summary>
	/// Page orientation of a print.
	/// </summary>
	public enum PageOrientation
	{
		Default = 0,
		Portrait = 1,
		Landscape = 2,
	}
	#endregion

	#region Constant lines, data
	[Flags]
	public enum ConstantFlag
	{
		HideLine = 0x01,
		HideText = 0x02,
		LimitsOutsideText = 0x04,
		NoBorder = 0x08,
		OutsideLimits = 0x10,
		YAxis0 = 0x20,
	}

	[Flags]
	public enum DataStyle
	{
		None = 0,
		AllAsLabels = 0x01,
		ColumnLabels = 0x02,
		FirstRowAsLabels = 0x04,
		LegendsAs3rdAxis = 0x08,
		NoAxes = 0x10,
		NoLabels = 0x20,
	}

	/// <summary>
	/// What the user may change; the chart's style test (D8) checks these bits.
	/// </summary>
	[Flags]
	public enum ChartStyle
	{
		AllowEdit = 0x00000001,
		AntiAlias = 0x00000002,
		Gallery = 0x00000004,
		Series = 0x00000008,
		View3D = 0x00000010,
		View3DToggle = 0x00000020,
		Light3D = 0x00000040,
		Rotate = 0x00000080,
		DropShadow = 0x00000100,
		Graduate = 0x00000200,
		Permit = 0x00000400,
		Printable = 0x00000800,
		ScreenMarks = 0x00001000,
		hasCopyCommand = 0x00002000,
		CS_CAN_CHANGE_3D = 0x00004000,
		CS_CAN_CHANGE_VIEW3D = 0x00008000,
		CS_CAN_CHANGE_AXES = 0x00010000,
		CS_CAN_CHANGE_AXES_AUTOSCALING = 0x00020000,
		CS_CAN_CHANGE_AXES_LEGENDS = 0x00040000,
	}
	#endregion
}
