using System;
using System.ComponentModel;
using System.Globalization;

using SysaVo.ChartFX.Design;
using SysaVo.ChartFX.Base;
using System.ComponentModel.Design;


namespace SysaVo.ChartFX
{
	/// <summary>
	/// Formatting settings for axis values.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class ValueFormat:IValueFormat,IPersistable
	{
		internal ElementFlags FormatFlags;
		internal AxisFormat FormatType;
		internal string CustomFormatString;
		internal int DecimalPlaces;
		internal AxisBase Axis;
		private CultureInfo culture;

		internal ValueFormat()
		{
			DecimalPlaces=2;
			// Builds the default format string at once so formatting works before any property is
			// set.
			UpdateFormatString(false);
		}
		internal ValueFormat(AxisBase axis):this()
		{
			Axis=axis;
		}
		#region Properties

		#region Not in AxisFormat
		// INTERNAL PERSISTENCY
		void IPersistable.Serialize(bool bSave,IPersistBase pers)
		{
			FormatType=(AxisFormat)pers.Serialize("Format",(System.Enum)FormatType,(System.Enum)AxisFormat.General);
			// An X axis with data defaults to 0 decimals, every other axis to 2; this must match
			// ShouldSerializeDecimals.
			int nDefault=Axis!=null ? Axis.IsXAxisWithData() ? 0 : 2 : 2;
			pers.Serialize("Decimals",ref DecimalPlaces,nDefault);
			// Without the custom flag the format string is derived, so null is written to keep it
			// out of the saved data.
			if (bSave && (FormatFlags & ElementFlags.CustomFormat)==0)
			{
				// save the default
				string def=null;
				pers.Serialize("CustomFormat",ref def,null);
			}
			else
			{
				pers.Serialize("CustomFormat",ref CustomFormatString,null);
				if (!bSave)
				{
					if (CustomFormatString!=null && CustomFormatString!="")
						FormatFlags |= ElementFlags.CustomFormat;
					else
						FormatFlags &= ~ElementFlags.CustomFormat;
				}
			}
		
			// construct a default format for a type
			if (!bSave) 
				UpdateFormatString(false);
		}
		#endregion

		#region AxisFormat part
		[
		NotifyParentProperty(true),
		EldevexDescription("ValueFormat.CustomFormat"),
		DefaultValue("")
		]
		/// <summary>
		/// Gets or sets a custom format string for the axis.
		/// </summary>
		/// <remarks>Set a string to format axis values using the custom format.
		/// Click the Build button to use the Format Editor to create a custom format string.
		/// </remarks>
		public string CustomFormat
		{
			get
			{
				// Without the custom flag the stored string is derived from Format, so an empty
				// string is reported instead.
				if ((FormatFlags & ElementFlags.CustomFormat)!=0) 
					return (CustomFormatString);
				return "";
			}
			set
			{
				CustomFormatString=value;
				// Null or empty clears the custom flag, and UpdateFormatString then restores the
				// string derived from Format.
				if (CustomFormatString!=null && CustomFormatString!="")
					FormatFlags |= ElementFlags.CustomFormat;
				else
					FormatFlags &= ~ElementFlags.CustomFormat;

				UpdateFormatString(true);
			}
		}
		
		/// <summary>
		/// Gets or sets the display format to be shown on the axis.
		/// </summary>
		/// <remarks>Default value is General.</remarks>
		[EldevexDescription("ValueFormat.Format")]
		[DefaultValue(AxisFormat.General)]
		[NotifyParentProperty(true)]
		public AxisFormat Format
		{
			get
			{
				return FormatType;
			}
			set
			{
				FormatType=value;
				UpdateFormatString(true);
			}
		}

		[
		NotifyParentProperty(true),
		EldevexDescription("ValueFormat.Decimals")
		]
		/// <summary>
		/// Gets or sets a number of decimal places to show.
		/// </summary>
		public int Decimals
		{
			get
			{
				return DecimalPlaces;
			}
			set
			{
				DecimalPlaces=value;
				UpdateFormatString(true);
			}
		}
		#endregion

		/// <summary>
		/// Gets or sets a culture of the axis format. See <see cref="CultureInfo"/>
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public CultureInfo Culture
		{
			get
			{
				if (culture==null)
				{
					// With no culture set, the axis scale supplies one, so this needs Axis to be
					// non-null.
					return Axis.Scale.OwnerChart.Culture;
				}
				return culture;
			}
			set
			{
				culture=value;
			}
		}

		#region Format, CFormat, Parse
		/// <summary>
		/// Fromats number according to the current ValueFormat object settings.
		/// </summary>
		/// <param name="d">A number to format.</param>
		public string FormatNumber(double d)
		{
			switch (FormatType)
			{
				case AxisFormat.Percentage:
					// Percent values are stored as fractions: 0.25 is shown as "25.00%" with the
					// default 2 decimals.
					d*=100;
					return d.ToString(CustomFormatString,Culture) + "%";
				case AxisFormat.ShortDate:
				case AxisFormat.LongDate:
				case AxisFormat.Time:
				case AxisFormat.DateTime:
				{
					// Date formats treat the value as an OLE Automation date, so 1.5 is noon on 31
					// December 1899.
					DateTime dt=DateTime.FromOADate(d);
					return dt.ToString(CustomFormatString,Culture);
				}
				default:
					return d.ToString(CustomFormatString,Culture);
			}
		}

		/// <summary>
		/// Fromats DateTime object according to the current ValueFormat object settings.
		/// </summary>
		/// <param name="dt">A DateTime object to format.</param>
		public string FormatDateTime(System.DateTime dt)
		{
			return dt.ToString(CustomFormatString);
		}
	
		#endregion


		/// <summary>
		/// Relies on the enum order: every numeric format comes before ShortDate.
		/// </summary>
		internal bool IsNumeric{get{return (int)FormatType < (int)AxisFormat.ShortDate;}}

		internal string FormatWithCulture(double d)
		{
			// use the system format if can
			string sCustom=CustomFormatString;
			// set the format for dates
			CultureInfo pci=Culture == null ? CultureInfo.CurrentCulture : Culture;


			// Temporarily swaps in the culture's short date or time pattern, or null for numbers,
			// then restores the saved string afterwards.
			CustomFormatString=IsNumeric ? null
				: (FormatType == AxisFormat.Time || FormatType == AxisFormat.DateTime ? pci.DateTimeFormat.ShortTimePattern : pci.DateTimeFormat.ShortDatePattern);

			string s= FormatNumber(d);
			CustomFormatString=sCustom;
			return s;
		}
		internal double ParseValue(string s)
		{
			switch (FormatType)
			{
				case AxisFormat.ShortDate:
				case AxisFormat.LongDate:
				case AxisFormat.Time:
				case AxisFormat.DateTime:
				{
					DateTime dt=DateTime.Parse(s,Culture);
					return dt.ToOADate();
				}
				case AxisFormat.Percentage:
					// The reverse of FormatNumber's scaling: "25" parses to 0.25.
					return Double.Parse(s,Culture)/100;
				default:
					return Double.Parse(s,Culture);
			}
		}

		internal void UpdateFormatString(bool bCustom)
		{
			if ((FormatFlags & ElementFlags.CustomFormat)==0)
			{
				// replace the string representation with the default
				switch (FormatType)
				{
					// DateTime uses the general short date and time pattern.
					case AxisFormat.DateTime:
						CustomFormatString="g"; break;
					case AxisFormat.Number:     
						// With 2 decimals this gives "N2", so 1234.5 shows as "1,234.50" in an
						// English culture.
						CustomFormatString="N" + DecimalPlaces.ToString(); break;
					case AxisFormat.Currency:  
						CustomFormatString="C" + DecimalPlaces.ToString(); break;
					case AxisFormat.Scientific: 
						CustomFormatString="E" + DecimalPlaces.ToString(); break;
					case AxisFormat.Percentage:    
						CustomFormatString="f"+ DecimalPlaces.ToString(); break;
					case AxisFormat.ShortDate:   
						CustomFormatString="d"; break;
					case AxisFormat.LongDate:  
						CustomFormatString="D"; break;
					case AxisFormat.Time:     
						CustomFormatString="T"; break;
					default:
						CustomFormatString="f"+ DecimalPlaces.ToString();
						break;
				}
			}

			// bCustom is passed on so the axis can tell a user change from an internal rebuild.
			if (Axis!=null)
				Axis.NotifyScaleChanged(bCustom);
		}
		#endregion

		#region Serialization

		#region Serialization and ShouldSerialize

		[EditorBrowsable(EditorBrowsableState.Never)]
		/// <summary>
		///	Called by designer in order to determine if the current value of 
		///	a property needs to be serialized. Returns true to allow serialization.
		/// </summary>
		public bool ShouldSerializeDecimals()
		{
			int nDefault=Axis.IsXAxisWithData() ? 0 : 2;
			return (DecimalPlaces!=nDefault);
		}

		#endregion
		#endregion
	}
}
