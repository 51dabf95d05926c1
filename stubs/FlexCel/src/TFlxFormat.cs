// Stand-in for FlexCel.Core's cell format types (TFlxFormat, its font and fill, TExcelColor and the
// enums the callers name). Only what VeldeVan.Dradevo.DOE calls; XlsFile applies them through ClosedXML.
using System.Drawing;

namespace FlexCel.Core
{
	#region Enumerators
	public enum TBuiltInStyle
	{
		Normal
	}

	public enum TThemeColor
	{
		Foreground1
	}

	public enum TFlxPatternStyle
	{
		/// <summary>
		/// No fill: the pattern of the default format.
		/// </summary>
		None,
		Solid
	}
	#endregion

	/// <summary>
	/// A colour given either as RGB or as a theme colour.
	/// </summary>
	public struct TExcelColor
	{
		#region Variables
		private bool m_bIsTheme;
		private TThemeColor m_ThemeColor;
		private Color m_Color;
		#endregion

		public static TExcelColor FromTheme(TThemeColor themeColor)
		{
			TExcelColor result = new TExcelColor();
			result.m_bIsTheme = true;
			result.m_ThemeColor = themeColor;
			return result;
		}

		public static implicit operator TExcelColor(Color color)
		{
			TExcelColor result = new TExcelColor();
			result.m_Color = color;
			return result;
		}

		internal bool IsTheme
		{
			get { return m_bIsTheme; }
		}

		internal TThemeColor ThemeColor
		{
			get { return m_ThemeColor; }
		}

		internal Color RGB
		{
			get { return m_Color; }
		}
	}

	public class TFlxFont
	{
		public string Name;
		/// <summary>
		/// The size in twentieths of a point.
		/// </summary>
		public int Size20;
		public TExcelColor Color;
		public int Family;

		internal TFlxFont Clone()
		{
			return (TFlxFont)MemberwiseClone();
		}
	}

	public class TFlxFillPattern
	{
		public TFlxPatternStyle Pattern;
		public TExcelColor FgColor;

		internal TFlxFillPattern Clone()
		{
			return (TFlxFillPattern)MemberwiseClone();
		}
	}

	/// <summary>
	/// A cell format. XlsFile hands out copies, so changing one never changes a stored format.
	/// </summary>
	public class TFlxFormat
	{
		public TFlxFont Font = new TFlxFont();
		public TFlxFillPattern FillPattern = new TFlxFillPattern();
		public bool Locked = true;

		internal TFlxFormat Clone()
		{
			TFlxFormat result = (TFlxFormat)MemberwiseClone();
			result.Font = Font.Clone();
			result.FillPattern = FillPattern.Clone();
			return result;
		}
	}
}
