/*
 * Per-series chart settings are layered over chart-wide defaults held by GlobalAttributes. Each
 * getter asks OverRideValue for a per-series value and falls back to a shared GlobalAttributes
 * field when it gets null, and setters store values through SetAttribute and then call Invalidate
 * with flags that name what to redraw. ApplyGallery caches gallery state for each series, and
 * until then the shared gallery values are used. A series without chart context keeps its values
 * in AttributeValues until SetDisplayInfo moves them into the chart. UiSeriesAttributes turns this
 * around: its SetAttribute and OverRideValue read and write the shared fields directly.
 */
using System.ComponentModel;
using System.Drawing;

namespace SysaVo.ChartFX{

	[TypeConverter("SysaVo.ChartFX.Designer.InstanceDescriptorConverter,ChartFX.Designer")]
	public class SeriesAttributes: PointAttributes, Base.IPersistable, Base.IRequiresDisplayInfo, IPositionable {
		/// <summary>
		/// Properties for this series' own gallery index, filled by ApplyGallery. GalleryProperties
		/// returns them only while galleryType is set.
		/// </summary>
		private Base.GalleryProp galleryProps;
		private Base.IGalleryType galleryType;
		private Base.IGalleryTypeEx galleryTypeEx;
		/// <summary>
		/// Index passed to the last ApplyGallery call, and zero before any call.
		/// </summary>
		private int galleryTypeIndex;
		/// <summary>
		/// Series count from galleryType.GetNumSeries. GetRequiredSeries uses it only while
		/// galleryType is non-null.
		/// </summary>
		private int requiredSeries;

		/// <summary>
		/// SeriesIndex -1 means no position yet. IPositionable.Position can assign one later, and
		/// ToString shows "New Series" while it stays -1.
		/// </summary>
		public SeriesAttributes() {
			SeriesIndex = -1;
		}

		/// <summary>
		/// nCurr is a zero-based index: ToString shows index 0 as "Series #1".
		/// </summary>
		internal SeriesAttributes(GlobalAttributes globalAttributes, int nCurr) : base(globalAttributes) {
			SeriesIndex = nCurr;
		}

		/// <summary>
		/// Values stored while the series had no chart are applied here. The legend goes into the
		/// chart's legend table and is removed from AttributeValues, so it lives in only one place.
		/// A stored gallery is re-applied to build the gallery caches. A stored axis bumps that
		/// axis's LayoutOffset, the same count the YAxis setter keeps.
		/// </summary>
		void Base.IRequiresDisplayInfo.SetDisplayInfo(Base.IDisplayInfo displayInfo) {
			ApplyDisplayInfo(displayInfo);
			if (AttributeValues != null) {
				object value = AttributeValues[Base.AttributeCode.Legend];
				if (value != null) {
					Legend = (string)value;
					AttributeValues.Remove(Base.AttributeCode.Legend);
				}
				value = OverRideValue(Base.AttributeCode.Gallery);
				if (value != null) {
					ApplyGallery((Gallery)value, (int)value, null, null, this);
				}
				value = OverRideValue(Base.AttributeCode.AxisYIndex);
				if (value != null) {
					// The YAxis setter stores the axis as a boxed short, so it is unboxed as short
					// here. If the axis lookup fails, no count changes.
					Axis axis = GlobalAttributes.OwnerChart.Axis.GetAxis((short)value);
					if (axis != null) {
						axis.LayoutOffset++;
					}
				}
			}
		}

		/// <summary>
		/// Lets a container give the series its index after it is constructed.
		/// </summary>
		int IPositionable.Position {
			set {
				SeriesIndex = value;
			}
		}

