using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SysaVo.ChartFX;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Data;
using SysaVo.ChartFX.UI;
using Xunit;

namespace Dradevo.Tests
{
	/// <summary>
	/// The chart's own tool bar, commands, data editor and property frame, driven as a user
	/// drives them. The command texts resource misses here, so a command shows its key.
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
				Assert.True(pie.Checked);
				Assert.False(ChartBarHelper.GetGalleryCommand(commands, Gallery.Bar).Checked);
			}
		}

		/// <summary>
		/// Two series, Sales and Costs, over the points Mon and Tue.
		/// </summary>
		private static DataTable TwoSeries()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Day", typeof(string));
			table.Columns.Add("Sales", typeof(double));
			table.Columns.Add("Costs", typeof(double));
			table.Rows.Add("Mon", 3.0, 5.0);
			table.Rows.Add("Tue", 4.0, 1.0);
			return table;
		}

		[Fact]
		public void ToolBarShowsTheChartsStatesFromTheStartAndStackedPressedWhileStacked()
		{
			using (Chart chart = new Chart())
			{
				chart.DataEditor = true;
				chart.ToolBar = true;
				ICommandBar commands = chart.Commands;
				Assert.True(commands.GetCommandFromPos(CommandID.LegendAxisX - CommandID.Separator).Checked);
				Assert.False(commands.GetCommandFromPos(CommandID.Legend - CommandID.Separator).Enabled);
				Assert.True(ChartBarHelper.GetGalleryCommand(commands, chart.Gallery).Checked);

				Command stacked = commands.GetCommandFromPos(CommandID.Stacked - CommandID.Separator);
				Assert.False(stacked.Checked);
				ClickButton(chart, CommandID.Stacked);
				Assert.Equal(Stacked.Normal, chart.Stacked);
				Assert.True(stacked.Checked);
				ClickButton(chart, CommandID.Stacked);
				Assert.Equal(Stacked.NoStack, chart.Stacked);
				Assert.False(stacked.Checked);
			}
		}

		[Fact]
		public void ToolBarPlotStyleButtonShowsTheSeriesNamesInABarBesideThePlot()
		{
			using (Form form = new Form())
			{
				Chart chart = new Chart();
				chart.Size = new Size(600, 400);
				// As a form's code sets it: the tool bar before the data, both before the form shows.
				form.Controls.Add(chart);
				chart.ToolBar = true;
				chart.DataSource = new DataTableProvider(TwoSeries());
				form.Show();
				Assert.True(((ICommandBar)chart.Commands).GetCommandFromPos(CommandID.Source - CommandID.Separator).Checked);
				ClickButton(chart, CommandID.PlotStyle);
				Control bar = (Control)((IBarClient)chart.seriesLegend).Bar.Control;
				Control tools = (Control)((IBarClient)chart.toolbar).Bar.Control;

				// Docked down the left side under the tool bar, the legend lists both series, each
				// with its marker and its name after it, level with the marker.
				Assert.Equal(new Rectangle(0, tools.Height, bar.Width, chart.Height - tools.Height), bar.Bounds);
				using (Bitmap bmp = new Bitmap(bar.Width, bar.Height))
				{
					bar.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
					foreach (Color marker in new[] { chart.Series[0].Color, chart.Series[1].Color })
					{
						Point pt = Enumerable.Range(0, bmp.Width * bmp.Height).Select(i => new Point(i % bmp.Width, i / bmp.Width))
							.First(p => bmp.GetPixel(p.X, p.Y).ToArgb() == marker.ToArgb());
						int nText = Enumerable.Range(pt.X + 8, bmp.Width - pt.X - 8)
							.Sum(x => Enumerable.Range(pt.Y, 16).Count(y => bmp.GetPixel(x, y).GetBrightness() < 0.3f));
						Assert.True(nText > 10, marker.Name + ": " + nText);
					}
					// The names sit in a box in the middle; the rest of the bar shows the chart's back.
					Assert.Equal(chart.BackColor.ToArgb(), bmp.GetPixel(0, 0).ToArgb());
					Assert.Equal(chart.BackColor.ToArgb(), bmp.GetPixel(bar.Width - 1, bar.Height - 1).ToArgb());
				}
			}
		}

		[Fact]
		public void DataEditorPaintsBothSeriesOfAProviderInTheirColoursAndWritesAnEditBack()
		{
			using (Chart chart = new Chart())
			{
				// As designer code sets it: the editor before the size, the data after.
				chart.DataEditor = true;
				chart.Size = new Size(600, 400);
				chart.DataSource = new DataTableProvider(TwoSeries());
				DataEditor editor = chart.dataEditor;
				Control bar = (Control)((IBarClient)editor).Bar.Control;
				using (Bitmap bmp = new Bitmap(bar.Width, bar.Height))
				{
					bar.DrawToBitmap(bmp, new Rectangle(Point.Empty, bar.Size));
					int nW = Field(editor, "m_nW"), nH = Field(editor, "m_nH"), nMarkerW = Field(editor, "m_nMarkerW");
					// Below the header row, each series' row shows its marker in the series' colour.
					for (int i = 0; i < 2; i++)
					{
						int nColor = chart.Series[i].Color.ToArgb();
						Assert.Contains(Enumerable.Range(nH * (i + 1), nH).SelectMany(y => Enumerable.Range(0, nW).Select(x => bmp.GetPixel(x, y).ToArgb())), c => c == nColor);
					}

					// A double click on the first point of the second series.
					Click((IBarClientMouse)editor, new Point(nW + nMarkerW / 2, 2 * nH + nH / 2), 2);
				}
				TextBox box = bar.Controls.OfType<TextBox>().Single();
				Assert.Equal(5.0, double.Parse(box.Text));

				// Ctrl+Right writes the edit and moves on to the next point.
				box.Text = "9.5";
				typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(box, new object[] { new KeyEventArgs(Keys.Right | Keys.Control) });

				Assert.Equal(9.5, chart.Value[1, 0]);
				Assert.Equal(1.0, double.Parse(box.Text));
			}
		}

		[Fact]
		public void PropertyFrameOpensOnTheChartWithItsPaletteListedAndCloses()
		{
			WinForms.Settle();
			using (Form form = new Form())
			{
				Chart chart = new Chart();
				chart.Dock = DockStyle.Fill;
				form.Controls.Add(chart);
				form.Show();
				Application.DoEvents();
				string strPalette = null;
				using (Timer timer = new Timer())
				{
					timer.Interval = 200;
					timer.Tick += (s, e) =>
					{
						PropertyFrame frame = Application.OpenForms.OfType<PropertyFrame>().FirstOrDefault();
						if (frame == null)
							return;
						timer.Stop();
						strPalette = (string)((ComboBox)frame.Controls.Find("cbPalette", true).Single()).SelectedItem;
						frame.Close();
					};
					timer.Start();
					// As the plot's menus open it, on the general page.
					PropertyFrame.ShowObject(chart.PlotArea, chart, chart.PlotArea, null, 0);
				}

				Assert.Equal("Default", strPalette);
			}
		}

		[Fact]
		public void DataEditorWithAHiddenSeriesWritesAnEditToTheSeriesItsRowShows()
		{
			using (Chart chart = new Chart())
			{
				chart.DataEditor = true;
				chart.Size = new Size(600, 400);
				chart.DataSource = new DataTableProvider(TwoSeries());
				chart.Series[0].Visible = false;
				DataEditor editor = chart.dataEditor;
				Control bar = (Control)((IBarClient)editor).Bar.Control;
				using (Bitmap bmp = new Bitmap(bar.Width, bar.Height))
				{
					bar.DrawToBitmap(bmp, new Rectangle(Point.Empty, bar.Size));
					int nW = Field(editor, "m_nW"), nH = Field(editor, "m_nH"), nMarkerW = Field(editor, "m_nMarkerW");
					// A double click on the first point of the only row, the second series.
					Click((IBarClientMouse)editor, new Point(nW + nMarkerW / 2, nH + nH / 2), 2);
				}
				TextBox box = bar.Controls.OfType<TextBox>().Single();
				Assert.Equal(5.0, double.Parse(box.Text));

				box.Text = "7.25";
				typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(box, new object[] { new KeyEventArgs(Keys.Right | Keys.Control) });
				Assert.Equal(7.25, chart.Value[1, 0]);
				Assert.Equal(3.0, chart.Value[0, 0]);
			}
		}

		[Fact]
		public void SeriesLegendPaintsReversedPastHiddenAndEmptyEntriesAndSizesWithNoneVisible()
		{
			using (Form form = new Form())
			{
				Chart chart = new Chart();
				chart.Size = new Size(600, 400);
				form.Controls.Add(chart);
				chart.OpenData(COD.Values, 4, 3);
				chart.CloseData(COD.Values);
				chart.SerLeg[0] = "a";
				chart.SerLeg[1] = "";
				chart.SerLeg[2] = "c";
				chart.SerLeg[3] = "d";
				chart.Series[0].Visible = false;
				ChartBarHelper.ToggleBar(chart, true, true, chart.seriesLegend, ChartType.SerLegBox);
				chart.seriesLegend.Flags |= LegendBoxFlag.ReverseOrder | LegendBoxFlag.NoEmptyLabels;
				form.Show();
				Application.DoEvents();
				Control bar = (Control)((IBarClient)chart.seriesLegend).Bar.Control;
				PaintInfo pi = new PaintInfo();
				using (Bitmap bmp = new Bitmap(bar.Width, bar.Height))
				using (Graphics g = Graphics.FromImage(bmp))
				{
					pi.gx = new GraphicsEx(g);
					pi.rClient = new Rectangle(Point.Empty, bar.Size);
					((IBarClient)chart.seriesLegend).PaintClient(PaintBar.Background | PaintBar.Foreground, ref pi);
				}

				// With no series visible, a tool bar dock asks the legend for its size.
				for (int i = 1; i < 4; i++)
					chart.Series[i].Visible = false;
				BarBestSize size = new BarBestSize();
				size.nDockPos = size.nCurrDockPos = Docked.Toolbar;
				size.sizeAvail = new Size(300, 200);
				((IBarClient)chart.seriesLegend).BarEvent(BarEvent.InflateSize, size);
			}
		}

		[Fact]
		public void TheSettingsForAllSeriesShowThemAgainAndMoveTheSharedAxisBothWays()
		{
			using (Chart chart = new Chart())
			{
				// A series counts only the axis it names itself: main is no override.
				chart.Series[0].YAxis = (YAxis)1;
				chart.Series[0].YAxis = YAxis.Main;
				chart.Series[0].YAxis = YAxis.Main;
				Assert.Equal(new[] { 0, 0 }, new[] { chart.AxisY.LayoutOffset, chart.Axis[1].LayoutOffset });

				// As the series page edits all series: through the shared attributes.
				UiSeriesAttributes all = new UiSeriesAttributes(chart.Attributes);
				all.Visible = false;
				all.Visible = true;
				Assert.True(chart.Series[0].Visible);
				all.YAxis = (YAxis)1;
				Assert.Equal((YAxis)1, all.YAxis);
				Assert.Equal((YAxis)1, chart.Series[0].YAxis);
				all.YAxis = YAxis.Main;
				Assert.Equal(YAxis.Main, chart.Series[0].YAxis);
			}
		}
	}
}
