using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SysaVo.ChartFX;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Data;
using Xunit;

namespace Dradevo.Tests
{
	/// <summary>
	/// The chart's own tool bar, commands and data editor, driven as a user drives them but
	/// without a window. The command texts resource misses here, so a command shows its key.
	/// </summary>
	public class ChartUiTests
	{
		private static int Field(object o, string strName)
		{
			return (int)o.GetType().GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
		}

		private static void Click(IBarClientMouse mouse, Point pt, int nCount)
		{
			mouse.OnMouseDown(MouseButton.NC_PRESENT, pt.X, pt.Y, nCount, 0);
			mouse.OnMouseUp(MouseButton.NC_PRESENT, pt.X, pt.Y, nCount, 0);
		}

		/// <summary>
		/// Clicks the chart's tool bar button of the command.
		/// </summary>
		private static void ClickButton(Chart chart, CommandID id)
		{
			IBarClient toolbar = chart.toolbar;
			toolbar.BarEvent(BarEvent.BEST_SIZE, new BarBestSize());
			string s = null;
			Point button = Enumerable.Range(0, 2000).Select(x => new Point(x, 10))
				.First(pt => toolbar.GetToolTipText(pt, ref s) && s == id.ToString());
			Click((IBarClientMouse)toolbar, button, 1);
		}

		[Fact]
		public void ToolBarButtonShowsTheDataEditorAndTheGalleryListSetsTheGallery()
		{
			using (Chart chart = new Chart())
			{
				chart.ToolBar = true;
				ClickButton(chart, CommandID.LegendAxisX);

				ICommandBar commands = chart.Commands;
				Assert.True(chart.DataEditor);
				Assert.True(commands.GetCommandFromPos(CommandID.LegendAxisX - CommandID.Separator).Checked);

				Command galleries = commands.GetCommandFromPos(30);
				Command pie = commands.GetCommandFromPos(commands.GetCommandPosFromID(galleries.SubCommandID[(int)Gallery.Pie - 1]));
				Assert.Equal("Pie", pie.Text);
				commands.PushCommand(null, commands.GetCommandPosFromID(pie.ID), pie, true);
				Assert.Equal(Gallery.Pie, chart.Gallery);
			}
		}

		[Fact]
		public void ToolBarStackedButtonStacksTheSeriesAndUnstacksThem()
		{
			using (Chart chart = new Chart())
			{
				chart.ToolBar = true;
				ClickButton(chart, CommandID.Stacked);
				Assert.Equal(Stacked.Normal, chart.Stacked);
				ClickButton(chart, CommandID.Stacked);
				Assert.Equal(Stacked.NoStack, chart.Stacked);
			}
		}

		[Fact]
		public void ToolBarLegendButtonShowsTheSeriesNamesInABarBesideThePlot()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Day", typeof(string));
			table.Columns.Add("Sales", typeof(double));
			table.Columns.Add("Costs", typeof(double));
			table.Rows.Add("Mon", 3.0, 5.0);
			table.Rows.Add("Tue", 4.0, 1.0);
			using (Form form = new Form())
			{
				Chart chart = new Chart();
				chart.Size = new Size(600, 400);
				chart.DataSource = new DataTableProvider(table);
				chart.ToolBar = true;
				form.Controls.Add(chart);
				form.Show();
				// The palette resource misses here: the series and the legend take the colours given.
				chart.Series[0].Color = Color.Blue;
				chart.Series[1].Color = Color.Red;
				ClickButton(chart, CommandID.TeeBox);
				chart.qw.TextColor = Color.Black;
				Control bar = (Control)((IBarClient)chart.qw).Bar.Control;
				Control tools = (Control)((IBarClient)chart.toolbar).Bar.Control;

				// Docked down the left side under the tool bar, the legend lists both series, each
				// with its marker and its name after it.
				Assert.Equal(new Rectangle(0, tools.Height, bar.Width, chart.Height - tools.Height), bar.Bounds);
				using (Bitmap bmp = new Bitmap(bar.Width, bar.Height))
				{
					bar.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
					foreach (Color marker in new[] { Color.Blue, Color.Red })
					{
						Point pt = Enumerable.Range(0, bmp.Width * bmp.Height).Select(i => new Point(i % bmp.Width, i / bmp.Width))
							.First(p => bmp.GetPixel(p.X, p.Y).ToArgb() == marker.ToArgb());
						int nText = Enumerable.Range(pt.X + 8, bmp.Width - pt.X - 8)
							.Sum(x => Enumerable.Range(pt.Y - 4, 12).Count(y => bmp.GetPixel(x, y).GetBrightness() < 0.3f));
						Assert.True(nText > 10, marker.Name + ": " + nText);
					}
				}
			}
		}

		[Fact]
		public void DataEditorCellShowsItsValueAndWritesTheEditBack()
		{
			using (Chart chart = new Chart())
			{
				chart.Size = new Size(600, 400);
				chart.OpenData(COD.Values, 1, 3);
				for (int i = 0; i < 3; i++)
					chart.Value[0, i] = i + 1;
				chart.CloseData(COD.Values);
				chart.DataEditor = true;
				DataEditor editor = chart.qy;
				// The palette resource misses here: the edit box takes the colours given.
				editor.TextColorData = Color.Black;
				editor.BackColorData = Color.White;
				Control bar = (Control)((IBarClient)editor).Bar.Control;
				int nW = Field(editor, "m_nW"), nH = Field(editor, "m_nH"), nMarkerW = Field(editor, "m_nMarkerW");

				// A double click on the second point of the series (below the header row).
				Click((IBarClientMouse)editor, new Point(nW + nMarkerW + nMarkerW / 2, nH + nH / 2), 2);
				TextBox box = bar.Controls.OfType<TextBox>().Single();
				Assert.Equal(2.0, double.Parse(box.Text));

				// Ctrl+Right writes the edit and moves on to the next point.
				box.Text = "7";
				typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(box, new object[] { new KeyEventArgs(Keys.Right | Keys.Control) });

				Assert.Equal(7.0, chart.Value[0, 1]);
				Assert.Equal(3.0, double.Parse(box.Text));
			}
		}
	}
}
