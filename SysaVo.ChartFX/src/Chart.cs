using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Extensions;

namespace SysaVo.ChartFX
{
	/// <summary>
	/// The chart control. It owns the layout (Scale), the data store, the chart-wide and the
	/// per-series and per-point attributes, the axes, the palette, the frame with its bars and
	/// the plot surface, and paints them through ScaleInfo, the galleries and PaintMarkPainter.
	/// </summary>
	/// <remarks>
	/// The licence is resolved through LicenseManager when the chart is created. A refused
	/// licence does not stop the chart: it keeps the licence's errors and shows the status
	/// ScaleInfo.GetLicenseStatus names in place of the plot.
	/// </remarks>
	[LicenseProvider(typeof(RegistryLicenseProvider))]
	public partial class Chart : ContainerControl, IFrameClient, IAdornmentHost, IFrameAmbient, IContainerX
	{
		#region Sub-objects
		/// <summary>Layout of the plot; every part of the chart reads it as its display info.</summary>
		internal ScaleInfo Scale;
		/// <summary>Values, X values and initial values of every series.</summary>
		internal ChartDataStore dataStore;
		/// <summary>Chart-wide gallery, type mask, markers and point-label settings.</summary>
		internal GlobalAttributes Attributes;
		private Axis m_axisX;
		private Axis m_axisY;
		private AxisCollection m_axes;
		/// <summary>The colours of the current palette.</summary>
		internal ColorPalette ColorManager;
		/// <summary>The 3-D view.</summary>
		internal View3D view3DSettings;
		/// <summary>The frame that holds the docked bars around the plot.</summary>
		internal FrameBase barFrame;
		/// <summary>Extensions and registered gallery objects.</summary>
		internal ExtensionCollection extensionList;
		/// <summary>The control the plot is painted on.</summary>
		internal ChartSurface PlotArea;
		/// <summary>Built-in gallery objects, indexed by gallery value minus one.</summary>
		internal IGalleryType[] galleryTypes;
		/// <summary>Per-series attributes; null until a series is first set.</summary>
		internal SeriesAttributesCollection serieTags;
		/// <summary>Per-point attributes; null until a point is first set.</summary>
		internal PointAttributesCollection pointTags;
		/// <summary>Series legends; null until one is set.</summary>
		internal LabelList serieLabels;
		/// <summary>Series keys; null until one is set.</summary>
		internal LabelList serieKeys;
		/// <summary>Titles; null until the first is set. They reserve their margins in the layout.</summary>
		internal TitleCollection legend;
		/// <summary>Constant lines; null until the first is set.</summary>
		internal ConstantLineCollection constantLines;
		/// <summary>Stripes; null until the first is set.</summary>
		internal StripeCollection stripeList;
		/// <summary>The commands of the menus and tool bars; made on first use.</summary>
		internal CommandBar commandSet;
		/// <summary>Handles the commands of menus and bars; the command UI creates it.</summary>
		internal ChartCommandController commandController;
		/// <summary>The values legend, when shown.</summary>
		internal LegendBox valuesLegend;
		/// <summary>The data editor, when shown; it scrolls with the X axis.</summary>
		internal DataEditor dataEditor;
		/// <summary>The series legend, when shown.</summary>
		internal LegendBox seriesLegend;
		/// <summary>The user's legend, when shown.</summary>
		internal UserLegendBox userLegend;
		/// <summary>The tool bar, when shown.</summary>
		internal Base.ToolBar toolbar;
		private DataSourceSettings m_dataSourceSettings;
		#endregion

