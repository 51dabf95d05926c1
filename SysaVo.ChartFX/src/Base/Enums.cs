using System;

namespace SysaVo.ChartFX.Base
{
	#region Property change
	/// <summary>
	/// What changed, handed to the chart's repaint (D6 / J2 / ApplyProperties). Values that the
	/// files use as numbers keep their meaning: the four margin sides are 1 &lt;&lt; DockArea
	/// (15 is all of them), 32 redraws, 64 is data, 128 series, 256 point labels, 512 legends,
	/// 4096 recalculates the axes (4224 series changed, 4352 points changed, 5088 all data),
	/// 16384..262144 refresh the command states (InitialSettings, Gallery3D, Type and the two
	/// screen-mark directions, 393216 being both of those).
	/// </summary>
	[Flags]
	public enum SetPropFlag : long
	{
		None = 0,
		LPROP_MARGIN_LEFT = 0x1,
		LPROP_MARGIN_TOP = 0x2,
		LPROP_MARGIN_RIGHT = 0x4,
		LPROP_MARGIN_BOTTOM = 0x8,
		LPROP_MARGIN_ALL = 0xF,
		eLegendVal = 0x10,
		LPROP_REDRAW = 0x20,
		ChartData = 0x40,
		SERIES = 0x80,
		AxisLabels = 0x100,
		Legend = 0x200,
		Markers = 0x400,
		Lines = 0x800,
		CHART_AXES = 0x1000,
		PALCOLORS = 0x2000,
		InitialSettings = 0x4000,
		Gallery3D = 0x8000,
		Type = 0x10000,
		ScreenMarksVert = 0x20000,
		ScreenMarksHoriz = 0x40000,
		Axis = 0x80000,
		AxisScale = 0x100000,
		AxisMinorScale = 0x200000,
		AxisView = 0x400000,
		ScrollBar = 0x800000,
		Perimeter = 0x1000000,
		Chart = 0x2000000,
		ChartGallery = 0x4000000,
		ChartLayout = 0x8000000,
		ChartSize = 0x10000000,
		DataInit = 0x20000000,
		eLayoutChange = 0x40000000,
		eInterval = 0x80000000,
		eLabelInterval = 0x100000000,
		eLimitLines = 0x200000000,
		eDirtyChartgraphics = 0x400000000,
		LPROP_MARGIN_MIN = 0x800000000,
		BarInfo = 0x1000000000,
		Design = 0x2000000000,
		ResetBar = 0x4000000000,
		Stripe = 0x8000000000,
		SFXFLAG_CONSTANTLINE = 0x10000000000,
		/// <summary>The type mask changed (a bar shown or hidden): the same bit as Type.</summary>
		PropertiesUpdated = Type,
		/// <summary>The gallery changed: the same bit as Gallery3D.</summary>
		Gallery = Gallery3D,
		/// <summary>The chart's styles changed: the same bit as InitialSettings.</summary>
		Style = InitialSettings,
		kcj = 0x100000000000,
		/// <summary>Everything a palette change has to redo.</summary>
		RecalcAll = LPROP_MARGIN_ALL | eLegendVal | LPROP_REDRAW | ChartData | SERIES | AxisLabels | Legend | CHART_AXES | PALCOLORS,
		All = -1,
	}
	#endregion

	#region Attributes
	/// <summary>
	/// The per-series and per-point attributes. Codes 0 to 31 follow PointAttributes' type
	/// table and own the MultiFlag bit 1 &lt;&lt; code; Legend and MultFlags are kept only until a
	/// series joins a chart. The values must stay contiguous from 0.
	/// </summary>
	public enum AttributeCode
	{
		TypeMask = 0,
		CylSides = 1,
		MarkerShape = 2,
		MarkerSize = 3,
		Picture = 4,
		Volume = 5,
		BorderWidth = 6,
		LineStyle = 7,
		BorderColor = 8,
		PointLabelAlign = 9,
		PointLabelAngle = 10,
		Scheme = 11,
		BorderEffect = 12,
		Color = 13,
		AlternateColor = 14,
		URL = 15,
		SmoothingMode = 16,
		MarkerStep = 17,
		Stacked = 18,
		AxisYIndex = 19,
		Gallery = 20,
		Pattern = 21,
		MarkerVisible = 22,
		BorderEnable = 23,
		PointLabelsVisible = 24,
		SeparateSlice = 25,
		PointLabelColor = 26,
		PointLabelFont = 27,
		Tag = 28,
		PostBack = 29,
		LineStartCap = 30,
		LineEndCap = 31,
		Legend = 32,
		MultFlags = 33,
	}

