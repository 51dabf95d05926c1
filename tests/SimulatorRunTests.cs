using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ClosedXML.Excel;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using VeldeVan.Dradevo;
using VeldeVan.Dradevo.Inputs;
using VeldeVan.Dradevo.Outputs;
using Xunit;

namespace Dradevo.Tests
{
	// The sample simulator opened and run through frmMain's own loading code and menus, as a user would.
	public class SimulatorRunTests
	{
		private static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Simulators", "CoffeeRoaster.xml");

		private static object Field(object Owner, string strName)
		{
			return Owner.GetType().GetField(strName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(Owner);
		}

		private static void Click(frmMain Main, string strItem)
		{
			((BarItem)Field(Main, strItem)).PerformClick();
		}

		private static DataTable Table(frmMain Main, string strTable)
		{
			// The grid tables hang off m_Animation.m_frmDataGrid, so they exist only while a
			// simulator is open.
			return (DataTable)Field(Field(Field(Main, "m_Animation"), "m_frmDataGrid"), strTable);
		}

		/// <summary>
		/// The sample with every input's own noise off, so outputs follow their equations exactly.
		/// </summary>
		private static frmMain OpenExact()
		{
			frmMain Main = new frmMain(null);
			Main.Show();
			Main.OpenSimulator(Sample);
			// The deviations are zeroed after loading, because loading sets them from the file.
			foreach (Input input in ((SimInputs)Field(Main, "m_Inputs")).Controls)
				input.m_dStandardDev = 0;
			return Main;
		}

		private static Input InputNamed(frmMain Main, string strName)
		{
			foreach (Input input in ((SimInputs)Field(Main, "m_Inputs")).Controls)
				if (input.m_strNameInEquation == strName)
					return input;
			// Gives null when no input has that name in the equation.
			return null;
		}

		/// <summary>
		/// Runs Action while answering the save dialog it opens with strFile.
		/// </summary>
		private static void AnsweringSaveDialog(string strFile, Action Action)
		{
			WinForms.Settle();
			using (Timer User = new Timer())
			{
				User.Interval = 200;
				User.Tick += delegate
				{
					foreach (Form Dialog in Application.OpenForms)
					{
						if (!(Dialog.AcceptButton is Button) || ((Button)Dialog.AcceptButton).Text != "Save")
							continue;
						foreach (Control Child in Dialog.Controls)
							if (Child.GetType() == typeof(ComboBox) && Child.Text == "")
								Child.Text = strFile;
						Dialog.AcceptButton.PerformClick();
						return;
					}
				};
				User.Start();
				Action();
			}
		}

		[Fact]
		public void RunsFollowTheEquationsAndAMovedInput()
		{
			using (frmMain Main = OpenExact())
			{
				Click(Main, "menuRunTen");
				DataTable Current = Table(Main, "m_dtCurrent");
				Assert.Equal(10, Current.Rows.Count);
				// roastlevel = 0.5*(temperature-180) + 2*roasttime - 0.1*fanspeed at 210, 12, 50
				Assert.Equal(34.0, (double)Current.Rows[9]["roastlevel"]);
				Assert.Equal(210.0, (double)Current.Rows[9]["temperature"]);

				InputNamed(Main, "temperature").Value = 230;
				Click(Main, "menuRunOne");
				// Runs add rows rather than replacing them, so row 10 is the eleventh. At 230 it
				// gives 0.5 * 50 + 24 - 5 = 44.
				Assert.Equal(44.0, (double)Current.Rows[10]["roastlevel"]);
				Main.Close();
			}
		}

		[Fact]
		public void MemorizeClearAndResetActOnTheGridAndTheOutputs()
		{
			// This runs the reset below under this setting, and the setting stays in the registry
			// after the test.
			new CRegistry().SetCurrentDataResetAlways(true);
			using (frmMain Main = OpenExact())
			{
				Click(Main, "menuRunOne");
				Click(Main, "menuRunOne");
				Click(Main, "menuMemorize");
				Assert.Equal(2, Table(Main, "m_dtMemorized").Rows.Count);

				Click(Main, "menuResetCurrent");
				Assert.Equal(0, Table(Main, "m_dtCurrent").Rows.Count);
				Assert.Equal(2, Table(Main, "m_dtMemorized").Rows.Count);
				// Resetting the current data also empties every variable output's store, while the
				// memorized table keeps its two rows.
				foreach (Output output in ((SimOutputs)Field(Main, "m_Outputs")).Controls)
					if (output.m_TypeOutput == TypeOutput.Variable)
						Assert.Equal(0, output.m_DataStore.TotalDataPoints);

				Click(Main, "menuClearMemorized");
				Assert.Equal(0, Table(Main, "m_dtMemorized").Rows.Count);
				Main.Close();
			}
		}

		[Fact]
		public void ClosingAndReopeningWorkAfterAnInputWasUsed()
		{
			using (frmMain Main = OpenExact())
			{
				// a user's click leaves the focus on the radio button, inside the input page
				CBinaryRadio Origin = (CBinaryRadio)InputNamed(Main, "origin").m_Instrument;
				// The focus stays inside the input page while the simulator is closed.
				Origin.radioButton2.Focus();
				Origin.radioButton2.PerformClick();
				Click(Main, "menuRunOne");
				Click(Main, "menuClose");
				Assert.Null(Field(Main, "m_Animation"));

				Main.OpenSimulator(Sample);
				Click(Main, "menuRunOne");
				Assert.Equal(1, Table(Main, "m_dtCurrent").Rows.Count);
				// A single tab page shows that the closed simulator's page was not left behind.
				Assert.Single(Main.tabControl.TabPages);
				Main.Close();
			}
		}

