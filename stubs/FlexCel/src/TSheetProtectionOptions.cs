// Stand-in for FlexCel.Core.TSheetProtectionOptions and the object behind XlsFile.Protection:
// protects the active sheet, allowing only what the options allow.
using ClosedXML.Excel;

namespace FlexCel.Core
{
	public class TSheetProtectionOptions
	{
		public bool Contents;
		public bool SelectLockedCells;
		public bool SelectUnlockedCells;

		/// <summary>
		/// Starts every option at allValues.
		/// </summary>
		public TSheetProtectionOptions(bool allValues)
		{
			Contents = allValues;
			SelectLockedCells = allValues;
			SelectUnlockedCells = allValues;
		}
	}

	public class TProtection
	{
		private System.Func<IXLWorksheet> m_GetActiveSheet;

		internal TProtection(System.Func<IXLWorksheet> getActiveSheet)
		{
			m_GetActiveSheet = getActiveSheet;
		}

		/// <summary>
		/// With Contents set, protects the active sheet (a null password leaves it without one).
		/// </summary>
		public void SetSheetProtection(string password, TSheetProtectionOptions options)
		{
			IXLWorksheet sheet = m_GetActiveSheet();
			if (!options.Contents)
			{
				sheet.Unprotect();
				return;
			}
			IXLSheetProtection protection = password == null ? sheet.Protect() : sheet.Protect(password);
			protection.AllowedElements = XLSheetProtectionElements.None;
			protection.AllowElement(XLSheetProtectionElements.SelectLockedCells, options.SelectLockedCells);
			protection.AllowElement(XLSheetProtectionElements.SelectUnlockedCells, options.SelectUnlockedCells);
		}
	}
}