	/// <summary>
	/// Which attributes vary between series: bit 1 &lt;&lt; AttributeCode, so each member is named
	/// after what its attribute drives in the painter.
	/// </summary>
	[Flags]
	public enum MultiFlag : uint
	{
		Normal = 0,
		/// <summary>TypeMask</summary>
		series = 1u << 0,
		/// <summary>MarkerShape</summary>
		Marker = 1u << 2,
		/// <summary>MarkerSize</summary>
		MarkerSize = 1u << 3,
		/// <summary>BorderWidth</summary>
		Border = 1u << 6,
		/// <summary>BorderColor</summary>
		BorderItemCandidate = 1u << 8,
		/// <summary>PointLabelAlign</summary>
		LabelAlign = 1u << 9,
		/// <summary>PointLabelAngle</summary>
		AxisLabelAngle = 1u << 10,
		/// <summary>Scheme</summary>
		FillItemCandidate = 1u << 11,
		/// <summary>Color</summary>
		ForeColor = 1u << 13,
		/// <summary>AlternateColor</summary>
		BackColor = 1u << 14,
		/// <summary>Stacked</summary>
		MultiMultiStacked = 1u << 18,
		/// <summary>AxisYIndex</summary>
		SeriesAbility = 1u << 19,
		/// <summary>Gallery</summary>
		NoMulti = 1u << 20,
		/// <summary>MarkerVisible</summary>
		Visibility = 1u << 22,
		/// <summary>SeparateSlice</summary>
		ExplodedSlice = 1u << 25,
		/// <summary>PointLabelFont</summary>
		AxisLabelFont = 1u << 27,
	}
	#endregion

	#region Galleries
	/// <summary>
	/// What a gallery is and asks of the painter. The low 32 bits are the ones the painter and
	/// the chart test; the values the galleries give as numbers decode with them (Scatter 5728,
	/// Radar 78, Surface 1120008 and Contour 1128200), as do the chart's own tests (1 colours by
	/// point, 512 uses X values, 4096 and 268435456 change the layout, 65536 can not mix with
	/// other galleries). The bits from 32 on are the painter's tests that no gallery sets and the
	/// traits that galleries report and nothing tests.
	/// </summary>
	[Flags]
	public enum GalleryProp : ulong
	{
		Compound = 0x00000001,
		Connected = 0x00000002,
		/// <summary>Plots round a centre (Radar).</summary>
		POLAR = 0x00000004,
		Multi = 0x00000008,
		MarkersBelow = 0x00000010,
		NoMultiMulti = 0x00000020,
		Marker = 0x00000040,
		Normal = 0x00000080,
		Interval = 0x00000100,
		XYValue = 0x00000200,
		BorderTransparent = 0x00000400,
		AllowLabelBelow = 0x00000800,
		Paired = 0x00001000,
		LimitToChart = 0x00002000,
		HasLabelBelow = 0x00004000,
		WaitMulti = 0x00008000,
		ProhibitMulti = 0x00010000,
		Stacking = 0x00020000,
		AbsoluteAccumulate = 0x00040000,
		UseInitialValues = 0x00080000,
		NearBack = 0x00100000,
		Exploded = 0x00200000,
		MASKFORMAT = 0x00400000,
		PERCENT = 0x00800000,
		SupportsFastMode = 0x01000000,
		SupportsCylinderSeries = 0x02000000,
		CoordInY = 0x04000000,
		marksBetweenAxes = 0x08000000,
		HORIZONTAL_GALLERY = 0x10000000,
		lastvalveXmark = 0x20000000,
		blocks = 0x40000000,
		NoView3D = 0x80000000,
		RequireSorted = 0x100000000,
		UpdateMulti = 0x200000000,
		Size = 0x400000000,
		SizeVariant = 0x800000000,
		ValueVariant = 0x1000000000,
		SortX = 0x2000000000,
		Cyclic = 0x4000000000,
		NegX = 0x8000000000,
		NegY = 0x10000000000,
		Negative = 0x20000000000,
		Indexing = 0x40000000000,
		Zero = 0x80000000000,
		Names = 0x100000000000,
		Fix = 0x200000000000,
		NoClusterPaint = 0x400000000000,
		NoSideBySide = 0x800000000000,
		NoMaxMultiple = 0x1000000000000,
		NoLine = 0x2000000000000,
		Zone = 0x4000000000000,
		NoClustering = 0x8000000000000,
		NoPaintCluster = 0x10000000000000,
		NoCluster = 0x20000000000000,
		marks = 0x40000000000000,
	}

