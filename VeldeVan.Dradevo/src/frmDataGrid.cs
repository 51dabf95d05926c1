using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using FlexCel.XlsAdapter;
using VeldeVan.Dradevo.Inputs;
using VeldeVan.Dradevo.Outputs;

namespace VeldeVan.Dradevo
{
	/// <summary>
	/// The data of the running simulator: a row per step with every input's and output's value.
	/// Memorized rows are kept apart from the current ones; memorize, clear and reset act on the
	/// outputs' statistics windows too.
	/// </summary>
	public class frmDataGrid : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set when the main window closes; until then closing this window only hides it.
		/// </summary>
		public bool m_bMainClosing = false;

		private SimInputs m_Inputs;
		private SimOutputs m_Outputs;
		private DataTable m_dtCurrent;
		private DataTable m_dtMemorized;

		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabCurrent;
		private System.Windows.Forms.TabPage tabMemorized;
		private System.Windows.Forms.DataGridView gridCurrent;
		private System.Windows.Forms.DataGridView gridMemorized;
		private System.ComponentModel.Container components = null;

		public frmDataGrid()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabCurrent = new System.Windows.Forms.TabPage();
			this.tabMemorized = new System.Windows.Forms.TabPage();
			this.gridCurrent = new System.Windows.Forms.DataGridView();
			this.gridMemorized = new System.Windows.Forms.DataGridView();
			this.tabControl1.SuspendLayout();
			this.tabCurrent.SuspendLayout();
			this.tabMemorized.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridCurrent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridMemorized)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabCurrent);
			this.tabControl1.Controls.Add(this.tabMemorized);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.TabIndex = 0;
			// 
			// tabCurrent
			// 
			this.tabCurrent.Controls.Add(this.gridCurrent);
			this.tabCurrent.Name = "tabCurrent";
			this.tabCurrent.Text = "Current";
			// 
			// tabMemorized
			// 
			this.tabMemorized.Controls.Add(this.gridMemorized);
			this.tabMemorized.Name = "tabMemorized";
			this.tabMemorized.Text = "Memorized";
			// 
			// gridCurrent
			// 
			this.gridCurrent.AllowUserToAddRows = false;
			this.gridCurrent.AllowUserToDeleteRows = false;
			this.gridCurrent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridCurrent.Name = "gridCurrent";
			this.gridCurrent.ReadOnly = true;
			// 
			// gridMemorized
			// 
			this.gridMemorized.AllowUserToAddRows = false;
			this.gridMemorized.AllowUserToDeleteRows = false;
			this.gridMemorized.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridMemorized.Name = "gridMemorized";
			this.gridMemorized.ReadOnly = true;
			// 
			// frmDataGrid
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(640, 240);
			this.Location = new System.Drawing.Point(0, 260);
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Controls.Add(this.tabControl1);
			this.Name = "frmDataGrid";
			this.Text = "Data";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmDataGrid_Closing);
			this.tabControl1.ResumeLayout(false);
			this.tabCurrent.ResumeLayout(false);
			this.tabMemorized.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridCurrent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridMemorized)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Grid

		/// <summary>
		/// One column per input, then one per output, named as in the equations.
		/// </summary>
		public void SetInputsAndOutputs(SimInputs Inputs, SimOutputs Outputs)
		{
			m_Inputs = Inputs;
			m_Outputs = Outputs;
			m_dtCurrent = new DataTable("Current");
			// Columns are inputs first, then outputs. AddRowToGrid fills by position in the same
			// order, so both loops must keep it.
			foreach (Input input in m_Inputs.Controls)
				m_dtCurrent.Columns.Add(input.m_strNameInEquation, typeof(double));
			foreach (Output output in m_Outputs.Controls)
				m_dtCurrent.Columns.Add(output.m_strNameInEquation, typeof(double));
			// Clone copies the columns but no rows, so both tables share one schema and ImportRow
			// in Memorize lines up column for column.
			m_dtMemorized = m_dtCurrent.Clone();
			// The table names become the sheet names in ExportToExcel2.
			m_dtMemorized.TableName = "Memorized";
			gridCurrent.DataSource = m_dtCurrent;
			gridMemorized.DataSource = m_dtMemorized;
		}

		public void AddRowToGrid()
		{
			// SetInputsAndOutputs must have run first, or the tables and control lists are null.
			DataRow row = m_dtCurrent.NewRow();
			int iCol = 0;
			// Values go by column index, not by name. An input or output added after
			// SetInputsAndOutputs would run past the last column.
			foreach (Input input in m_Inputs.Controls)
				row[iCol++] = input.Value;
			foreach (Output output in m_Outputs.Controls)
				row[iCol++] = output.Value;
			m_dtCurrent.Rows.Add(row);
		}

		/// <summary>
		/// Empties the current rows and the outputs' current data; memorized data stay.
		/// </summary>
		public void ResetCurrentData()
		{
			// Only the current table is emptied. The memorized table and the outputs' memorized
			// data are kept.
			m_dtCurrent.Rows.Clear();
			foreach (Output output in m_Outputs.Controls)
				output.ResetData();
		}

		/// <summary>
		/// The current rows become the memorized ones; the current rows stay.
		/// </summary>
		public void Memorize()
		{
			// Cleared first, so Memorize replaces the memorized rows instead of appending to them.
			m_dtMemorized.Rows.Clear();
			foreach (DataRow row in m_dtCurrent.Rows)
				m_dtMemorized.ImportRow(row);
			foreach (Output output in m_Outputs.Controls)
				output.MemorizeData();
		}

		public void ClearMemorized()
		{
			m_dtMemorized.Rows.Clear();
			foreach (Output output in m_Outputs.Controls)
				output.ClearMemorizedData();
		}

		private void frmDataGrid_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Hiding keeps the form, and with it both tables, alive for the next Show. Only the
			// main window's closing lets it really close.
			if (!m_bMainClosing)
			{
				e.Cancel = true;
				Hide();
			}
		}

		#endregion

		#region Exports

		public void ExportCSVCurrent()
		{
			ExportDelimited(m_dtCurrent, ",", "CSV files (*.csv)|*.csv|All files (*.*)|*.*");
		}

		public void ExportCSVMemorized()
		{
			ExportDelimited(m_dtMemorized, ",", "CSV files (*.csv)|*.csv|All files (*.*)|*.*");
		}

		public void ExportTABCurrent()
		{
			ExportDelimited(m_dtCurrent, "\t", "Text files (*.txt)|*.txt|All files (*.*)|*.*");
		}

		public void ExportTABMemorized()
		{
			ExportDelimited(m_dtMemorized, "\t", "Text files (*.txt)|*.txt|All files (*.*)|*.*");
		}

		public void ExportCLIPCurrent()
		{
			// With true, the text stays on the clipboard after the program exits.
			Clipboard.SetDataObject(TableToText(m_dtCurrent, "\t"), true);
		}

		public void ExportCLIPMemorized()
		{
			Clipboard.SetDataObject(TableToText(m_dtMemorized, "\t"), true);
		}

		/// <summary>
		/// A workbook with the current rows on one sheet and the memorized rows on another.
		/// </summary>
		public void ExportToExcel2()
		{
			XlsFile xlBook = new XlsFile(true);
			xlBook.NewFile(2);
			DataTable[] Tables = { m_dtCurrent, m_dtMemorized };
			for (int iSheet = 0; iSheet < Tables.Length; iSheet++)
			{
				// Sheets and cells are 1-based, and row 1 holds the headers. Data row 0, column 0
				// goes to cell (2, 1).
				xlBook.ActiveSheet = iSheet + 1;
				xlBook.SheetName = Tables[iSheet].TableName;
				for (int iCol = 0; iCol < Tables[iSheet].Columns.Count; iCol++)
				{
					xlBook.SetCellValue(1, iCol + 1, Tables[iSheet].Columns[iCol].ColumnName);
					for (int iRow = 0; iRow < Tables[iSheet].Rows.Count; iRow++)
						xlBook.SetCellValue(iRow + 2, iCol + 1, Tables[iSheet].Rows[iRow][iCol]);
				}
			}
			// The workbook opens on the Current sheet.
			xlBook.ActiveSheet = 1;
			// The workbook is built before the file is asked for. Cancelling drops it unsaved.
			string strFile = AskFileName("Excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*");
			if (strFile != null)
				xlBook.Save(strFile);
		}

		private void ExportDelimited(DataTable Table, string strSeparator, string strFilter)
		{
			string strFile = AskFileName(strFilter);
			// An existing file of that name is overwritten.
			if (strFile != null)
				File.WriteAllText(strFile, TableToText(Table, strSeparator));
		}

		private string AskFileName(string strFilter)
		{
			SaveFileDialog fDialog = new SaveFileDialog();
			fDialog.Filter = strFilter;
			if (fDialog.ShowDialog() == DialogResult.OK)
				return fDialog.FileName;
			return null;
		}

		/// <summary>
		/// A header line of the column names, then a line per row.
		/// </summary>
		private static string TableToText(DataTable Table, string strSeparator)
		{
			StringBuilder Text = new StringBuilder();
			for (int iCol = 0; iCol < Table.Columns.Count; iCol++)
				Text.Append((iCol > 0 ? strSeparator : "") + Table.Columns[iCol].ColumnName);
			Text.Append(Environment.NewLine);
			foreach (DataRow row in Table.Rows)
			{
				for (int iCol = 0; iCol < Table.Columns.Count; iCol++)
					Text.Append((iCol > 0 ? strSeparator : "") + Convert.ToString(row[iCol], System.Globalization.CultureInfo.InvariantCulture));
				Text.Append(Environment.NewLine);
			}
			return Text.ToString();
		}

		#endregion
	}
}
