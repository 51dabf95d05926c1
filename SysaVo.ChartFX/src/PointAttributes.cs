using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX {
	/// <summary>
	/// This class defines attributes which apply to individual points in chart series.
	/// </summary>
	public class PointAttributes : IPersistable, IRequiresDisplayInfo, IDisposable {
		// ** MEMBERS
		internal Hashtable AttributeValues = null;
		internal GlobalAttributes GlobalAttributes;
		internal int SeriesIndex;
		internal int PointIndex;
		/// <summary>
		/// Change flags raised when TypeMask is set.
		/// </summary>
		private const SetPropFlag TypeMaskChangeFlags = (SetPropFlag)0x7C1B0;
		/// <summary>
		/// Indexed by AttributeCode, so each entry must be the stored type for the code with that
		/// number; SerializeOne casts values by this type when reading and writing.
		/// </summary>
		static Type[] _typesTable = new Type[]
			{
				typeof(ChartType), typeof(short), typeof(MarkerShape), typeof(short),
				typeof(Image), typeof(short), typeof(short), typeof(DashStyle),
				typeof(Color), typeof(LabelAlign), typeof(short), typeof(Scheme),
				typeof(BorderEffect), typeof(Color), typeof(Color), typeof(string),
				typeof(SmoothFlags), typeof(short), typeof(bool), typeof(short), typeof(Gallery),
				typeof(short), typeof(bool), typeof(bool), typeof(bool), typeof(short),
				typeof(Color), typeof(Font), typeof(object), typeof(bool), typeof(LineCap), typeof(LineCap)
			};

		private enum Sentinel {
			Unset = -1,
		} // enum Sentinel

		/// <summary>
		/// Initializes a new instance of the <see cref="PointAttributes"/> class.
		/// </summary>
		public PointAttributes() {
		} // PointAttributes

		/// <summary>
		/// Initializes a new instance of the <see cref="PointAttributes"/> class.
		/// </summary>
		public PointAttributes(Chart chart) : this(chart.Attributes) {
		}		

		internal PointAttributes(GlobalAttributes globalAttributes) {
			GlobalAttributes = globalAttributes;
		} // PointAttributes

		void IDisposable.Dispose() {
			if (AttributeValues != null) {
				DictionaryEntry de;
				IDisposable disposable;
				IDictionaryEnumerator de_Enumerator = AttributeValues.GetEnumerator();

				while (de_Enumerator.MoveNext()) {
					de = (DictionaryEntry)de_Enumerator.Current;
					if ((disposable = de.Value as IDisposable) != null)
						disposable.Dispose();
				} // while
			} // if
		} // IDisposable.Dispose

		internal void ApplyDisplayInfo(IDisplayInfo sz) {
			// Display info is assumed to be a ScaleInfo; any other implementation throws an
			// invalid cast here.
			GlobalAttributes = ((ScaleInfo)sz).OwnerChart.Attributes;

			if (AttributeValues != null) {
				// retrieve MultFlags
				object oV = AttributeValues[AttributeCode.MultFlags];

				// update the global copy
				if (oV != null) {
					// Flags gathered while detached are OR-ed into the global flags and then
					// dropped, so MultFlags never remains as an override after this call.
					GlobalAttributes.MultiFlags |= (MultiFlag)oV;

					// remove from override hashtable
					AttributeValues.Remove(AttributeCode.MultFlags);
				} // if

				// retrieve URL
				oV = AttributeValues[AttributeCode.URL];

				// update global copy
				if (oV != null)
					URL = (string)oV;
			} // if
		} // ApplyDisplayInfo

		void IRequiresDisplayInfo.SetDisplayInfo(IDisplayInfo sz) {
			ApplyDisplayInfo(sz);
		} // SetDisplayInfo

		internal virtual bool SetAttribute(AttributeCode attributeCode, object oV) {
			// A null value clears the override. The return is true only when no overrides remain,
			// and the table is then released so HasAttributes and ApplyTo see it as empty.
			if (oV == null) {
				if (AttributeValues == null)
					return true;

				AttributeValues.Remove(attributeCode);

				if (AttributeValues.Count == 0) {
					AttributeValues = null;

					return true;
				} // if

				return false;
			} // if

			if (AttributeValues == null) {
				AttributeValues = new Hashtable();
			} // if

			// Adding the first override makes the return false, the same as updating an existing
			// one.
			AttributeValues[attributeCode] = oV;

			// Each attribute code owns one bit, so codes must stay below the width of MultiFlag;
			// for example code 3 sets bit value 8.
			MultiFlag val = (MultiFlag)(1 << (int)attributeCode);

			// support contained attributes in ChartAttributes
			if (GlobalAttributes != null)
				GlobalAttributes.MultiFlags |= val;
			else {
				// With no global attributes yet, the flags are kept in the table under MultFlags
				// and merged into the global flags later by ApplyDisplayInfo.
				object oV2 = AttributeValues[AttributeCode.MultFlags];

				if (oV2 != null)
					val |= (MultiFlag)oV2;

				AttributeValues[AttributeCode.MultFlags] = val;
			} // else

			return false;
		}

		internal virtual object OverRideValue(AttributeCode attributeCode) {
			return AttributeValues != null ? AttributeValues[attributeCode] : null;
		} // OverRideValue

		internal bool ApplyTo(AttributesBase attributesBase) {
			if (AttributeValues == null) return false;
			bool returnVal = false;
			DictionaryEntry de;
			AttributeCode attributeCode;
			object oV;
			IDictionaryEnumerator de_Enumerator = AttributeValues.GetEnumerator();

			while (de_Enumerator.MoveNext()) {
				de = (DictionaryEntry)de_Enumerator.Current;
				attributeCode = (AttributeCode)de.Key;
				oV = de.Value;

				switch (attributeCode) {
					case AttributeCode.TypeMask:
						// Only the coordinate bits of the target's type mask are kept; all other
						// bits come from the override.
						attributesBase.m_dwTypeMask = (ChartType)(((int)attributesBase.m_dwTypeMask &
							(int)ChartType.CoordinateFlags) | ((int)((ChartType)oV) & ~(int)ChartType.CoordinateFlags));
						break;

					case AttributeCode.CylSides:
						attributesBase.m_nCylSides = (short)oV;
						break;

					case AttributeCode.MarkerShape:
						attributesBase.m_nMarkerShape = (MarkerShape)oV;
						break;

					case AttributeCode.MarkerSize:
						attributesBase.m_nMarkerSize = (short)oV;
						break;

					case AttributeCode.Picture:
						attributesBase.m_image = (Image)oV;
						break;

					case AttributeCode.Volume:
						attributesBase.m_nVolume = (short)oV;
						break;

					case AttributeCode.BorderWidth:
						attributesBase.m_Border.m_nWidth = (short)oV;
						break;

					case AttributeCode.LineStyle:
						attributesBase.m_Border.m_nStyle = (DashStyle)oV;
						break;

					case AttributeCode.BorderColor:
						attributesBase.m_Border.m_clr = (Color)oV;
						break;

					case AttributeCode.PointLabelAlign:
						attributesBase.m_wLabelAlign = (DT)oV;
						break;

					case AttributeCode.PointLabelAngle:
						attributesBase.m_nLabelAngle = (short)oV;
						break;

					case AttributeCode.Scheme:
						attributesBase.m_nScheme = (Scheme)oV;
						break;

					case AttributeCode.BorderEffect:
						attributesBase.m_nBorderEffect = (BorderEffect)oV;
						break;

					case AttributeCode.Color:
						attributesBase.m_clrFore = (Color)oV;
						break;

					case AttributeCode.AlternateColor:
						attributesBase.m_clrBack = (Color)oV;
						break;

					case AttributeCode.URL:
						attributesBase.m_sURL = (string)oV;
						break;

					case AttributeCode.SmoothingMode:
						attributesBase.m_nSmoothFlags = (SmoothFlags)oV;
						break;

					case AttributeCode.MarkerStep:
						attributesBase.m_nMarkerStep = (short)oV;
						break;

					case AttributeCode.Stacked:
						attributesBase.m_nStacked = (bool)oV ? Stacked.Normal : Stacked.NoStack;
						break;

					case AttributeCode.AxisYIndex:
						// Axis is stored as a short index and resolved through the owner chart, so
						// GlobalAttributes must be set before this call.
						attributesBase.m_axis = GlobalAttributes.OwnerChart.Axis.GetAxis(
							(short)oV);
						break;

					case AttributeCode.Gallery:
						attributesBase.m_nGallery = (Gallery)oV;
						break;

					case AttributeCode.Pattern:
						attributesBase.m_nPattern = (short)oV;
						break;

					case AttributeCode.MarkerVisible:
						attributesBase.SetTypeFlag(ChartType.Nomarkers, !(bool)oV);
						break;

					case AttributeCode.BorderEnable:
						attributesBase.SetTypeFlag(ChartType.NoBorder, !(bool)oV);
						break;

					case AttributeCode.PointLabelsVisible:
						attributesBase.SetTypeFlag(ChartType.PointLabels, (bool)oV);
						break;

					case AttributeCode.SeparateSlice:
						attributesBase.m_nSeparateSlice = (short)oV;
						break;

					case AttributeCode.PointLabelColor:
						attributesBase.m_clrLabel = (Color)oV;
						break;

					case AttributeCode.PointLabelFont:
						attributesBase.m_fontLabel = (Font)oV;
						break;

					case AttributeCode.PostBack:
						attributesBase.m_bPostback = (bool)oV;
						break;

					case AttributeCode.LineStartCap:
						attributesBase.m_Border.m_nStartCap = (LineCap)oV;
						break;

					case AttributeCode.LineEndCap:
						attributesBase.m_Border.m_nEndCap = (LineCap)oV;
						break;

					// Tag is user data and has no drawing setting to copy onto.
					case AttributeCode.Tag:
						break;

					default:
						// An override with no matching case stops the whole apply, so any new
						// AttributeCode needs a case here.
						throw new Exception("Unknown Series/Point AttributeCode");
				} // switch

				// The result is true when at least one override was copied.
				returnVal = true;
			} // enum

			return returnVal;
		} // ApplyTo

		/// <summary>
		/// Reads or writes one value of the given type. When loading, the value starts from a
		/// default and is stored back into oV2 only when the reader reports a change, so oV2 stays
		/// null when nothing was read.
		/// </summary>
		private bool SerializeOne(bool bSaving, IPersistBase pers, string name, ref object oV2, Type type) {
			bool bChanged;

			if (type == typeof(short)) {
				short nVal;

				if (bSaving) nVal = (short)oV2;
				else nVal = 0;

				// The last argument differs from the current value, so when saving the value is
				// always written rather than skipped as equal to a default.
				bChanged = pers.Serialize(name, ref nVal, (short)(nVal + 1));
				if (bChanged) oV2 = nVal;
			} else if (type == typeof(bool)) {
				bool bVal;

				if (bSaving) bVal = (bool)oV2;
				else bVal = false;

				// As with short, passing the opposite value makes the writer always emit it.
				bChanged = pers.Serialize(name, ref bVal, !bVal);
				if (bChanged) oV2 = bVal;
			} else if (type == typeof(Color)) {
				Color cVal;

				if (bSaving) cVal = (Color)oV2;
				else cVal = Color.Black;

				bChanged = pers.Serialize(name, ref cVal, Color.Empty);
				if (bChanged) oV2 = cVal;
			} else if (type == typeof(string)) {
				string str;

				if (bSaving) str = (string)oV2;
				else str = null;

				bChanged = pers.Serialize(name, ref str, string.Empty);
				if (bChanged) oV2 = str;
			} else if (type == typeof(Image)) {
				Image img;

				if (bSaving) img = (Image)oV2;
				else img = null;

				bChanged = pers.Serialize(name, ref img, ObjFlags.None);
				if (bChanged) oV2 = img;
			} else if (type == typeof(Font)) {
				Font font;

				if (bSaving) font = (Font)oV2;
				else font = null;

				font = (Font)pers.SerializeAsFont(name, font, ObjFlags.None);
				// A font counts as changed only if the reader returns one that is not the same
				// instance as the input.
				bChanged = font != null ? (object)font != oV2 : false;
				oV2 = font;
			} else if (type.IsEnum) {
				Enum e;

				if (bSaving)
					e = (Enum)oV2;
				else
					e = (Enum)Enum.Parse(type, Enum.GetNames(type)[0]);

				oV2 = pers.Serialize(name, e, (Enum)PointAttributes.Sentinel.Unset);
				bChanged = oV2 != null ? ((object)e != oV2) : false;
			} else {
				// Any other type is saved as its ToString text and read back only as a string.
				string str = bSaving ? oV2.ToString() : null;

				bChanged = pers.Serialize(name, ref str, string.Empty);
				if (bChanged) oV2 = str;
			} // else

			return bChanged;
		} // SerializeOne

		protected internal void SerializeAttributes(bool bSaving, IPersistBase pers) {
			AttributeCode code;
			object oV;
			int nCount = 0;
			string str = null;
			// Bit 2 of the persist flags selects XML, where values are written by name instead of
			// by position.
			bool bToXML = ((int)pers.Flags & 2) != 0;

			if (bSaving) {
				if (bToXML == false) {
					if (AttributeValues != null) nCount = AttributeValues.Count;
					pers.Serialize(null, ref nCount, 0);
				} // if

				if (AttributeValues == null) return;
				DictionaryEntry de;
				IDictionaryEnumerator de_Enumerator = AttributeValues.GetEnumerator();

				while (de_Enumerator.MoveNext()) {
					de = (DictionaryEntry)de_Enumerator.Current;
					code = (AttributeCode)de.Key;
					oV = de.Value;

					// In XML each value is named after its code; in binary the code itself is
					// written before the value.
					if (bToXML)
						str = code.ToString();
					else
						pers.Serialize(null, code, (Enum)null);

					SerializeOne(bSaving, pers, str, ref oV, _typesTable[(int)code]);
				} // enum
			} else {
				// clear overides
				if (AttributeValues == null)
					AttributeValues = new Hashtable();
				else
					AttributeValues.Clear();

				nCount = 0;

				if (bToXML) {
					// XML carries no count, so every code in the type table is tried by name and
					// only those the reader reports as changed become overrides.
					nCount = _typesTable.Length;
				} else {
					pers.Serialize(null, ref nCount, 0);
				} // if

				for (int index = 0; index < nCount; index++) {
					code = 0;
					oV = null;

					if (bToXML) {
						if (SerializeOne(bSaving, pers, ((AttributeCode)index).ToString(),
							ref oV, _typesTable[index]))
							SetAttribute((AttributeCode)index, oV);
					} else {
						code = (AttributeCode)(object)pers.Serialize(null, code, (Enum)null);
						SerializeOne(bSaving, pers, null, ref oV, _typesTable[(int)code]);
						AttributeValues[code] = oV;
					} // if
				} // for
			} // if
		} // SerializeAttributes

		void IPersistable.Serialize(bool bSaving, IPersistBase pers) {
			SerializeAttributes(bSaving, pers);
		} // Serialize

		/// <summary>
		/// Gets or sets a value which defines the type of a chart.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public ChartType TypeMask {
			get {
				object oV = OverRideValue(AttributeCode.TypeMask);

				if (oV == null)
					return GlobalAttributes.m_dwTypeMask;
				else
					return (ChartType)oV;
			}

			set {
				SetAttribute(AttributeCode.TypeMask, value);
				// Type changes can affect layout and other series, so a wider set of flags is
				// raised than for most properties.
				Invalidate(TypeMaskChangeFlags);
			}
		} // TypeMask

		/// <summary>
		/// Gets or sets a value which defines the number of sides of cylinder/cone charts.
		/// </summary>
		[NotifyParentProperty(true)]
		public short CylSides {
			get {
				object oV = OverRideValue(AttributeCode.CylSides);

				if (oV == null)
					return GlobalAttributes.m_nCylSides;
				else
					return (short)oV;
			}

			set {
				// Only 0 or sides with a magnitude above 3 are accepted; values from -3 to 3 other
				// than 0 are ignored without raising an error or redrawing.
				if (value == 0 || Math.Abs(value) > 3) {
					SetAttribute(AttributeCode.CylSides, value);
					Invalidate(SetPropFlag.SERIES);
				} // if
			}
		} // CylSides

		/// <summary>
		/// Gets or sets a value which defines the presence of a border around an entity.
		/// </summary>
		[NotifyParentProperty(true)]
		public bool Border {
			get {
				object oV = OverRideValue(AttributeCode.BorderEnable);

				if (oV == null) {
					return !GlobalAttributes.IsType(ChartType.NoBorder);
				} else
					return (bool)oV;
			}

			set {
				SetAttribute(AttributeCode.BorderEnable, value);

				Invalidate(SetPropFlag.SERIES | SetPropFlag.CHART_AXES | SetPropFlag.LPROP_REDRAW);
			}
		} // Border

		/// <summary>
		/// Gets or sets a value which defines the color of the border around a chart entity.
		/// </summary>
		[NotifyParentProperty(true)]
		public Color BorderColor {
			get {
				object oV = OverRideValue(AttributeCode.BorderColor);

				if (oV == null) {
					return GlobalAttributes.OwnerChart.BorderColor;
				} else {
					return (Color)oV;
				}
			}

			set {
				SetAttribute(AttributeCode.BorderColor, value);
				Invalidate(SetPropFlag.SERIES | SetPropFlag.CHART_AXES | SetPropFlag.LPROP_REDRAW);
			}
		} // BorderColor

		/// <summary>
		/// Gets or sets a value which defines the width of a line used to draw an entity.
		/// </summary>
		[NotifyParentProperty(true)]
		public short LineWidth {
			get {
				object oV = OverRideValue(AttributeCode.BorderWidth);

				if (oV == null) {
					return (short)GlobalAttributes.m_Border.m_nWidth;
				} else
					return (short)oV;
			}

			set {
				SetAttribute(AttributeCode.BorderWidth, value);

				Invalidate(SetPropFlag.SERIES | SetPropFlag.CHART_AXES | SetPropFlag.LPROP_REDRAW);
			}
		} // LineWidth

		/// <summary>
		/// Gets or sets a value which defines the style of a line (dash, solid, etc.) used to draw an entity.
		/// </summary>
		[NotifyParentProperty(true)]
		public DashStyle LineStyle {
			get {
				object oV = OverRideValue(AttributeCode.LineStyle);

				if (oV == null) {
					return GlobalAttributes.m_Border.m_nStyle;
				} else
					return (DashStyle)oV;
			}

			set {
				SetAttribute(AttributeCode.LineStyle, value);
				Invalidate(SetPropFlag.SERIES | SetPropFlag.CHART_AXES | SetPropFlag.LPROP_REDRAW);
			}
		} // LineStyle

		/// <summary>
		/// Indicates the cap style to be used at the beginning of a line.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		[DefaultValue(LineCap.Flat)]
		[NotifyParentProperty(true)]
		public LineCap LineStartCap {
			get {
				object oV = OverRideValue(AttributeCode.LineStartCap);

				if (oV == null) {
					return GlobalAttributes.m_Border.m_nStartCap;
				} else
					return (LineCap)oV;
			}

			set {
				SetAttribute(AttributeCode.LineStartCap, value);
				Invalidate(SetPropFlag.SERIES | SetPropFlag.CHART_AXES | SetPropFlag.LPROP_REDRAW);
			}
		} // LineStartCap

		/// <summary>
		/// Indicates the cap style to be used at the end of a line.
		/// </summary>
		[DefaultValue(LineCap.Flat)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		[NotifyParentProperty(true)]
		public LineCap LineEndCap {
			get {
				object oV = OverRideValue(AttributeCode.LineEndCap);

				if (oV == null) {
					return GlobalAttributes.m_Border.m_nEndCap;
				} else
					return (LineCap)oV;
			}

			set {
				SetAttribute(AttributeCode.LineEndCap, value);
				Invalidate(SetPropFlag.SERIES | SetPropFlag.CHART_AXES | SetPropFlag.LPROP_REDRAW);
			}
		} // LineEndCap

		/// <summary>
		/// Gets or sets a value which defines the shape of the marker (square, circle, etc.) to be used.
		/// </summary>
		[NotifyParentProperty(true)]
		public MarkerShape MarkerShape {
			get {
				object oV = OverRideValue(AttributeCode.MarkerShape);

				if (oV == null) {
					return GlobalAttributes.m_nMarkerShape;
				} else
					return (MarkerShape)oV;
			}

			set {
				SetAttribute(AttributeCode.MarkerShape, value);
				Invalidate(SetPropFlag.SERIES | SetPropFlag.CHART_AXES | SetPropFlag.LPROP_REDRAW);
			}
		} // MarkerShape

		/// <summary>
		/// Gets or sets a value which defines the color scheme to use when drawing.
		/// </summary>
		[NotifyParentProperty(true)]
		public Scheme Scheme {
			get {
				object oV = OverRideValue(AttributeCode.Scheme);

				if (oV == null) {
					return GlobalAttributes.m_nScheme;
				} else
					return (Scheme)oV;
			}

			set {
				SetAttribute(AttributeCode.Scheme, value);
				Invalidate(SetPropFlag.SERIES | SetPropFlag.CHART_AXES | SetPropFlag.LPROP_REDRAW);
			}
		} // Scheme

		/// <summary>
		/// Gets or sets a value which defines the size of a marker.
		/// </summary>
		[NotifyParentProperty(true)]
		public short MarkerSize {
			get {
				object oV = OverRideValue(AttributeCode.MarkerSize);

				if (oV == null) {
					return GlobalAttributes.m_nMarkerSize;
				} else
					return (short)oV;
			}

			set {
				SetAttribute(AttributeCode.MarkerSize, value);
				Invalidate(SetPropFlag.SERIES);
			}
		} // MarkerSize

		/// <summary>
		/// Gets or sets a value which defines the volume of reduction bitmaps (thick, thin, etc.)
		/// </summary>
		[NotifyParentProperty(true)]
		public short Volume {
			get {
				object oV = OverRideValue(AttributeCode.Volume);

				if (oV == null) {
					return GlobalAttributes.m_nVolume;
				} else
					return (short)oV;
			}

			set {
				// Clamped to 0..100; for example 150 is stored as 100 and -5 as 0.
				SetAttribute(AttributeCode.Volume, Math.Max((short)0, Math.Min(value, (short)100)));
				Invalidate(SetPropFlag.SERIES);
			}
		} // Volume

		/// <summary>
		/// Gets or sets a value which defines the visibility of point lables.
		/// </summary>
		[NotifyParentProperty(true)]
		public bool PointLabels {
			get {
				object oV = OverRideValue(AttributeCode.PointLabelsVisible);

				if (oV == null) {
					return GlobalAttributes.IsType(ChartType.PointLabels);
				} else
					return (bool)oV;
			}

			set {
				SetAttribute(AttributeCode.PointLabelsVisible, value);
				Invalidate(SetPropFlag.SERIES);
			}
		} // PointLabels

		/// <summary>
		/// Gets or sets a value which defines where labels will be drawn on appear relative to points of the series.
		/// </summary>
		[NotifyParentProperty(true)]
		public LabelAlign PointLabelAlign {
			get {
				object oV = OverRideValue(AttributeCode.PointLabelAlign);

				if (oV == null) {
					return (LabelAlign)GlobalAttributes.m_wLabelAlign;
				} else
					return (LabelAlign)oV;
			}

			set {
				SetAttribute(AttributeCode.PointLabelAlign, value);
				Invalidate(SetPropFlag.SERIES);
			}
		} // PointLabelAlign

		/// <summary>
		/// Gets or sets a value which defines the angle of chart labels.
		/// </summary>
		[NotifyParentProperty(true)]
		public short PointLabelAngle {
			get {
				object oV = OverRideValue(AttributeCode.PointLabelAngle);

				if (oV == null) {
					return GlobalAttributes.m_nLabelAngle;
				} else
					return (short)oV;
			}

			set {
				SetAttribute(AttributeCode.PointLabelAngle, value);
				Invalidate(SetPropFlag.SERIES);
			}
		} // PointLabelAngle

		/// <summary>
		/// Gets or sets the color of chart point labels.
		/// </summary>
		[NotifyParentProperty(true)]
		public Color PointLabelColor {
			get {
				object oV = OverRideValue(AttributeCode.PointLabelColor);

				if (oV == null) {
					return GlobalAttributes.m_clrLabel;
				} else
					return (Color)oV;
			}

			set {
				SetAttribute(AttributeCode.PointLabelColor, value);
				Invalidate(SetPropFlag.SERIES);
			} // set
		} // PointLabelColor

		/// <summary>
		/// Gets or sets the font of chart point labels.
		/// </summary>
		[NotifyParentProperty(true)]
		public Font PointLabelFont {
			get {
				object oV = OverRideValue(AttributeCode.PointLabelFont);

				if (oV == null) {
					return GlobalAttributes.m_fontLabel;
				} else
					return (Font)oV;
			}

			set {
				SetAttribute(AttributeCode.PointLabelFont, value);
				Invalidate(SetPropFlag.SERIES);
			} // set
		} // PointLabelFont

		/// <summary>
		/// Gets or sets a value which defines the image used to draw bars, gantt bars, PlusMinus bars and
		/// and BracketHLCs.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public Image Picture {
			get {
				object oV = OverRideValue(AttributeCode.Picture);

				if (oV == null) {
					return GlobalAttributes.m_image;
				} else
					return (Image)oV;
			}

			set {
				SetAttribute(AttributeCode.Picture, value);
				Invalidate(SetPropFlag.SERIES | SetPropFlag.CHART_AXES | SetPropFlag.LPROP_REDRAW);
			} // set
		} // Picture

		/// <summary>
		/// Gets or sets the primary color for series points.
		/// </summary>
		[NotifyParentProperty(true)]
		public virtual Color Color {
			get {
				object oV = OverRideValue(AttributeCode.Color);

				if (oV == null) {
					return GlobalAttributes.GetSeriesColor(SeriesIndex, PointIndex);
				} else
					return (Color)oV;
			}

			set {
				// Color.Empty removes the override, so the getter goes back to the series palette
				// color.
				SetAttribute(AttributeCode.Color, (value != Color.Empty) ? (object)value : null);
				Invalidate(SetPropFlag.SERIES | SetPropFlag.CHART_AXES | SetPropFlag.LPROP_REDRAW);
			}
		} // Color

		/// <summary>
		/// Gets or sets the secondary color for series points.
		/// </summary>
		[NotifyParentProperty(true)]
		public Color AlternateColor {
			get {
				object oV = OverRideValue(AttributeCode.AlternateColor);

				if (oV == null) {
					// With no override, the alternate color comes from the series color using the
					// Line border effect.
					return GraphicsUtil.GetBorderColor(BorderEffect.Line,
						GlobalAttributes.GetSeriesColor(SeriesIndex, PointIndex));
				} else
					return (Color)oV;
			}

			set {
				SetAttribute(AttributeCode.AlternateColor, (value != Color.Empty) ? (object)value : null);
				Invalidate(SetPropFlag.SERIES | SetPropFlag.CHART_AXES | SetPropFlag.LPROP_REDRAW);
			}
		} // AlternateColor

		/// <summary>
		/// Gets or sets the pattern (used instead of colors).
		/// </summary>
		[NotifyParentProperty(true)]
		public HatchStyle Pattern {
			get {
				object oV = OverRideValue(AttributeCode.Pattern);

				if (oV == null) {
					// With no override, each series uses the hatch style whose value equals its
					// series index.
					return (HatchStyle)SeriesIndex;
				} else
					return (HatchStyle)(short)oV;
			}


			set {
				SetAttribute(AttributeCode.Pattern, (short)value);
				Invalidate(SetPropFlag.SERIES | SetPropFlag.CHART_AXES | SetPropFlag.LPROP_REDRAW);
			}
		} // Pattern

		/// <summary>
		/// Gets or sets a value which defines the effect (line, halo, 3d, etc.) used to draw an entity.
		/// </summary>
		[NotifyParentProperty(true)]
		public BorderEffect BorderEffect {
			get {
				object oV = OverRideValue(AttributeCode.BorderEffect);

				if (oV == null) {
					return GlobalAttributes.m_nBorderEffect;
				} else
					return (BorderEffect)oV;
			}

			set {
				SetAttribute(AttributeCode.BorderEffect, value);
				// A border effect also changes palette-derived colors, so PALCOLORS is raised as
				// well.
				Invalidate(SetPropFlag.SERIES | SetPropFlag.CHART_AXES | SetPropFlag.LPROP_REDRAW | SetPropFlag.PALCOLORS);
			}
		} // BorderEffect

		/// <summary>
		/// Gets or sets the URL associated with an entity (used by HTM generation, client-side code, and hit testing).
		/// </summary>
		[NotifyParentProperty(true)]
		public string URL {
			get {
				object oV = OverRideValue(AttributeCode.URL);

				if (oV == null) {
					return GlobalAttributes.m_sURL;
				} else
					return (string)oV;
			}

			set {
				// URL changes raise no redraw; they only mark the chart as having URLs.
				if (GlobalAttributes != null)
					GlobalAttributes.OwnerChart.PendingRender |= RenderFlags.HasUrls;

				SetAttribute(AttributeCode.URL, value);
			}
		} // URL

		/// <summary>
		/// Gets or sets the separation between slices.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public short SeparateSlice {
			get {
				object oV = OverRideValue(AttributeCode.SeparateSlice);

				if (oV == null) {
					return GlobalAttributes.m_nSeparateSlice;
				} else
					return (short)oV;
			}

			set {
				SetAttribute(AttributeCode.SeparateSlice, value);
				Invalidate(SetPropFlag.SERIES);
			}
		} // SeparateSlice

		/// <summary>
		/// Gets or sets the tag object.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public object Tag {
			get {
				return OverRideValue(AttributeCode.Tag);
			}

			set {
				SetAttribute(AttributeCode.Tag, value);
				Invalidate(SetPropFlag.SERIES);
			}
		} // Tag

		internal void Invalidate(SetPropFlag eFlag) {
			// Changes made while detached are stored but do not redraw anything.
			if (GlobalAttributes != null)
				GlobalAttributes.OwnerChart.SetPropChanged(eFlag);
		} // Invalidate

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeLineStyle() {
			return OverRideValue(AttributeCode.LineStyle) != null;
		} // ShouldSerializeLineStyle

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeLineWidth() {
			return OverRideValue(AttributeCode.BorderWidth) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBorder() {
			return OverRideValue(AttributeCode.BorderEnable) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBorderEffect() {
			return OverRideValue(AttributeCode.BorderEffect) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeCylSides() {
			return OverRideValue(AttributeCode.CylSides) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeMarkerShape() {
			return OverRideValue(AttributeCode.MarkerShape) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeMarkerSize() {
			return OverRideValue(AttributeCode.MarkerSize) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePattern() {
			return OverRideValue(AttributeCode.Pattern) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePointLabelAlign() {
			return OverRideValue(AttributeCode.PointLabelAlign) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePointLabelAngle() {
			return OverRideValue(AttributeCode.PointLabelAngle) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePointLabels() {
			return OverRideValue(AttributeCode.PointLabelsVisible) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePointLabelColor() {
			return OverRideValue(AttributeCode.PointLabelColor) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePointLabelFont() {
			return OverRideValue(AttributeCode.PointLabelFont) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeScheme() {
			return OverRideValue(AttributeCode.Scheme) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeVolume() {
			return OverRideValue(AttributeCode.Volume) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeURL() {
			return OverRideValue(AttributeCode.URL) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAlternateColor() {
			return OverRideValue(AttributeCode.AlternateColor) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeColor() {
			return OverRideValue(AttributeCode.Color) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBorderColor() {
			return OverRideValue(AttributeCode.BorderColor) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool HasAttributes() {
			// A table left empty after loading still counts as having no attributes.
			return AttributeValues != null && AttributeValues.Count != 0;
		} // HasAttributes
	} // class PointAttributes
} // namespace SysaVo.ChartFX