	/// <summary>
	/// What a gallery object is asked for through GetAttr.
	/// </summary>
	public enum GalleryAttribute
	{
		Picture = 0,
		/// <summary>1 asks for the gallery's design-time data generator.</summary>
		SwitchToDefault = 2,
		Count = 3,
		Names = 4,
		MultiSeries = 5,
		ClusterDim = 6,
		IconAsBitmap = 7,
		TOOLTIP = 8,
	}

	/// <summary>
	/// Added to a hit type when a gallery is asked for its tooltip mask.
	/// </summary>
	[Flags]
	public enum GalleryAttrFlag
	{
		ENC_XCOORD = 0x100,
		INI_VALUES = 0x200,
	}

	/// <summary>
	/// The steps of a high-low cluster in series order: the painter walks from the top of the
	/// body (High) to the higher (Close) and lower (Low) extreme and back to the bottom of the body
	/// (Open); a three-series cluster takes its last series as Open.
	/// </summary>
	public enum OHLC
	{
		High = 0,
		Close = 1,
		Low = 2,
		Open = 3,
	}

	[Flags]
	public enum PaintMarkFlags
	{
		UseXValue = 0x01,
		Inside = 0x02,
		Printing = 0x04,
	}

	public enum GetInfoStringFlag
	{
		None = 0,
	}

	[Flags]
	public enum ACCUMFLAG
	{
		None = 0,
		Accumulate = 0x01,
		Percentage = 0x02,
		ReCalcTotalValue = 0x04,
		ReCalcTotalSeries = 0x08,
	}

	/// <summary>
	/// Where a point lies outside the plot on the value (Min/Max) and X (MinX/MaxX) axes.
	/// </summary>
	[Flags]
	public enum Outside
	{
		None = 0,
		Min = 0x01,
		Max = 0x02,
		MinX = 0x04,
		MaxX = 0x08,
	}
	#endregion

	#region Text and 3-D
	/// <summary>
	/// Text layout: Left, HCenter and Right (HorMask) pick the horizontal alignment, Top, VCenter
	/// and Bottom (VerMask) the vertical one. 66 (Bottom | HCenter) is the default point label:
	/// centred above its point.
	/// </summary>
	[Flags]
	public enum DT
	{
		Left = 0x0001,
		HCenter = 0x0002,
		Right = 0x0004,
		HorMask = 0x0007,
		Top = 0x0010,
		VCenter = 0x0020,
		Bottom = 0x0040,
		VerMask = 0x0070,
		SingleLine = 0x0100,
		WordBreak = 0x0200,
		NoClip = 0x0400,
		NoPrefix = 0x0800,
	}

