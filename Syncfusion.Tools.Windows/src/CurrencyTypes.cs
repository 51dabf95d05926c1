using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// What CurrencyTextBox.Text gives and copies: the formatted text or the digits only.
	/// </summary>
	public enum CurrencyClipModes
	{
		ExcludeFormatting,
		IncludeFormatting
	}

	/// <summary>
	/// An ambient culture that CurrencyTextBox uses in place of the one assigned.
	/// </summary>
	public enum SpecialCultureValues
	{
		None,
		CurrentCulture,
		InstalledCulture,
		UICulture
	}

	/// <summary>
	/// Input that CurrencyTextBox refused: the text it would have given and where the edit began.
	/// </summary>
	public class ValidationErrorArgs : EventArgs
	{
		private string m_strInvalidText;
		private int m_iStartPosition;

		public ValidationErrorArgs(string invalidText, int startPosition)
		{
			m_strInvalidText = invalidText;
			m_iStartPosition = startPosition;
		}

		public string InvalidText
		{
			get { return m_strInvalidText; }
		}

		public int StartPosition
		{
			get { return m_iStartPosition; }
		}
	}

	public delegate void ValidationErrorEventHandler(object sender, ValidationErrorArgs e);
}
