using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using VeldeVan.Dradevo.DOE;
using Xunit;

namespace Dradevo.Tests
{
	public class DOELowsAndHighsTests
	{
		/// <summary>
		/// Shows the page for one factor, enters low and high, clicks Next, and returns the text of
		/// the message box that the click opened ("" when none), closing it.
		/// </summary>
		private static string ClickNext(frmGetLowsAndHighs form, string strLow, string strHigh)
		{
			// Row 1 is the single factor. Columns 2 and 3 hold its low and high.
			GridControl grid = form.Controls.OfType<GridControl>().Single();
			grid[1, 2].Text = strLow;
			grid[1, 3].Text = strHigh;
			string strMessage = "";
			WinForms.Settle();
			// PerformClick does not return while a message box is open. This timer ticks inside
			// the box's modal loop, reads the box and closes it, which lets the click return.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				// Only forms on this thread are closed, because Close must run on the thread that
				// owns the form.
				foreach (Form open in Application.OpenForms.Cast<Form>()
					.Where(f => f != form && !f.InvokeRequired && f.GetType().FullName.StartsWith("System.Windows.Forms.MessageBox")).ToList())
				{
					// The box's text is gathered from its private string fields.
					strMessage += string.Join(" ", open.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
						.Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(open)));
					open.Close();
				}
			};
			timer.Start();
			form.Controls.OfType<Button>().Single(b => b.Name == "btnNext").PerformClick();
			timer.Stop();
			timer.Dispose();
			return strMessage;
		}

		[Fact]
		public void NextReadsLowsAndHighsFromTheGrid()
		{
			using (frmGetLowsAndHighs form = new frmGetLowsAndHighs(3, new[] { "Speed" }, new[] { 0.0 }, new[] { 10.0 }, new[] { InputType.Integer }))
			{
				form.Show();
				Assert.Equal("", ClickNext(form, "2", "8"));
				Assert.Equal(ExitStatus.ClickNext, form.m_ExitStatus);
				// A valid Next hides the form and stores the entered values as numbers.
				Assert.False(form.Visible);
				Assert.Equal(new[] { 2.0 }, form.m_dLow);
				Assert.Equal(new[] { 8.0 }, form.m_dHigh);
			}
		}

		[Theory]
		[InlineData(2, InputType.Real, "", "5", "can not be empty")]
		[InlineData(2, InputType.Real, "x", "5", "must be numeric")]
		[InlineData(2, InputType.Real, "5", "5", "must be smaller")]
		[InlineData(2, InputType.Real, "-1", "5", "less than the minimum")]
		[InlineData(2, InputType.Real, "1", "11", "greater than the maximum")]
		[InlineData(3, InputType.Binomial, "0", "10", "binomial input")]
		[InlineData(3, InputType.Integer, "1", "4", "mid point would be 2.5")]
		public void NextRefusesWhatTheDesignCannotRun(int iLevels, InputType type, string strLow, string strHigh, string strExpected)
		{
			// Limits are 0 to 10. At three levels, an integer input needs an integer midpoint:
			// (1+4)/2 = 2.5 is refused.
			using (frmGetLowsAndHighs form = new frmGetLowsAndHighs(iLevels, new[] { "Speed" }, new[] { 0.0 }, new[] { 10.0 }, new[] { type }))
			{
				form.Show();
				Assert.Contains(strExpected, ClickNext(form, strLow, strHigh));
				// A refused click leaves ExitStatus at ClickCancel and the form open.
				Assert.Equal(ExitStatus.ClickCancel, form.m_ExitStatus);
				Assert.True(form.Visible);
			}
		}

		[Theory]
		[InlineData("abc", "The value in this cell must be numeric")]
		[InlineData("50", "Enter a value between 0 and 10")]
		[InlineData("7", "")]
		public void EditedCellIsKeptUntilItsValueIsAcceptable(string strTyped, string strError)
		{
			using (frmGetLowsAndHighs form = new frmGetLowsAndHighs(2, new[] { "Speed" }, new[] { 0.0 }, new[] { 10.0 }, new[] { InputType.Real }))
			{
				form.Show();
				GridControl grid = form.Controls.OfType<GridControl>().Single();
				DataGridView view = grid.Controls.OfType<DataGridView>().Single();
				// View cell [1,0] is grid cell [1,2], the low value.
				view.CurrentCell = view[1, 0];
				view.BeginEdit(true);
				view.EditingControl.Text = strTyped;
				view.CurrentCell = view[2, 0];

				// Moving to the next cell ends the edit. A rejected value keeps focus on the low
				// cell and leaves the previous "0" in place.
				Assert.Equal(strError, view[1, 0].ErrorText);
				Assert.Equal(strError == "" ? 3 : 2, grid.CurrentCell.ColIndex);
				Assert.Equal(strError == "" ? strTyped : "0", grid[1, 2].Text);
			}
		}
	}
}