	/// <summary>
	/// The faces of a 3-D box. The low bits (Border) carry a BorderEffect; Top and Bottom lie two
	/// bits above Left and Right, so a shift turns a box on its side.
	/// </summary>
	[Flags]
	public enum Face
	{
		Border = 0x0001F,
		Left = 0x00020,
		Right = 0x00040,
		Top = 0x00080,
		Bottom = 0x00100,
		Front = 0x00200,
		Back = 0x00400,
		All = Left | Right | Top | Bottom | Front | Back,
		BottomAbs = 0x00800,
		DropShadow = 0x01000,
		Top2 = 0x02000,
		Cut = 0x04000,
		Smooth = 0x08000,
		PosXYZ = 0x10000,
		NegXYZ = 0x20000,
		YZ = 0x40000,
		/// <summary>The whole box, drawn behind the series.</summary>
		BackInside = All | 0x80000,
		/// <summary>The whole box, drawn behind the series outside its cluster.</summary>
		BackOutside = All | 0x100000,
	}

	[Flags]
	public enum Flag3D
	{
		Default = 0,
		FlipX = 0x001,
		DoubleHeight = 0x002,
		CanHighLight2 = 0x004,
		Doughnuts = 0x008,
		Shadow = 0x010,
		NoFront = 0x020,
		Plane = 0x040,
		RotateZero = 0x080,
		Cut = 0x100,
	}

	public enum Shadow
	{
		None = 0,
		Normal = 1,
	}

	/// <summary>
	/// What the drawing surface can do itself: bit 1 draws curves, bit 2 fills them.
	/// </summary>
	[Flags]
	public enum GraphicsExCaps
	{
	}

	/// <summary>
	/// Placement of a picture in a rectangle; Backdrop draws it faded.
	/// </summary>
	public enum ImageMode
	{
		Fit = 0,
		Left = 1,
		Tile = 2,
		Center = 3,
		Backdrop = 4,
	}

	/// <summary>
	/// The chart's colour slots: each indexes the palette's element table of 22 entries.
	/// </summary>
	public enum ElementColor
	{
		Background = 0,
		Surface = 1,
		Frame = 2,
		Axis = 3,
		AxisLabel = 4,
		Text = 5,
		ConstantLine = 6,
		ConstantText = 7,
		TitleText = 8,
		LegendBack = 9,
		LegendText = 10,
		StripeColor = 11,
		Decoration = 12,
		ShadowFrame = 13,
		GridBackground = 14,
		GridBackgroundAlt = 15,
		GridPointText = 16,
		GridPointTextAlt = 17,
		GridLabelBackground = 18,
		GridPointLabelText = 19,
		GridFrame = 20,
		SecondaryGenericColor = 21,
	}
	#endregion

	#region Scale, axes and data
	[Flags]
	public enum ScaleFlag
	{
		None = 0,
		H_LFT = 0x001,
		H_TOP = 0x002,
		H_RGT = 0x004,
		H_BOT = 0x008,
		/// <summary>Also what a data change raises.</summary>
		RecalcLabels = 0x010,
		V_LFT = 0x020,
		V_TOP = 0x040,
		V_RGT = 0x080,
		V_BOT = 0x100,
		MINXMARGIN = 0x200,
		MINZMARGIN = 0x400,
		YAxesLinked = 0x800,
	}

	/// <summary>
	/// Which parts of an axis a file holds.
	/// </summary>
	[Flags]
	public enum FileMask
	{
		Font = 0x01,
		Ticks = 0x02,
		DataRange = 0x04,
		DynamicValues = 0x08,
		TitleInfo = 0x10,
	}

	[Flags]
	public enum DataProviderFlags
	{
		None = 0,
		Descriptors = 0x001,
		BlockUpdate = 0x002,
		FreeTypes = 0x004,
		NullAsEmpty = 0x008,
		NonIndexable = 0x010,
		Repeat = 0x020,
		FastSeries = 0x080,
		SortSeries = 0x200,
		SortPoints = 0x400,
	}

