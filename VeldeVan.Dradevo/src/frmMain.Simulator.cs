using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Tools.XPMenus;
using VeldeVan.Dradevo.com.dradevopro.www;
using VeldeVan.Dradevo.DOE;
using VeldeVan.Dradevo.Inputs;
using VeldeVan.Dradevo.Outputs;

namespace VeldeVan.Dradevo
{
	/// <summary>
	/// The open simulator: loading it from its file, and the menu operations that act on it.
	/// </summary>
	public partial class frmMain
	{
		private CAnimation m_Animation;
		private SimInputs m_Inputs;
		private SimOutputs m_Outputs;
		private Output m_SelectedOutput;
		/// <summary>
		/// Maps each Statistics &gt; Output menu item to the output it selects.
		/// </summary>
		private Hashtable m_OutputOfMenuItem = new Hashtable();

		#region Loading

		/// <summary>
		/// Opens the simulator named on the command line once the window is up.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// m_strSimulatorFile is null when no file was given on the command line.
			if (m_strSimulatorFile != null)
				OpenSimulator(m_strSimulatorFile);
		}

		/// <summary>
		/// On WM_CLOSE the MDI children are asked before OnClosing, so the data grid learns here
		/// that the main window closes.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// m_Animation is null while no simulator is open, and then there is no data grid to
			// tell.
			if (m.Msg == 0x0010 && m_Animation != null)
				m_Animation.TellDataGridMainClosing();
			base.WndProc(ref m);
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Handlers of Closing may cancel it. The simulator is torn down only when the close
			// goes ahead.
			base.OnClosing(e);
			if (!e.Cancel)
				CloseSimulator();
		}

		/// <summary>
		/// Reads a simulator file and starts it: its inputs with their instruments, its outputs
		/// with theirs, and the animation with its picture, which lies beside the file.
		/// </summary>
		public void OpenSimulator(string strFileName)
		{
			SimData Simulator = new SimData();
			Simulator.ReadXml(strFileName);
			OpenSimulator(Simulator, strFileName);
		}

		/// <summary>
		/// Starts a simulator already read; its picture is the one it carries, else the file its
		/// Simulator row names beside strFileName.
		/// </summary>
		private void OpenSimulator(SimData Simulator, string strFileName)
		{
			// The previous simulator is closed before anything is built. This also resets
			// m_SelectedOutput, so FillOutputMenu picks afresh.
			CloseSimulator();

			m_Inputs = new SimInputs();
			foreach (DataRow row in Simulator.Inputs.Rows)
			{
				// Every column is unboxed to its exact type. A null or a differently typed cell
				// throws InvalidCastException.
				Input input = new Input((string)row["DisplayName"], (string)row["NameInEquation"], (bool)row["Visible"],
					(TypeStandardDev)(int)row["TypeStandardDev"], (double)row["StandardDev"], (int)row["ControlWithStdDev"],
					(double)row["Min"], (double)row["Max"]);
				input.m_Instrument = CreateInputInstrument(row);
				m_Inputs.Controls.Add(input);
			}

			m_Outputs = new SimOutputs();
			foreach (DataRow row in Simulator.Outputs.Rows)
			{
				Output output;
				TypeOutput Type = (TypeOutput)(int)row["TypeOutput"];
				// Variable outputs carry spec limits and the statistics flags, and AttributeOut
				// carries only an equation. Any other type gets the two sample sizes.
				if (Type == TypeOutput.Variable)
					output = new Output(Type, this, (string)row["NameInEquation"], (bool)row["Visible"], (string)row["Equation"],
						(bool)row["HasLSL"], (double)row["LSL"], (bool)row["HasUSL"], (double)row["USL"],
						(bool)row["HasCpk"], (bool)row["HasHisto"], (bool)row["HasControlChart"]);
				else if (Type == TypeOutput.AttributeOut)
					output = new Output(Type, (string)row["NameInEquation"], (bool)row["Visible"], (string)row["Equation"]);
				else
					output = new Output(Type, (string)row["NameInEquation"], (bool)row["Visible"], (int)row["SampleSizeLower"], (int)row["SampleSizeUpper"]);
				output.m_OutputInstrument = CreateOutputInstrument(row);
				m_Outputs.Controls.Add(output);
			}

			// The Simulator table must have at least one row; only the first is read.
			DataRow SimulatorRow = Simulator.Simulator.Rows[0];
			// AnimationFile is resolved against the folder of the simulator file. For
			// "sims\press.xml" and "press.gif", that is the full path of "sims" plus "press.gif".
			string strPicture = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(strFileName)), (string)SimulatorRow["AnimationFile"]);
			// An embedded picture wins over the file beside the simulator. It is written to the
			// temp folder under the simulator's name with AnimationFile's extension, for example
			// "press.xml" with "pic.png" gives "press.png", overwriting any earlier copy.
			if (SimulatorRow["AnimationPicture"] is byte[])
			{
				strPicture = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(strFileName) + Path.GetExtension(strPicture));
				File.WriteAllBytes(strPicture, (byte[])SimulatorRow["AnimationPicture"]);
			}
			m_Animation = new CAnimation(this, strPicture, m_Inputs, m_Outputs);
			// Set only after the animation is built, so a failed load keeps the old name.
			m_strSimulatorFile = strFileName;
			Text = "DradeVo Pro - " + Path.GetFileNameWithoutExtension(strFileName);
			// Must follow the new m_Outputs. FillOutputMenu also selects the first variable
			// output.
			FillOutputMenu();
			EnableSimulatorMenus(true);
		}

		private static IInstrument CreateInputInstrument(DataRow row)
		{
			string strText = (string)row["DisplayName"];
			switch ((string)row["InstrumentType"])
			{
				case "Slider":
					// Sliders and dials take an int range, and the cast truncates: a Min of 2.7
					// becomes 2.
					return new CSlider(strText, (int)(double)row["Min"], (int)(double)row["Max"],
						(int)row["SmallTickFrequency"], (int)row["LargeTickFrequency"], (double)row["InitValue"]);
				case "Dial":
					return new CDial(strText, (int)(double)row["Min"], (int)(double)row["Max"],
						(int)row["SmallTickFrequency"], (int)row["LargeTickFrequency"], (double)row["InitValue"]);
				case "BinaryRadio":
					// InitValue is truncated to pick the initially set option.
					return new CBinaryRadio(strText, (string)row["Option1Text"], (string)row["Option2Text"], (int)(double)row["InitValue"]);
				// Any InstrumentType not named above gets an up-down control.
				default:
					return new CUpDown(strText, (double)row["Min"], (double)row["Max"], (double)row["InitValue"],
						(int)row["NumDecimalPlaces"], (double)row["Increment"]);
			}
		}

		private static IOutputInstrument CreateOutputInstrument(DataRow row)
		{
			string strText = (string)row["Text"];
			double dMin = (double)row["Min"];
			double dMax = (double)row["Max"];
			string strFormat = (string)row["StringFormat"];
			// Unboxing needs the exact type, so these columns must hold float while Min and Max
			// hold double.
			float fX = (float)row["ScaleX"], fY = (float)row["ScaleY"], fWidth = (float)row["ScaleWidth"], fHeight = (float)row["ScaleHeight"];
			switch ((string)row["InstrumentType"])
			{
				case "DigitalLED":
					return new CDigitalLED(strText, dMin, dMax, strFormat, Color((string)row["BackColor"]), Color((string)row["TextColor"]),
						fX, fY, fWidth, fHeight);
				case "LevelBar":
					return new CLevelBar(strText, dMin, dMax, strFormat, (int)row["LedHeight"], (bool)row["SmoothLED"],
						Color((string)row["StartColor"]), Color((string)row["MiddleColor"]), Color((string)row["EndColor"]),
						fX, fY, fWidth, fHeight);
				case "Meter":
					return new CMeter(strText, dMin, dMax, strFormat, (double)row["DangerValue"], (double)row["NumberFreq"],
						(double)row["SmallTickFreq"], (double)row["LargeTickFreq"], fX, fY, fWidth, fHeight);
				case "Thermometer":
					return new CThermometer(strText, dMin, dMax, strFormat, (double)row["NumberFreq"],
						(double)row["SmallTickFreq"], (double)row["LargeTickFreq"], fX, fY, fWidth, fHeight);
				// Any InstrumentType not named above gets a label.
				default:
					return new CLabel(strText, strFormat, dMin, dMax, Color((string)row["BackColor"]), Color((string)row["TextColor"]),
						(float)row["FontSize"], fX, fY, fWidth, fHeight);
			}
		}

		private static System.Drawing.Color Color(string strColor)
		{
			return ColorTranslator.FromHtml(strColor);
		}

		public void CloseSimulator()
		{
			// Returns at once when nothing is open, so calling this twice is harmless.
			if (m_Animation == null)
				return;
			// The data grid is told first, so disposing the animation really closes it instead of
			// hiding it.
			m_Animation.TellDataGridMainClosing();
			m_Animation.Dispose();
			m_Animation = null;
			foreach (Output output in m_Outputs.Controls)
			{
				output.m_OutputInstrument.MyDispose();
				output.Dispose();
			}
			m_Inputs = null;
			m_Outputs = null;
			// Cleared so the next simulator's first variable output gets selected.
			m_SelectedOutput = null;
			Text = "DradeVo Pro";
			// With m_Outputs null, this only removes the old output items.
			FillOutputMenu();
			EnableSimulatorMenus(false);
		}

		/// <summary>
		/// Statistics > Output lists the variable outputs; the checked one is what the statistics
		/// items open their windows for.
		/// </summary>
		private void FillOutputMenu()
		{
			// Each item was added to both the parent and the bar manager, so it must be removed
			// from both.
			foreach (BarItem item in m_OutputOfMenuItem.Keys)
			{
				parentSelectOutput.Items.Remove(item);
				mainFrameBarManager1.Items.Remove(item);
			}
			m_OutputOfMenuItem.Clear();
			if (m_Outputs == null)
				return;
			foreach (Output output in m_Outputs.Controls)
			{
				// Only variable outputs have control charts, histograms and Cpk.
				if (output.m_TypeOutput != TypeOutput.Variable)
					continue;
				BarItem item = new BarItem(output.m_strNameInEquation);
				item.Click += new EventHandler(menuSelectOutput_Click);
				m_OutputOfMenuItem[item] = output;
				mainFrameBarManager1.Items.Add(item);
				parentSelectOutput.Items.Add(item);
				// The first variable output is checked by default. With no variable output, none
				// is selected.
				if (m_SelectedOutput == null)
				{
					m_SelectedOutput = output;
					item.Checked = true;
				}
			}
		}

		private void EnableSimulatorMenus(bool bOpen)
		{
			// These need an open simulator. Open, Download, Exit, Reset Always, View Log and About
			// stay enabled.
			BarItem[] Items = { menuClose, menuRunOne, menuRunTen, menuRunHundred, menuReseed,
				menuShowDataGrid, menuMemorize, menuClearMemorized, menuResetCurrent,
				menuExportExcel, menuExportCSVCurrent, menuExportCSVMemorized, menuExportTABCurrent,
				menuExportTABMemorized, menuExportCLIPCurrent, menuExportCLIPMemorized,
				menuControlChart, menuHistogram, menuCpk, menuStartDOE };
			foreach (BarItem item in Items)
				item.Enabled = bOpen;
		}

		#endregion

		#region Menu handlers

		private void menuOpen_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("Open Simulator");
			OpenFileDialog fDialog = new OpenFileDialog();
			fDialog.Filter = "Simulators (*.xml)|*.xml|All files (*.*)|*.*";
			if (fDialog.ShowDialog() == DialogResult.OK)
				OpenSimulator(fDialog.FileName);
		}

		private void menuClose_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("Close Simulator");
			CloseSimulator();
		}

		private void Run(int iSteps)
		{
			m_AutoTest.Update("Run " + iSteps.ToString() + " Steps");
			for (int i = 0; i < iSteps; i++)
			{
				m_Animation.SequenceAnimation(true);
				// Pending messages are handled between steps, so each step's instruments repaint
				// before the next one.
				Application.DoEvents();
			}
		}

		private void menuRunOne_Click(object sender, System.EventArgs e)
		{
			Run(1);
		}

		private void menuRunTen_Click(object sender, System.EventArgs e)
		{
			Run(10);
		}

		private void menuRunHundred_Click(object sender, System.EventArgs e)
		{
			Run(100);
		}

		private void menuReseed_Click(object sender, System.EventArgs e)
		{
			// The seed goes into the log with the action.
			int iSeed = Environment.TickCount;
			m_AutoTest.Update("Reseed Random " + iSeed.ToString());
			m_Animation.ReSeedRandom(iSeed);
		}

		private void menuShowDataGrid_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("Show Data Grid");
			m_Animation.ShowDataGrid();
		}

		private void menuMemorize_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("Memorize");
			m_Animation.Memorize();
		}

		private void menuClearMemorized_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("Clear Memorized");
			m_Animation.ClearMemorized();
		}

		/// <summary>
		/// Resets at once when "Reset Current Data Always" is set, else after the user agrees.
		/// </summary>
		private void menuResetCurrent_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("Reset Current Data");
			// When "Reset Current Data Always" is set, the short-circuit skips the question.
			if (m_Registry.GetCurrentDataResetAlways()
				|| MessageBox.Show(this, "Reset the current data?", Text, MessageBoxButtons.YesNo) == DialogResult.Yes)
				m_Animation.ResetCurrentData();
		}

		private void menuExportExcel_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("Export Excel");
			m_Animation.ExportToExcel();
		}

		private void menuExportCSVCurrent_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("Export CSV Current");
			m_Animation.ExportCSVCurrent();
		}

		private void menuExportCSVMemorized_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("Export CSV Memorized");
			m_Animation.ExportCSVMemorized();
		}

		private void menuExportTABCurrent_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("Export TAB Current");
			m_Animation.ExportTABCurrent();
		}

		private void menuExportTABMemorized_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("Export TAB Memorized");
			m_Animation.ExportTABMemorized();
		}

		private void menuExportCLIPCurrent_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("Export Clipboard Current");
			m_Animation.ExportCLIPCurrent();
		}

		private void menuExportCLIPMemorized_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("Export Clipboard Memorized");
			m_Animation.ExportCLIPMemorized();
		}

		private void menuSelectOutput_Click(object sender, System.EventArgs e)
		{
			// The items act as radio buttons: only the clicked one stays checked.
			foreach (BarItem item in m_OutputOfMenuItem.Keys)
				item.Checked = (item == sender);
			m_SelectedOutput = (Output)m_OutputOfMenuItem[sender];
			m_AutoTest.Update("Select Output " + m_SelectedOutput.m_strNameInEquation);
		}

		private void menuControlChart_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("Control Chart " + m_SelectedOutput.m_strNameInEquation);
			m_SelectedOutput.StartControlChart();
		}

		private void menuHistogram_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("Histogram " + m_SelectedOutput.m_strNameInEquation);
			m_SelectedOutput.StartHistogram();
		}

		private void menuCpk_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("Cpk " + m_SelectedOutput.m_strNameInEquation);
			m_SelectedOutput.StartCpk();
		}

		private void menuStartDOE_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("Start DOE");
			frmDOEMain DOE = new frmDOEMain();
			DOE.MdiParent = this;
			DOE.Show();
			// The DOE window is shown as an MDI child before it is given the simulator's inputs
			// and outputs.
			DOE.StartDOE(this, m_Inputs, m_Outputs);
		}

		#endregion
	}
}
