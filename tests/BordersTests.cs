using System.Drawing;
using System.IO;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Borders;
using Xunit;

namespace Dradevo.Tests
{
	/// <summary>
	/// The borders' own work that runs without a chart: a background painting its frame, a
	/// border's data read from a folder.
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
	}
}