		#region State
		/// <summary>Extended type flags.</summary>
		private ChartTypeEx m_typeEx;
		/// <summary>Style flags: what the user may change and how the chart draws.</summary>
		internal ChartStyle styleFlags;
		/// <summary>Render state flags (data loading, URLs, pending HTML, ...).</summary>
		internal RenderFlags PendingRender;
		/// <summary>What the chart keeps of a personalisation.</summary>
		internal PersonalizedFlags personalizedFlags;
		private AxesStyle m_axesStyle;
		/// <summary>Preset margins; a zero side is computed from the axes and titles.</summary>
		internal RECT gaps;
		/// <summary>Margins the last layout computed.</summary>
		internal RECT offsets;
		private int m_nView3DDepth;
		/// <summary>3-D margin around the depth range, in pixels.</summary>
		internal int depthMargin;
		/// <summary>Offsets of the point labels from their points.</summary>
		internal int pointLabelOffsetX, pointLabelOffsetY;
		/// <summary>Font of the markers drawn with a font; null uses Wingdings.</summary>
		internal Font markerFont;
		/// <summary>Mask of the point labels, null for the gallery's own.</summary>
		internal string pointLabelMask;
		/// <summary>Mask of the tool tips, null for the gallery's own.</summary>
		internal string m_nUnit;
		/// <summary>Zoom mode: dragging the mouse zooms into a rectangle.</summary>
		internal bool zoomDrag;
		internal int DebugFlags;
		internal Line LoopPosLine;
		internal string PersonalizedName;
		private Color m_clrInside;
		private string m_strPalette;
		private string m_strDesignTimeData;
		private System.Globalization.CultureInfo m_culture;
		private bool m_bShowTips;
		private bool m_bCrossHairs;
		private bool m_bAllowDrag;
		private bool m_bContextMenus;
		private ControlSuspension m_suspension;
		#endregion

		#region Construction
		/// <summary>
		/// Creates a chart with the default palette, a bar gallery and no data; until data is
		/// set, the chart shows random data of NSeries series by NValues points.
		/// </summary>
		public Chart()
		{
			ResolveLicense();
			InitializeChart();
		}

		private void InitializeChart()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.DoubleBuffer, true);

			m_strPalette = c_strDefaultPalette;
			m_clrInside = Color.Transparent;
			m_bShowTips = true;
			m_bContextMenus = true;
			styleFlags = ChartStyle.AllowEdit | ChartStyle.View3D | ChartStyle.Light3D | ChartStyle.Printable;
			m_suspension = ControlSuspension.none;

			Scale = new ScaleInfo(this);
			m_axisY = new Axis(true);
			m_axisX = new Axis(false);
			m_axes = new AxisCollection(Scale, m_axisX, m_axisY);
			ColorManager = new ColorPalette(m_strPalette);
			view3DSettings = new View3D();

			Attributes = new GlobalAttributes(this);
			InitializeAttributes(Attributes);

			dataStore = new ChartDataStore(this, true);

			barFrame = new ContainerFrame(this);
			extensionList = new ExtensionCollection(this);

