using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ClosedXML.Excel;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using VeldeVan.Dradevo;
using VeldeVan.Dradevo.DOE;
using VeldeVan.Dradevo.Inputs;
using Xunit;

namespace Dradevo.Tests
{
	// The DOE as the program runs it on the sample simulator: the wizard pages, frmDOEMain's grids
	// and its two exports. A timer plays the user at the modal windows.
	public class DOEWizardTests
	{
		/// <summary>
		/// These flags reach the private menu items and fields of the program's forms.
		/// </summary>
		private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		#region The user
		/// <summary>
		/// Each step acts once on the newest shown form when that form's type has the step's name,
		/// and notes the name; a form left waiting 10 s is closed, so a failing run ends.
		/// </summary>
		private static Timer User(List<string> Seen, params Tuple<string, Action<Form>>[] Steps)
		{
			// Done makes each form instance get acted on once, even though it stays on top across
			// many ticks.
			WinForms.Settle();
			HashSet<Form> Done = new HashSet<Form>();
			// iWait counts 100 ms ticks, so 100 ticks is the 10 s limit.
			int iStep = 0, iWait = 0;
			Timer User = new Timer();
			User.Interval = 100;
			User.Tick += delegate
			{
				// OpenForms lists forms in the order they opened, so the last visible one is the
				// newest.
				Form Top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
				if (Top == null || Done.Contains(Top))
					return;
				// Steps match strictly in order. A form of any other type is waited on, and closed
				// only if it is modal.
				if (iStep < Steps.Length && Top.GetType().Name == Steps[iStep].Item1)
				{
					Done.Add(Top);
					Seen.Add(Steps[iStep].Item1);
					iWait = 0;
					Steps[iStep++].Item2(Top);
				}
				else if (Top.Modal && ++iWait > 100)
					Top.Close();
			};
			User.Start();
			return User;
		}

		private static Tuple<string, Action<Form>> On(string strForm, Action<Form> Act)
		{
			return Tuple.Create(strForm, Act);
		}

		private static Action<Form> Press(string strButton)
		{
			return f => f.Controls.OfType<Button>().Single(b => b.Name == strButton).PerformClick();
		}

		private static Action<Form> Design(string strStart)
		{
			return f =>
			{
				ListBox Designs = f.Controls.OfType<ListBox>().Single();
				Designs.SelectedIndex = Designs.FindString(strStart);
				Press("btnNext")(f);
			};
		}

		private static Action<Form> Answer(DialogResult Result)
		{
			// Button text loses its "&" mnemonic before being compared with the DialogResult name,
			// such as "Yes".
			return f => f.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == Result.ToString()).PerformClick();
		}

		/// <summary>
		/// Types the path into the save dialog and presses Save.
		/// </summary>
		private static Action<Form> SaveAs(string strPath)
		{
			return f =>
			{
				// The shown form's "owner" field holds the FileDialog. Its private file-name box
				// and Save button are then driven directly.
				object Dialog = f.GetType().GetField("owner", Private).GetValue(f);
				((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Private).GetValue(Dialog)).Text = strPath;
				((Button)typeof(FileDialog).GetField("openSaveButton", Private).GetValue(Dialog)).PerformClick();
			};
		}
		#endregion

