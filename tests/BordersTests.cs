using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using SysaVo.ChartFX;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Borders;
using Xunit;

namespace Dradevo.Tests
{
	/// <summary>
	/// The borders' own work: a background painting its frame, a border's data read from a
	/// folder, a border made of pictures laid out around a chart and drawn.
	/// </summary>
	public class BordersTests
	{
		[Fact]
		public void GradientBackgroundShadesFromItsColourToTheBlackItFallsBackTo()
		{
			GradientBackground back = new GradientBackground(GradientType.Horizontal);
			back.ColorFrom = Color.Red;
			using (Bitmap bmp = new Bitmap(100, 10))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				Rectangle r = new Rectangle(0, 0, 100, 10);
				AdornmentInfo info = new AdornmentInfo();
				PaintInfo pi = new PaintInfo();
				AdornmentFlags flags = ((IAdornment)back).Draw(AdornmentItem.Back, new GraphicsEx(g), ref r, ref info, ref pi);

				Assert.Equal(AdornmentFlags.Lining, flags);
				Assert.True(bmp.GetPixel(1, 5).R > 240 && bmp.GetPixel(1, 5).B < 15);
				Assert.True(bmp.GetPixel(98, 5).R < 15);
				Assert.InRange(bmp.GetPixel(50, 5).R, 100, 155);
			}
		}

		[Fact]
		public void FileBorderSourceReadsItsDataSkippingCommentsAndNamesTheNumberedPictures()
		{
			string strDir = Path.Combine(Path.GetTempPath(), "BordersTests");
			Directory.CreateDirectory(strDir);
			File.WriteAllText(Path.Combine(strDir, "border.txt"), "; a comment\n12\n=Metal\n");
			using (FileResourceProvider source = new FileResourceProvider(Path.Combine(strDir, "border01.bmp")))
			{
				Assert.True(source.OpenData("border.txt"));
				Assert.Equal(12, source.GetInteger());
				Assert.Equal("Metal", source.GetString());
				source.CloseData();

				Assert.False(source.OpenData("missing.txt"));
				Assert.Null(source.GetImage("border01.bmp"));
				Assert.Equal("border{0:d2}.bmp", source.GetNameMask(null, "border01.bmp", null, BorderNameOptions.Numbered));
				Assert.Equal("border01.txt", source.GetNameMask(null, "border01.bmp", ".txt", BorderNameOptions.KeepZeroSuffix));
			}
		}

		/// <summary>
		/// A border made of the eight frame pictures border01..08.bmp, 6 by 6 each and picture i
		/// all of green 30 * i, without a border.txt.
		/// </summary>
		private static ImageBorder PictureBorder()
		{
			string strDir = Path.Combine(Path.GetTempPath(), "ImageBorderTests");
			Directory.CreateDirectory(strDir);
			for (int i = 1; i <= 8; i++)
				using (Bitmap pic = new Bitmap(6, 6))
				{
					using (Graphics g = Graphics.FromImage(pic))
						g.Clear(Color.FromArgb(0, 30 * i, 0));
					pic.Save(Path.Combine(strDir, "border0" + i + ".bmp"), ImageFormat.Bmp);
				}
			return new ImageBorder(Path.Combine(strDir, "border01.bmp"));
		}

		[Fact]
		public void ImageBorderFromPicturesInsetsTheChartsPlotAndDrawsAroundItsBack()
		{
			ImageBorder border = PictureBorder();

			// Set on a chart's frame, the border takes its room from the plot (the licence
			// refuses here, so the plot is laid out, not drawn).
			using (Form form = new Form())
			{
				Chart chart = new Chart();
				chart.Dock = DockStyle.Fill;
				form.Controls.Add(chart);
				form.Show();
				chart.barFrame.Adornment = border;
				chart.PerformLayout();
				Rectangle rcChart = chart.ClientRectangle;
				Assert.Equal(Rectangle.Inflate(rcChart, -6, -6), chart.Controls[0].Bounds);
			}

			using (Bitmap bmp = new Bitmap(60, 40))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				Rectangle r = new Rectangle(0, 0, 60, 40);
				AdornmentInfo info = new AdornmentInfo();
				info.clrBack = Color.Yellow;
				PaintInfo pi = new PaintInfo();
				pi.gx = new GraphicsEx(g);
				((IAdornment)border).Draw(AdornmentItem.Outer, pi.gx, ref r, ref info, ref pi);

				Assert.Equal(Color.FromArgb(0, 30, 0).ToArgb(), bmp.GetPixel(0, 0).ToArgb());
				Assert.Equal(0, bmp.GetPixel(59, 39).R);
				Assert.True(bmp.GetPixel(59, 39).G > 0);
				Assert.Equal(Color.Yellow.ToArgb(), bmp.GetPixel(30, 20).ToArgb());
			}
		}

		[Fact]
		public void ImageBorderOnTheToolBarIsDrawnAroundItsButtonsOnScreenAndInAnExport()
		{
			using (Form form = new Form())
			{
				Chart chart = new Chart();
				chart.Size = new Size(600, 400);
				chart.ToolBar = true;
				form.Controls.Add(chart);
				form.Show();
				IBarImpl bar = ((IBarClient)chart.toolbar).Bar;
				Control control = (Control)bar.Control;
				int nHeight = control.Height;

				bar.BorderObject = PictureBorder();
				bar.ToolBorder = ToolBorder.ForcedBorder;

				// The border's corner picture (green 30) and top edge (green 60) frame the bar on
				// screen; laid out again, the bar grows by the border's 6 pixels on each side; and
				// the exported chart shows the border too.
				using (Bitmap bmp = new Bitmap(control.Width, control.Height))
				{
					control.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
					Assert.Equal(Color.FromArgb(0, 30, 0).ToArgb(), bmp.GetPixel(0, 0).ToArgb());
					Assert.Equal(Color.FromArgb(0, 60, 0).ToArgb(), bmp.GetPixel(control.Width / 2, 2).ToArgb());
				}
				chart.PerformLayout();
				Assert.Equal(nHeight + 12, control.Height);
				using (MemoryStream stream = new MemoryStream())
				{
					chart.Export(FileFormat.Bitmap, stream);
					stream.Position = 0;
					using (Bitmap bmp = new Bitmap(stream))
					{
						Assert.Equal(Color.FromArgb(0, 30, 0).ToArgb(), bmp.GetPixel(0, 0).ToArgb());
						Assert.Equal(Color.FromArgb(0, 60, 0).ToArgb(), bmp.GetPixel(control.Width / 2, 2).ToArgb());
					}
				}
			}
		}
	}
}