			PlotArea = new ChartSurface(this);
			PlotArea.Dock = DockStyle.Fill;
			// A refused chart shows its licence status on itself instead of the plot.
			PlotArea.Visible = IsLicensed;
			Controls.Add(PlotArea);
		}

		/// <summary>
		/// The chart-wide settings start at the values the persistence treats as defaults, so a
		/// new chart saves nothing it was not told.
		/// </summary>
		private static void InitializeAttributes(GlobalAttributes attributes)
		{
			attributes.m_dwTypeMask = (ChartType)524289;
			attributes.m_nVolume = 75;
			attributes.m_nMarkerSize = 3;
			attributes.m_nMarkerStep = 1;
			attributes.m_nBorderEffect = BorderEffect.Drop;
			attributes.m_nMarkerShape = MarkerShape.Conical;
			attributes.m_wLabelAlign = (DT)66;
			attributes.m_nSmoothFlags = (SmoothFlags)7;
			attributes.m_clrLabel = Color.Empty;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeObject(serieTags);
				DisposeObject(pointTags);
				DisposeObject(legend);
				DisposeObject(constantLines);
				DisposeObject(stripeList);
				DisposeObject(m_axes);
				DisposeObject(Attributes);
			}
			base.Dispose(disposing);
		}

		private static void DisposeObject(object o)
		{
			IDisposable d = o as IDisposable;
			if (d != null)
				d.Dispose();
		}
		#endregion

		#region Axes
		/// <summary>
		/// The X (category) axis.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Axis AxisX
		{
			get { return m_axisX; }
		}

		/// <summary>
		/// The primary Y (value) axis.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Axis AxisY
		{
			get { return m_axisY; }
		}

		/// <summary>
		/// All axes: 0 is the Y axis, 2 the X axis; reading a higher index adds axes up to it.
		/// </summary>
		[Browsable(false)]
		public AxisCollection Axis
		{
			get { return m_axes; }
		}

		/// <summary>
		/// The axis a series is drawn against: the series' own when it has one, the Y axis
		/// otherwise.
		/// </summary>
		internal Axis GetSeriesAxis(PaintMarkBase pms, int nSeries)
		{
			SeriesAttributes series = (nSeries >= 0 && serieTags != null) ? serieTags.GetSeriesOrDefault(nSeries) : Attributes.DefaultSeries;
			Axis axis = m_axes.GetAxis((int)series.YAxis);
			return axis != null ? axis : m_axisY;
		}

		/// <summary>
		/// Where the axes are drawn relative to the plot.
		/// </summary>
		public AxesStyle AxesStyle
		{
			get { return m_axesStyle; }
			set
			{
				m_axesStyle = value;
				SetPropChanged(SetPropFlag.LPROP_MARGIN_ALL | SetPropFlag.LPROP_REDRAW);
			}
		}
		#endregion

		#region Titles, constant lines, stripes
		/// <summary>
		/// Titles around the plot.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TitleCollection Titles
		{
			get
			{
				if (legend == null)
				{
					legend = new TitleCollection();
					GraphicsUtil.SetDisplayInfoRecursive(legend, Scale);
				}
				return legend;
			}
		}

		/// <summary>
		/// Lines drawn across the plot at a value of an axis.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ConstantLineCollection ConstantLines
		{
			get
			{
				if (constantLines == null)
				{
					constantLines = new ConstantLineCollection();
					GraphicsUtil.SetDisplayInfoRecursive(constantLines, Scale);
				}
				return constantLines;
			}
		}

		/// <summary>
		/// Bands drawn across the plot between two values of an axis.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public StripeCollection Stripes
		{
			get
			{
				if (stripeList == null)
				{
					stripeList = new StripeCollection();
					GraphicsUtil.SetDisplayInfoRecursive(stripeList, Scale);
				}
				return stripeList;
			}
		}
		#endregion

		#region Series and points
		/// <summary>
		/// Settings of single series; reading a series adds it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SeriesAttributesCollection Series
		{
			get
			{
				if (serieTags == null)
				{
					serieTags = new SeriesAttributesCollection(Attributes);
					GraphicsUtil.SetDisplayInfoRecursive(serieTags, Scale);
				}
				return serieTags;
			}
		}

		/// <summary>
		/// Settings of single points, by series and point; series -1 sets a point in every
		/// series.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PointAttributesCollection Point
		{
			get
			{
				if (pointTags == null)
				{
					pointTags = new PointAttributesCollection(Attributes);
					GraphicsUtil.SetDisplayInfoRecursive(pointTags, Scale);
				}
				return pointTags;
			}
		}

		/// <summary>
		/// The attributes that decide how series nSeries draws what flag names. A flag no series
		/// sets on its own reads from the chart-wide template; series -1 is that template.
		/// </summary>
		internal SeriesAttributes GetSerie(PaintMarkBase pms, int nSeries, MultiFlag flag)
		{
			if (nSeries < 0)
				return Attributes.DefaultSeries;
			if (serieTags != null)
			{
				SeriesAttributes series = serieTags.TryGetSeries(nSeries);
				if (series != null)
					return series;
			}
			if (flag != 0 && !AnySeriesHas(pms, flag))
				return Attributes.DefaultSeries;
			return Series[nSeries];
		}

		/// <summary>
		/// GetSerie without a painter.
		/// </summary>
		internal SeriesAttributes GetSeriesAttr(int nSeries, MultiFlag flag)
		{
			return GetSerie(null, nSeries, flag);
		}

		/// <summary>
		/// True when some series sets what flag names on its own: as the painter sees it, or as
		/// the chart holds it when there is no painter.
		/// </summary>
		internal bool AnySeriesHas(PaintMarkBase pms, MultiFlag flag)
		{
			MultiFlag mask = (pms != null) ? pms.m_dwMultiMask : Attributes.MultiFlags;
			return (mask & flag) != 0;
		}
		#endregion
	}
}