		/// <summary>
		/// The program's main window with the sample simulator open; closing it closes the simulator.
		/// </summary>
		private static void WithSample(Action<frmMain> Use)
		{
			frmMain Main = new frmMain(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Simulators", "CoffeeRoaster.xml"));
			Main.Show();
			try
			{
				Use(Main);
			}
			finally
			{
				// as the window's closing does, even when a failed step left a dialog open
				Main.CloseSimulator();
				Main.Close();
			}
		}

		/// <summary>
		/// Starts the DOE from the main menu with a 3-factor full factorial (the first three inputs,
		/// their whole ranges, 2 reps) and answers the question of all replicates.
		/// </summary>
		private static frmDOEMain StartDOE(frmMain Main, DialogResult AllReps)
		{
			// The steps run while the modal wizard blocks PerformClick. The timer is disposed once
			// the click returns.
			using (User(new List<string>(), On("frmGetDesignType", Design("Full Factorial: 3")), On("frmGetFactorsForDOE", Press("btnNext")),
				On("frmGetLowsAndHighs", Press("btnNext")), On("frmGetNumReps", Press("btnNext")), On("MessageBoxForm", Answer(AllReps))))
			{
				((BarItem)typeof(frmMain).GetField("menuStartDOE", Private).GetValue(Main)).PerformClick();
			}
			// The DOE window opens as an MDI child of the main window.
			return Main.MdiChildren.OfType<frmDOEMain>().Single();
		}

		private static Dictionary<string, GridControl> GridsOf(frmDOEMain DOE)
		{
			// There is one grid per tab, keyed by the tab's text, which is the output's name.
			return DOE.Controls.OfType<TabBarSplitterControl>().Single().TabPages.Cast<TabPage>()
				.ToDictionary(p => p.Text, p => p.Controls.OfType<GridControl>().Single());
		}

		private static void Click(frmDOEMain DOE, string strMenu)
		{
			((BarItem)typeof(frmDOEMain).GetField(strMenu, Private).GetValue(DOE)).PerformClick();
		}

		[Fact]
		public void WizardGoesBackAndOnAndCancelEndsIt()
		{
			WithSample(Main =>
			{
				SimInputs Inputs = (SimInputs)typeof(frmMain).GetField("m_Inputs", Private).GetValue(Main);
				List<string> Seen = new List<string>();
				CGetDOEParams Wizard;
				// Back returns to the design page, so page types repeat in Seen. Unchecking item 1
				// and checking item 4 leaves Roast Temperature and Bean Origin.
				using (User(Seen, On("frmGetDesignType", Design("Full Factorial: 3")), On("frmGetFactorsForDOE", Press("btnBack")),
					On("frmGetDesignType", Design("Full Factorial: 2")),
					On("frmGetFactorsForDOE", f => { CheckedListBox l = f.Controls.OfType<CheckedListBox>().Single(); l.SetItemChecked(1, false); l.SetItemChecked(4, true); Press("btnNext")(f); }),
					On("frmGetLowsAndHighs", Press("btnNext")), On("frmGetNumReps", Press("btnBack")), On("frmGetLowsAndHighs", Press("btnNext")),
					On("frmGetNumReps", f => { f.Controls.OfType<NumericUpDown>().Single().Value = 3; Press("btnNext")(f); })))
				{
					Wizard = new CGetDOEParams(Inputs);
				}
				// The eight steps include the two pages revisited after Back.
				Assert.Equal(8, Seen.Count);
				Assert.True(Wizard.m_bComplete);
				DOEParams p = Wizard.m_DOEParams;
				Assert.Equal(new[] { "Roast Temperature (C)", "Bean Origin" }, p.strMainNamesActual);
				Assert.Equal(new[] { 180.0, 1 }, p.dMainLows);
				Assert.Equal(new[] { 240.0, 2 }, p.dMainHighs);
				Assert.Equal(3, p.iNumReps);
				// Two factors at two levels give four runs, one for each pairing of the lows and
				// highs.
				Assert.Equal(new[] { "180 1", "180 2", "240 1", "240 2" }, Enumerable.Range(0, p.dDesignMatrix.GetLength(0)).Select(r => p.dDesignMatrix[r, 0] + " " + p.dDesignMatrix[r, 1]).OrderBy(s => s));

				Seen.Clear();
				// Cancel on the factors page ends the wizard, so the lows-and-highs step never
				// runs.
				using (User(Seen, On("frmGetDesignType", Press("btnNext")), On("frmGetFactorsForDOE", Press("btnCancel")), On("frmGetLowsAndHighs", Press("btnNext"))))
				{
					Wizard = new CGetDOEParams(Inputs);
				}
				Assert.Equal(new[] { "frmGetDesignType", "frmGetFactorsForDOE" }, Seen);
				Assert.False(Wizard.m_bComplete);
			});
		}

		[Fact]
		public void StartDOEFillsAGridPerOutputWithTheRunsOutputs()
		{
			WithSample(Main =>
			{
				frmDOEMain DOE = StartDOE(Main, DialogResult.Yes);
				Dictionary<string, GridControl> Grids = GridsOf(DOE);
				Assert.Equal(new[] { "roastlevel", "moisture", "yield", "bitterness", "beantemp", "nocracks", "evencolor", "goodbatches" }, Grids.Keys);
				GridControl Grid = Grids["roastlevel"];
				// Two header rows plus 2³ = 8 runs give 10 rows. Y1 and Y2 sit in columns 6 and 7.
				Assert.Equal(new[] { 10, 7 }, new[] { Grid.RowCount, Grid.ColCount });
				Assert.Equal(new[] { "Roast Temperature (C)", "Roast Time (min)", "Fan Speed (%)", "Y1", "Y2" }, new[] { 2, 3, 4, 6, 7 }.Select(c => Grid[2, c].Text));
				Func<int, int, double> Cell = (r, c) => double.Parse(Grid[r + 3, c].Text);
				for (int r = 0; r < 8; r++)
				{
					// roastlevel = 0.5*(temperature-180) + 2*roasttime - 0.1*fanspeed, and the inputs' noise
					double dExpected = 0.5 * (Cell(r, 2) - 180) + 2 * Cell(r, 3) - 0.1 * Cell(r, 4);
					// The ±4 margin allows for the inputs' noise.
					Assert.InRange(Cell(r, 6), dExpected - 4, dExpected + 4);
					Assert.InRange(Cell(r, 7), dExpected - 4, dExpected + 4);
				}

				Click(DOE, "menuClearReps2");
				// The first and last rep cells of every grid stand for the whole grid.
				Assert.All(Grids.Values, g => Assert.Equal("", g[3, 6].Text + g[10, 7].Text));
				Click(DOE, "menuGenerateOneRep2");
				// One rep fills Y1 down to the last run and leaves Y2 empty.
				Assert.All(Grids.Values, g => Assert.True(g[10, 6].Text != "" && g[10, 7].Text == ""));
				Click(DOE, "menuGenerateAllReps2");
				Assert.All(Grids.Values, g => Assert.True(g[3, 7].Text != "" && g[10, 7].Text != ""));
			});
		}

		[Fact]
		public void GenerateOneRepAfterClearRepsFillsTheFirstRep()
		{
			WithSample(Main =>
			{
				frmDOEMain DOE = StartDOE(Main, DialogResult.No);
				Click(DOE, "menuGenerateOneRep2");
				Click(DOE, "menuClearReps2");
				Click(DOE, "menuGenerateOneRep2");
				// After a clear, the next single rep fills Y1 again rather than Y2.
				Assert.All(GridsOf(DOE).Values, g => Assert.True(g[10, 6].Text != "" && g[10, 7].Text == ""));
			});
		}

		[Fact]
		public void ExportsWriteTheGridsCells()
		{
			// Random temp names keep runs apart. Both files are deleted in the finally block.
			string strDOEPro = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xls");
			string strStacked = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
			WithSample(Main =>
			{
				frmDOEMain DOE = StartDOE(Main, DialogResult.No);
				// one rep: Y2 stays empty
				Click(DOE, "menuGenerateOneRep2");
				using (User(new List<string>(), On("DialogForm", SaveAs(strDOEPro)), On("MessageBoxForm", f => f.Close())))
					Click(DOE, "menuExportDOEPro2");
				using (User(new List<string>(), On("DialogForm", SaveAs(strStacked)), On("MessageBoxForm", f => f.Close())))
					Click(DOE, "menuExportExcelStacked2");
				Dictionary<string, GridControl> Grids = GridsOf(DOE);
				// Numbers are compared through double.ToString so that they match the grid's text.
				Func<IXLCell, string> Text = c => c.Value.IsNumber ? c.GetDouble().ToString() : c.GetString();
				try
				{
					using (XLWorkbook Book = new XLWorkbook(new MemoryStream(File.ReadAllBytes(strDOEPro))))
					{
						// The DOEPro workbook holds the sheets in the reverse of the tab order.
						Assert.Equal(Grids.Keys.Reverse(), Book.Worksheets.Select(w => w.Name));
						foreach (KeyValuePair<string, GridControl> Grid in Grids)
						{
							for (int r = 3; r <= 10; r++)
								for (int c = 1; c <= 7; c++)
									Assert.Equal(Grid.Value[r, c].Text, Text(Book.Worksheet(Grid.Key).Cell(r, c)));
						}
						// the names, formulas and hidden rows the spreadsheet's own tools read
						IXLWorksheet Yield = Book.Worksheet("yield");
						Assert.Equal("yield!$F$3:$G$10", Yield.DefinedNames.DefinedName("rng_DependentData").RefersTo);
						Assert.Equal("AVERAGE(OFFSET(I3,0,-2,1,-1*rng_DependentDataCols))", Yield.Cell(3, 9).FormulaA1);
						Assert.True(Yield.Row(34).IsHidden);
					}
					using (XLWorkbook Book = new XLWorkbook(new MemoryStream(File.ReadAllBytes(strStacked))))
					{
						IXLWorksheet Sheet = Book.Worksheet("Stacked");
						Assert.Equal(Grids.Keys, Enumerable.Range(6, 8).Select(c => Sheet.Cell(1, c).GetString()));
						for (int iRun = 0; iRun < 8; iRun++)
							for (int iRep = 0; iRep < 2; iRep++)
							{
								// The stacked sheet holds one row per run and rep. For example,
								// run 3 rep 1 is row 2 + 6 + 1 = 9.
								int iRow = 2 + 2 * iRun + iRep;
								Assert.Equal(new[] { iRun + 1.0, iRep + 1 }, new[] { Sheet.Cell(iRow, 1).GetDouble(), Sheet.Cell(iRow, 2).GetDouble() });
								// Columns 3 to 5 hold the three factor values. Columns 6 to 13
								// hold each output's value for that rep.
								Assert.Equal(Enumerable.Range(2, 3).Select(c => Grids["yield"][iRun + 3, c].Text), Enumerable.Range(3, 3).Select(c => Text(Sheet.Cell(iRow, c))));
								Assert.Equal(Grids.Values.Select(g => g[iRun + 3, 6 + iRep].Text), Enumerable.Range(6, 8).Select(c => Text(Sheet.Cell(iRow, c))));
							}
					}
				}
				finally
				{
					File.Delete(strDOEPro);
					File.Delete(strStacked);
				}
			});
		}
	}
}
