using System.Collections;
using System.ComponentModel;
using System.Drawing;
using SysaVo.ChartFX;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Data;
using Xunit;

namespace Dradevo.Tests
{
	/// <summary>
	/// The chart library's drawing surface, layout strips, slider, label measuring and data
	/// columns, as the painters and the data binding use them.
	/// </summary>
	public class ChartBasesTests
	{
		/// <summary>
		/// Counts pixels whose red channel is neither pure black nor pure white. On a white bitmap
		/// drawn with a black pen, only antialiasing leaves such in-between shades.
		/// </summary>
		private static int GrayPixels(SmoothFlags smooth)
		{
			using (Bitmap bmp = new Bitmap(20, 20))
			{
				using (Graphics g = Graphics.FromImage(bmp))
					g.Clear(Color.White);
				using (GraphicsEx gx = new GraphicsEx(Graphics.FromImage(bmp)))
				{
					gx.Smooth = smooth;
					gx.DrawLine(Pens.Black, 1, 2, 18, 15);
				}
				int n = 0;
				for (int x = 0; x < 20; x++)
					for (int y = 0; y < 20; y++)
					{
						int r = bmp.GetPixel(x, y).R;
						if (r != 0 && r != 255)
							n++;
					}
				return n;
			}
		}

		[Fact]
		public void LinesAreAntialiasedOnlyWhenSmoothHasLines()
		{
			Assert.Equal(0, GrayPixels(SmoothFlags.None));
			// Smoothing figures alone must leave lines hard-edged.
			Assert.Equal(0, GrayPixels(SmoothFlags.Figures));
			Assert.NotEqual(0, GrayPixels(SmoothFlags.Lines));
		}

		[Fact]
		public void ListOfNumbersIsOneReadOnlyColumnWhoseValueIsTheItem()
		{
			IDataProvider provider = new ListProvider(new double[] { 1.5, 2.5 });
			PropertyDescriptorCollection columns = provider.GetItemProperties();

			Assert.Equal("Field0", columns[0].Name);
			Assert.Equal(typeof(double), columns[0].PropertyType);
			Assert.True(columns[0].IsReadOnly);
			Assert.True(provider.MoveNext());
			Assert.True(provider.MoveNext());
			// After two MoveNext calls, Current is the second item. The single column reads the
			// item itself, 2.5.
			Assert.Equal(2.5, columns[0].GetValue(provider.Current));
		}

		[Fact]
		public void LayoutGivesEachPointASlotAndMapsTheValueRangeOntoThePlot()
		{
			// Two series of four points, as the control charts load them.
			Chart chart = new Chart();
			chart.OpenData(COD.Values, 2, 4);
			for (int i = 0; i < 4; i++)
			{
				chart.Value[0, i] = 10 + 5 * i;
				chart.Value[1, i] = 3 * i;
			}
			chart.CloseData(COD.Values);
			Rectangle rc = new Rectangle(0, 0, 400, 300);
			using (Bitmap bmp = new Bitmap(400, 300))
			using (GraphicsEx gx = new GraphicsEx(Graphics.FromImage(bmp)))
			{
				chart.Scale.m_bNeedResize = true;
				chart.Scale.UpdateLayout(gx, false, ref rc, 0);
			}
			ScaleInfo scale = chart.Scale;

			Assert.True(rc.Contains((Rectangle)scale.m_rcChart));
			Assert.Equal(4, scale.m_nNumMark);
			// Four points share the plot width evenly, so each slot is a quarter of it.
			Assert.Equal(scale.m_rcChart.Width / 4, scale.m_xyDist);
			// The two series stand side by side within each slot.
			Assert.Equal(2, scale.m_nSideBySide);
			Assert.Equal(scale.m_rcChart.bottom, chart.AxisY.ValueToPixel(chart.AxisY.ViewMin));
			Assert.Equal(scale.m_rcChart.top, chart.AxisY.ValueToPixel(chart.AxisY.ViewMax));
			Assert.NotEqual(0, chart.AxisY.Step2);
		}

		[Fact]
		public void BorderStripsLieAlongThePlotAndKeepTheStatusLineFree()
		{
			RECT outer = new RECT(0, 0, 200, 100);
			RECT inner = new RECT(30, 20, 170, 70);
			Rectangle[] rects = GraphicsUtil.ComputeBorderRegion(ref outer, ref inner, 15);

			// With a 200x100 outer box, an inner box from (30,20) to (170,70) and a status line of
			// 15, the side strips are 30 wide at the inner height of 50. The bottom strip is only
			// 15 high, ending at 85 rather than 100, so the status line stays free.
			Assert.Equal(new Rectangle(0, 20, 30, 50), rects[0]);
			Assert.Equal(new Rectangle(30, 0, 140, 20), rects[1]);
			Assert.Equal(new Rectangle(170, 20, 30, 50), rects[2]);
			Assert.Equal(new Rectangle(30, 70, 140, 15), rects[3]);
			// Index 5 is the plot area itself.
			Assert.Equal((Rectangle)inner, rects[5]);
		}

		[Fact]
		public void SliderThumbFollowsTheDragAndAFullViewCannotScroll()
		{
			SliderTracker slider = new SliderTracker();
			Rectangle track = new Rectangle(0, 0, 103, 8);
			slider.Setup(null, true, false, Color.White, Color.Black, ref track, 0.25, 0, 10);
			Assert.True(slider.HitTestThumb(5, 4));
			slider.OnMouseDown(5, 4);
			// The track is 103 pixels, the thumb shows a quarter of the view and the range is
			// 0..10. A 38-pixel drag from the thumb moves the value from 0 to 5.
			Assert.True(slider.UpdateValueFromMouse(5 + 38, 4));
			Assert.Equal(5, slider.Value);
			// Dragging past the end of the track clamps to the maximum, 10.
			slider.UpdateValueFromMouse(500, 4);
			Assert.Equal(10, slider.Value);

			// A view of 1.0 shows everything and the range is 0..0. A drag then changes nothing
			// and reports false.
			slider.Setup(null, true, false, Color.White, Color.Black, ref track, 1.0, 0, 0);
			slider.OnMouseDown(50, 4);
			Assert.False(slider.UpdateValueFromMouse(90, 4));
			Assert.Equal(0, slider.Value);
		}

		[Fact]
		public void DirtyLabelExtentsAreMeasuredAgainForTheWidestLabel()
		{
			LabelList labels = new LabelList();
			((IList)labels).Add("a");
			((IList)labels).Add("a much wider label");
			((IList)labels).Add("b");
			// Marked dirty so that GetTextExtent measures the labels again; bFresh confirms it
			// did.
			labels.ExtentsDirty = true;
			using (Font font = new Font(FontFamily.GenericSansSerif, 10))
			using (Bitmap bmp = new Bitmap(1, 1))
			using (GraphicsEx gx = new GraphicsEx(Graphics.FromImage(bmp)))
			{
				bool bFresh;
				Size size = labels.GetTextExtent(gx, font, true, out bFresh);

				Assert.True(bFresh);
				Assert.False(labels.ExtentsDirty);
				// Index 1 is the long label, and its measured width becomes the extent width.
				Assert.Equal(1, labels.WidestLabelIndex);
				Assert.Equal(gx.MeasureString("a much wider label", font).ToSize().Width, size.Width);
			}
		}
	}
}