	/// <summary>
	/// What IDataProviderEx.GetObjectEx is asked for.
	/// </summary>
	public enum DataProviderEx
	{
		/// <summary>The DataType of each column.</summary>
		DataType = 0,
	}
	#endregion

	#region Persistence
	/// <summary>
	/// How an object is written and read. The writers and readers of every format test the same
	/// bit, some under names of their own: PersistInline (1) writes a value's fields in place,
	/// PersistContents (8) the items of a list (AsList, EnumAsList; Existing for the label and
	/// title lists), PersistArray (32) the items of an array with their index
	/// (EnumAsIndexedList; Save for the axes), ForceCreation (64) creates the object named in
	/// the file, ReuseItems (SavePointerIndexOnly) reads an array's items into the objects it
	/// holds.
	/// </summary>
	[Flags]
	public enum ObjFlags
	{
		None = 0,
		PersistInline = 0x00000001,
		PersistAsChild = 0x00000002,
		ExplicitType = 0x00000004,
		PersistContents = 0x00000008,
		PersistArray = 0x00000020,
		EnumAsIndexedList = PersistArray,
		ForceCreation = 0x00000040,
		AllowNull = 0x00000080,
		ByID = 0x00000100,
		EmbedAssemblyName = 0x00000200,
		Existing = PersistContents,
		NoNew = 0x00000800,
		NoNewChart = 0x00001000,
		NoResetIfNull = 0x00002000,
		NonCollectible = 0x00004000,
		NotDefault = 0x00008000,
		ReuseItems = 0x00010000,
		Save = PersistArray,
		SavePointerIndexOnly = ReuseItems,
		SuspendTraceData = 0x00080000,
		Object = 0x00100000,
		Recursive = 0x00200000,
		AsList = PersistContents,
		EnumAsList = PersistContents,
	}

	/// <summary>
	/// The persister's mode. Bit 2 (OnlySerialized) marks the named formats (XML and text),
	/// which write every value under its own name.
	/// </summary>
	[Flags]
	public enum PersFlags
	{
		AlwaysSerialize = 0x001,
		OnlySerialized = 0x002,
		BaseEquals = 0x004,
		NoVersioning = 0x008,
		WantQualified = 0x010,
		UseVersionInfo = 0x020,
		Analysis = 0x040,
		IsDesigner = 0x080,
		Legacy = 0x100,
	}
	#endregion

	#region Frame, bars and adornments
	/// <summary>
	/// A paint pass over the frame and its bars.
	/// </summary>
	[Flags]
	public enum PaintBar
	{
		PAINT_NORMAL = 0,
		Bounded = 0x0001,
		Clip = 0x0002,
		DrawAll = 0x0004,
		DrawBack = 0x0008,
		DrawOuter = 0x0010,
		EraseInside = 0x0020,
		NoAdornment = 0x0040,
		NoClient = 0x0080,
		NoInSideBars = 0x0100,
		NoOutSideBars = 0x0200,
		Background = 0x0400,
		Foreground = 0x0800,
		Title = 0x1000,
		AxisX = 0x2000,
		O1 = 0x4000,
		/// <summary>Painting for print or export.</summary>
		All = 0x8000,
		/// <summary>A bar that paints itself whole: its background, border and client in one pass.</summary>
		PaintAllDefault = EraseInside | DrawOuter | NoAdornment | NoClient,
		/// <summary>The frame with all its bars.</summary>
		barsAll = EraseInside | DrawOuter | DrawAll,
	}

	[Flags]
	public enum BarFlags
	{
		Known = 0x00001,
		Logical = 0x00002,
		Docked = 0x00004,
		Compact = 0x00008,
		Locked = 0x00010,
		PaintLocked = 0x00020,
		ToolBorderExt = 0x00040,
		Titles = 0x00080,
		TitlesDefer = 0x00100,
		RegionDefer = 0x00200,
		DockSizeDefer = 0x00400,
		DefaultDockSizeDefer = 0x00800,
		RedrawAll = 0x01000,
		RecalcLayout = 0x02000,
		SetParent = 0x04000,
		SetStateChange = 0x08000,
		FloatClient = 0x10000,
		IgnoreAlign = 0x20000,
		useExtGap = 0x40000,
	}

