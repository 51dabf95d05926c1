using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using JalveVex.Win.Widgets;
using SysaVo.ChartFX;
using SysaVo.ChartFX.Data;
using Syncfusion.Windows.Forms.Tools;

namespace Dradevo.Example
{
	/// <summary>
	/// Hosts the 011, 007 and chart controls that the program does not use, as a caller would: a
	/// task bar whose boxes hold a currency box, a numeric up-down driving a progress bar (a
	/// ValuePresenter) and a date picker, and beside it a month calendar, an analog clock and a
	/// chart of two series from a DataTableProvider with its tool bar and data editor. The
	/// calendars get a 10.5 pt font: Mono's MonthCalendar draws no day numbers in smaller ones.
	/// </summary>
	public class frmExample : System.Windows.Forms.Form
	{
		#region Fields
		private Syncfusion.Windows.Forms.Tools.XPTaskBar xpTaskBar1;
		private Syncfusion.Windows.Forms.Tools.XPTaskBarBox boxAmount;
		private Syncfusion.Windows.Forms.Tools.XPTaskBarBox boxNumber;
		private Syncfusion.Windows.Forms.Tools.XPTaskBarBox boxDate;
		private Syncfusion.Windows.Forms.Tools.CurrencyTextBox currencyTextBox1;
		private System.Windows.Forms.Label lblDecimalValue;
		private Syncfusion.Windows.Forms.Tools.NumericUpDownExt numericUpDownExt1;
		private JalveVex.Win.Widgets.ProgressBar progressBar1;
		private Syncfusion.Windows.Forms.Tools.DateTimePickerExt dateTimePickerExt1;
		private System.Windows.Forms.Label lblDate;
		private Syncfusion.Windows.Forms.Tools.MonthCalendarExt monthCalendarExt1;
		private JalveVex.Win.Widgets.AnalogClock analogClock1;
		private SysaVo.ChartFX.Chart chart1;
		private System.ComponentModel.IContainer components = null;
		#endregion

		public frmExample()
		{
			InitializeComponent();
			// chart1 exists only after InitializeComponent, so the data source is set afterwards.
			chart1.DataSource = new DataTableProvider(Roasts());
		}

