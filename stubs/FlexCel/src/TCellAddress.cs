// Stand-in for FlexCel.Core.TCellAddress: a 1-based cell address written in A1 style.
using ClosedXML.Excel;

namespace FlexCel.Core
{
	public class TCellAddress
	{
		#region Variables
		private int m_iRow;
		private int m_iCol;
		private bool m_bRowAbsolute;
		private bool m_bColAbsolute;
		#endregion

		public TCellAddress(int row, int col, bool rowAbsolute, bool colAbsolute)
		{
			m_iRow = row;
			m_iCol = col;
			m_bRowAbsolute = rowAbsolute;
			m_bColAbsolute = colAbsolute;
		}

		/// <summary>
		/// For example $B$3 for row 3, column 2, both absolute.
		/// </summary>
		public string CellRef
		{
			get
			{
				return (m_bColAbsolute ? "$" : "") + XLHelper.GetColumnLetterFromNumber(m_iCol)
					+ (m_bRowAbsolute ? "$" : "") + m_iRow.ToString();
			}
		}
	}
}
