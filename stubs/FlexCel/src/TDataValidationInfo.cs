// Stand-in for FlexCel.Core.TDataValidationInfo and its enums: a data validation rule that
// XlsFile.AddDataValidation writes on a range.
namespace FlexCel.Core
{
	#region Enumerators
	public enum TDataValidationDataType
	{
		Custom
	}

	public enum TDataValidationIcon
	{
		Information
	}
	#endregion

	public class TDataValidationInfo
	{
		public TDataValidationDataType ValidationType;
		public string FirstFormula;
		public bool InCellDropDown;
		public bool ShowErrorBox;
		public string ErrorBoxCaption;
		public string ErrorBoxText;
		public TDataValidationIcon ErrorIcon;
	}
}
