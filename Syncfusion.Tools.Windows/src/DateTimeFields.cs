using System;
using System.Drawing;
using System.Text;

namespace Syncfusion.Windows.Forms.Tools
{
	#region Field types
	/// <summary>
	/// The part of a date or time a field of a custom format shows.
	/// </summary>
	public enum FieldType
	{
		Day,
		Hour,
		Minute,
		Month,
		Seconds,
		/// <summary>Fixed text between the fields.</summary>
		String,
		Year
	}

	/// <summary>
	/// d, dd, ddd, dddd.
	/// </summary>
	public enum DayFormat
	{
		OneOrTwoDigit,
		TwoDigit,
		AbbreviatedName,
		FullName
	}

	/// <summary>
	/// M, MM, MMM, MMMM.
	/// </summary>
	public enum MonthFormat
	{
		OneOrTwoDigit,
		TwoDigit,
		AbbreviatedName,
		FullName
	}

	/// <summary>
	/// h, H, hh, HH.
	/// </summary>
	public enum HourFormat
	{
		OneOrTwoDigit12,
		OneOrTwoDigit24,
		TwoDigit12,
		TwoDigit24
	}

	/// <summary>
	/// m, mm.
	/// </summary>
	public enum MinuteFormat
	{
		OneOrTwoDigit,
		TwoDigit
	}

	/// <summary>
	/// s, ss.
	/// </summary>
	public enum SecondsFormat
	{
		OneOrTwoDigit,
		TwoDigit
	}

	/// <summary>
	/// The kind of up-down control editing a field: numbers or a list of names.
	/// </summary>
	public enum UDType
	{
		Numeric,
		Domain
	}
	#endregion

	/// <summary>
	/// One field of a custom date/time format: its type, the format of that type, and for a
	/// String field its text.
	/// </summary>
	[Serializable]
	public class FieldDefinition
	{
		#region Fields
		private FieldType m_type;
		private DayFormat m_dayFormat;
		private MonthFormat m_monthFormat;
		private HourFormat m_hourFormat;
		private MinuteFormat m_minuteFormat;
		private SecondsFormat m_secondsFormat;
		private string m_strStringData = string.Empty;
		#endregion

		#region Properties
		public FieldType Type
		{
			get { return m_type; }
			set { m_type = value; }
		}

		public DayFormat DayFormat
		{
			get { return m_dayFormat; }
			set { m_dayFormat = value; }
		}

		public MonthFormat MonthFormat
		{
			get { return m_monthFormat; }
			set { m_monthFormat = value; }
		}

		public HourFormat HourFormat
		{
			get { return m_hourFormat; }
			set { m_hourFormat = value; }
		}

		public MinuteFormat MinuteFormat
		{
			get { return m_minuteFormat; }
			set { m_minuteFormat = value; }
		}

		public SecondsFormat SecondsFormat
		{
			get { return m_secondsFormat; }
			set { m_secondsFormat = value; }
		}

		public string StringData
		{
			get { return m_strStringData; }
			set { m_strStringData = value; }
		}
		#endregion
	}

	/// <summary>
	/// The up-down control that edits one field of a DateTimePickerExt custom format.
	/// </summary>
	public interface IUpDownExt
	{
		FieldDefinition FieldDef { get; set; }
		UDType Type { get; }
		bool ShowSpinButtons { get; set; }
		bool ShowSpinOnFocus { get; set; }
		int GetMaxTextWidth(Graphics g);
		void SetValue(int val, int max);
	}

	/// <summary>
	/// Splits a custom DateTimePicker format into fields: runs of d, M, y, h, H, m and s become
	/// date and time fields, everything else fixed text. Text in single or double quotes and a
	/// character after a backslash are fixed text too.
	/// </summary>
	public sealed class DateTimeCustomFormatParser
	{
		private DateTimeCustomFormatParser()
		{
		}

		public static FieldDefinitionCollection Parse(string format)
		{
			FieldDefinitionCollection fields = new FieldDefinitionCollection();
			StringBuilder text = new StringBuilder();
			int i = 0;
			string strFormat = (format == null) ? string.Empty : format;
			while (i < strFormat.Length)
			{
				char c = strFormat[i];
				if (c == '\'' || c == '"')
				{
					int iEnd = strFormat.IndexOf(c, i + 1);
					if (iEnd < 0)
						iEnd = strFormat.Length;
					text.Append(strFormat, i + 1, iEnd - i - 1);
					i = iEnd + 1;
					continue;
				}
				if (c == '\\' && i + 1 < strFormat.Length)
				{
					text.Append(strFormat[i + 1]);
					i += 2;
					continue;
				}
				int iRun = 1;
				while (i + iRun < strFormat.Length && strFormat[i + iRun] == c)
					iRun++;
				FieldDefinition field = CreateField(c, iRun);
				if (field == null)
				{
					text.Append(c, iRun);
				}
				else
				{
					AddText(fields, text);
					fields.Add(field);
				}
				i += iRun;
			}
			AddText(fields, text);
			return fields;
		}

		/// <summary>
		/// The field for a run of count letters c, or null when c is not a field letter.
		/// </summary>
		private static FieldDefinition CreateField(char c, int count)
		{
			FieldDefinition field = new FieldDefinition();
			switch (c)
			{
				case 'd':
					field.Type = FieldType.Day;
					field.DayFormat = count == 1 ? DayFormat.OneOrTwoDigit : count == 2 ? DayFormat.TwoDigit : count == 3 ? DayFormat.AbbreviatedName : DayFormat.FullName;
					break;
				case 'M':
					field.Type = FieldType.Month;
					field.MonthFormat = count == 1 ? MonthFormat.OneOrTwoDigit : count == 2 ? MonthFormat.TwoDigit : count == 3 ? MonthFormat.AbbreviatedName : MonthFormat.FullName;
					break;
				case 'y':
					field.Type = FieldType.Year;
					break;
				case 'h':
					field.Type = FieldType.Hour;
					field.HourFormat = count == 1 ? HourFormat.OneOrTwoDigit12 : HourFormat.TwoDigit12;
					break;
				case 'H':
					field.Type = FieldType.Hour;
					field.HourFormat = count == 1 ? HourFormat.OneOrTwoDigit24 : HourFormat.TwoDigit24;
					break;
				case 'm':
					field.Type = FieldType.Minute;
					field.MinuteFormat = count == 1 ? MinuteFormat.OneOrTwoDigit : MinuteFormat.TwoDigit;
					break;
				case 's':
					field.Type = FieldType.Seconds;
					field.SecondsFormat = count == 1 ? SecondsFormat.OneOrTwoDigit : SecondsFormat.TwoDigit;
					break;
				default:
					return null;
			}
			return field;
		}

		/// <summary>
		/// Fixed text gathered so far becomes one String field.
		/// </summary>
		private static void AddText(FieldDefinitionCollection fields, StringBuilder text)
		{
			if (text.Length == 0)
				return;
			FieldDefinition field = new FieldDefinition();
			field.Type = FieldType.String;
			field.StringData = text.ToString();
			fields.Add(field);
			text.Length = 0;
		}
	}
}