	/// <summary>
	/// What a bar's client is told or asked.
	/// </summary>
	public enum BarEvent
	{
		/// <summary>The bar hands itself to its client; Create and INIT are this event.</summary>
		BarEvent_0 = 0,
		Create = BarEvent_0,
		Initialize = 2,
		INIT = BarEvent_0,
		Size = 4,
		BEST_SIZE = 5,
		Align = 6,
		InflateSize = 7,
		PaintCalc = 8,
		Recalc = 9,
		VIEW_CHANGED = 11,
		ExternalGap = 12,
		EXT_GAP = ExternalGap,
		/// <summary>A right click on the bar, with the point; ContextMenu and POPUP are this event.</summary>
		BarRightClick = 16,
		ContextMenu = BarRightClick,
		POPUP = BarRightClick,
		/// <summary>The bar was resized (true unless by its layout); LAYOUT_CHANGED is this event.</summary>
		BarStateChanged = 17,
		LAYOUT_CHANGED = BarStateChanged,
		DesignModeChanged = 18,
		OpaqueOverride = 19,
		GetInformation1 = 20,
	}

	[Flags]
	public enum LayoutFlag
	{
		Reset = 0x01,
		NoFrameBorder = 0x02,
		Bars = 0x04,
		Size = 0x08,
		FrameOnly = 0x10,
		Paint = 0x20,
		Deflated = 0x40,
		NoSetBarPos = 0x80,
	}

	public enum LayoutClientState
	{
		Reset = 0,
		Layout = 1,
		Values = 2,
		Finalize = 3,
	}

	/// <summary>
	/// Which part of an adornment is laid out or drawn. The chart's frame and bars name the
	/// whole border (with its back) Outer, Border, rect and BackgroundFill, the borders name it
	/// Back; a bar's Inner is the borders' InnerPart.
	/// </summary>
	public enum AdornmentItem
	{
		Back = 0,
		Border = Back,
		Inner = InnerPart,
		InnerPart = 3,
		InternalBorder = 4,
		Outer = Back,
		Outermost = 6,
		BackgroundFill = Back,
		rect = Back,
	}

	[Flags]
	public enum AdornmentFlags
	{
		None = 0,
		Handled = 0x001,
		DrawInner = 0x002,
		DrawOuter = 0x004,
		Calc = 0x008,
		DoNotScrollWithContent = 0x010,
		NoInternalBorders = 0x020,
		NoScale = 0x040,
		UseMask = 0x080,
		Lining = 0x100,
	}

	/// <summary>
	/// The internal borders of a border picture; Left and Right carry FlagHorizontal.
	/// </summary>
	public enum InternalBorder
	{
		Top = 0x01,
		Bottom = 0x02,
		FlagHorizontal = 0x10,
		Left = 0x11,
		Right = 0x12,
	}

	/// <summary>
	/// The kind of a border, as border data names it.
	/// </summary>
	public enum BorderType
	{
	}

	/// <summary>
	/// The part of a border picture an element is, as border data numbers it.
	/// </summary>
	public enum AdornmentElement
	{
	}

	[Flags]
	public enum TitleFlag
	{
		Inset = 0x01,
		Hidden = 0x02,
		HiddenWithDA = 0x04,
		FixedDA = 0x08,
		Drawn = 0x10,
		DepthTest = 0x20,
		Docked = 0x40,
	}

	/// <summary>
	/// A mouse button as System.Windows.Forms.MouseButtons gives it, or NC_PRESENT for a press
	/// on the bar's frame rather than its client.
	/// </summary>
	public enum MouseButton
	{
		/// <summary>The left button, as the bars hand on what WinForms gives them.</summary>
		NC_PRESENT = 0x100000,
	}
	#endregion