		[Fact]
		public void ExitEndsTheProgramInOneStepWithASimulatorOpen()
		{
			using (frmMain Main = OpenExact())
			{
				Click(Main, "menuRunOne");
				Click(Main, "menuExit");
				// One click on Exit disposes the window, with no further step.
				Assert.True(Main.IsDisposed);
			}
		}

		[Fact]
		public void AnInputNameThatBreaksTheRuleIsReported()
		{
			string strBad = Path.Combine(Path.GetTempPath(), "BadName.xml");
			// The space in "fan speed" is what makes the name illegal.
			File.WriteAllText(strBad, File.ReadAllText(Sample).Replace("<NameInEquation>fanspeed</NameInEquation>", "<NameInEquation>fan speed</NameInEquation>"));
			// The image is copied beside the altered file under the sample's own name, so the copy
			// finds it in the same folder.
			File.Copy(Path.ChangeExtension(Sample, ".gif"), Path.Combine(Path.GetTempPath(), "CoffeeRoaster.gif"), true);
			string strMessage = null;
			WinForms.Settle();
			using (Timer User = new Timer())
			{
				User.Interval = 100;
				User.Tick += delegate
				{
					foreach (Form Box in Application.OpenForms)
					{
						FieldInfo Text = Box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
						if (Text == null)
							continue;
						// Only the first message is kept; later boxes are still closed, one per
						// tick.
						strMessage = strMessage ?? (string)Text.GetValue(Box);
						Box.Close();
						return;
					}
				};
				User.Start();
				using (frmMain Main = new frmMain(null))
				{
					Main.Show();
					Main.OpenSimulator(strBad);
					Main.Close();
				}
			}
			File.Delete(strBad);
			Assert.Equal("An input has an illegal character fan speed", strMessage);
		}

		[Fact]
		public void DelimitedExportsWriteTheGrid()
		{
			string strCSV = Path.Combine(Path.GetTempPath(), "current.csv");
			string strTAB = Path.Combine(Path.GetTempPath(), "memorized.txt");
			File.Delete(strCSV);
			File.Delete(strTAB);
			using (frmMain Main = OpenExact())
			{
				Click(Main, "menuRunOne");
				Click(Main, "menuMemorize");
				Click(Main, "menuRunOne");
				AnsweringSaveDialog(strCSV, () => Click(Main, "menuExportCSVCurrent"));
				AnsweringSaveDialog(strTAB, () => Click(Main, "menuExportTABMemorized"));
				Main.Close();
			}
			string[] Csv = File.ReadAllLines(strCSV);
			// The header plus two runs: memorizing does not empty the current table.
			Assert.Equal(3, Csv.Length);
			Assert.StartsWith("temperature,roasttime,fanspeed,", Csv[0]);
			Assert.Contains(",goodbatches", Csv[0]);
			// The second run's inputs start the third line.
			Assert.StartsWith("210,12,50,", Csv[2]);
			string[] Tab = File.ReadAllLines(strTAB);
			// The header plus the one run memorized before the second run.
			Assert.Equal(2, Tab.Length);
			Assert.StartsWith("temperature\troasttime\t", Tab[0]);
		}

		[Fact]
		public void ClipboardExportHoldsTabSeparatedRows()
		{
			using (frmMain Main = OpenExact())
			{
				Click(Main, "menuRunOne");
				Click(Main, "menuExportCLIPCurrent");
				string[] Lines = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString().Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
				// The header plus the one run.
				Assert.Equal(2, Lines.Length);
				Assert.StartsWith("temperature\troasttime\t", Lines[0]);
				Assert.StartsWith("210\t12\t50\t", Lines[1]);
				Main.Close();
			}
		}

		[Fact]
		public void ExcelExportHoldsCurrentAndMemorizedSheets()
		{
			string strBook = Path.Combine(Path.GetTempPath(), "data.xlsx");
			File.Delete(strBook);
			using (frmMain Main = OpenExact())
			{
				Click(Main, "menuRunOne");
				Click(Main, "menuMemorize");
				Click(Main, "menuRunOne");
				AnsweringSaveDialog(strBook, () => Click(Main, "menuExportExcel"));
				Main.Close();
			}
			using (XLWorkbook Book = new XLWorkbook(strBook))
			{
				IXLWorksheet Current = Book.Worksheet("Current");
				Assert.Equal("temperature", Current.Cell(1, 1).GetString());
				Assert.Equal(210.0, Current.Cell(3, 1).GetDouble());
				// Column 9 is roastlevel, which is 34 at 210, 12 and 50.
				Assert.Equal(34.0, Current.Cell(3, 9).GetDouble());
				// Row 1 holds the headers and rows 2 and 3 the two runs, so row 4 is empty.
				Assert.True(Current.Cell(4, 1).IsEmpty());
				IXLWorksheet Memorized = Book.Worksheet("Memorized");
				Assert.Equal(210.0, Memorized.Cell(2, 1).GetDouble());
				Assert.True(Memorized.Cell(3, 1).IsEmpty());
			}
		}
	}
}