		/// <summary>
		/// Two series, the roast and the cooling minutes of four batches, labelled by batch.
		/// </summary>
		private static System.Data.DataTable Roasts()
		{
			System.Data.DataTable table = new System.Data.DataTable();
			table.Columns.Add("Batch", typeof(string));
			table.Columns.Add("Roast", typeof(double));
			table.Columns.Add("Cool", typeof(double));
			// Values follow column order: batch, roast minutes, cooling minutes. Batch B, for
			// example, gives 14.5 and 5.0 to the two series.
			table.Rows.Add("A", 12.0, 4.0);
			table.Rows.Add("B", 14.5, 5.0);
			table.Rows.Add("C", 11.0, 3.5);
			table.Rows.Add("D", 13.0, 4.5);
			return table;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// InitializeComponent never assigns components, so it stays null and this check
				// keeps Dispose from throwing.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.xpTaskBar1 = new Syncfusion.Windows.Forms.Tools.XPTaskBar();
			this.boxAmount = new Syncfusion.Windows.Forms.Tools.XPTaskBarBox();
			this.currencyTextBox1 = new Syncfusion.Windows.Forms.Tools.CurrencyTextBox();
			this.lblDecimalValue = new System.Windows.Forms.Label();
			this.boxNumber = new Syncfusion.Windows.Forms.Tools.XPTaskBarBox();
			this.numericUpDownExt1 = new Syncfusion.Windows.Forms.Tools.NumericUpDownExt();
			this.progressBar1 = new JalveVex.Win.Widgets.ProgressBar();
			this.boxDate = new Syncfusion.Windows.Forms.Tools.XPTaskBarBox();
			this.dateTimePickerExt1 = new Syncfusion.Windows.Forms.Tools.DateTimePickerExt();
			this.lblDate = new System.Windows.Forms.Label();
			this.monthCalendarExt1 = new Syncfusion.Windows.Forms.Tools.MonthCalendarExt();
			this.analogClock1 = new JalveVex.Win.Widgets.AnalogClock();
			this.chart1 = new SysaVo.ChartFX.Chart();
			this.xpTaskBar1.SuspendLayout();
			this.boxAmount.SuspendLayout();
			this.boxNumber.SuspendLayout();
			this.boxDate.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.currencyTextBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownExt1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dateTimePickerExt1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.monthCalendarExt1)).BeginInit();
			this.SuspendLayout();
			// 
			// xpTaskBar1
			// 
			this.xpTaskBar1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.boxAmount,
																					 this.boxNumber,
																					 this.boxDate});
			this.xpTaskBar1.Dock = System.Windows.Forms.DockStyle.Left;
			this.xpTaskBar1.DockPadding.All = 6;
			this.xpTaskBar1.Name = "xpTaskBar1";
			this.xpTaskBar1.Size = new System.Drawing.Size(260, 380);
			this.xpTaskBar1.TabIndex = 0;
			// 
			// boxAmount
			// 
			this.boxAmount.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.currencyTextBox1,
																					this.lblDecimalValue});
			this.boxAmount.Name = "boxAmount";
			this.boxAmount.TabIndex = 0;
			this.boxAmount.Text = "Amount";
			// 
			// currencyTextBox1
			// 
			this.currencyTextBox1.Name = "currencyTextBox1";
			this.currencyTextBox1.Size = new System.Drawing.Size(200, 20);
			this.currencyTextBox1.TabIndex = 0;
			this.currencyTextBox1.TextChanged += new System.EventHandler(this.currencyTextBox1_TextChanged);
			// 
			// lblDecimalValue
			// 
			this.lblDecimalValue.Name = "lblDecimalValue";
			this.lblDecimalValue.Size = new System.Drawing.Size(200, 20);
			this.lblDecimalValue.TabIndex = 1;
			// 
			// boxNumber
			// 
			this.boxNumber.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.numericUpDownExt1,
																					this.progressBar1});
			this.boxNumber.Name = "boxNumber";
			this.boxNumber.TabIndex = 1;
			this.boxNumber.Text = "Number";
			// 
			// numericUpDownExt1
			// 
			this.numericUpDownExt1.Increment = new System.Decimal(new int[] {
																				 10,
																				 0,
																				 0,
																				 0});
			this.numericUpDownExt1.Name = "numericUpDownExt1";
			this.numericUpDownExt1.Size = new System.Drawing.Size(200, 20);
			this.numericUpDownExt1.TabIndex = 0;
			this.numericUpDownExt1.ValueChanged += new System.EventHandler(this.numericUpDownExt1_ValueChanged);
			// 
			// progressBar1
			// 
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(200, 20);
			this.progressBar1.TabIndex = 1;
			// 
			// boxDate
			// 
			this.boxDate.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.dateTimePickerExt1,
																				  this.lblDate});
			this.boxDate.Name = "boxDate";
			this.boxDate.TabIndex = 2;
			this.boxDate.Text = "Date";
			// 
			// dateTimePickerExt1
			// 
			this.dateTimePickerExt1.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 10.5F);
			this.dateTimePickerExt1.Name = "dateTimePickerExt1";
			this.dateTimePickerExt1.Size = new System.Drawing.Size(200, 20);
			this.dateTimePickerExt1.TabIndex = 0;
			this.dateTimePickerExt1.ValueChanged += new System.EventHandler(this.dateTimePickerExt1_ValueChanged);
			// 
			// lblDate
			// 
			this.lblDate.Name = "lblDate";
			this.lblDate.Size = new System.Drawing.Size(200, 20);
			this.lblDate.TabIndex = 1;
			// 
			// monthCalendarExt1
			// 
			this.monthCalendarExt1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.5F);
			this.monthCalendarExt1.Location = new System.Drawing.Point(272, 8);
			this.monthCalendarExt1.MaxSelectionCount = 1;
			this.monthCalendarExt1.Name = "monthCalendarExt1";
			this.monthCalendarExt1.TabIndex = 1;
			// 
			// analogClock1
			// 
			this.analogClock1.Location = new System.Drawing.Point(480, 8);
			this.analogClock1.Name = "analogClock1";
			this.analogClock1.Size = new System.Drawing.Size(136, 136);
			this.analogClock1.TabIndex = 2;
			// 
			// chart1
			// 
			this.chart1.DataEditor = true;
			this.chart1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.chart1.Name = "chart1";
			this.chart1.Size = new System.Drawing.Size(900, 300);
			this.chart1.TabIndex = 3;
			this.chart1.ToolBar = true;
			// 
			// frmExample
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(900, 680);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.analogClock1,
																		  this.monthCalendarExt1,
																		  this.xpTaskBar1,
																		  this.chart1});
			this.Name = "frmExample";
			this.Text = "Dradevo example: library controls";
			this.xpTaskBar1.ResumeLayout(false);
			this.boxAmount.ResumeLayout(false);
			this.boxNumber.ResumeLayout(false);
			this.boxDate.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.currencyTextBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownExt1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dateTimePickerExt1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.monthCalendarExt1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Event handlers
		private void currencyTextBox1_TextChanged(object sender, System.EventArgs e)
		{
			// DecimalValue is read on every text change, so the label follows each keystroke.
			lblDecimalValue.Text = "DecimalValue: " + currencyTextBox1.DecimalValue.ToString();
		}

		private void numericUpDownExt1_ValueChanged(object sender, System.EventArgs e)
		{
			// The cast drops the fraction, so 25.7 shows as 25. It throws OverflowException past
			// the int range.
			progressBar1.Value = (int)numericUpDownExt1.Value;
		}

		private void dateTimePickerExt1_ValueChanged(object sender, System.EventArgs e)
		{
			// ToLongDateString follows the current culture.
			lblDate.Text = "Value: " + dateTimePickerExt1.Value.ToLongDateString();
		}
		#endregion
	}
}