	#region User interface
	/// <summary>
	/// What a hit found.
	/// </summary>
	public enum HitType
	{
		None = 0,
		Chart = 1,
		Axis = 2,
		AxisLabelY = 3,
		ConstantLine = 4,
		Frame = 5,
		HitPoint = 6,
		Line = 7,
		Stripes = 8,
		chBorder = 9,
		chFixedLine = 10,
		chObject = 11,
		chValueObject = 12,
		chValueObjectOutside = 13,
	}

	public enum UIString
	{
		Name = 0,
		Text = 1,
		Tag = 2,
		ToolTip = 3,
		URL = 4,
		PropSheetTitle = 5,
		PropSheetDescription = 6,
	}

	public enum UIColor
	{
		Background = 0,
		Border = 1,
		Element = 2,
		Fill = 3,
		Font = 4,
		pColor = 5,
	}

	public enum UITrackDirection
	{
		Horizontal = 1,
		Vertical = 2,
		Both = 3,
	}
	#endregion

	#region Commands
	/// <summary>
	/// The chart's command ids, from 29440 (the first id the command bar is set up with):
	/// an id minus Separator is the command's position in the command bar. The positions the
	/// callers use by number are kept free for what they name there: 4, 36, 37, 38, 42, 43 and
	/// 102 are the menus of a title, a point, the plot, an axis, a constant line, a stripe and
	/// a docked bar; 22 is the palette colour list of the property pages; 30 the gallery list;
	/// 44 to 63 the galleries (StyleMenuCommand); 64, 67 and 71 start the stacking, axes-style
	/// and fill-scheme choices; 86, 87, 90 and 91 are an axis' commands. The tool bars hold the
	/// positions their id lists name.
	/// </summary>
	public enum CommandID
	{
		Separator = 29440,
		AutoElevation = Separator + 1,
		AutoScale = Separator + 2,
		Serial = Separator + 3,
		View3D = Separator + 5,
		BackgroundColor = Separator + 6,
		Smooth = Separator + 7,
		Label = Separator + 8,
		PrintPreview = Separator + 9,
		BorderColor = Separator + 10,
		/// <summary>The docking choices of a bar; the data editor's is the same command.</summary>
		Dock = Separator + 11,
		DataEditorDock = Dock,
		/// <summary>The font of a bar; the data editor's is the same command.</summary>
		Font = Separator + 12,
		DataEditorFont = Font,
		Display = Separator + 13,
		DockLeft = Separator + 14,
		TeeBox = Separator + 15,
		DockNone = Separator + 16,
		DockRight = Separator + 17,
		DockTop = Separator + 18,
		LegendAxisX = Separator + 19,
		Redo = Separator + 20,
		ShowForm = Separator + 21,
		ColorCustom2 = Separator + 22,
		ChangeFont = Separator + 23,
		ChangePropMarker = Separator + 24,
		ChangePropMarkerColor = Separator + 25,
		ColorCustom1 = Separator + 26,
		ContextStripeColor = Separator + 27,
		DropShadow = Separator + 28,
		Foot = Separator + 29,
		EditFont = Separator + 31,
		EditTitle = Separator + 32,
		Source = Separator + 33,
		Gallery = Separator + 34,
		View3DToggle = Separator + 35,
		FillColor = Separator + 39,
		Gallery3D = Separator + 40,
		Graduate = Separator + 41,
		/// <summary>First of the stacking group, one per Stacked value.</summary>
		StackedNone = Separator + 64,
		/// <summary>First of the axes-style group, one per AxesStyle value up to FrameEx.</summary>
		View3DPerspective = Separator + 67,
		/// <summary>First of the scheme group, one per Scheme value.</summary>
		Scheme = Separator + 71,
		LMChangePropMarker = Separator + 75,
		Undo = Separator + 76,
		Outline = Separator + 77,
		Permitted = Separator + 78,
		PointMarkerColor = Separator + 79,
		Stacked = Separator + 80,
		PlotStyle = Separator + 81,
		Rotate3DToggle = Separator + 82,
		Perspective = Separator + 83,
		Light3DToggle = Separator + 84,
		Legend = Separator + 85,
		/// <summary>The axis menu keeps these at positions 86, 87, 90 and 91.</summary>
		Gridlines = Separator + 86,
		Interlacing = Separator + 87,
		TextColor = Separator + 88,
		TitleColor = Separator + 89,
		Rotate = Separator + 90,
		Offset = Separator + 91,
		TitleFont = Separator + 92,
		TranslateGalleryProperties = Separator + 93,
		/// <summary>First of the six screen-mark commands of the X axis.</summary>
		ScreenMarksHorizontal = Separator + 94,
		/// <summary>First of the six screen-mark commands of the Y axis.</summary>
		ScreenMarksVertical = Separator + 103,
		MaxChartCommandID = Separator + 109,
	}

