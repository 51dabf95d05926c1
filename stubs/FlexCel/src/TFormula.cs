// Stand-in for FlexCel.Core.TFormula: a formula given as its text, written to a cell by XlsFile.SetCellValue.
namespace FlexCel.Core
{
	public class TFormula
	{
		public string Text;

		public TFormula(string text)
		{
			Text = text;
		}
	}
}
