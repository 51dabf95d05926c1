using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	public partial class Chart
	{
		#region Gallery and type
		/// <summary>
		/// The gallery of the whole chart; setting it drops the galleries single series had.
		/// </summary>
		public Gallery Gallery
		{
			get { return Attributes.m_nGallery; }
			set
			{
				Attributes.ApplyGalleryType(-1, value, null, false, false);
				if (commandController != null)
					commandController.UpdateCommandStates(SetPropFlag.Gallery3D | SetPropFlag.InitialSettings | SetPropFlag.Type);
			}
		}

		/// <summary>
		/// Changes the gallery of series nSeries, with the series its gallery groups, to the
		/// gallery nGallery: a built-in one, or one an extension registered under a command id.
		/// </summary>
		internal void FindPropMarker(int nSeries, int nGallery)
		{
			Attributes.ApplyGalleryType(nSeries, (Gallery)nGallery, null, true, false);
		}

		/// <summary>
		/// Type flags of the chart (3-D, clustered, multiple colours, bars, ...).
		/// </summary>
		[Browsable(false)]
		public ChartType TypeMask
		{
			get { return Attributes.m_dwTypeMask; }
			set
			{
				Attributes.m_dwTypeMask = value;
				SetPropChanged(SetPropFlag.All);
			}
		}

		/// <summary>
		/// Extended type flags of the chart.
		/// </summary>
		[Browsable(false)]
		public ChartTypeEx TypeEx
		{
			get { return m_typeEx; }
			set
			{
				m_typeEx = value;
				SetPropChanged(SetPropFlag.All);
			}
		}

		/// <summary>
		/// True when any of the extended type flags t is set.
		/// </summary>
		internal bool HasExtType(ChartTypeEx t)
		{
			return (m_typeEx & t) != 0;
		}

		/// <summary>
		/// True when any of the style flags style is set.
		/// </summary>
		internal bool GetStyle(ChartStyle style)
		{
			return (styleFlags & style) != 0;
		}

		/// <summary>More style flags.</summary>
		internal ChartStyleEx styleFlagsEx;

		/// <summary>
		/// True when any of the style flags style is set.
		/// </summary>
		internal bool GetStyleEx(ChartStyleEx style)
		{
			return (styleFlagsEx & style) != 0;
		}

		private void SetType(ChartType type, bool value)
		{
			Attributes.SetTypeFlag(type, value);
			SetPropChanged(SetPropFlag.All);
		}

		/// <summary>
		/// Draws the chart in three dimensions.
		/// </summary>
		[DefaultValue(false)]
		public bool Chart3D
		{
			get { return Attributes.IsType(ChartType.Chart3D); }
			set { SetType(ChartType.Chart3D, value); }
		}

		/// <summary>
		/// Places the series of a 3-D chart one behind the other.
		/// </summary>
		[DefaultValue(false)]
		public bool Cluster
		{
			get { return Attributes.IsType(ChartType.Clustered); }
			set { SetType(ChartType.Clustered, value); }
		}

		/// <summary>
		/// Colours the points of a series one by one instead of the series as a whole.
		/// </summary>
		[DefaultValue(false)]
		public bool MultipleColors
		{
			get { return Attributes.IsType(ChartType.MultipleColors); }
			set { SetType(ChartType.MultipleColors, value); }
		}

		/// <summary>
		/// Shows the 3-D chart rotated by AngleX and AngleY.
		/// </summary>
		[DefaultValue(false)]
		public bool View3D
		{
			get { return view3DSettings.Show3DView; }
			set
			{
				view3DSettings.Show3DView = value;
				SetPropChanged(SetPropFlag.All);
			}
		}

		/// <summary>
		/// Rotation of the 3-D view about the X axis, in degrees.
		/// </summary>
		public int AngleX
		{
			get { return view3DSettings.AngleX; }
			set
			{
				view3DSettings.AngleX = value;
				SetPropChanged(SetPropFlag.All);
			}
		}

		/// <summary>
		/// Rotation of the 3-D view about the Y axis, in degrees.
		/// </summary>
		public int AngleY
		{
			get { return view3DSettings.AngleY; }
			set
			{
				view3DSettings.AngleY = value;
				SetPropChanged(SetPropFlag.All);
			}
		}

		/// <summary>
		/// Depth of the 3-D chart.
		/// </summary>
		[DefaultValue(0)]
		public int View3DDepth
		{
			get { return m_nView3DDepth; }
			set
			{
				m_nView3DDepth = value;
				SetPropChanged(SetPropFlag.All);
			}
		}

		/// <summary>
		/// How much of its room a bar or marker takes, in percent.
		/// </summary>
		[DefaultValue((short)75)]
		public short Volume
		{
			get { return Attributes.m_nVolume; }
			set
			{
				Attributes.m_nVolume = value;
				SetPropChanged(SetPropFlag.All);
			}
		}

		/// <summary>
		/// How the series are stacked.
		/// </summary>
		public Stacked Stacked
		{
			get { return Attributes.m_nStacked; }
			set
			{
				Attributes.m_nStacked = value;
				Attributes.SetTypeFlag((ChartType)ChartDataFlags.Stacked, value != Stacked.NoStack);
				SetPropChanged(SetPropFlag.All);
			}
		}

		/// <summary>
		/// What is drawn smoothed.
		/// </summary>
		public SmoothFlags SmoothFlags
		{
			get { return Attributes.m_nSmoothFlags; }
			set
			{
				Attributes.m_nSmoothFlags = value;
				SetPropChanged(SetPropFlag.All);
			}
		}
		#endregion

		#region Markers
		/// <summary>
		/// Shape of the markers of every series.
		/// </summary>
		public MarkerShape MarkerShape
		{
			get { return Attributes.m_nMarkerShape; }
			set
			{
				Attributes.m_nMarkerShape = value;
				SetPropChanged(SetPropFlag.All);
			}
		}

		/// <summary>
		/// Size of the markers of every series, in pixels.
		/// </summary>
		[DefaultValue((short)3)]
		public short MarkerSize
		{
			get { return Attributes.m_nMarkerSize; }
			set
			{
				Attributes.m_nMarkerSize = value;
				SetPropChanged(SetPropFlag.All);
			}
		}

		/// <summary>
		/// The font of the point labels: the given one, or the chart's font when none is given.
		/// </summary>
		internal Font GetPointLabelFont(Font font)
		{
			return font != null ? font : Font;
		}
		#endregion

		#region Colours
		/// <summary>
		/// Name of the palette the colours come from.
		/// </summary>
		[DefaultValue(c_strDefaultPalette)]
		public string Palette
		{
			get { return m_strPalette; }
			set
			{
				m_strPalette = value;
				ColorManager = new ColorPalette(value);
				SetPropChanged(SetPropFlag.All);
			}
		}

		/// <summary>
		/// Colour of the plot area.
		/// </summary>
		public Color InsideColor
		{
			get { return m_clrInside; }
			set
			{
				m_clrInside = value;
				SetPropChanged(SetPropFlag.All);
			}
		}

		/// <summary>
		/// Colour of the borders of the bars and markers.
		/// </summary>
		public Color BorderColor
		{
			get { return Attributes.m_Border.m_clr; }
			set
			{
				Attributes.m_Border.m_clr = value;
				SetPropChanged(SetPropFlag.All);
			}
		}

		/// <summary>
		/// Culture of the numbers and dates the chart shows; the current culture unless set.
		/// </summary>
		[Browsable(false)]
		public CultureInfo Culture
		{
			get { return m_culture != null ? m_culture : CultureInfo.CurrentCulture; }
			set
			{
				m_culture = value;
				SetPropChanged(SetPropFlag.All);
			}
		}
		#endregion

		#region Behaviour
		/// <summary>
		/// Lets the user edit the data.
		/// </summary>
		[DefaultValue(true)]
		public bool AllowEdit
		{
			get { return GetStyle(ChartStyle.AllowEdit); }
			set
			{
				if (value)
					styleFlags |= ChartStyle.AllowEdit;
				else
					styleFlags &= ~ChartStyle.AllowEdit;
			}
		}

		/// <summary>
		/// Lets the user drag points.
		/// </summary>
		[DefaultValue(false)]
		public bool AllowDrag
		{
			get { return m_bAllowDrag; }
			set { m_bAllowDrag = value; }
		}

		/// <summary>
		/// Shows a context menu on a right click.
		/// </summary>
		[DefaultValue(true)]
		public bool ContextMenus
		{
			get { return m_bContextMenus; }
			set { m_bContextMenus = value; }
		}

		/// <summary>
		/// Shows a tool tip for the element under the mouse.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowTips
		{
			get { return m_bShowTips; }
			set { m_bShowTips = value; }
		}

		/// <summary>
		/// Shows cross hairs at the mouse while a button is down.
		/// </summary>
		[DefaultValue(false)]
		public bool CrossHairs
		{
			get { return m_bCrossHairs; }
			set { m_bCrossHairs = value; }
		}

		/// <summary>
		/// True when the data editor is shown; setting it shows or hides it.
		/// </summary>
		[Browsable(false)]
		public bool DataEditor
		{
			get { return Attributes.IsType(ChartType.DataEditor); }
			set { ChartBarHelper.ToggleBar(this, value, value, dataEditor, ChartType.DataEditor); }
		}

		/// <summary>
		/// The commands of the chart's menus and tool bars.
		/// </summary>
		[Browsable(false)]
		internal CommandBar Commands
		{
			get { return ChartBarHelper.GetCommandBar(this, false); }
		}

		/// <summary>
		/// Before the property pages open: the random data of a chart without data is made, so
		/// the pages show the series the chart paints.
		/// </summary>
		internal void PrepareForPropertyPages()
		{
			UpdatePendingData();
		}

		/// <summary>
		/// True while the chart is in a designer.
		/// </summary>
		internal bool IsInDesigner
		{
			get { return DesignMode; }
		}

		/// <summary>
		/// Whether painting and hit testing are suspended.
		/// </summary>
		internal ControlSuspension GetSuspension()
		{
			return m_suspension;
		}
		#endregion
	}
}