		/// <summary>
		/// Returns the shared m_dwTypeProp until ApplyGallery has set galleryType. GalleryType and
		/// GetRequiredSeries use the same check.
		/// </summary>
		internal Base.GalleryProp GalleryProperties {
			get {
				if (galleryType != null) {
					return galleryProps;
				}
				return GlobalAttributes.m_dwTypeProp;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Base.IGalleryType GalleryType {
			get {
				if (galleryType != null) {
					return galleryType;
				}
				return GlobalAttributes.m_pGalleryType;
			}
		}

		/// <summary>
		/// Checks galleryTypeEx itself, not galleryType. If ApplyGallery stored a null typeEx, this
		/// falls back to the shared extended type even though GalleryType returns the series' own
		/// type.
		/// </summary>
		internal Base.IGalleryTypeEx GalleryTypeEx {
			get {
				if (galleryTypeEx != null) {
					return galleryTypeEx;
				}
				return GlobalAttributes.m_pGalleryTypeEx;
			}
		}

		internal int GalleryTypeIndex {
			get {
				return galleryTypeIndex;
			}
		}

		/// <summary>
		/// The saving flag selects the direction, and both directions go to SerializeAttributes.
		/// </summary>
		void Base.IPersistable.Serialize(bool saving, Base.IPersistBase persist) {
			SerializeAttributes(saving, persist);
		}

		internal int GetRequiredSeries() {
			if (galleryType != null) {
				return requiredSeries;
			}
			return GlobalAttributes.GetReqSeries();
		}

		/// <summary>
		/// With no type given, GlobalAttributes creates both type objects for the gallery, which
		/// replaces any typeEx passed in. galleryType must be assigned before the last two lines,
		/// because galleryProps and requiredSeries are computed from it for the given index.
		/// </summary>
		internal void ApplyGallery(Gallery gallery, int index, Base.IGalleryType type, Base.IGalleryTypeEx typeEx, SeriesAttributes series) {
			if (type == null) {
				GlobalAttributes.CreateGalleryType(gallery, out type, out typeEx);
			}
			SetAttribute(Base.AttributeCode.Gallery, gallery);
			galleryTypeEx = typeEx;
			galleryType = type;
			galleryTypeIndex = index;
			galleryProps = galleryType.GetProperties(index);
			requiredSeries = galleryType.GetNumSeries(index);
		}

		/// <summary>
		/// The getter returns the shared m_nGallery when no override is stored.
		/// </summary>
		[NotifyParentProperty(true)]
		public Gallery Gallery {
			get {
				object value = OverRideValue(Base.AttributeCode.Gallery);
				if (value == null) {
					return GlobalAttributes.m_nGallery;
				}
				return (Gallery)value;
			}
			set {
				if (GlobalAttributes != null) {
					// When attached to a chart, the change goes through ApplyGalleryType with this
					// series' index and marks the chart for a gallery re-render. SetAttribute is
					// not called here in that case.
					GlobalAttributes.ApplyGalleryType(SeriesIndex, value, null, false, true);
					GlobalAttributes.OwnerChart.PendingRender |= RenderFlags.GalleryChanged;
					return;
				}
				// A detached series only records the gallery, and SetDisplayInfo applies it later.
				SetAttribute(Base.AttributeCode.Gallery, value);
			}
		}

		/// <summary>
		/// For example, SeriesIndex 2 with an empty legend gives "Series #3". The legend is read
		/// from the owner chart for any index other than -1.
		/// </summary>
		public override string ToString() {
			if (SeriesIndex == -1) {
				return "New Series";
			}
			string legend = Legend;
			if (legend != string.Empty) {
				return legend;
			}
			return string.Format("Series #{0}", SeriesIndex + 1);
		}

		[NotifyParentProperty(true)]
		[DefaultValue(YAxis.Main)]
		public YAxis YAxis {
			get {
				object value = OverRideValue(Base.AttributeCode.AxisYIndex);
				if (value == null) {
					// With no override, the getter reports the position of the shared m_axis.
					return (YAxis)GlobalAttributes.m_axis.AxisPos;
				}
				return (YAxis)(short)value;
			}
			set {
				// The old axis is released and the new one claimed to keep each axis's
				// LayoutOffset equal to the number of series that name it (main is stored as no
				// override and is not counted); this runs only when attached to a chart.
				if (GlobalAttributes != null) {
					Axis axis;
					object current = OverRideValue(Base.AttributeCode.AxisYIndex);
					if (current != null) {
						axis = GlobalAttributes.OwnerChart.Axis.GetAxis((short)current);
						if (axis != null) {
							axis.LayoutOffset--;
						}
					}
					// For example, moving a series from a secondary axis to Main decrements the
					// secondary axis's LayoutOffset and increments nothing.
					axis = GlobalAttributes.OwnerChart.Axis.GetAxis((short)(int)value);
					if (axis != null && value != YAxis.Main) {
						axis.LayoutOffset++;
					}
				}
				// Main is stored as no override, so afterwards the getter reports the shared
				// default axis.
				SetAttribute(Base.AttributeCode.AxisYIndex, value == YAxis.Main ? null : (object)(short)(int)value);
				Invalidate(Base.SetPropFlag.CHART_AXES | Base.SetPropFlag.LPROP_REDRAW);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string Legend {
			get {
				return GlobalAttributes.OwnerChart.SerLeg[SeriesIndex];
			}
			set {
				if (GlobalAttributes != null) {
					GlobalAttributes.OwnerChart.SerLeg[SeriesIndex] = value;
				} else {
					SetAttribute(Base.AttributeCode.Legend, value);
				}
				Invalidate(Base.SetPropFlag.Legend | Base.SetPropFlag.LPROP_REDRAW);
			}
		}

		/// <summary>
		/// With no override, the value is true whenever the shared stack mode is anything other
		/// than NoStack. An override is a plain bool.
		/// </summary>
		[NotifyParentProperty(true)]
		public bool Stacked {
			get {
				object value = OverRideValue(Base.AttributeCode.Stacked);
				if (value == null) {
					return GlobalAttributes.m_nStacked != ChartFX.Stacked.NoStack;
				}
				return (bool)value;
			}
			set {
				SetAttribute(Base.AttributeCode.Stacked, value);
				Invalidate(Base.SetPropFlag.Legend | Base.SetPropFlag.LPROP_REDRAW | Base.SetPropFlag.CHART_AXES);
			}
		}

		[NotifyParentProperty(true)]
		public short MarkerStep {
			get {
				object value = OverRideValue(Base.AttributeCode.MarkerStep);
				if (value == null) {
					return GlobalAttributes.m_nMarkerStep;
				}
				return (short)value;
			}
			set {
				SetAttribute(Base.AttributeCode.MarkerStep, value);
				Invalidate(Base.SetPropFlag.LPROP_REDRAW);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SmoothFlags SmoothFlags {
			get {
				object value = OverRideValue(Base.AttributeCode.SmoothingMode);
				if (value == null) {
					return GlobalAttributes.m_nSmoothFlags;
				}
				return (SmoothFlags)value;
			}
			set {
				SetAttribute(Base.AttributeCode.SmoothingMode, value);
				Invalidate(Base.SetPropFlag.LPROP_REDRAW | Base.SetPropFlag.PALCOLORS | Base.SetPropFlag.Legend | Base.SetPropFlag.Markers | Base.SetPropFlag.Lines);
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool Visible {
			get {
				object value = OverRideValue(Base.AttributeCode.MarkerVisible);
				if (value == null) {
					return !GlobalAttributes.IsType(ChartType.Hidden);
				}
				return (bool)value;
			}
			set {
				// Setting true clears the override, so only hiding is stored, and Visible then
				// reads the shared Hidden flag.
				SetAttribute(Base.AttributeCode.MarkerVisible, value ? null : (object)value);
				Invalidate(Base.SetPropFlag.SERIES | Base.SetPropFlag.LPROP_REDRAW | Base.SetPropFlag.PALCOLORS | Base.SetPropFlag.Legend | Base.SetPropFlag.Markers | Base.SetPropFlag.Lines | Base.SetPropFlag.CHART_AXES);
			}
		}

		[NotifyParentProperty(true)]
		public override Color Color {
			get {
				object value = OverRideValue(Base.AttributeCode.Color);
				if (value == null) {
					return GlobalAttributes.OwnerChart.ColorManager.GetSeriesColor(SeriesIndex);
				}
				return (Color)value;
			}
			set {
				// Color.Empty clears the override instead of storing it.
				SetAttribute(Base.AttributeCode.Color, value != Color.Empty ? (object)value : null);
				Invalidate(Base.SetPropFlag.LPROP_REDRAW | Base.SetPropFlag.PALCOLORS | Base.SetPropFlag.Legend | Base.SetPropFlag.Markers | Base.SetPropFlag.Lines);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeSmoothFlags() {
			return OverRideValue(Base.AttributeCode.SmoothingMode) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeGallery() {
			return OverRideValue(Base.AttributeCode.Gallery) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeMarkerStep() {
			return OverRideValue(Base.AttributeCode.MarkerStep) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeStacked() {
			return OverRideValue(Base.AttributeCode.Stacked) != null;
		}
		}
}
namespace SysaVo.ChartFX.UI{
	/// <summary>
	/// Constructed with index -1. This type edits the shared defaults for all series instead of
	/// holding per-series overrides.
	/// </summary>
	sealed internal class UiSeriesAttributes : SeriesAttributes {
		internal UiSeriesAttributes(GlobalAttributes globalAttributes) : base(globalAttributes, -1) {
		}

		/// <summary>
		/// Every path returns false, including after a write. Values are compared with Equals on
		/// boxed objects, so types must match: the YAxis setter passes a short and OverRideValue
		/// returns a short, so an unchanged axis is skipped. Codes with no case, such as Legend,
		/// change nothing.
		/// </summary>
		override internal bool SetAttribute(Base.AttributeCode code, object value) {
			// A null never clears a shared default, because the dialog edits shared settings
			// rather than per-series overrides. The Visible and YAxis setters pass null for a
			// shown series and for the main axis, which here are shared values to write.
			if (value == null && code == Base.AttributeCode.MarkerVisible)
				value = true;
			else if (value == null && code == Base.AttributeCode.AxisYIndex)
				value = (short)YAxis.Main;
			if (value == null) {
				return false;
			}
			if (value.Equals(OverRideValue(code))) {
				return false;
			}
			switch(code) {
				case Base.AttributeCode.TypeMask:
					// Bits under the first constant are kept from the current mask, and all other
					// bits are taken from the new value. The two constants are bitwise
					// complements, so each bit comes from exactly one source.
					GlobalAttributes.m_dwTypeMask = (ChartType)((int)GlobalAttributes.m_dwTypeMask & 1885298432 | (int)(ChartType)value & -1885298433);
					break;
				case Base.AttributeCode.CylSides:
					GlobalAttributes.m_nCylSides = (short)value;
					break;
				case Base.AttributeCode.MarkerShape:
					GlobalAttributes.m_nMarkerShape = (MarkerShape)value;
					break;
				case Base.AttributeCode.MarkerSize:
					GlobalAttributes.m_nMarkerSize = (short)value;
					break;
				case Base.AttributeCode.Picture:
					GlobalAttributes.m_image = (System.Drawing.Image)value;
					break;
				case Base.AttributeCode.Volume:
					GlobalAttributes.m_nVolume = (short)value;
					break;
				case Base.AttributeCode.BorderWidth:
					GlobalAttributes.m_Border.m_nWidth = (short)value;
					break;
				case Base.AttributeCode.LineStyle:
					GlobalAttributes.m_Border.m_nStyle = (System.Drawing.Drawing2D.DashStyle)value;
					break;
				case Base.AttributeCode.BorderColor:
					GlobalAttributes.m_Border.m_clr = (System.Drawing.Color)value;
					break;
				case Base.AttributeCode.PointLabelAlign:
					GlobalAttributes.m_wLabelAlign = (Base.DT)value;
					break;
				case Base.AttributeCode.PointLabelAngle:
					GlobalAttributes.m_nLabelAngle = (short)value;
					break;
				case Base.AttributeCode.Scheme:
					GlobalAttributes.m_nScheme = (Scheme)value;
					break;
				case Base.AttributeCode.BorderEffect:
					GlobalAttributes.m_nBorderEffect = (BorderEffect)value;
					break;
				case Base.AttributeCode.Color:
					GlobalAttributes.m_clrFore = (System.Drawing.Color)value;
					break;
				case Base.AttributeCode.AlternateColor:
					GlobalAttributes.m_clrBack = (System.Drawing.Color)value;
					break;
				case Base.AttributeCode.URL:
					GlobalAttributes.m_sURL = (string)value;
					break;
				case Base.AttributeCode.SmoothingMode:
					GlobalAttributes.m_nSmoothFlags = (SmoothFlags)value;
					break;
				case Base.AttributeCode.MarkerStep:
					GlobalAttributes.m_nMarkerStep = (short)value;
					break;
				case Base.AttributeCode.Stacked:
					// true maps to Normal and false to NoStack. OverRideValue reads the mode back
					// by comparing it with Normal, so any other stack mode reads as false.
					GlobalAttributes.m_nStacked = (bool)value ? ChartFX.Stacked.Normal : ChartFX.Stacked.NoStack;
					break;
				case Base.AttributeCode.AxisYIndex:
					// The index is resolved to an Axis object, and OverRideValue turns it back
					// into its AxisPos.
					GlobalAttributes.m_axis = GlobalAttributes.OwnerChart.Axis.GetAxis((short)value);
					break;
				case Base.AttributeCode.Gallery:
					// Passes -1 rather than a series index, so the shared gallery is changed.
					GlobalAttributes.ApplyGalleryType(-1, (Gallery)value, null, true, false);
					break;
				case Base.AttributeCode.Pattern:
					GlobalAttributes.m_nPattern = (short)value;
					break;
				case Base.AttributeCode.MarkerVisible:
					// Visibility and border enabling are stored as inverted type flags (Hidden,
					// NoLegend), while point-label visibility maps directly to its flag.
					GlobalAttributes.SetTypeFlag(ChartType.Hidden, !(bool)value);
					break;
				case Base.AttributeCode.BorderEnable:
					GlobalAttributes.SetTypeFlag(ChartType.NoLegend, !(bool)value);
					break;
				case Base.AttributeCode.PointLabelsVisible:
					GlobalAttributes.SetTypeFlag(ChartType.PointLabels, (bool)value);
					break;
				case Base.AttributeCode.SeparateSlice:
					GlobalAttributes.m_nSeparateSlice = (short)value;
					break;
				case Base.AttributeCode.PointLabelColor:
					GlobalAttributes.m_clrLabel = (System.Drawing.Color)value;
					break;
				case Base.AttributeCode.PointLabelFont:
					GlobalAttributes.m_fontLabel = (System.Drawing.Font)value;
					break;
				case Base.AttributeCode.PostBack:
					GlobalAttributes.m_bPostback = (bool)value;
					break;
				case Base.AttributeCode.LineStartCap:
					GlobalAttributes.m_Border.m_nStartCap = (System.Drawing.Drawing2D.LineCap)value;
					break;
				case Base.AttributeCode.LineEndCap:
					GlobalAttributes.m_Border.m_nEndCap = (System.Drawing.Drawing2D.LineCap)value;
					break;
			}
			return false;
		}

		/// <summary>
		/// Returns a shared value for each listed code, so base getters read the shared fields
		/// without reaching their fallback. Unlisted codes return null, and the getters then fall
		/// back to the same shared fields.
		/// </summary>
		override internal object OverRideValue(Base.AttributeCode code) {
			switch(code) {
				case Base.AttributeCode.TypeMask:
					return GlobalAttributes.m_dwTypeMask;
				case Base.AttributeCode.CylSides:
					return GlobalAttributes.m_nCylSides;
				case Base.AttributeCode.MarkerShape:
					return GlobalAttributes.m_nMarkerShape;
				case Base.AttributeCode.MarkerSize:
					return GlobalAttributes.m_nMarkerSize;
				case Base.AttributeCode.Picture:
					return GlobalAttributes.m_image;
				case Base.AttributeCode.Volume:
					return GlobalAttributes.m_nVolume;
				case Base.AttributeCode.BorderWidth:
					// Boxed as short so that Equals in SetAttribute matches the short values
					// setters pass.
					return (short)GlobalAttributes.m_Border.m_nWidth;
				case Base.AttributeCode.LineStyle:
					return GlobalAttributes.m_Border.m_nStyle;
				case Base.AttributeCode.BorderColor:
					return GlobalAttributes.m_Border.m_clr;
				case Base.AttributeCode.PointLabelAlign:
					return GlobalAttributes.m_wLabelAlign;
				case Base.AttributeCode.PointLabelAngle:
					return GlobalAttributes.m_nLabelAngle;
				case Base.AttributeCode.Scheme:
					return GlobalAttributes.m_nScheme;
				case Base.AttributeCode.BorderEffect:
					return GlobalAttributes.m_nBorderEffect;
				case Base.AttributeCode.Color:
					return GlobalAttributes.m_clrFore;
				case Base.AttributeCode.AlternateColor:
					return GlobalAttributes.m_clrBack;
				case Base.AttributeCode.URL:
					return GlobalAttributes.m_sURL;
				case Base.AttributeCode.SmoothingMode:
					return GlobalAttributes.m_nSmoothFlags;
				case Base.AttributeCode.MarkerStep:
					return GlobalAttributes.m_nMarkerStep;
				case Base.AttributeCode.Stacked:
					// true only for the Normal mode, matching the bool that SetAttribute maps
					// back.
					return GlobalAttributes.m_nStacked == ChartFX.Stacked.Normal;
				case Base.AttributeCode.AxisYIndex:
					// Boxed as short to match what the YAxis setter passes for comparison.
					return (short)GlobalAttributes.m_axis.AxisPos;
				case Base.AttributeCode.Gallery:
					return GlobalAttributes.m_nGallery;
				case Base.AttributeCode.Pattern:
					return GlobalAttributes.m_nPattern;
				case Base.AttributeCode.MarkerVisible:
					return !GlobalAttributes.IsType(ChartType.Hidden);
				case Base.AttributeCode.BorderEnable:
					return !GlobalAttributes.IsType(ChartType.NoLegend);
				case Base.AttributeCode.PointLabelsVisible:
					return GlobalAttributes.IsType(ChartType.PointLabels);
				case Base.AttributeCode.SeparateSlice:
					return GlobalAttributes.m_nSeparateSlice;
				case Base.AttributeCode.PointLabelColor:
					return GlobalAttributes.m_clrLabel;
				case Base.AttributeCode.PointLabelFont:
					return GlobalAttributes.m_fontLabel;
				case Base.AttributeCode.Tag:
					// Tag has no shared field, so it reads as an empty string and a write to
					// it is ignored.
					return string.Empty;
				case Base.AttributeCode.PostBack:
					return GlobalAttributes.m_bPostback;
				case Base.AttributeCode.LineStartCap:
					return GlobalAttributes.m_Border.m_nStartCap;
				case Base.AttributeCode.LineEndCap:
					return GlobalAttributes.m_Border.m_nEndCap;
				default:
					return null;
			}
		}
	}
}