	/// <summary>
	/// The menu commands of the built-in galleries: Cmm is gallery 1 and TWall gallery 20, at
	/// the positions the gallery commands take in the command bar.
	/// </summary>
	public enum StyleMenuCommand
	{
		Cmm = 0x2c,
		TWall = Cmm + 19,
	}

	public enum CommandMenu
	{
		MenuTitle = 4,
	}

	[Flags]
	public enum CommandState
	{
		Enabled = 0x01,
		Visible = 0x02,
		Chart = 0x04,
	}

	[Flags]
	public enum CommandStyle
	{
		None = 0,
		Separator = 0x001,
		ReadOnly = 0x002,
		Focused = 0x004,
		Selected = 0x008,
		MenuAsList = 0x010,
		CBoxSearch = 0x020,
		NoNewLine = 0x040,
		ComboBoxAllItems = 0x080,
		List = 0x100,
		MenuData = 0x200,
	}

	[Flags]
	public enum CommandPaintFlags
	{
		Normal = 0,
		EnabledSet = 0x0001,
		CheckedSet = 0x0002,
		FocusSet = 0x0004,
		Grayed = 0x0008,
		Editable = 0x0010,
		UceSupported = 0x0020,
		UceInvalid = 0x0040,
		MenuLevel1 = 0x0080,
		Transparent = 0x0100,
		Separator = 0x0200,
		NotifyText = 0x0400,
		NotifyState = 0x0800,
		FontUserSize = 0x1000,
	}

	public enum CommandEventNotify
	{
		Normal = 0,
		DropNotification = 1,
		afterSelect = 2,
	}

	public enum HiliteFlags
	{
		NoFocus = 0,
		Focus = 1,
	}
	#endregion

	#region Chart switches
	/// <summary>
	/// The type-mask bits the command controller reads; View3D is ChartType's 3-D bit.
	/// </summary>
	public enum ChartDataFlags : long
	{
		View3D = (long)ChartType.Chart3D,
		/// <summary>The series are stacked (Chart.Stacked); a bit of its own above ChartType's.</summary>
		Stacked = 0x200000000,
	}

	/// <summary>
	/// The gallery properties the command controller reads; Pie and No3D are GalleryProp's
	/// Compound and NoView3D bits.
	/// </summary>
	public enum ChartProperties : ulong
	{
		Pie = GalleryProp.Compound,
		No3D = GalleryProp.NoView3D,
		NoStacked = 0x1000000000000000,
		AllowLegend = 0x2000000000000000,
	}

	[Flags]
	public enum PersonalizedFlags
	{
		AutomaticDesign = 0x01,
	}

	[Flags]
	public enum ChartStyleEx
	{
		NoMetrFnt = 0x01,
	}

	public enum ControlSuspension
	{
		none = 0,
	}

	public enum BorderCoreType
	{
		Rectangle = 0,
	}

	[Flags]
	public enum BorderCoreFlag
	{
		LTRB = 0x0F,
		NoAntialias = 0x10,
	}
	#endregion
}
