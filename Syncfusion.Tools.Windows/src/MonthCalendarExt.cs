/*
 * Extends the Windows Forms MonthCalendar by laying its own child panels over it: a day-name strip
 * and a month/year title bar for each displayed month, plus a today button along the bottom. The
 * constructor builds the template controls, fills parallel lists of culture objects and their
 * display names, then sets Culture, which rebuilds the month popup items and calls
 * SetTextsAndSizes. SetTextsAndSizes discards and recreates one day panel and one title panel per
 * cell of CalendarDimensions, and SetTexts then writes each title's month name and year from
 * SelectionStart. Month clicks open a popup of month names, year clicks raise a NumericUpDown, and
 * both rewrite SelectionStart; the DateChanged and DateSelected handlers then refresh the titles.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;

using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Syncfusion.Windows.Forms.Tools
{
     /// <summary>
    /// Month calendar with culture-aware captions, a month popup menu, an editable year and a today button.
    /// </summary>
    [ToolboxBitmap(typeof(Syncfusion.Windows.Forms.Tools.MonthCalendarExt), "ToolboxIcons.MonthCalendarExt.ico")]
    [LicenseProvider(typeof(Syncfusion.Licensing.FusionLicenseProvider))]
    public class MonthCalendarExt : System.Windows.Forms.MonthCalendar, System.ComponentModel.ISupportInitialize
	{
		#region fields
		
        /// <summary>
        /// Template strips. Once SetTextsAndSizes has run they are removed from Controls and serve
        /// only as the source of location, size, fonts and colors that the per-month clones copy.
        /// </summary>
        private System.Windows.Forms.Panel DayPanel;
		private System.Windows.Forms.Panel MonthYearPanel;
		private System.Windows.Forms.Label Month;
		private System.Windows.Forms.NumericUpDown Year;
		private System.Windows.Forms.Label YearLabel;
		/// <summary>
		/// The button is added straight to this control's Controls, not into todayPanel; the panel
		/// is only a background strip behind it.
		/// </summary>
		private System.Windows.Forms.Button todayButton;
		private System.Windows.Forms.Panel todayPanel;
		/// <summary>
		/// Holds the twelve month items that the Culture setter rebuilds; it is shown either by
		/// monthPopup or by popupParent.
		/// </summary>
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItem1;
		private System.Windows.Forms.ImageList monthImageList;
		private Syncfusion.Windows.Forms.Tools.XPMenus.PopupMenu monthPopup;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Display name last accepted by the Culture setter; it stays empty if no name has matched.
        /// </summary>
        private string culture = "";
        /// <summary>
        /// Parallel to cultures: cultures[i] is culturesInfo[i].DisplayName, so an index found by
        /// name in cultures selects the matching CultureInfo here.
        /// </summary>
        private CultureInfo[] culturesInfo;
        private ArrayList cultures;
        /// <summary>
        /// Index into culturesInfo for the active culture; it stays 0 until a Culture value is
        /// accepted.
        /// </summary>
        private int cultureIndex;
        /// <summary>
        /// Clone panels currently in Controls, one per month cell in row-major order; index i in
        /// monthYearPanels is the month shown i months after SelectionStart.Month.
        /// </summary>
        private ArrayList dayPanels =   new ArrayList();
        private ArrayList monthYearPanels = new ArrayList();
        /// <summary>
        /// Horizontal gap in pixels between adjacent month columns, subtracted in every width
        /// calculation and added in every column offset.
        /// </summary>
        private int calSpace = 4;
        /// <summary>
        /// When set, a month-label click asks this popup owner to toggle the month menu instead of
        /// showing monthPopup.
        /// </summary>
        private CalendarPopup popupParent;


		#endregion
		#region property
		/// <summary> 
		/// Gets or sets the tool's font.
		/// </summary>
		public new Font Font 
		{
			get 
			{
				return base.Font;
			}
			set 
			{
				base.Font = value;
			} 
            }

        /// <summary>
        /// Gets or sets the number of months displayed in the calendar.	
        /// </summary>
        /// <value>Default value is 1x1.</value>
        /// <remarks>The number of months displayed in the calendar is restricted to 12.</remarks>
        public new Size CalendarDimensions
        {
            get
            {
                return base.CalendarDimensions;
            }
            set
            {
                // Grids with more than twelve cells are ignored silently, leaving the old value.
                // For example 4x3 = 12 is accepted and 5x3 = 15 is not. SetTexts relies on this
                // cap, because it adds at most one year to a title.
                if (value.Width * value.Height > 12)
                {
                    return;
                }
                base.CalendarDimensions = value;
            }
        }
        /// <summary>
        /// Gets the panel containing the today button.	
        /// </summary>
        /// <value>The panel containing <see cref="TodayButton"/>.</value>
        public Panel TodayPanel
        {
            get
            {
                return todayPanel;
            }
        }
        /// <summary>
        /// Gets the Today button.	
        /// </summary>
        /// <value>The Today button.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Button TodayButton
        {
            get
            {
                return todayButton;
            }
        }
        /// <summary>
        /// Gets or sets the text color of the title.	
        /// </summary>
        public new Color TitleForeColor
        {
            get
            {
                return base.TitleForeColor;
            }
            set
            {
                base.TitleForeColor = value;
                // Applies the color to the template labels and then to every clone panel and its
                // Label children; the NumericUpDown controls keep their own color.
                Month.ForeColor = value;
                YearLabel.ForeColor = value;
                for (int i = 0; i < monthYearPanels.Count; i++)
                {
                    (monthYearPanels[i] as Panel).ForeColor = value;
                    foreach (Control c in (monthYearPanels[i] as Panel).Controls)
                    {
                        if (c is Label)
                        {
                            c.ForeColor = value;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the background color of the title.	
        /// </summary>
        public new Color TitleBackColor
        {
            get
            {
                return base.TitleBackColor;
            }
            set
            {
                base.TitleBackColor = value;
                // Also sets the template panel's color so that clones created later copy it.
                MonthYearPanel.BackColor = value;
                for (int i = 0; i < monthYearPanels.Count; i++)
                {
                    (monthYearPanels[i] as Panel).BackColor = value;
                }
            }

        }
        /// <summary>
        /// Gets the available cultures as an array of strings.	
        /// </summary>
        /// <value>The available cultures.</value>
        [BrowsableAttribute(false)]
        public string[] Cultures
        {
            get
            {
                // Returns a new array on each call, in the same order as culturesInfo.
                return (string[])cultures.ToArray(typeof(string));
            }
        }

        /// <summary>
        /// Gets or sets the ImageList associated to Month Popup Menu.	
        /// </summary>
        /// <value>Default value is Null.</value>
        public ImageList MonthImageList
        {
            get
            {
                return monthImageList;
            }
            set
            {
                monthImageList = value;
            }
        }



        /// <summary>
        ///  Gets or sets a <see cref="string"/> culture of the navigator.	
        /// </summary>
        ///  <value>The default value is <see cref="CultureInfo.CurrentCulture"/>.</value>
        [EditorAttribute(typeof(MonthCalendarExtCultureEditor), typeof(UITypeEditor))]
        public string Culture
        {
            get
            {
                return culture;
            }
            set
            {
                // Names not found in the list are ignored without error. If a display name occurs
                // twice, IndexOf picks the first match.
                int index = cultures.IndexOf(value);
                if (index >= 0)
                {
                    cultureIndex = index;
                    culture = value;
                    string[] monthNames = culturesInfo[cultureIndex].DateTimeFormat.MonthNames;
                    // Clearing drops the old culture's items, so the popup never holds two sets of
                    // month names.
                    parentBarItem1.Items.Clear();
                    // Only the first twelve entries of MonthNames are used. Items created here get
                    // no images; EndInit assigns those.
                    for (int i = 0; i < 12; i++)
                    {
                        BarItem barItem = new BarItem(monthNames[i]);
                        barItem.Click += new EventHandler(MenuitemClick);

                        parentBarItem1.Items.Add(barItem);
                    }
                    // Redraws the day names and rebuilds the titles in the new culture.
                    UpdateCulture();
                }
            }
        }

		#endregion


        /// <summary>
        /// Constructor for the MonthCalendarExt
        /// </summary>
        public MonthCalendarExt() : base()
        {
			// The license check runs only when the control is hosted in a designer.
			if(LicenseManager.UsageMode == LicenseUsageMode.Designtime)
			{
				LicenseManager.Validate(typeof(Syncfusion.Windows.Forms.Tools.ToolsComp));
			}

            // This method calls the InitializeComponent
            InitializeComponent();

            // Add the contols dynamically
            // Add the year's controls
            if (!(this.MonthYearPanel.Controls.Contains(this.Year)))
            {
                // YearLabel is already in the panel from InitializeComponent, so the Contains
                // guards keep each control from being added twice.
                this.MonthYearPanel.Controls.Add(this.Year);
            }
            if (!(this.MonthYearPanel.Controls.Contains(this.YearLabel)))
            {
                this.MonthYearPanel.Controls.Add(this.YearLabel);
            }
            if (!(this.MonthYearPanel.Controls.Contains(this.Month)))
            {
                this.MonthYearPanel.Controls.Add(this.Month);
            }

            // Added to maintain the margin above the panel
            MonthYearPanel.Location = new Point(MonthYearPanel.Location.X, 8);

            // To make the label appear in front of the textbox
            this.YearLabel.BringToFront();

            // Add the props
            this.dayPanels.Add(this.DayPanel);
            // Seeding the lists with the templates lets the first SetTextsAndSizes remove them
            // from Controls. Its identity checks keep the templates from being disposed.
            this.monthYearPanels.Add(this.MonthYearPanel);

            // Add the today button
            if (!(this.Controls.Contains(this.todayPanel)))
            {
                this.Controls.Add(this.todayPanel);
            }
            if (!(this.Controls.Contains(this.todayButton)))
            {
                this.Controls.Add(this.todayButton);
            }
            // Only the initial position; the button is anchored bottom-left, and SetTextsAndSizes
            // moves just todayPanel.
            this.todayButton.Location = new Point(2, 136);
            this.todayButton.Size = new Size(100, 18);

            // The today button measurement
            this.todayButton.BringToFront();

            // Add the changed events to the year panel
            this.YearLabel.Click += new System.EventHandler(this.OnYearLabelGotFocus);
            this.Year.LostFocus += new System.EventHandler(OnYearLostFocus);

            // To initialize the cultures
            this.cultures = new ArrayList();
            // AllCultures holds the installed Win32 cultures, invariant first; Mono answers the
            // installed flag alone with an empty list, and Info() needs at least culturesInfo[0].
            this.culturesInfo = CultureInfo.GetCultures(CultureTypes.AllCultures);
            for (int i = 0; i < this.culturesInfo.Length; i++)
            {
                this.cultures.Add(culturesInfo[i].DisplayName);
            }
            // If the current culture's name is absent from the list, the setter does nothing: no
            // popup items are built and no layout pass runs here.
            this.Culture = CultureInfo.CurrentCulture.DisplayName;

        }
        #region ISupportInitialze
        void ISupportInitialize.BeginInit()
        {
        }
        /// <summary>
        /// Completes initialization: applies the month images to the month popup items and lays out the calendar.
        /// </summary>
        public void EndInit()
        {
            // To load the images to the month popup items
            if (parentBarItem1 != null && monthImageList != null)
            {
                parentBarItem1.ImageList = monthImageList;
                // Images are matched by position: item i gets image i, stopping at the shorter
                // list. With 12 items and 10 images, the last two items get none.
                for (int i = 0; i < parentBarItem1.Items.Count && i < monthImageList.Images.Count; i++)
                {
                    parentBarItem1.Items[i].ImageList = monthImageList;
                    parentBarItem1.Items[i].ImageIndex = i;
                }
            }
            // Syncs the template's color before the layout pass, so the new clones copy the
            // control's BackColor.
            this.DayPanel.BackColor = this.BackColor;
            SetTextsAndSizes();
        }
        /// <summary>
        /// A designer that calls through ISupportInitialize reaches this explicit implementation,
        /// not the public EndInit; both do the same work.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            // To load the images to the month popup items
            if (parentBarItem1 != null && monthImageList != null)
            {
                parentBarItem1.ImageList = monthImageList;
                for (int i = 0; i < parentBarItem1.Items.Count && i < monthImageList.Images.Count; i++)
                {
                    parentBarItem1.Items[i].ImageList = monthImageList;
                    parentBarItem1.Items[i].ImageIndex = i;
                }
            }
            this.DayPanel.BackColor = this.BackColor;
            SetTextsAndSizes();
        }
        #endregion//IsupportInitialize

        protected override void Dispose( bool disposing )
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
    
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.DayPanel = new System.Windows.Forms.Panel();
            this.MonthYearPanel = new System.Windows.Forms.Panel();
            this.YearLabel = new System.Windows.Forms.Label();
            this.monthPopup = new Syncfusion.Windows.Forms.Tools.XPMenus.PopupMenu();
            this.parentBarItem1 = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
            this.Year = new System.Windows.Forms.NumericUpDown();
            this.Month = new System.Windows.Forms.Label();
            this.todayButton = new System.Windows.Forms.Button();
            this.todayPanel = new System.Windows.Forms.Panel();
            this.MonthYearPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Year)).BeginInit();
            this.SuspendLayout();
            // 
            // DayPanel
            // 
            this.DayPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.DayPanel.BackColor = System.Drawing.SystemColors.Control;
            this.DayPanel.Location = new System.Drawing.Point(17, 17);
            this.DayPanel.Name = "DayPanel";
            this.DayPanel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.DayPanel.Size = new System.Drawing.Size(646, 13);
            this.DayPanel.TabIndex = 0;
            this.DayPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.DayPanel_Paint);
            // 
            // MonthYearPanel
            // 
            this.MonthYearPanel.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.MonthYearPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.YearLabel});
            this.MonthYearPanel.Location = new System.Drawing.Point(17, 54);
            this.MonthYearPanel.Name = "MonthYearPanel";
            this.MonthYearPanel.Size = new System.Drawing.Size(136, 20);
            this.MonthYearPanel.TabIndex = 1;
            // 
            // YearLabel
            // 
            this.YearLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.YearLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.YearLabel.Location = new System.Drawing.Point(115, 17);
            this.YearLabel.Name = "YearLabel";
            this.YearLabel.Size = new System.Drawing.Size(64, 16);
            this.YearLabel.TabIndex = 2;
            this.YearLabel.Text = "2002";
            this.YearLabel.Click += new System.EventHandler(this.OnYearLabelGotFocus);
            // 
            // monthPopup
            // 
            this.monthPopup.ParentBarItem = this.parentBarItem1;
            // 
            // parentBarItem1
            // 
            this.parentBarItem1.CategoryIndex = -1;
            // 
            // Year
            // 
            this.Year.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Year.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Year.Location = new System.Drawing.Point(149, 54);
            this.Year.Maximum = new System.Decimal(new int[] {
															  9999,
															  0,
															  0,
															  0});
            this.Year.Minimum = new System.Decimal(new int[] {
															  1753,
															  0,
															  0,
															  0});
            this.Year.Name = "Year";
            this.Year.Size = new System.Drawing.Size(48, 13);
            this.Year.TabIndex = 0;
            this.Year.Value = new System.Decimal(new int[] {
															9999,
															0,
															0,
															0});
            this.Year.ValueChanged += new System.EventHandler(this.Year_ValueChanged);
            this.Year.Leave += new System.EventHandler(this.OnYearLostFocus);
            // 
            // Month
            // 
            this.Month.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Month.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.Month.Location = new System.Drawing.Point(223, 54);
            this.Month.Name = "Month";
            this.Month.Size = new System.Drawing.Size(48, 16);
            this.Month.TabIndex = 1;
            this.Month.Text = "January";
            this.Month.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Month_MouseUp);
            // 
            // todayButton
            // 
            this.todayButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.todayButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.todayButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.todayButton.Location = new System.Drawing.Point(543, 54);
            this.todayButton.Name = "todayButton";
            this.todayButton.TabIndex = 0;
            this.todayButton.Text = "Today";
            this.todayButton.Click += new System.EventHandler(this.todayButton_Click);
            this.todayButton.VisibleChanged += new System.EventHandler(this.todayButton_VisibleChanged);
            // 
            // todayPanel
            // 
            this.todayPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.todayPanel.BackColor = System.Drawing.SystemColors.Window;
            this.todayPanel.Location = new System.Drawing.Point(655, 54);
            this.todayPanel.Name = "todayPanel";
            this.todayPanel.TabIndex = 0;
            // 
            // MonthCalendarExt
            // 
            this.AnnuallyBoldedDates = new System.DateTime[0];
            this.BoldedDates = new System.DateTime[0];
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.DayPanel,
																		  this.MonthYearPanel});
            this.MonthlyBoldedDates = new System.DateTime[0];
            this.SelectionRange = new System.Windows.Forms.SelectionRange(new System.DateTime(2002, 10, 26, 0, 0, 0, 0), new System.DateTime(2002, 10, 26, 0, 0, 0, 0));
            this.FontChanged += new System.EventHandler(this.MonthCalendarEx_FontChanged);
            this.SizeChanged += new System.EventHandler(this.MonthCalendarEx_SizeChanged);
            this.ForeColorChanged += new System.EventHandler(this.MonthCalendarEx_ForeColorChanged);
            this.BackColorChanged += new System.EventHandler(this.MonthCalendarEx_BackColorChanged);
            this.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.MonthCalendarEx_DateSelected);
            this.DateChanged += new System.Windows.Forms.DateRangeEventHandler(this.MonthCalendarEx_DateChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MonthCalendarExt_MouseDown);
            this.MonthYearPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Year)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Write-only. Month_MouseUp checks it before showing its own popup.
        /// </summary>
        public CalendarPopup PopupParent
        {
            set
            {
                this.popupParent = value;
            }
        }
        /// <summary>
        /// Updates the culture information
        /// </summary>
        private void UpdateCulture()
        {
            // Invalidate(true) also repaints the child panels, so the day strips redraw with the
            // new culture's names.
            this.Invalidate(true);  // redraw.
            SetTextsAndSizes();     // set the text
        }

        /// <summary>
        /// It gets the culture information about the specified culture
        /// </summary>
        /// <param name="index">Culture index</param>
        /// <returns>Culture Information</returns>
        private CultureInfo GetCulture(int index)
        {
            // A negative index yields null, and DayPanel_Paint then draws nothing.
            if (index < 0 || index > culturesInfo.Length)
            {
                return null;
            }
            return culturesInfo[index];
        }

        /// <summary>
        /// Calendar day panel's paint event handler to draw the day names in the top
        /// </summary>
        /// <param name="sender">paneles sending the message</param>
        /// <param name="e">Paint event arguments</param>
        private void DayPanel_Paint(object sender, PaintEventArgs e)
        {
            CultureInfo info = GetCulture(cultureIndex);
            if (info == null)
            {
                return;
            }
            // The DayOfWeek value as an int: 0 is Sunday and 6 is Saturday.
            int firstDayOfWeek = (int)info.DateTimeFormat.FirstDayOfWeek;
            // Width of one day column. With Width 460, two month columns and calSpace 4: (460 - 4)
            // / 14 = 32 in integer division; s = 16 is the column centre.
            int w = (this.Width - (this.CalendarDimensions.Width - 1) * calSpace) / (7 * this.CalendarDimensions.Width);
            int s = w / 2;
            Font f = this.Font;
            Brush b = new SolidBrush(this.TitleBackColor);
            string all = "";
            for (int i = 0; i < 7; ++i)
            {
                // Rotates the names so the culture's first day is on the left. With Monday (1)
                // first, i = 0 draws day 1 and i = 6 draws day 0, Sunday.
                int day = (i + firstDayOfWeek) % 7;
                string text = info.DateTimeFormat.AbbreviatedDayNames[day];
                all += text;
                int textw = (int)e.Graphics.MeasureString(text, f).Width / 2;
                // Subtracting half the measured text width centres each name on its column. The
                // names are drawn in TitleBackColor.
                e.Graphics.DrawString(text, f, b, i * w + s - textw, 0);
            }
        }
        /// <summary>
        /// Returns the active culture without a bounds check; it depends on cultureIndex pointing
        /// into culturesInfo.
        /// </summary>
        private CultureInfo Info()
        {
            return culturesInfo[cultureIndex];
        }
        private Size GetCalendarSize()
        {
            // Width of one month cell: with Width 460, two columns and calSpace 4, (460 - 4) / 2 =
            // 228.
            int w = (this.Width - (this.CalendarDimensions.Width - 1) * calSpace) / this.CalendarDimensions.Width;
            // Height of one month row, less a font-dependent allowance. At font size 8 and Height
            // 300: 300 - 10 * 1 + 8 - 8 = 290, divided by the number of rows.
            int h = (int)(this.Height - (this.Font.Size + 2)
                * (this.Font.Size / 8.0) + this.Font.Size - 8) / this.CalendarDimensions.Height;
            return new Size(w, h);
        }
        private Panel GetCloneDayPanel()
        {
            // Copies Anchor, BackColor, Location and Size but not RightToLeft, and shares the
            // paint handler, so every clone draws the active culture's day names.
            Panel clone = new Panel();
            clone.Anchor = DayPanel.Anchor;
            clone.BackColor = DayPanel.BackColor;
            clone.Location = DayPanel.Location;
            clone.Size = DayPanel.Size;
            clone.Paint += new PaintEventHandler(this.DayPanel_Paint);
            return clone;
        }
        private string GetMonthText(int index)
        {
            // index is the month offset from SelectionStart.Month and wraps with % 12. With month
            // 11 and index 2, mi = 12, which gives MonthNames[0].
            int mi = this.SelectionStart.Month + index - 1;
            return Info().DateTimeFormat.MonthNames[mi % 12];
        }
        private Panel GetCloneMonthYearPanel(int i, int j)
        {
            Panel clone = new Panel();
            Label month = new Label();
            Label yearLabel = new Label();
            NumericUpDown yearUpDown = new NumericUpDown();

            clone.BackColor = MonthYearPanel.BackColor;
            // The child order is month, year label, up-down; SetTexts finds the controls by these
            // positions.
            clone.Controls.AddRange(
                new Control[] { month, yearLabel, yearUpDown }
            );
            clone.Location = MonthYearPanel.Location;
            clone.Size = MonthYearPanel.Size;

            yearLabel.Font = YearLabel.Font;
            yearLabel.ForeColor = YearLabel.ForeColor;
            yearLabel.Location = YearLabel.Location;
            yearLabel.Size = YearLabel.Size;
            yearLabel.Text = Year.Value.ToString();
            yearLabel.Click += new System.EventHandler(this.OnYearLabelGotFocus);

            yearUpDown.BorderStyle = Year.BorderStyle;
            yearUpDown.Font = Year.Font;
            yearUpDown.Location = Year.Location;
            yearUpDown.Maximum = Year.Maximum;
            yearUpDown.Minimum = Year.Minimum;
            yearUpDown.Size = Year.Size;
            // The label and up-down start from the template's year; SetTexts overwrites both
            // afterwards.
            yearUpDown.Value = Year.Value;

            yearUpDown.ValueChanged += new System.EventHandler(this.Year_ValueChanged);
            yearUpDown.LostFocus += new System.EventHandler(OnYearLostFocus);

            month.Font = Month.Font;
            month.ForeColor = Month.ForeColor;
            month.Location = Month.Location;
            month.Size = Month.Size;
            month.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Month_MouseUp);
            // Row-major cell number: with three columns, cell (i = 1, j = 2) is offset 5.
            month.Text = GetMonthText(i * this.CalendarDimensions.Width + j);

            return clone;

        }
        private void MonthCalendarEx_SizeChanged(object sender, EventArgs e)
        {
            // Every resize discards and rebuilds all month panels.
            SetTextsAndSizes();
        }
        /// <summary>
        /// Sets the text and size of the controls
        /// </summary>
        private void SetTextsAndSizes()
        {
            // Scales the strip with the font: 17 pixels at 8.25 pt, and (int)(17 * 12 / 8.25) = 24
            // at 12 pt.
            this.todayPanel.Height = (int)(17 * (this.Font.Size / 8.25));   // to auto-adjust today button
            // Pins the strip to the bottom edge of the control.
            this.todayPanel.Location = new System.Drawing.Point(0, this.Height - this.todayPanel.Height);
            Size cSize = CalendarDimensions; // Number of months displayed.
            Size mSize = GetCalendarSize();
            // Walks backwards so RemoveAt never shifts entries not yet visited. The templates are
            // removed but not disposed, because later clones copy from them.
            for (int i = dayPanels.Count - 1; i >= 0; i--)
            {
                Controls.Remove(dayPanels[i] as Control);
                if (dayPanels[i] != DayPanel)
                {
                    (dayPanels[i] as Control).Dispose();
                }
                dayPanels.RemoveAt(i);
            }
            for (int i = monthYearPanels.Count - 1; i >= 0; i--)
            {
                Controls.Remove(monthYearPanels[i] as Control);
                if (monthYearPanels[i] != MonthYearPanel)
                {
                    (monthYearPanels[i] as Control).Dispose();
                }
                monthYearPanels.RemoveAt(i);
            }

            // Top of the day strips: 30 at font size 8, and 45 - 2 = 43 at size 12.
            DayPanel.Location = new Point(
                0, (int)(30 * (this.Font.Size / 8.0) - (this.Font.Size - 8.0) / 2.0));
            // x is taken from the title panel's width before the next statement narrows it.
            int x = (mSize.Width - MonthYearPanel.Width) / 2;

            // Makes the title bar the month width minus arrow width + 15 pixels on each side.
            MonthYearPanel.Width = mSize.Width - 2 *
                (SystemInformation.HorizontalScrollBarArrowWidth + 15);
            MonthYearPanel.Location = new Point(
                x, MonthYearPanel.Location.Y);
            // Rows come from Height and columns from Width, so cells are created in row-major
            // order, matching GetMonthText and SetTexts.
            for (int i = 0; i < cSize.Height; i++)
            {
                for (int j = 0; j < cSize.Width; j++)
                {
                    Panel newDayPanel = GetCloneDayPanel();
                    Panel newMonthYearPanel = GetCloneMonthYearPanel(i, j);
                    // To find monthText width;
                    string all = "";
                    // All seven abbreviations are joined only to measure a line height for the
                    // strip.
                    for (int c = 0; c < 7; ++c)
                    {
                        string text = Info().DateTimeFormat.AbbreviatedDayNames[c];
                        all += text;
                    }
                    int h;
                    using (Graphics mg = this.CreateGraphics())
                    {
                        // The text height, plus 2 * (font size - 8) extra pixels for larger fonts.
                        h = (int)(mg.MeasureString(all, newDayPanel.Font)
                            .ToSize().Height + (this.Font.Size - 8) * 2);
                    }
                    int w = mSize.Width;
                    // Column offset: with w = 228 and calSpace 4, column 1 starts at 232.
                    int newX = (w + calSpace) * j;
                    int newY = DayPanel.Location.Y + i * mSize.Height;
                    Point newDayPanelLocation = new Point(newX, newY);
                    Size newDayPanelSize = new Size(w, h);
                    newDayPanel.Location = newDayPanelLocation;
                    newDayPanel.Size = newDayPanelSize;
                    dayPanels.Add(newDayPanel);

                    w = mSize.Width - 2 * (SystemInformation.HorizontalScrollBarArrowWidth + 15);
                    // Title bars keep the template's horizontal inset and step by the same column
                    // pitch as the day strips.
                    newX = MonthYearPanel.Location.X + (mSize.Width + calSpace) * j;
                    newY = MonthYearPanel.Location.Y + mSize.Height * i;
                    newMonthYearPanel.Location = new Point(
                        newX, newY);
                    newMonthYearPanel.Width = w;
                    monthYearPanels.Add(newMonthYearPanel);
                }
            }
            // Clones are added only after all are built, in list order; SetTexts depends on that
            // order.
            Controls.AddRange(dayPanels.ToArray(typeof(Control)) as Control[]);
            Controls.AddRange(monthYearPanels.ToArray(typeof(Control)) as Control[]);
            SetTexts();
        }
        private void SetTexts()
        {
            // Panel i shows the month i months after SelectionStart's month.
            for (int i = 0; i < monthYearPanels.Count; i++)
            {
                Panel p = monthYearPanels[i] as Panel;
                // A missing or incomplete panel ends the whole pass, not just that panel.
                if (p == null)
                {
                    return;
                }
                if (p.Controls.Count < 3)
                {
                    return;
                }
                Label month = p.Controls[0] as Label;
                Label year = p.Controls[1] as Label;
                NumericUpDown yearUpDown;
                // Accepts the year label and up-down in either of the two middle positions,
                // checking each control's type.
                if (year == null)
                {
                    year = p.Controls[2] as Label;
                    yearUpDown = p.Controls[1] as NumericUpDown;
                }
                else
                {
                    yearUpDown = p.Controls[2] as NumericUpDown;
                }
                if (month != null && year != null && yearUpDown != null)
                {
                    Graphics g = this.CreateGraphics();		// return the graphics for the control
                    month.Text = GetMonthText(i);
                    month.Size = g.MeasureString(month.Text, month.Font).ToSize();
                    month.Width += 12;
                    // Centres the month name and the up-down together; 12 extra pixels pad the
                    // measured month text.
                    int desired = month.Width + yearUpDown.Width;
                    int x = (p.Width - desired) / 2;
                    month.Location = new Point(x, 0);
                    // Adds one year when the offset passes December. With month 11 and i = 2, 13 >
                    // 12 gives the next year. The 12-cell cap keeps the sum at 23 or less, so one
                    // year is always enough.
                    year.Text = (this.SelectionStart.Year
                        + (this.SelectionStart.Month + i > 12 ? 1 : 0)).ToString();
                    year.Size = g.MeasureString(year.Text, YearLabel.Font).ToSize();
                    g.Dispose();
                    // Widens the label by the panel's width.
                    year.Width += p.Width;
                    year.Location = new Point(
                        x + month.Width, 0);

                    // The up-down sits in the same place as the year label; the label covers it
                    // until the label is clicked.
                    yearUpDown.Location = new Point(
                        x + month.Width, 0);
                    // Every panel's up-down gets SelectionStart.Year, whatever year its label
                    // shows.
                    yearUpDown.Value = this.SelectionStart.Year;
                }
            }
        }
        /// <summary>
        /// Sets the position of the controls to object.
        /// </summary>
        private void SetPositions()
        {
            Size mSize = GetCalendarSize();
            for (int i = 0; i < monthYearPanels.Count; i++)
            {
                Panel newDayPanel = dayPanels[i] as Panel;
                Panel newMonthYearPanel = monthYearPanels[i] as Panel;
                int calRow = (i + 1) % this.CalendarDimensions.Width;
                int w = mSize.Width;
                int newX = (w + calSpace) * calRow;
                string all = "";
                for (int c = 0; c < 7; ++c)
                {
                    string text = Info().DateTimeFormat.AbbreviatedDayNames[c];
                    all += text;
                }
                Size s = this.CreateGraphics().MeasureString(all, newDayPanel.Font).ToSize();
                int h = s.Height;
                int newY = DayPanel.Location.Y + i * mSize.Height;
                Point newDayPanelLocation = new Point(newX, newY);
                Size newDayPanelSize = new Size(w, h);
                newDayPanel.Location = newDayPanelLocation;
                newDayPanel.Size = newDayPanelSize;

                w = mSize.Width - 2 * (SystemInformation.HorizontalScrollBarArrowWidth + 15);
                newX = MonthYearPanel.Location.X + (mSize.Width + calSpace) * calRow;
                newY = MonthYearPanel.Location.Y + mSize.Height * i;
                newMonthYearPanel.Location = new Point(
                    newX, newY);
                newMonthYearPanel.Width = w;

            }
        }
        private void MonthCalendarEx_BackColorChanged(object sender, EventArgs e)
        {
            DayPanel.BackColor = this.BackColor;
            // Day strips and the today strip follow BackColor; title bars keep TitleBackColor.
            for (int i = 0; i < dayPanels.Count; i++)
            {
                (dayPanels[i] as Panel).BackColor = this.BackColor;
            }
            todayPanel.BackColor = this.BackColor;
        }
        private void MonthCalendarEx_DateSelected(object sender, DateRangeEventArgs e)
        {
            // Refreshes only the titles; no panels are rebuilt.
            SetTexts();
        }
        private void MonthCalendarEx_DateChanged(object sender, DateRangeEventArgs e)
        {

            // Also reached when Year_ValueChanged or MenuitemClick moves SelectionStart.
            SetTexts();
        }
        private void MonthCalendarExt_MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        ///  Event handler method for the YearLabel Click event
        /// </summary>
        private void OnYearLabelGotFocus(object sender, EventArgs e)
        {
            int index = 0;

            // Finds the clone panel that owns the clicked label.
            for (index = 0; index < this.monthYearPanels.Count; index++)
            {
                if ((this.monthYearPanels[index] as Panel).Controls.IndexOf(sender as Control) != -1)
                {
                    break;
                }
            }
            Panel panel = this.monthYearPanels[index] as Panel;
            for (index = 0; index < panel.Controls.Count; index++)
            {
                // Shows, raises and focuses the panel's up-down so it covers the year label for
                // editing.
                if (panel.Controls[index] is NumericUpDown)
                {
                    Control numericUpDownMonth = (panel.Controls[index]) as Control;
                    numericUpDownMonth.Visible = true;
                    numericUpDownMonth.BringToFront();
                    numericUpDownMonth.Focus();
                }
            }
        }

        /// <summary>
        /// Called when year NumericUpDown loses focus
        /// </summary>
        private void OnYearLostFocus(Object sender, System.EventArgs e)
        {
            // Identify the panel
            int index = 0;
            // Finds the clone panel that owns the up-down that lost focus.
            for (index = 0; index < this.monthYearPanels.Count; index++)
            {
                if ((this.monthYearPanels[index] as Panel).Controls.IndexOf(sender as Control) != -1)
                {
                    break;
                }
            }
            Panel panel = this.monthYearPanels[index] as Panel;
            
            for (index = 0; index < panel.Controls.Count; index++)
            {
                if (panel.Controls[index] is NumericUpDown)
                {
                    Control numericUpDownMonth = (panel.Controls[index]) as Control;
                    // If the mouse is still over the up-down, for example on its spin arrows, it
                    // stays in front. Otherwise SendToBack lets the year label cover it again.
                    if (!numericUpDownMonth.ClientRectangle.Contains(
                        numericUpDownMonth.PointToClient(Control.MousePosition)))
                    {
                        numericUpDownMonth.SendToBack();
                    }
                    else
                    {
                        return;
                    }
                }
            }

        }

        private void Year_ValueChanged(object sender, System.EventArgs e)
        {
            NumericUpDown numericUpDownYear = sender as NumericUpDown;
            // Values outside 1753 to 9998 are ignored and leave the selection unchanged.
            if (numericUpDownYear.Value > 9998 || numericUpDownYear.Value < 1753)
            {
                return;
            }
            DateTime date = this.SelectionStart.Date;
            int newYear = (int)numericUpDownYear.Value;
            // Clamps the day to the new year's month length: day 29 of February becomes day 28 in
            // a non-leap year.
            this.SelectionStart = new DateTime(newYear,
                date.Month, Math.Min(date.Day, DateTime.DaysInMonth(newYear, date.Month)));
        }

        private void MonthCalendarEx_FontChanged(object sender, EventArgs e)
        {
            // Each title control gets a bold copy of the new font; clones pick it up at the next
            // layout pass.
            this.Year.Font = new Font(this.Font, FontStyle.Bold);
            this.YearLabel.Font = new Font(this.Font, FontStyle.Bold);
            this.Month.Font = new Font(this.Font, FontStyle.Bold);
            // Scales the template title height: 16 pixels at 8.25 pt.
            this.MonthYearPanel.Height = (int)(16 * (this.Font.Size / 8.25));
            // Template width is one month cell minus 40 pixels. This handler does not rebuild the
            // clones.
            this.MonthYearPanel.Width = (this.Width - (this.CalendarDimensions.Width - 1) * calSpace) / this.CalendarDimensions.Width - 40;
        }

        private void MonthCalendarEx_ForeColorChanged(object sender, System.EventArgs e)
        {
            // Only the template labels follow ForeColor; clone labels keep TitleForeColor.
            this.YearLabel.ForeColor = this.ForeColor;
            this.Month.ForeColor = this.ForeColor;
        }

        private void Month_MouseUp(object sender, MouseEventArgs e)
        {
            // Left Button
            if(e.Button != MouseButtons.Left)
                return;
            if (popupParent != null)
            {
                // A popup owner, when set, takes over showing the menu.
                popupParent.TogglePopup(Control.MousePosition, parentBarItem1);
                return;
            }
            // A second click on a month label closes the open menu.
            if (monthPopup.IsShowing())
            {
                monthPopup.Hide();
            }
            else
            {
                monthPopup.Show(this, PointToClient(Control.MousePosition));
            }
        }

        /// <summary>
        /// Event handler method to handle the month popup menu items click
        /// </summary>
        /// <param name="sender">popup menu item holding sending the message</param>
        /// <param name="e">Event arguments</param>
        private void MenuitemClick(object sender, EventArgs e)
        {
            // Maps the item text back to a month number by searching the active culture's
            // MonthNames. If two months share a name, the first wins; text that is not found
            // changes nothing.
            ArrayList monthNames = new ArrayList(culturesInfo[this.cultureIndex].DateTimeFormat.MonthNames);
            int monthIndex = monthNames.IndexOf(((BarItem)sender).Text);
            if(monthIndex >= 0)
            {
                DateTime modDate = this.SelectionStart;
                // Clamps the day to the new month's length: day 31 moving into a 30-day month
                // becomes 30.
                int day = Math.Min(modDate.Day, DateTime.DaysInMonth(modDate.Year, monthIndex + 1));
                // Collapses the selection to that single day.
                this.SelectionEnd = this.SelectionStart = new DateTime(
                    modDate.Year, monthIndex + 1, day);
            }
        }

        /// <summary>
        /// Event handler method to handle the click event of today button
        /// </summary>
        /// <param name="sender">Button control sending the message</param>
        /// <param name="e">Event arguments</param>
        private void todayButton_Click(object sender, System.EventArgs e)
        {
            this.SelectionStart = this.SelectionEnd = this.TodayDate;
            // Raises DateSelected explicitly so the titles refresh and subscribers are told of the
            // jump to today.
            this.OnDateSelected(new DateRangeEventArgs(this.SelectionStart, this.SelectionEnd));
        }

        /// <summary>
        /// Event handler method to handle the visibleChanged event for button.
        /// </summary>
        /// <param name="sender">Button sending this message</param>
        /// <param name="e">Event arguments</param>
        private void todayButton_VisibleChanged(object sender, System.EventArgs e)
        {
            // The background strip shows and hides with the button; BringToFront keeps the button
            // above it.
            this.todayPanel.Visible = this.todayButton.Visible;
            this.todayButton.BringToFront();
        }
	}
}
