// Stand-in for FlexCel.Core.TXlsNamedRange: a defined name, kept by XlsFile.SetNamedRange.
namespace FlexCel.Core
{
	public class TXlsNamedRange
	{
		public string Name;
		/// <summary>
		/// The 1-based sheet the name belongs to; 0 makes it a workbook name.
		/// </summary>
		public int NameSheetIndex;
		/// <summary>
		/// What the name stands for, with a leading "=": a range such as =$A$1:$D$10 or a constant.
		/// </summary>
		public string RangeFormula;
	}
}
