// Stand-in for FlexCel.XlsAdapter.XlsFile, the spreadsheet that the program builds and saves.
// Only the members that the program calls; each hands on to a ClosedXML workbook, so that Save writes
// a real .xlsx workbook (whatever the file's extension) with the cells, formulas, names, formats,
// validations and protection that the calls set. Rows, columns and sheets are 1-based.
using System;
using System.Collections.Generic;
using System.IO;
using ClosedXML.Excel;
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
	public class XlsFile
	{
		#region Variables
		private XLWorkbook m_Workbook;
		private int m_iActiveSheet;
		private bool m_bAllowOverwritingFiles;
		private List<TFlxFormat> m_Formats = new List<TFlxFormat>();
		private TProtection m_Protection;
		public TRecalcMode RecalcMode;
		public bool RecalcForced;
		#endregion

		/// <summary>
		/// allowOverwritingFiles: whether Save may replace a file that is already there.
		/// </summary>
		public XlsFile(bool allowOverwritingFiles)
		{
			m_bAllowOverwritingFiles = allowOverwritingFiles;
			m_Protection = new TProtection(delegate { return Sheet; });
		}

		/// <summary>
		/// Starts an empty workbook of sheetCount sheets (Sheet1, Sheet2, ...), the first one active.
		/// </summary>
		public void NewFile(int sheetCount)
		{
			m_Workbook = new XLWorkbook();
			for (int i = 1; i <= sheetCount; i++)
				m_Workbook.AddWorksheet("Sheet" + i.ToString());
			m_iActiveSheet = 1;
			m_Formats.Clear();
		}

		public int ActiveSheet
		{
			get { return m_iActiveSheet; }
			set { m_iActiveSheet = value; }
		}

		/// <summary>
		/// The name of the active sheet.
		/// </summary>
		public string SheetName
		{
			get { return Sheet.Name; }
			set { Sheet.Name = value; }
		}

		private IXLWorksheet Sheet
		{
			get { return m_Workbook.Worksheet(m_iActiveSheet); }
		}

		public TProtection Protection
		{
			get { return m_Protection; }
		}

		/// <summary>
		/// Writes a number, a text, or a TFormula into a cell of the active sheet. An empty text or
		/// null leaves the cell empty.
		/// </summary>
		public void SetCellValue(int row, int col, object value)
		{
			IXLCell cell = Sheet.Cell(row, col);
			TFormula formula = value as TFormula;
			if (formula != null)
				cell.FormulaA1 = formula.Text;
			else if (value == null || (value is string && ((string)value).Length == 0))
				cell.Value = Blank.Value;
			else
				cell.Value = XLCellValue.FromObject(value);
		}

		/// <summary>
		/// Defines (or redefines) a name: on its sheet when NameSheetIndex is set, else on the workbook.
		/// </summary>
		public void SetNamedRange(TXlsNamedRange range)
		{
			string strRefersTo = range.RangeFormula.TrimStart('=');
			IXLDefinedNames names = range.NameSheetIndex > 0
				? m_Workbook.Worksheet(range.NameSheetIndex).DefinedNames
				: m_Workbook.DefinedNames;
			if (names.Contains(range.Name))
				names.Delete(range.Name);
			names.Add(range.Name, strRefersTo);
		}

		public void SetRowHidden(int row, bool hidden)
		{
			if (hidden)
				Sheet.Row(row).Hide();
			else
				Sheet.Row(row).Unhide();
		}

		public void AddDataValidation(TXlsCellRange range, TDataValidationInfo info)
		{
			IXLDataValidation validation = Sheet.Range(range.Top, range.Left, range.Bottom, range.Right).CreateDataValidation();
			validation.Custom(info.FirstFormula.TrimStart('='));
			validation.InCellDropdown = info.InCellDropDown;
			validation.ShowErrorMessage = info.ShowErrorBox;
			validation.ErrorTitle = info.ErrorBoxCaption;
			validation.ErrorMessage = info.ErrorBoxText;
			validation.ErrorStyle = XLErrorStyle.Information;
		}

		#region Formats
		public string GetBuiltInStyleName(TBuiltInStyle style, int level)
		{
			return style.ToString();
		}

		/// <summary>
		/// A copy of the named style; the workbook has the built-in Normal style, which is its default format.
		/// </summary>
		public TFlxFormat GetStyle(string name)
		{
			if (name != GetBuiltInStyleName(TBuiltInStyle.Normal, 0))
				throw new ArgumentException("There is no style named " + name);
			return GetDefaultFormat;
		}

		/// <summary>
		/// A copy of the workbook's default cell format.
		/// </summary>
		public TFlxFormat GetDefaultFormat
		{
			get
			{
				TFlxFormat format = new TFlxFormat();
				format.Font.Name = m_Workbook.Style.Font.FontName;
				format.Font.Size20 = (int)Math.Round(m_Workbook.Style.Font.FontSize * 20);
				format.Font.Color = TExcelColor.FromTheme(TThemeColor.Foreground1);
				format.Font.Family = (int)m_Workbook.Style.Font.FontFamilyNumbering;
				format.FillPattern.Pattern = TFlxPatternStyle.None;
				format.Locked = m_Workbook.Style.Protection.Locked;
				return format;
			}
		}

		/// <summary>
		/// Keeps a copy of the format and returns the index that SetCellFormat takes.
		/// </summary>
		public int AddFormat(TFlxFormat format)
		{
			m_Formats.Add(format.Clone());
			return m_Formats.Count - 1;
		}

		public void SetCellFormat(int row, int col, int formatIndex)
		{
			TFlxFormat format = m_Formats[formatIndex];
			IXLStyle style = Sheet.Cell(row, col).Style;
			style.Font.FontName = format.Font.Name;
			style.Font.FontSize = format.Font.Size20 / 20.0;
			style.Font.FontColor = ToXLColor(format.Font.Color);
			style.Font.FontFamilyNumbering = (XLFontFamilyNumberingValues)format.Font.Family;
			if (format.FillPattern.Pattern == TFlxPatternStyle.Solid)
				style.Fill.BackgroundColor = ToXLColor(format.FillPattern.FgColor);
			else
				style.Fill.PatternType = XLFillPatternValues.None;
			style.Protection.Locked = format.Locked;
		}

		private static XLColor ToXLColor(TExcelColor color)
		{
			return color.IsTheme ? XLColor.FromTheme(XLThemeColor.Text1) : XLColor.FromColor(color.RGB);
		}
		#endregion

		/// <summary>
		/// ClosedXML's own engine lacks functions that the program's formulas use (OFFSET), so the
		/// workbook is marked for the program that opens it to calculate it; RecalcForced asks for
		/// every formula, not only the ones that need it.
		/// </summary>
		public void Recalc()
		{
			m_Workbook.FullCalculationOnLoad = true;
			m_Workbook.ForceFullCalculation = RecalcForced;
		}

		/// <summary>
		/// Writes the workbook as .xlsx to fileName, whatever its extension.
		/// </summary>
		public void Save(string fileName)
		{
			using (FileStream stream = new FileStream(fileName, m_bAllowOverwritingFiles ? FileMode.Create : FileMode.CreateNew))
			{
				m_Workbook.SaveAs(stream);
			}
		}
	}
}
