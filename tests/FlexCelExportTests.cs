using System.IO;
using System.Linq;
using ClosedXML.Excel;
using FlexCel.Core;
using FlexCel.XlsAdapter;
using Xunit;

namespace Dradevo.Tests
{
	public class FlexCelExportTests
	{
		[Fact]
		public void SaveWritesSheetsCellsFormulasAndNamesAsSet()
		{
			XlsFile xls = new XlsFile(true);
			xls.NewFile(2);
			xls.ActiveSheet = 2;
			xls.SheetName = "Yield";
			xls.SetCellValue(3, 4, 1.5);
			xls.SetCellValue(3, 5, "");
			xls.SetCellValue(3, 7, new TFormula("=AVERAGE(OFFSET(G3,0,-2,1,-1*rng_Cols))"));
			TXlsNamedRange range = new TXlsNamedRange();
			range.Name = "rng_Dep";
			range.NameSheetIndex = 2;
			range.RangeFormula = "=" + new TCellAddress(3, 4, true, true).CellRef + ":" + new TCellAddress(10, 5, true, true).CellRef;
			xls.SetNamedRange(range);
			range = new TXlsNamedRange();
			range.Name = "rng_Cols";
			range.NameSheetIndex = 2;
			range.RangeFormula = "=2";
			xls.SetNamedRange(range);
			xls.SetRowHidden(12, true);
			// The export's own file filter is *.xls: the stand-in still writes an .xlsx workbook there.
			string strPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xls");
			xls.Save(strPath);

			try
			{
				using (FileStream stream = File.OpenRead(strPath))
				using (XLWorkbook book = new XLWorkbook(stream))
				{
					Assert.Equal(new[] { "Sheet1", "Yield" }, book.Worksheets.Select(w => w.Name).ToArray());
					IXLWorksheet sheet = book.Worksheet("Yield");
					Assert.Equal(1.5, sheet.Cell(3, 4).GetDouble());
					Assert.True(sheet.Cell(3, 5).IsEmpty());
					Assert.Equal("AVERAGE(OFFSET(G3,0,-2,1,-1*rng_Cols))", sheet.Cell(3, 7).FormulaA1);
					Assert.Equal("Yield!$D$3:$E$10", sheet.DefinedNames.DefinedName("rng_Dep").RefersTo);
					Assert.Equal("2", sheet.DefinedNames.DefinedName("rng_Cols").RefersTo);
					Assert.Empty(book.DefinedNames);
					Assert.True(sheet.Row(12).IsHidden);
				}
			}
			finally
			{
				File.Delete(strPath);
			}
		}
	}
}
