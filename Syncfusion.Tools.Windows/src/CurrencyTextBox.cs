/*
 * Holds a decimal currency amount in a single-line Windows Forms text box and shows it through a
 * private NumberFormatInfo that is copied from a chosen culture and can be adjusted field by
 * field. ProcessKeyMessage intercepts typed characters, Backspace and Delete. Each edit works on a
 * string copy of the text through DeleteSelectedText and RemoveFormatting, and parses the result
 * back to a decimal with GetDecimalValue. It then rewrites the whole text through
 * ApplyFormattingAndSetCurrencyText and restores the caret by counting digits in
 * PositionCursorAfterEdit. The sign lives in the isNegative flag and not in the text, and
 * NullState swaps the display for NullString. Format setters snapshot the old format before
 * changing it, because CurrencyFormatChanged must reparse the shown text with the format that
 * produced it, a step skipped between BeginInit and EndInit.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing.Design;
using Syncfusion.Windows.Forms;
using Syncfusion.Documentation;

namespace Syncfusion.Windows.Forms.Tools
{

    /// <summary>
    /// Summary description for CurrencyTextBox.
    /// </summary>
    [ToolboxItem(true), ToolboxBitmap(typeof(CurrencyTextBox), "ToolboxIcons.CurrencyTextBox.ico"),
    LicenseProvider("Syncfusion.Licensing.FusionLicenseProvider, _FusionLic, Version=1.0.0.0, Culture=neutral, PublicKeyToken=632609b4d040f6b4")]
    public class CurrencyTextBox : TextBox, System.ComponentModel.ISupportInitialize
    {
        /// <summary>
        /// Default and ceiling for CurrencyNumberDigits: the setter keeps only values below it,
        /// ResetCurrencyNumberDigits restores it, and ShouldSerializeCurrencyNumberDigits compares
        /// against it. It is a static field that is not readonly, so a single value is shared by
        /// all instances.
        /// </summary>
        private static int MaxNumberLength = 27;

        /// <summary>
        /// Win32 message identifiers tested in ProcessKeyMessage: a key-down message carries a
        /// virtual key code in WParam, and a character message carries the typed character.
        /// </summary>
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_CHAR = 0x0102;
        /// <summary>
        /// Written into Message.Result whenever ProcessKeyMessage consumes a message itself instead
        /// of handing it to the base TextBox.
        /// </summary>
        private const int KEY_EATEN = 3;

        /// <summary>
        /// Colors that SetControlColor assigns to ForeColor, chosen by the isNegative flag rather
        /// than by reading the text.
        /// </summary>
        private Color negativeColor = Color.Red;
        private Color positiveColor = Color.Black;
        private Color colorForeground;
        /// <summary>
        /// Upper limit on digits before the decimal separator, enforced by CanInsert when text is
        /// typed, pasted or assigned; fraction digits are limited separately through
        /// CurrencyDecimalDigits.
        /// </summary>
        private int currencyNumberDigitsValue = MaxNumberLength;
        /// <summary>
        /// Private, writable format used by ApplyFormatting to write the amount and by
        /// GetDecimalValue to parse it. The NumberFormatInfoObject getter creates it lazily, and
        /// the format properties then change its fields in place; a caller's object is copied into
        /// it, never stored.
        /// </summary>
        private NumberFormatInfo numberFormatInfoObject = null;
        /// <summary>
        /// True between BeginInit and EndInit; while it is set, CurrencyFormatChanged skips its
        /// reparse and the Culture setter only records the culture.
        /// </summary>
        private bool inInit = false;
        /// <summary>
        /// Sign of the amount, kept apart from the text because RemoveFormatting usually drops the
        /// sign. ApplyFormattingAndSetCurrencyText sets it from the value written,
        /// HandleSubtractKey toggles it, InsertString clears it when the whole text is being
        /// replaced, and GetDecimalValue uses it to turn a parsed positive value negative.
        /// </summary>
        private bool isNegative = false;
        /// <summary>
        /// While true, OnTextChanged does not raise TextChanged; ApplyFormattingAndSetCurrencyText
        /// sets it around its intermediate writes.
        /// </summary>
        private bool ignoreTextChange = false;
        /// <summary>
        /// Selects what the Text getter returns and what Copy puts on the clipboard: either the
        /// displayed string or the digits-and-separator form produced by RemoveFormatting.
        /// </summary>
        private CurrencyClipModes clipMode;
        /// <summary>
        /// Edit menu installed as the control's ContextMenu; the items are kept in fields so the
        /// popup handler can enable and disable them.
        /// </summary>
        private ContextMenu editMenu;
        private MenuItem miUndo;
        private MenuItem miCut;
        private MenuItem miCopy;
        private MenuItem miPaste;
        /// <summary>
        /// Text as it stood before the most recent formatted write; CanUndo compares it with the
        /// current text, and Undo writes it back through the Text setter.
        /// </summary>
        private string undoBufferText;
        private string redoBufferText;
        /// <summary>
        /// Culture the format is copied from; it starts as a new CultureInfo built from the current
        /// thread culture's LCID.
        /// </summary>
        private CultureInfo selectedCulture = new CultureInfo(CultureInfo.CurrentCulture.LCID);
        private bool useLocaleDefault = true;
        /// <summary>
        /// Chooses whether the Culture setter keeps the assigned culture or substitutes the thread
        /// culture, the UI culture or the installed UI culture.
        /// </summary>
        private SpecialCultureValues specialCultureValue = SpecialCultureValues.None;
        /// <summary>
        /// Parent-culture names of right-to-left languages; ApplyRightToLeft looks up
        /// Culture.Parent.Name in this list.
        /// </summary>
        private ArrayList rightToLeftCultures = new ArrayList();
        private bool useUserOverride = true;
        /// <summary>
        /// Text shown instead of a formatted amount while NullState is true.
        /// </summary>
        private string nullString = "0";
        /// <summary>
        /// When true, ApplyFormatting returns NullString instead of a currency string. DecimalValue
        /// = 0 and Text = null set it, and each InsertString clears it before doing anything else.
        /// </summary>
        private bool nullState = false;
        /// <summary>
        /// Lazily created provider handed to string.Format while NullState is true: zero currency
        /// decimals and an empty currency symbol.
        /// </summary>
        private NumberFormatInfo nullFormat = null;

        /// <summary>
        /// Runs once, before the first instance or static member is used. Type.GetType with a name
        /// that is not assembly-qualified searches only the calling assembly and mscorlib, so a
        /// null result leads to DesignTimeHelpers.LoadLicenseAssembly loading the provider that the
        /// class's LicenseProvider attribute names.
        /// </summary>
        static CurrencyTextBox()
        {
            if (Type.GetType("Syncfusion.Licensing.FusionLicenseProvider") == null)
            {
                DesignTimeHelpers.LoadLicenseAssembly();
            }
        }

        public CurrencyTextBox()
        {
            // License validation runs only when a designer hosts the control; at run time the
            // constructor goes straight to setup.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                LicenseManager.Validate(typeof(ToolsComp));		// Validate at Design Time
			
            // Language codes matched against the parent culture's name, so a specific culture such
            // as "ar-SA" is recognised through its parent "ar".
            rightToLeftCultures.Add("ar");
            rightToLeftCultures.Add("fa");
            rightToLeftCultures.Add("he");
            rightToLeftCultures.Add("ur");
            rightToLeftCultures.Add("syr");
            rightToLeftCultures.Add("div");
            isNegative = false;
            useLocaleDefault = true;
            this.currencyNumberDigitsValue = MaxNumberLength;
            this.negativeColor = Color.Red;
            this.positiveColor = Color.Black;
            this.colorForeground = Color.Black;
            this.nullString = "0";
            // ExcludeFormatting matches the DefaultValue attribute on ClipMode, so a designer sees
            // the property as unchanged and does not serialize it.
            clipMode = CurrencyClipModes.ExcludeFormatting;
            // Sets Multiline to false first, then InitializeContextMenu replaces the ContextMenu
            // so that edit commands go through this class's own Cut, Copy, Paste and Undo.
            this.InitializeComponent();
            this.InitializeContextMenu();
        }
        /// <summary>
        /// Specify if the individual globalization property changes are to be ignored.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance"), DefaultValue(true), RefreshProperties(RefreshProperties.All)]
        [Description("Specify if the individual globalization property changes are to be ignored.")]
        public bool UseLocaleDefault
        {
            get
            {
                return this.useLocaleDefault;
            }
            set
            {
                // The flag is stored, and the current format is then passed as the "previous"
                // format, so CurrencyFormatChanged reparses the text with the unchanged format and
                // writes it back.
                this.useLocaleDefault = value;
                CurrencyFormatChanged(this.NumberFormatInfoObject);
            }
        }
        /// <summary>
        /// Gets or sets the special culture for the text box.
        /// </summary>
        /// <value>Must be one of the values in the SpecialCultureValues enum.</value>
        [Browsable(true), Category("Appearance"), RefreshProperties(RefreshProperties.All)]
        public SpecialCultureValues SpecialCultureValue
        {
            get { return this.specialCultureValue; }
            set 
            {
                // Only stored here; the choice takes effect the next time Culture is assigned,
                // where it decides which culture is used.
                this.specialCultureValue = value;
            }
        }
        [Browsable(true)]
        [Category("Data")]
        [Description("The decimal value of the currency control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [RefreshProperties(RefreshProperties.All)]
        public decimal DecimalValue
        {
            get
            {
                // Reparses the displayed text on every read: RemoveFormatting keeps the digits and
                // the separator, and isNegative supplies the sign. Empty text reads as 0, because
                // RemoveFormatting turns a string with no digits into "0".
                return GetDecimalValue(base.Text, 0);
            }
            set
            {
                // Zero switches the display to NullString, so DecimalValue = 0 shows NullString
                // ("0" by default) rather than a formatted "$0.00". Any other value clears the
                // field directly and is formatted; ApplyFormattingAndSetCurrencyText also sets
                // isNegative from the value's sign.
                if (value == 0)
                {
                    NullState = true;
                }
                else
                {
                    nullState = false;
                }
                ApplyFormattingAndSetCurrencyText(value);
            }
        }
        [Browsable(false)]
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Description("The NumberFormaInfo object that will be used for formatting the currency string.")]
        public NumberFormatInfo NumberFormatInfoObject
        {
            get
            {
                // Built on first use from the current Culture. Only the listed currency fields are
                // copied, and every other field keeps the value a fresh NumberFormatInfo starts
                // with.
                if (this.numberFormatInfoObject == null)
                {
                    this.numberFormatInfoObject = new NumberFormatInfo();
                    this.numberFormatInfoObject.CurrencyDecimalDigits = Culture.NumberFormat.CurrencyDecimalDigits;
                    this.numberFormatInfoObject.CurrencyDecimalSeparator = Culture.NumberFormat.CurrencyDecimalSeparator;
                    // The number and percent separators are set equal to the currency ones, so
                    // whichever set the parser consults in GetDecimalValue matches the separator
                    // that RemoveFormatting writes into the raw text.
                    this.numberFormatInfoObject.NumberDecimalSeparator = Culture.NumberFormat.CurrencyDecimalSeparator;
                    this.numberFormatInfoObject.PercentDecimalSeparator = Culture.NumberFormat.CurrencyDecimalSeparator;
                    this.numberFormatInfoObject.CurrencyGroupSeparator = Culture.NumberFormat.CurrencyGroupSeparator;
                    this.numberFormatInfoObject.NumberGroupSeparator = Culture.NumberFormat.CurrencyGroupSeparator;
                    this.numberFormatInfoObject.PercentGroupSeparator = Culture.NumberFormat.CurrencyGroupSeparator;
                    this.numberFormatInfoObject.CurrencyGroupSizes = Culture.NumberFormat.CurrencyGroupSizes;
                    this.numberFormatInfoObject.CurrencyNegativePattern = Culture.NumberFormat.CurrencyNegativePattern;
                    this.numberFormatInfoObject.CurrencyPositivePattern = Culture.NumberFormat.CurrencyPositivePattern;
                    this.numberFormatInfoObject.CurrencySymbol = Culture.NumberFormat.CurrencySymbol;
                }
                return this.numberFormatInfoObject;
            }
            set
            {
                // The snapshot must be taken before any field is overwritten; if it were taken
                // afterwards, CurrencyFormatChanged would parse the old text with the new
                // separators.
                NumberFormatInfo previousFormat = GetCopyOfCurrentNumberFormatInfo();
                if (this.numberFormatInfoObject == null)
                {
                    this.numberFormatInfoObject = new NumberFormatInfo();
                }
                NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
                // A null assignment falls back to the current culture's own format.
                if (value != null)
                    numberFormatInfo = value;
                else
                    numberFormatInfo = Culture.NumberFormat;
                // Values are copied field by field into the private object instead of storing the
                // assigned one, so later property setters change this control's copy and not the
                // caller's object.
                this.numberFormatInfoObject.CurrencyDecimalDigits = numberFormatInfo.CurrencyDecimalDigits;
                this.numberFormatInfoObject.CurrencyDecimalSeparator = numberFormatInfo.CurrencyDecimalSeparator;
                this.numberFormatInfoObject.NumberDecimalSeparator = numberFormatInfo.CurrencyDecimalSeparator;
                this.numberFormatInfoObject.PercentDecimalSeparator = numberFormatInfo.CurrencyDecimalSeparator;
                this.numberFormatInfoObject.CurrencyGroupSeparator = numberFormatInfo.CurrencyGroupSeparator;
                this.numberFormatInfoObject.NumberGroupSeparator = numberFormatInfo.CurrencyGroupSeparator;
                this.numberFormatInfoObject.PercentGroupSeparator = numberFormatInfo.CurrencyGroupSeparator;
                this.numberFormatInfoObject.CurrencyGroupSizes = numberFormatInfo.CurrencyGroupSizes;
                this.numberFormatInfoObject.CurrencyNegativePattern = numberFormatInfo.CurrencyNegativePattern;
                this.numberFormatInfoObject.CurrencyPositivePattern = numberFormatInfo.CurrencyPositivePattern;
                this.numberFormatInfoObject.CurrencySymbol = numberFormatInfo.CurrencySymbol;
                CurrencyFormatChanged(previousFormat);
            }
        }
        /// <summary>
        /// Gets and sets the culture information for the control
        /// </summary>
        [Browsable(true)]
        [Localizable(true)]
        [Category("Appearance")]
        [Editor("Syncfusion.Windows.Forms.Tools.Design.CurrencyCultureEditor, Syncfusion.Tools.Design, Version=1.5.1.1, Culture=neutral, PublicKeyToken=3d67ed1f87d44c89", typeof(System.Drawing.Design.UITypeEditor))]
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public CultureInfo Culture
        {
            get
            {
                return selectedCulture;
            }

            set
            {
                // The assigned culture is kept only when SpecialCultureValue is None; the other
                // choices replace it with the thread culture, the current UI culture or the
                // installed UI culture.
                if (this.SpecialCultureValue == SpecialCultureValues.None)
                {
                    selectedCulture = value;
                }
                else if (this.SpecialCultureValue == SpecialCultureValues.CurrentCulture)
                {
                    selectedCulture = CultureInfo.CurrentCulture;
                }
                else if (this.SpecialCultureValue == SpecialCultureValues.UICulture)
                {
                    selectedCulture = CultureInfo.CurrentUICulture;
                }
                else if (this.SpecialCultureValue == SpecialCultureValues.InstalledCulture)
                {
                    selectedCulture = CultureInfo.InstalledUICulture;
                }
                // Outside initialization the culture's format is pushed through the
                // NumberFormatInfoObject setter, which reparses the existing text with the old
                // format. For example, "$1,234.50" under en-US becomes the same 1234.50 written in
                // the new culture's symbol and separators. Right-to-left layout is updated
                // afterwards; during initialization EndInit applies only the right-to-left step.
                if (!Initializing)
                {
                    this.NumberFormatInfoObject = Culture.NumberFormat;
                    ApplyRightToLeft();
                }
            }
        }
        [RefreshProperties(RefreshProperties.All)]
        [Category("Appearance")]
        [Browsable(true)]
        [Localizable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int CurrencyDecimalDigits
        {
            get
            {
                return NumberFormatInfoObject.CurrencyDecimalDigits;
            }

            set
            {
                NumberFormatInfo previousFormat = GetCopyOfCurrentNumberFormatInfo();
                // Currency, number and percent decimal digits are kept equal. Lowering 2 to 0
                // reparses "$12.34" as 12.34 and writes "$12", and the fraction is then gone from
                // the text.
                NumberFormatInfoObject.CurrencyDecimalDigits = value;
                NumberFormatInfoObject.NumberDecimalDigits = value;
                NumberFormatInfoObject.PercentDecimalDigits = value;
                CurrencyFormatChanged(previousFormat);
            }
        }

        /// <summary>
        /// Standard designer pattern: ShouldSerializeX returns true only when the property differs
        /// from the culture's value, and ResetX restores that value through the public setter, so a
        /// reset also reformats the text.
        /// </summary>
        private bool ShouldSerializeCurrencyDecimalDigits()
        {
            if (Culture.NumberFormat.CurrencyDecimalDigits != CurrencyDecimalDigits)
                return true;
            else
                return false;
        }

        private void ResetCurrencyDecimalDigits()
        {
            CurrencyDecimalDigits = Culture.NumberFormat.CurrencyDecimalDigits;
        }

        [RefreshProperties(RefreshProperties.All)]
        [Category("Appearance")]
        [Browsable(true)]
        [Localizable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string NegativeSign
        {
            get
            {
                return NumberFormatInfoObject.NegativeSign;
            }

            set
            {
                NumberFormatInfo previousFormat = GetCopyOfCurrentNumberFormatInfo();
                NumberFormatInfoObject.NegativeSign = value;
                CurrencyFormatChanged(previousFormat);
            }
        }

        protected bool ShouldSerializeNegativeSign()
        {
            if (Culture.NumberFormat.NegativeSign != NegativeSign)
                return true;
            else
                return false;
        }

        private void ResetNegativeSign()
        {
            NegativeSign = Culture.NumberFormat.NegativeSign;
        }

        [RefreshProperties(RefreshProperties.All)]
        [Category("Appearance")]
        [Browsable(true)]
        [Localizable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string CurrencyDecimalSeparator
        {
            get
            {
                return NumberFormatInfoObject.CurrencyDecimalSeparator;
            }

            set
            {
                // The first character of this separator also serves as the decimal key in
                // ProcessKeyMessage, and GetDecimalSeparatorPosition searches for the whole string
                // to split integer from fraction.
                NumberFormatInfo previousFormat = GetCopyOfCurrentNumberFormatInfo();
                NumberFormatInfoObject.CurrencyDecimalSeparator = value;
                NumberFormatInfoObject.NumberDecimalSeparator = value;
                NumberFormatInfoObject.PercentDecimalSeparator = value;
                CurrencyFormatChanged(previousFormat);
            }
        }

        protected bool ShouldSerializeCurrencyDecimalSeparator()
        {
            if (Culture.NumberFormat.CurrencyDecimalSeparator != CurrencyDecimalSeparator)
                return true;
            else
                return false;
        }

        private void ResetCurrencyDecimalSeparator()
        {
            CurrencyDecimalSeparator = Culture.NumberFormat.CurrencyDecimalSeparator;
        }

        [RefreshProperties(RefreshProperties.All)]
        [Category("Appearance")]
        [Browsable(true)]
        [Localizable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string CurrencyGroupSeparator
        {
            get
            {
                return NumberFormatInfoObject.CurrencyGroupSeparator;
            }

            set
            {
                NumberFormatInfo previousFormat = GetCopyOfCurrentNumberFormatInfo();
                // Group separators are not digits, so RemoveFormatting discards them whatever they
                // are set to; only the displayed output changes.
                NumberFormatInfoObject.CurrencyGroupSeparator = value;
                NumberFormatInfoObject.NumberGroupSeparator = value;
                NumberFormatInfoObject.PercentGroupSeparator = value;
                CurrencyFormatChanged(previousFormat);
            }
        }

        protected bool ShouldSerializeCurrencyGroupSeparator()
        {
            if (Culture.NumberFormat.CurrencyGroupSeparator != CurrencyGroupSeparator)
                return true;
            else
                return false;
        }

        private void ResetCurrencyGroupSeparator()
        {
            CurrencyGroupSeparator = Culture.NumberFormat.CurrencyGroupSeparator;
        }

        [RefreshProperties(RefreshProperties.All)]
        [Category("Appearance")]
        [Browsable(true)]
        [Localizable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int[] CurrencyGroupSizes
        {
            get
            {
                return NumberFormatInfoObject.CurrencyGroupSizes;
            }

            set
            {
                NumberFormatInfo previousFormat = GetCopyOfCurrentNumberFormatInfo();
                // Group sizes follow NumberFormatInfo rules: {3} writes 1234567 as "1,234,567",
                // and {3, 2} writes "12,34,567".
                NumberFormatInfoObject.CurrencyGroupSizes = value;
                CurrencyFormatChanged(previousFormat);
            }
        }

        protected bool ShouldSerializeCurrencyGroupSizes()
        {
            if (!Culture.NumberFormat.CurrencyGroupSizes.Equals(CurrencyGroupSizes))
                return true;
            else
                return false;
        }

        private void ResetCurrencyGroupSizes()
        {
            CurrencyGroupSizes = Culture.NumberFormat.CurrencyGroupSizes;
        }
        [RefreshProperties(RefreshProperties.All)]
        [Category("Appearance")]
        [Browsable(true)]
        [Localizable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int CurrencyNegativePattern
        {
            get
            {
                return NumberFormatInfoObject.CurrencyNegativePattern;
            }
            set
            {
                NumberFormatInfo previousFormat = GetCopyOfCurrentNumberFormatInfo();
                // NumberFormatInfo rejects an out-of-range pattern with
                // ArgumentOutOfRangeException before CurrencyFormatChanged runs, so the text stays
                // as it was.
                NumberFormatInfoObject.CurrencyNegativePattern = value;
                CurrencyFormatChanged(previousFormat);
            }
        }
        private bool ShouldSerializeCurrencyNegativePattern()
        {
            if (Culture.NumberFormat.CurrencyNegativePattern != CurrencyNegativePattern)
                return true;
            else
                return false;
        }

        private void ResetCurrencyNegativePattern()
        {
            CurrencyNegativePattern = Culture.NumberFormat.CurrencyNegativePattern;
        }
        [RefreshProperties(RefreshProperties.All)]
        [Category("Appearance")]
        [Browsable(true)]
        [Localizable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int CurrencyPositivePattern
        {
            get
            {
                return NumberFormatInfoObject.CurrencyPositivePattern;
            }

            set
            {
                NumberFormatInfo previousFormat = GetCopyOfCurrentNumberFormatInfo();
                // Positive patterns 0 to 3 place the symbol as "$n", "n$", "$ n" or "n $"; a space
                // or a trailing symbol changes where GetFirstDataPos and GetNextDataPos find
                // digits.
                NumberFormatInfoObject.CurrencyPositivePattern = value;
                CurrencyFormatChanged(previousFormat);
            }
        }

        private bool ShouldSerializeCurrencyPositivePattern()
        {
            if (Culture.NumberFormat.CurrencyPositivePattern != CurrencyPositivePattern)
                return true;
            else
                return false;
        }

        private void ResetCurrencyPositivePattern()
        {
            CurrencyPositivePattern = Culture.NumberFormat.CurrencyPositivePattern;
        }
        [RefreshProperties(RefreshProperties.All)]
        [Category("Appearance")]
        [Browsable(true)]
        [Localizable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string CurrencySymbol
        {
            get
            {
                return NumberFormatInfoObject.CurrencySymbol;
            }

            set
            {
                NumberFormatInfo previousFormat = GetCopyOfCurrentNumberFormatInfo();
                // Besides the output, the symbol is what GetDecimalSeparatorPosition and
                // IsInDecimalPosition look for when they locate the separator and the caret's part
                // of the number.
                NumberFormatInfoObject.CurrencySymbol = value;
                CurrencyFormatChanged(previousFormat);
            }
        }

        private bool ShouldSerializeCurrencySymbol()
        {
            if (!Culture.NumberFormat.CurrencySymbol.Equals(CurrencySymbol))
                return true;
            else
                return false;
        }

        private void ResetCurrencySymbol()
        {
            CurrencySymbol = Culture.NumberFormat.CurrencySymbol;
        }
        [Localizable(true)]
        [Browsable(true)]
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int CurrencyNumberDigits
        {
            get
            {
                return this.currencyNumberDigitsValue;
            }

            set
            {
                // Values of MaxNumberLength or more are ignored without error: with the default of
                // 27, setting 30 keeps the old limit while 10 is accepted. The limit applies to
                // later inserts and does not trim digits already shown.
                if (value < MaxNumberLength)
                {
                    this.currencyNumberDigitsValue = value;
                }
            }
        }

        private bool ShouldSerializeCurrencyNumberDigits()
        {
            // Serialized only when the limit differs from MaxNumberLength.
            return !(CurrencyNumberDigits == MaxNumberLength);
        }

        private void ResetCurrencyNumberDigits()
        {
            CurrencyNumberDigits = MaxNumberLength;
        }

        private NumberFormatInfo GetCopyOfCurrentNumberFormatInfo()
        {
            // Field-by-field copy of the current format, taken before a setter changes anything,
            // so CurrencyFormatChanged can parse the old text with the separators and patterns
            // that wrote it.
            NumberFormatInfo previousFormat = new NumberFormatInfo();
            // The getter creates the object when it is absent, so this check always passes and the
            // copy is always filled.
            if (this.NumberFormatInfoObject != null)
            {
                previousFormat.CurrencyDecimalDigits = this.NumberFormatInfoObject.CurrencyDecimalDigits;
                previousFormat.CurrencyDecimalSeparator = this.NumberFormatInfoObject.CurrencyDecimalSeparator;
                previousFormat.NumberDecimalSeparator = this.NumberFormatInfoObject.NumberDecimalSeparator;
                previousFormat.PercentDecimalSeparator = this.NumberFormatInfoObject.PercentDecimalSeparator;
                previousFormat.CurrencyGroupSeparator = this.NumberFormatInfoObject.CurrencyGroupSeparator;
                previousFormat.NumberGroupSeparator = this.NumberFormatInfoObject.NumberGroupSeparator;
                previousFormat.PercentGroupSeparator = this.NumberFormatInfoObject.PercentGroupSeparator;
                previousFormat.CurrencyGroupSizes = this.NumberFormatInfoObject.CurrencyGroupSizes;
                previousFormat.CurrencyNegativePattern = this.NumberFormatInfoObject.CurrencyNegativePattern;
                previousFormat.CurrencyPositivePattern = this.NumberFormatInfoObject.CurrencyPositivePattern;
                previousFormat.CurrencySymbol = this.NumberFormatInfoObject.CurrencySymbol;
            }
            return previousFormat;
        }
        [Category("Culture")]
        [Browsable(true)]
        public bool UseUserOverride
        {
            get { return this.useUserOverride; }
            set { this.useUserOverride = value; }
        }

        [Browsable(true)]
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color NegativeColor
        {
            get
            {
                return negativeColor;
            }

            set
            {
                // Applied straight away through SetControlColor, so an amount already shown
                // recolors without being reformatted.
                negativeColor = value;
                SetControlColor();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Category("Appearance")]
        public Color PositiveColor
        {
            get
            {
                return positiveColor;
            }

            set
            {
                positiveColor = value;
                SetControlColor();
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(CurrencyClipModes.ExcludeFormatting)]
        [Browsable(true)]
        [Category("Appearance")]
        public CurrencyClipModes ClipMode
        {
            get
            {
                return this.clipMode;
            }

            set
            {
                // Raises PropertyChanged so that bound listeners see the new mode.
                this.clipMode = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ClipMode"));
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        public override string Text
        {
            get
            {
                // With ExcludeFormatting the displayed string, symbol and separators included, is
                // returned; any other mode returns RemoveFormatting's digits and separator, for
                // example "1234.50" for "$1,234.50".
                if (ClipMode == CurrencyClipModes.ExcludeFormatting)
                {
                    return FormattedText;
                }
                else
                {
                    return this.ClipText;
                }
            }
            set
            {
                // A null value becomes NullString. InsertString clears NullState again at its
                // start, so the string is parsed and formatted like any other input.
                if (value == null)
                {
                    value = this.NullString;
                    NullState = true;
                }
                else
                {
                    NullState = false;
                }
                // The whole text is selected so that InsertString replaces it entirely; with
                // everything selected, InsertString also resets isNegative, and RemoveFormatting
                // keeps a leading '-'. Text = "1234.5" under en-US therefore shows "$1,234.50",
                // and Text = "-5" becomes a negative amount.
                base.SelectionStart = 0;
                SelectionLength = base.Text.Length;
                InsertString(value);
                // Raised after the formatted text has been written.
                OnPropertyChanged(new PropertyChangedEventArgs("Text"));
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public NumberFormatInfo NullFormat
        {
            get
            {
                // Created on first read and then reused.
                if (this.nullFormat == null)
                {
                    this.nullFormat = new NumberFormatInfo();
                    this.nullFormat.CurrencyDecimalDigits = 0;
                    this.nullFormat.CurrencySymbol = string.Empty;
                }
                return this.nullFormat;
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Category("Appearance")]
        public string ClipText
        {
            get
            {
                // Recomputed from the displayed text on each read; "$1,234.50" gives "1234.50".
                // Whether a leading '-' survives depends on the control's current selection, since
                // RemoveFormatting checks it.
                string clipText = RemoveFormatting(base.Text);
                return clipText;
            }
        }
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string FormattedText
        {
            get
            {
                // The text exactly as shown, with no processing.
                return base.Text;
            }
        }

        [RefreshProperties(RefreshProperties.All)]
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Specify the string to be displayed when the DecimalValue is 0.")]
        public string NullString
        {
            get
            {
                return this.nullString;
            }
            set
            {
                this.nullString = value;
                // Rewrites the current amount so that a new null string appears immediately
                // whenever NullState is set.
                ApplyFormattingAndSetCurrencyText(GetDecimalValue(base.Text, 0));
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool NullState
        {
            get
            {
                return this.nullState;
            }

            set
            {
                this.nullState = value;
            }
        }
        public void BeginInit()
        {
            // A nested call throws; designer-generated code calls BeginInit and EndInit in pairs
            // through ISupportInitialize.
            if (inInit)
            {
                throw new System.Exception("BeginInit called twice.");
            }
            inInit = true;
        }
        public void EndInit()
        {
            // Clearing the flag before InitializeCurrencyTextBox means later format changes
            // reformat normally; here only the right-to-left layout is applied.
            inInit = false;
            InitializeCurrencyTextBox();
        }

        private void InitializeCurrencyTextBox()
        {
            ApplyRightToLeft();
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool Initializing
        {
            get
            {
                return inInit;
            }
        }

        protected void ApplyRightToLeft()
        {
            // The parent culture decides: "he-IL" has parent "he" and turns RightToLeft on, while
            // "en-US" has parent "en" and turns it off.
            if (rightToLeftCultures.Contains(Culture.Parent.Name))
            {
                this.RightToLeft = RightToLeft.Yes;
            }
            else
            {
                this.RightToLeft = RightToLeft.No;
            }
        }

        //
        // Undo functionality.
        //
        public bool CanUndo
        {
            get
            {
                // True whenever the text differs from the snapshot taken before the last formatted
                // write.
                if (this.undoBufferText == base.Text)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        private void InitializeContextMenu()
        {
            // The items call this class's Undo, Cut, Copy and Paste, so menu edits pass through
            // the same formatting as typed input.
            editMenu = new ContextMenu();
            miUndo = new MenuItem(SR.GetString("Undo"));
            miUndo.Click += new EventHandler(HandleMenuUndoOnClick);
            miUndo.Shortcut = Shortcut.CtrlZ;
            editMenu.MenuItems.Add(miUndo);
            editMenu.MenuItems.Add("-");
            miCut = new MenuItem(SR.GetString("Cut"));
            miCut.Click += new EventHandler(HandleMenuCutOnClick);
            miCut.Shortcut = Shortcut.CtrlX;
            editMenu.MenuItems.Add(miCut);
            miCopy = new MenuItem(SR.GetString("Copy"));
            miCopy.Click += new EventHandler(HandleMenuCopyOnClick);
            miCopy.Shortcut = Shortcut.CtrlC;
            editMenu.MenuItems.Add(miCopy);
            miPaste = new MenuItem(SR.GetString("Paste"));
            miPaste.Click += new EventHandler(HandleMenuPasteOnClick);
            miPaste.Shortcut = Shortcut.CtrlV;
            editMenu.MenuItems.Add(miPaste);
            this.ContextMenu = editMenu;
            this.ContextMenu.Popup += new EventHandler(HandleContextMenuOnPopup);
        }

        private void HandleContextMenuOnPopup(object sender, EventArgs ea)
        {
            // Refreshed on each popup: Undo follows CanUndo, Cut and Copy need a selection, and
            // Paste needs string data on the clipboard.
            miUndo.Enabled = CanUndo;
            miCut.Enabled = miCopy.Enabled = this.SelectionLength > 0;
            DataObject data = (DataObject)Clipboard.GetDataObject();
            miPaste.Enabled = data.GetDataPresent(typeof(string));
        }

        private void HandleMenuUndoOnClick(object sender, EventArgs ea)
        {
            // After the amount is restored, the base TextBox's own undo information is cleared.
            Undo();
            ClearUndo();
        }

        private void HandleMenuCutOnClick(object sender, EventArgs ea)
        {
            Cut();
        }

        private void HandleMenuCopyOnClick(object sender, EventArgs ea)
        {
            Copy();
        }

        private void HandleMenuPasteOnClick(object sender, EventArgs ea)
        {
            Paste();
        }

        public new void Copy()
        {
            // With ExcludeFormatting the base TextBox copies the selected characters as displayed;
            // any other mode puts ClipText, the digits-only form of the whole text, on the
            // clipboard. Copy is declared new, so a call through a TextBox reference reaches the
            // base method instead.
            if (this.ClipMode == CurrencyClipModes.ExcludeFormatting)
            {
                base.Copy();
                return;
            }
            string Clip = ClipText;
            Clipboard.SetDataObject(Clip);
        }

        public void Undo()
        {
            if (!CanUndo)
            {
                return;
            }
            // The restore runs through the Text setter, whose reformat stores the pre-undo text as
            // the new undo snapshot, so a second Undo swaps back. The caret is then moved to the
            // first digit.
            this.redoBufferText = base.Text;
            this.Text = this.undoBufferText;
            SelectionStart = this.GetFirstDataPos();
        }
        public void Paste()
        {
            // Clipboard text is handed to InsertString at the current selection, so it is reduced
            // to digits and separator and limited by CanInsert like typed input; nothing happens
            // when the control is read-only.
            if (!this.ReadOnly)
            {
                string textToBeInserted = string.Empty;
                IDataObject ClipBoard;
                ClipBoard = Clipboard.GetDataObject();
                if (ClipBoard.GetDataPresent(DataFormats.Text))
                {
                    textToBeInserted = ClipBoard.GetData(DataFormats.Text).ToString();
                    if (textToBeInserted != null)
                    {
                        InsertString(textToBeInserted);
                    }
                }
            }
        }
        public void Cut()
        {
            if (!this.ReadOnly)
            {
                // Copies first, then removes the selection through the same path as the Delete
                // key.
                this.Copy();
                HandleDeleteKey();
            }
        }

        //
        //	handle mouse events.
        //
        protected override void OnClick(EventArgs args)
        {
            base.OnClick(args);
            // A click that leaves the caret at either end selects the whole text, so the next
            // typed digit replaces the amount and InsertString resets the sign.
            if (SelectionStart == 0 || SelectionStart == TextLength)
            {
                SelectionStart = 0;
                SelectionLength = TextLength;
            }
        }

        /// <summary>
        /// Forces single-line editing; the caret logic counts positions in one line of formatted
        /// text.
        /// </summary>
        private void InitializeComponent()
        {
            this.Multiline = false;
        }
        /// <summary>
        /// Method is being used to set color of control
        /// </summary>
        public void SetControlColor()
        {
            // The color follows the isNegative flag, which ApplyFormattingAndSetCurrencyText sets
            // from the sign of each value it writes.
            if (isNegative)
            {
                ForeColor = NegativeColor;
            }
            else
            {
                ForeColor = PositiveColor;
            }
        }
        /// <summary>
        /// Central write path for every edit and format change: it records the sign, takes the undo
        /// snapshot, formats, writes the text and colors it. It returns the formatted string so
        /// callers can use it; the callers then place the caret with PositionCursorAfterEdit. For
        /// -5 isNegative becomes true and the text follows CurrencyNegativePattern, for example
        /// "($5.00)" or "-$5.00".
        /// </summary>
        private string ApplyFormattingAndSetCurrencyText(decimal rawValue)
        {
            if (rawValue < 0)
            {
                isNegative = true;
            }
            else
            {
                isNegative = false;
            }
            // The snapshot is taken before the text is replaced, so Undo can return to the state
            // before this write.
            undoBufferText = base.Text;
            string textToBeSet = ApplyFormatting(rawValue);
            ignoreTextChange = true;
            base.Text = Convert.ToString(rawValue);
            // TextChanged is suppressed for the raw decimal string and the blank step; only the
            // final formatted text raises TextChanged.
            // Blanking the text first forces the final assignment to be seen as a change even when
            // the formatted text equals the raw string.
            base.Text = "";
            ignoreTextChange = false;
            base.Text = textToBeSet;
            // Recolored after the final write so that the color matches the sign just recorded.
            SetControlColor();
            return textToBeSet;
        }
        /// <summary>
        /// Rebuilds the display after a format setting changes, keeping the amount while changing
        /// how it is written.
        /// </summary>
        private void CurrencyFormatChanged(NumberFormatInfo previousFormat)
        {
            decimal value = 0;
            string rawText = "0";
            // Empty or null text is treated as "0", so the reparse always has something to read.
            if (base.Text != null && base.Text != string.Empty)
            {
                rawText = base.Text;
            }
            // Skipped during initialization; the text is left untouched until a later change
            // arrives.
            if (!this.Initializing)
            {
                try
                {
                    // NumberStyles.Currency with the previous format reads the symbol, group
                    // separators and negative pattern exactly as they were written; "$1,234.50"
                    // parsed with en-US rules gives 1234.50 even when the new separators are
                    // swapped.
                    value = Decimal.Parse(rawText, NumberStyles.Currency, previousFormat);
                }
                catch (Exception exp)
                {
                    Console.WriteLine(exp.Message);
                    // When the old format cannot read the text, the digit-stripping parse with the
                    // current format and the isNegative flag is used instead.
                    value = GetDecimalValue(rawText, 0);
                }
                finally
                {
                    // The rewrite runs in finally, so the display is rebuilt with whatever value
                    // was obtained.
                    this.ApplyFormattingAndSetCurrencyText(value);
                }
            }
        }

        //
        // This empties the current selection, retaining only the position of the current edit selection.
        //
        public void SetEmptySelection(int selectionStart)
        {
            SelectionStart = selectionStart;
            SelectionLength = 0;
        }

        //
        // This returns the index of the first digit in the formatted text (which we will take as 0 if there are no digits).
        //
        private int GetFirstDataPos()
        {
            string currentText = base.Text;
            if (currentText == null || currentText.Length == 0)
            {
                return 0;
            }
            int index = 0;
            // Skips the symbol and any other leading characters that are not digits; for "$1.00"
            // the result is 1. When the text holds no digit, the loop runs to the end and the text
            // length is returned.
            while ((index < currentText.Length) && !Char.IsDigit(currentText[index]))
            {
                index++;
            }
            return index;
        }

        //
        // This returns the next index of a digit starting at startPosition.  If none is available, the last position is returned.
        //
        private int GetNextDataPos(int startPosition, bool inDecimalPosition, bool back)
        {
            string currentText = base.Text;
            if (currentText == null || currentText.Length == 0)
            {
                return 0;
            }
            int index = Math.Max(startPosition, 0);
            int decimalPos = GetDecimalSeparatorPosition(currentText);
            // A start exactly on the separator is returned unchanged in the integer part, or in
            // the fraction when moving back, so the caret stops before the separator instead of
            // jumping past it.
            if (startPosition == decimalPos)
            {
                if (inDecimalPosition == true)
                {
                    if (back == true)
                    {
                        return startPosition;
                    }
                }
                else
                {
                    return startPosition;
                }
            }
            // Skips symbols, group separators and spaces forward to the next digit, or to the end
            // when none follows.
            while (index < currentText.Length && !Char.IsDigit(currentText[index]))
                index++;

            // Inside the fraction and moving forward, the caret lands after the digit found
            // instead of before it: in "$12.39" a search from 5 finds the '9' at 5 and returns 6.
            if (inDecimalPosition == true && !back)
                ++index;

            return Math.Min(currentText.Length, index);
        }

        private int GetDecimalSeparatorPosition(string currentText)
        {
            // Finds the first decimal separator, but one that lies inside the currency symbol is
            // skipped by searching again from one character past the symbol. With the symbol "kr."
            // and the separator ".", the text "kr. 5.00" first matches at 2, inside the symbol,
            // and the second search from 4 returns 5. The result is -1 when no separator exists.
            int symbolIndex = currentText.IndexOf(CurrencySymbol);
            int symbolLength = CurrencySymbol.Length;
            int searchIndex = 0;
            int separatorIndex = 0;

            separatorIndex = currentText.IndexOf(CurrencyDecimalSeparator, searchIndex);
            if (symbolIndex != -1 && separatorIndex > symbolIndex && separatorIndex < symbolIndex + symbolLength)
            {
                searchIndex = symbolIndex + symbolLength + 1;
                separatorIndex = currentText.IndexOf(CurrencyDecimalSeparator, searchIndex);
            }
            return separatorIndex;
        }

        //
        // Gets the start of the previous data position
        //
        public int GetPrevDataPos(int startPosition)
        {
            string currentText = base.Text;
            if (currentText == null || currentText.Length == 0)
            {
                return 0;
            }
            // At or past the end of the text the end position itself is returned.
            if (startPosition >= currentText.Length)
            {
                return currentText.Length;
            }

            int decimalPos = GetDecimalSeparatorPosition(currentText);
            int index = Math.Min(startPosition, currentText.Length - 1);
            // Walks left to the nearest digit: in "$1,234.50" a start of 2, the comma, stops on
            // the '1' at 1, which is how Backspace after a group separator reaches the digit
            // before it.
            while (index > 0 && !Char.IsDigit(currentText[index]))
            {
                index--;
            }
            if (index == decimalPos)
            {
                index--;
            }
            return Math.Max(0, index);
        }

        private string DeleteSelectedText()
        {
            string currentText = base.Text;
            int selectionStart = SelectionStart;
            int selectionEnd = selectionStart + SelectionLength;
            // Works on a copy and never writes the control; an empty selection returns the text
            // unchanged.
            if (selectionEnd > selectionStart)
            {
                int sep = GetDecimalSeparatorPosition(currentText);
                // When the selection spans the separator, a separator is put back between the two
                // halves so that the remaining fraction digits stay fractional. In "$12.34",
                // deleting "2.3" (positions 2 to 5) gives "$1.4", worth 1.4, not "$14".
                if (selectionEnd > sep && sep >= selectionStart)
                {
                    // Only a selection covering the whole text empties it completely.
                    if (selectionStart == 0 && currentText.Length == selectionEnd)
                    {
                        currentText = "";
                    }
                    else
                    {
                        currentText = currentText.Substring(0, selectionStart) + CurrencyDecimalSeparator + currentText.Substring(selectionEnd);
                    }
                }
                else
                {
                    currentText = currentText.Substring(0, selectionStart) + currentText.Substring(selectionEnd);
                }
            }

            return currentText;
        }

        private int GetFirstFillPos(int startPosition)
        {
            int fillPosition = Math.Max(GetFirstDataPos(), GetPrevDataPos(startPosition));

            return fillPosition;
        }

        //
        // Compute the extra number of digits (beyond the current number of digits) that we can fit in the currency control
        //
        protected int CanInsert(string currentText, string inputText)
        {
            int selectionStart = SelectionStart;
            int disSepPos = GetDecimalSeparatorPosition(currentText);
            int inCurrentSeparator = GetDecimalSeparatorPosition(inputText);

            // Empty text allows the full integer budget plus room for the input's separator and
            // fraction: inserting "1234.5" with the default limit allows 27 + (6 - 4) + 1 = 30
            // characters.
            if (currentText == null || currentText.Length == 0)
            {
                if (inCurrentSeparator < 0)
                {
                    return CurrencyNumberDigits;
                }
                return CurrencyNumberDigits + (inputText.Length - inCurrentSeparator) + CurrencyDecimalSeparator.Length;
            }
            
            // Are we in the decimal position?
            if (disSepPos >= 0 && selectionStart > disSepPos)
            {
                // Then we can fit as many characters as we want as long as they are within the decimal digits.
                return CurrencyDecimalDigits;
            }
            int numberOfInsertableChars = 0;
            if (disSepPos < 0)
            {
                disSepPos = currentText.Length;
            }
            // Counts only the digits in the integer part. With a limit of 5, "$1,234.50" holds 4
            // integer digits, so 5 - 4 leaves room for 1, and typing "99" there is cut to "9".
            string numberPartOfText = currentText.Substring(0, disSepPos);
            string justNumbers = RemoveFormatting(numberPartOfText);
            if (inCurrentSeparator < 0)
            {
                numberOfInsertableChars = Math.Max(0, CurrencyNumberDigits - justNumbers.Length);
            }
            else
            {
                // When the input brings its own separator, its fraction characters and the
                // separator are added to the budget so that they are not counted against the
                // integer limit.
                numberOfInsertableChars = Math.Max(0, (CurrencyNumberDigits - justNumbers.Length + inputText.Length - inCurrentSeparator + CurrencyDecimalSeparator.Length));
            }

            return numberOfInsertableChars;
        }
        [DocumentationExclude]
        protected string ApplyFormatting(decimal rawValue)
        {
            // The "C" format with the private object rounds to CurrencyDecimalDigits and applies
            // the symbol, groups and sign pattern: 1234.567 with 2 digits becomes "$1,234.57". In
            // NullState the null string is returned instead.
            string formattedText = !(NullState) ? string.Format(NumberFormatInfoObject, "{0:C}", rawValue) : string.Format(NullFormat, "{0}", NullString);
            return formattedText;
        }
        [DocumentationExclude]
        public string RemoveFormatting(string formattedText)
        {
            // Reduces any text to digits, with the current decimal separator rebuilt between the
            // integer and fraction parts: "$1,234.5" gives "1234.5", "12." gives "12.0", and text
            // without digits gives "0". Group separators, symbols and sign characters are dropped.
            int decimalPosition = GetDecimalSeparatorPosition(formattedText);
            string integralPartOfNumber = string.Empty;
            string fractionalPartOfNumber = string.Empty;
            string rawText = string.Empty;
            formattedText = formattedText.Trim();
            // A leading '-' is kept only while the control's entire text is selected, the state
            // that the Text setter and a click-to-select-all produce; in every other state the
            // sign is left to isNegative.
            if (formattedText != string.Empty && formattedText[0] == '-' && SelectionStart == 0 && SelectionLength == TextLength)
            {
                rawText = "-";
            }

            if (decimalPosition < 0)
            {
                decimalPosition = formattedText.Length;
            }

            for (int index = 0; index < decimalPosition; index++)
            {
                if (Char.IsDigit(formattedText[index]))
                {
                    integralPartOfNumber += formattedText[index];
                }
            }

            if ((decimalPosition >= 0) && (decimalPosition < formattedText.Length))
            {
                for (int index = decimalPosition; index < formattedText.Length; index++)
                {
                    if (Char.IsDigit(formattedText[index]))
                    {
                        fractionalPartOfNumber += formattedText[index];
                    }
                }
                fractionalPartOfNumber = fractionalPartOfNumber.Trim();

                if (fractionalPartOfNumber == string.Empty)
                {
                    fractionalPartOfNumber = "0";
                }
                rawText += integralPartOfNumber + CurrencyDecimalSeparator + fractionalPartOfNumber;
            }
            else
            {
                if (integralPartOfNumber == null || integralPartOfNumber == string.Empty)
                {
                    integralPartOfNumber = "0";
                }
                rawText += integralPartOfNumber;
            }
            return rawText;
        }
        [DocumentationExclude]
        protected bool IsValidCharacter(char inputCharacter)
        {
            bool isValid = false;
            // Only ASCII '0' to '9' count as insertable; every other character goes to the
            // decimal, minus or validation branches of ProcessKeyMessage.
            if ((inputCharacter >= '0') && (inputCharacter <= '9'))
            {
                isValid = true;
            }
            else
            {
                isValid = false;
            }
            return isValid;
        }
        [DocumentationExclude]
        protected override bool ProcessKeyMessage(ref Message m)
        {
            // If the control is read only, nothing to do, so let the base class handle the key message.
            if (this.ReadOnly == true)
            {
                // A read-only control still raises its key events through ProcessKeyEventArgs, but
                // no editing branch below runs.
                return ProcessKeyEventArgs(ref m);
            }

            // WParam holds the character or virtual key. ORing in ModifierKeys sets modifier flags
            // above the low 16 bits, which the (ushort) and (char) casts and the 0xffff mask strip
            // off again before comparing.
            int keyChar = (int)m.WParam | (int)Control.ModifierKeys;
            bool handled = false;

            if (m.Msg == WM_CHAR)
            {
                // The separator key moves the caret past the separator rather than inserting text;
                // '-' toggles the sign wherever the caret is.
                if ((ushort)keyChar == CurrencyDecimalSeparator[0])
                {
                    this.HandleDecimalKey();
                    handled = true;
                }
                if ((ushort)keyChar == '-')
                {
                    this.HandleSubtractKey();
                    handled = true;
                }
                if (IsValidCharacter((char)keyChar))
                {
                    this.HandleCharacterKey((char)keyChar);
                    handled = true;
                }
                // A character that no branch handled is not inserted. With CausesValidation on,
                // listeners get ValidationError with the text as it would have looked with the
                // character at the caret; the try block keeps a failing substring from escaping
                // the key handler.
                if (CausesValidation && !handled)
                {
                    try
                    {
                        string newText = base.Text.Substring(0, SelectionStart) + (char)keyChar + base.Text.Substring(SelectionStart);
                        // A backspace character (code 8 with no modifier held) raises no error,
                        // because the key-down message has already performed the deletion.
                        if (keyChar!=8)
                        RaiseValidationError(newText, SelectionStart);
                    }
                    catch { }
                }
                // Every character message is consumed here, so the base TextBox never inserts
                // characters on its own and all text changes go through the formatting path.
                m.Result = (IntPtr)KEY_EATEN;
                return true;
            }
            if (m.Msg == WM_KEYDOWN)
            {
                int currentModifiers = (int)ModifierKeys;
                // Backspace and Delete are handled with any modifier state except Shift alone;
                // Shift alone sends them to the base handling.
                if (currentModifiers != (int)Keys.Shift)
                {
                    switch (keyChar & 0xffff)
                    {
                        case (int)Keys.Back:
                            this.HandleBackspaceKey();
                            m.Result = (IntPtr)KEY_EATEN;
                            return true;
                        case (int)Keys.Delete:
                            this.HandleDeleteKey();
                            m.Result = (IntPtr)KEY_EATEN;
                            return true;
                    }
                }
            }
            return base.ProcessKeyMessage(ref m);
        }
        [DocumentationExclude]
        protected bool HandleBackspaceKey()
        {
            if (this.ReadOnly)
            {
                return false;
            }
            int selectionStart = SelectionStart;
            string currentText = base.Text;
            int startPositionJustNumbers = 0;
            bool inDecimalPosition = false;
            int selLength = 0;
            decimal value = 0;
            startPositionJustNumbers = GetStartPositionJustNumbers(currentText, selectionStart);
            inDecimalPosition = IsInDecimalPosition(currentText, selectionStart);
            // With no selection, the selection is widened back to the previous digit so that the
            // digit and the formatting characters after it go together. In "$1,234.50" with the
            // caret at 3, GetPrevDataPos(2) returns 1 and "1," is removed, leaving "$234.50".
            if (SelectionLength == 0)
            {
                selLength = 0;
                int end = selectionStart;
                selectionStart = GetPrevDataPos(selectionStart - 1);
                SelectionStart = selectionStart;
                SelectionLength = end - selectionStart;
            }
            else
            {
                selLength = SelectionLength;
            }
            // A single-character backspace removes one digit before the caret, so the caret's
            // digit offset drops by one.
            if (selectionStart > 0 && selLength == 0)
            {
                --startPositionJustNumbers;
            }
            // The remaining text is parsed and fully reformatted, so group separators are redrawn
            // for the new length.
            currentText = DeleteSelectedText();
            value = GetDecimalValue(currentText, selectionStart);
            currentText = ApplyFormattingAndSetCurrencyText(value);
            // Passing back as true keeps the caret before the separator when it lands there,
            // instead of stepping into the fraction.
            PositionCursorAfterEdit(startPositionJustNumbers, inDecimalPosition, true);
            return true;
        }

        private decimal GetDecimalValue(string formattedText, int startPosition)
        {
            decimal value = 0;
            string beforeParse = string.Empty;
            string rawText = string.Empty;
            if (startPosition < formattedText.Length)
            {
                beforeParse = formattedText.Substring(0, startPosition) + formattedText.Substring(startPosition);
            }
            else
            {
                beforeParse = formattedText;
            }
            // Remove currency symbols that the user may have put in
            try
            {
                rawText = RemoveFormatting(beforeParse);
                // NumberStyles.Any with the private format reads the raw digits and the separator
                // that RemoveFormatting wrote.
                value = Decimal.Parse(rawText, NumberStyles.Any, NumberFormatInfoObject);
            }
            catch (Exception exp)
            {
                // Any parse failure, including a value beyond the decimal range, is rethrown with
                // a message and the original exception as its inner exception.
                throw new System.Exception("Invalid value has been set for the currency. Check if the maximum value for a Decimal type has been exceeded", exp);
            }
            // Because RemoveFormatting usually drops the sign, isNegative restores it: a parsed 5
            // becomes -5 while the flag is set.
            if (isNegative)
            {
                if (value > 0)
                {
                    value = value * -1;
                }
            }
            return value;
        }

        private int GetStartPositionJustNumbers(string currentText, int startPosition)
        {
            int startPositionJustNumbers = 0;
            // Counts the digits before the caret; this count survives reformatting while the
            // character index does not. In "$1,234.50" a caret at 4 has 2 digits before it.
            for (int index = 0; index < startPosition; ++index)
            {
                if (Char.IsDigit(currentText[index]))

                    ++startPositionJustNumbers;
            }
            return startPositionJustNumbers;
        }
        [DocumentationExclude]
        protected bool HandleCharacterKey(char charToBeInserted)
        {
            // A single character takes the same path as pasted or assigned text.
            return this.InsertString(Convert.ToString(charToBeInserted));
        }
        [DocumentationExclude]
        protected bool InsertString(string textToBeInserted)
        {
            NullState = false;
            int selectionStart = SelectionStart;
            string currentText = string.Empty;
            string beforeParse = string.Empty;
            string rawText = string.Empty;
            int startPositionJustNumbers = 0;
            int initialZeroCount = 0;
            bool inDecimalPosition = false;
            decimal value = 0;
            // With the whole text selected, the new value starts out positive.
            if ((SelectionStart == 0) && (SelectionLength == TextLength))
            {
                this.isNegative = false;
            }

            // The input is reduced to digits and separator before anything is counted, so symbols
            // or group separators in pasted text are ignored.
            rawText = this.RemoveFormatting(textToBeInserted);
            currentText = base.Text;
            // Caret position and leading-zero count are measured on the text as it was before the
            // edit; PositionCursorAfterEdit needs them after the text has been rewritten.
            startPositionJustNumbers = GetStartPositionJustNumbers(currentText, selectionStart);
            initialZeroCount = GetInitialZeroCount(currentText, selectionStart);

            //
            // Are we inside the decimal position?
            //
            inDecimalPosition = IsInDecimalPosition(currentText, selectionStart);
            
            // Selected text is removed first, and the budget is then computed on what remains.
            currentText = DeleteSelectedText();
            
            //
            // Get the max number of digits we can insert
            //
            int numberOfInsertableChars = this.CanInsert(currentText, rawText);

            // No room at all: the insert is dropped, but a validation error still reports the text
            // that was attempted.
            if (numberOfInsertableChars == 0)
            {
                if (CausesValidation)
                {
                    string newText = currentText.Substring(0, selectionStart) + rawText + currentText.Substring(selectionStart);
                    this.RaiseValidationError(newText, selectionStart);
                }
                return true;
            }

            // Partial room: the error is raised with the full attempted text, and the insert is
            // then cut to the allowed length.
            if (numberOfInsertableChars<rawText.Length)
            {
                if (CausesValidation)
                {
                    string newText = currentText.Substring(0, selectionStart) + rawText + currentText.Substring(selectionStart);
                    this.RaiseValidationError(newText, selectionStart);
                }
                rawText = rawText.Substring(0, numberOfInsertableChars);
            }
            //
            // Formattted text after digits are inserted
            //
            beforeParse = RemoveFormatting(currentText.Substring(0, selectionStart) + rawText + currentText.Substring(selectionStart));

            // The combined raw text is trimmed in the fraction: in "$12.34" with the caret at 5,
            // typing '9' gives "12.394", CheckDecimalPartLength cuts it to "12.39", and the text
            // shows "$12.39".
            if (inDecimalPosition)
            {
                beforeParse = CheckDecimalPartLength(beforeParse);
            }
            
            value = GetDecimalValue(beforeParse, startPositionJustNumbers);
            
            currentText = ApplyFormattingAndSetCurrencyText(value);


            // In the integer part the digit offset advances by the inserted digits, minus the
            // leading zeros counted before the edit; in the fraction the offset is left alone, and
            // GetNextDataPos steps past the new digit instead.
            if (!inDecimalPosition)
            {
                startPositionJustNumbers = startPositionJustNumbers + rawText.Length - initialZeroCount;
            }

            // Continuing the fraction example, offset 3 is found at the '3' at index 4, giving 5,
            // and the forward fraction step in GetNextDataPos moves it to 6, just after the typed
            // '9'.
            PositionCursorAfterEdit(startPositionJustNumbers, inDecimalPosition, false);
            return true;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Suppressed only during the intermediate writes of ApplyFormattingAndSetCurrencyText;
            // every other change reaches TextChanged subscribers.
            if (!ignoreTextChange)
                base.OnTextChanged(e);
        }

        private string CheckDecimalPartLength(string rawText)
        {
            int sepIndex = 0;
            string fractionalPartOfNumber = string.Empty;
            string returnText = rawText;
            sepIndex = GetDecimalSeparatorPosition(rawText);
            // Drops the surplus fraction digits from the end: "12.394" with 2 decimal digits has
            // the fraction "394", and one character is removed to give "12.39".
            if (sepIndex > 0)
            {
                fractionalPartOfNumber = rawText.Substring(sepIndex + 1, rawText.Length - sepIndex - CurrencyDecimalSeparator.Length);
                if (fractionalPartOfNumber.Length > CurrencyDecimalDigits)
                {
                    int remove = fractionalPartOfNumber.Length - CurrencyDecimalDigits;
                    returnText = rawText.Remove(rawText.Length - remove, remove);
                }
            }
            return returnText;
        }

        private int GetInitialZeroCount(string currentText, int startPosition)
        {
            bool reachedFirst = false;
            int initialZeroCount = 0;
            // Counts the run of zeros that starts at the first digit; once a zero has been seen,
            // any character other than '0', digit or not, ends the count. "$0.05" gives 1.
            for (int index = 0; index < base.Text.Length; ++index)
            {
                if (Char.IsDigit(currentText[index]) || reachedFirst)
                {
                    if (currentText[index] != '0')
                        break;

                    ++initialZeroCount;
                    reachedFirst = true;
                }
            }
            return initialZeroCount;
        }

        //
        // Delete functionality
        //
        [DocumentationExclude]
        protected bool HandleDeleteKey()
        {
            if (this.ReadOnly)
            {
                return false;
            }
            int selectionStart = SelectionStart;
            string currentText = base.Text;
            string formattedText = null;
            int startPositionJustNumbers = 0;
            bool inDecimalPosition = false;
            decimal value = 0;

            //
            // Get the start position ignoring any formatting characters.
            //
            startPositionJustNumbers = this.GetStartPositionJustNumbers(currentText, selectionStart);
            inDecimalPosition = this.IsInDecimalPosition(currentText, selectionStart);
            // With no selection, the selection is extended forward to the next digit position
            // after the caret. In "$1,234.50" with the caret at 1, GetNextDataPos(2) returns 3, so
            // "1," is removed and "$234.50" remains.
            if (SelectionLength == 0)
            {
                int end = GetNextDataPos(selectionStart + 1, inDecimalPosition, false);
                SelectionStart = selectionStart;
                SelectionLength = end - selectionStart;
            }
            currentText = DeleteSelectedText();
            formattedText = this.RemoveFormatting(currentText.Substring(0, selectionStart) + currentText.Substring(selectionStart));
            // The remaining text is parsed with the sign flag applied, and then fully reformatted.
            value = GetDecimalValue(formattedText, selectionStart);
            currentText = this.ApplyFormattingAndSetCurrencyText(value);
            this.PositionCursorAfterEdit(startPositionJustNumbers, inDecimalPosition, false);

            return true;
        }

        private bool IsInDecimalPosition(string currentText, int startPosition)
        {
            bool inDecimalPosition = false;
            int symbolPos = currentText.IndexOf(CurrencySymbol);
            // The result is true only when the caret sits strictly after the decimal separator: in
            // "$12.34" a caret at 3, before the '.', is in the integer part, and a caret at 4 is
            // in the fraction.
            if ((symbolPos != -1) && (symbolPos < startPosition))
            {
                int decimalSeparatorPosition = GetDecimalSeparatorPosition(currentText);
                if ((decimalSeparatorPosition != -1) && (startPosition > decimalSeparatorPosition))
                {
                    inDecimalPosition = true;
                }
            }
            else
            {
                int decimalSeparatorPosition = GetDecimalSeparatorPosition(currentText);
                if ((decimalSeparatorPosition != -1) && (startPosition > decimalSeparatorPosition))
                {
                    inDecimalPosition = true;
                }
            }
            return inDecimalPosition;
        }

        [DocumentationExclude]
        private void PositionCursorAfterEdit(int startPositionJustNumbers, bool inDecimalPosition, bool back)
        {
            string currentText = base.Text;
            int positionCunter = 0;
            bool foundDataPos = false;
            // Finds the digit whose count reaches the saved offset and puts the caret just after
            // it; an offset of 0 stops after the first digit.
            for (int index = 0; index < currentText.Length; ++index)
            {
                if (Char.IsDigit(currentText[index]))
                {
                    ++positionCunter;
                    if (startPositionJustNumbers == 0 || positionCunter >= startPositionJustNumbers)
                    {
                        positionCunter = index + 1;
                        foundDataPos = true;
                        break;
                    }
                }
            }
            // When the text has fewer digits than the offset, the caret goes to the end.
            if (!foundDataPos)
            {
                positionCunter = currentText.Length;
            }
            if (positionCunter < 1)
            {
                positionCunter = GetDecimalSeparatorPosition(currentText);
            }
            else if (positionCunter > currentText.Length)
            {
                positionCunter = currentText.Length;
            }
            // The final step skips group separators and other formatting characters to a digit
            // position, honouring the fraction and direction rules of GetNextDataPos.
            positionCunter = GetNextDataPos(positionCunter, inDecimalPosition, back);
            SetEmptySelection(positionCunter);
        }
        [DocumentationExclude]
        protected bool HandleSubtractKey()
        {
            if (this.ReadOnly)
            {
                return false;
            }
            int selectionStart = SelectionStart;
            int startPositionJustNumbers = 0;
            decimal value = 0;
            string currentText = base.Text;
            bool inDecimalPosition = false;
            inDecimalPosition = IsInDecimalPosition(currentText, selectionStart);
            startPositionJustNumbers = GetStartPositionJustNumbers(currentText, selectionStart);

            // The sign flips wherever the caret is, and the value is reparsed with the new flag:
            // "$5.00" becomes -5 and is written with the negative pattern and color. On a zero
            // amount the toggle does not last, because ApplyFormattingAndSetCurrencyText sets the
            // flag back to false for 0.
            isNegative = !isNegative;
            value = GetDecimalValue(base.Text, 0);
            if (isNegative)
            {
                if (value > 0)
                {
                    value = value * -1;
                }
            }

            // Reformats and then restores the caret to the same digit offset, since the sign
            // pattern can add or remove characters before it.
            ApplyFormattingAndSetCurrencyText(value);
            this.PositionCursorAfterEdit(startPositionJustNumbers, inDecimalPosition, false);
            return true;
        }
        [DocumentationExclude]
        protected bool HandleDecimalKey()
        {
            string currentText = base.Text;

            // Moves the caret just past the separator without inserting anything; when the text
            // has no separator, for example with 0 decimal digits, or it sits at position 0, the
            // key is absorbed with no effect.
            int sep = GetDecimalSeparatorPosition(currentText);
            if (sep > 0)
            {
                ++sep;
                this.SetEmptySelection(sep);
            }
            return true;
        }
        [DocumentationExclude]
        protected void RaiseValidationError(string invalidText, int startPosition)
        {
            // The args carry the text as it would have been and the caret position where the
            // rejected input was aimed.
            ValidationErrorArgs args = new ValidationErrorArgs(invalidText, startPosition);
            this.OnValidationError(args);
        }

        /// <summary>
        /// Raised for ClipMode changes and after the Text setter writes new text.
        /// </summary>
        [Browsable(false)]
        [DocumentationExclude]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised for characters that are not accepted and for inserts cut short by the digit
        /// limit, only while CausesValidation is true.
        /// </summary>
        public event ValidationErrorEventHandler ValidationError;

        /// <summary>
        /// Protected and virtual, so a subclass can react to rejected input before or instead of
        /// the event subscribers.
        /// </summary>
        protected virtual void OnValidationError(ValidationErrorArgs args)
        {
            if (this.ValidationError != null)
            {
                this.ValidationError(this, args);
            }
        }


        /// <summary>
        /// Private helper that raises PropertyChanged when it has subscribers.
        /// </summary>
        private void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, args);
            }
        }
    }
}
