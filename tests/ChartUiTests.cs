using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SysaVo.ChartFX;
using SysaVo.ChartFX.Base;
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

		[Fact]
		public void ToolBarButtonShowsTheDataEditorAndTheGalleryListSetsTheGallery()
		{
			using (Chart chart = new Chart())
			{
				chart.ToolBar = true;
				IBarClient toolbar = chart.toolbar;
				toolbar.BarEvent(BarEvent.BEST_SIZE, new BarBestSize());
				string s = null;
				Point button = Enumerable.Range(0, 2000).Select(x => new Point(x, 10))
					.First(pt => toolbar.GetToolTipText(pt, ref s) && s == CommandID.LegendAxisX.ToString());

				Click((IBarClientMouse)toolbar, button, 1);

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
