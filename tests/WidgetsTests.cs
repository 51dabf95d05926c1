using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JalveVex.Win.Widgets;
using Xunit;

namespace Dradevo.Tests
{
	/// <summary>
	/// Tests in the "WinForms" collection never run in parallel with each other.
	/// </summary>
	[Collection("WinForms")]
	public class WidgetsTests
	{
		static Bitmap Paint(Control c)
		{
			Bitmap bmp = new Bitmap(c.Width, c.Height);
			c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
			return bmp;
		}

		[Theory]
		[InlineData(typeof(JalveVex.Win.Widgets.ProgressBar))]
		[InlineData(typeof(Meter))]
		[InlineData(typeof(Thermometer))]
		[InlineData(typeof(AnalogClock))]
		[InlineData(typeof(Slider))]
		[InlineData(typeof(Dial))]
		[InlineData(typeof(LevelBar))]
		[InlineData(typeof(DigitalLED))]
		public void EveryWidgetDrawsInsideItsBevel(Type type)
		{
			InstrumentationControl c = (InstrumentationControl)Activator.CreateInstance(type);
			c.Size = new Size(160, 160);
			c.Bevel.Style = BevelStyle.DoubleLowered;
			c.Text = "8";
			// A value of 50 gives value widgets something to draw besides their background.
			if (c is ValuePresenter)
				((ValuePresenter)c).Value = 50;
			// A DoubleLowered bevel takes 2 px on each side, so 160 becomes (2, 2, 156, 156).
			Assert.Equal(new Rectangle(2, 2, 156, 156), c.WorkRectangle);
			using (Bitmap bmp = Paint(c))
			{
				// The bevel's outer ring is dark on the left; inside, the widget's own drawing.
				Assert.Equal(SystemColors.ControlDark.ToArgb(), bmp.GetPixel(0, 80).ToArgb());
				HashSet<int> colours = new HashSet<int>();
				for (int x = 2; x < 158; x++)
					for (int y = 2; y < 158; y++)
						colours.Add(bmp.GetPixel(x, y).ToArgb());
				// Only the work area is scanned. More than two colours means the widget drew more
				// than a fill.
				Assert.True(colours.Count > 2, type.Name + " drew " + colours.Count + " colours");
			}
		}

		class PressedDial : Dial
		{
			public void Press(int x, int y)
			{
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
				OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
			}
		}

		// A press on the scale is InputsTests' CDial case; below it the dial goes to the nearer end.
		[Theory]
		[InlineData(-1, 60, 0)]
		[InlineData(1, 60, 100)]
		public void DialPressedBelowTheScaleTurnsToTheNearerEnd(int dx, int dy, int expected)
		{
			PressedDial d = new PressedDial();
			// At 202 by 202 the centre is (101, 101). Pressing 60 px below it, 1 px left goes to 0
			// and 1 px right goes to 100.
			d.Size = new Size(202, 202);
			// Starting at 30 makes either end a visible change.
			d.Value = 30;
			// Centre of the work area: (101, 101).
			d.Press(101 + dx, 101 + dy);
			Assert.Equal(expected, d.Value);
		}

		[Fact]
		public void LevelBarLightsFromTheBottomInLedsOrSmoothly()
		{
			LevelBar lb = new LevelBar();
			lb.Size = new Size(40, 110);
			// In a 110 px high bar the column is (4, 4, 32, 102). y = 100 falls in the bottom LED
			// and y = 5 in the top one.
			lb.LedHeight = 9;
			lb.StartColor = Color.Lime;
			lb.MiddleColor = Color.Yellow;
			lb.EndColor = Color.Red;
			lb.Value = 50;
			// The column is (4, 4, 32, 102): bottom LED lit and green, top LED dimmed red.
			using (Bitmap bmp = Paint(lb))
			{
				Color bottom = bmp.GetPixel(20, 100), top = bmp.GetPixel(20, 5);
				Assert.True(bottom.G > 200 && bottom.R < 100, bottom.ToString());
				Assert.True(top.R > 0 && top.R < 80 && top.G < 20, top.ToString());
			}
			lb.Smooth = true;
			lb.Value = 50;
			using (Bitmap bmp = Paint(lb))
			{
				Assert.True(bmp.GetPixel(20, 100).G > 200);
				// In smooth mode, at half value the upper part stays black background.
				Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(20, 20).ToArgb());
			}
		}

		static int LitPixels(string text)
		{
			DigitalLED led = new DigitalLED();
			led.Size = new Size(120, 60);
			led.Digits.ActiveColor = Color.Red;
			// Counting pixels of exactly the active colour counts only the lit segments.
			led.Digits.InactiveColor = Color.Black;
			led.Text = text;
			int n = 0;
			using (Bitmap bmp = Paint(led))
				for (int x = 0; x < bmp.Width; x++)
					for (int y = 0; y < bmp.Height; y++)
						if (bmp.GetPixel(x, y).ToArgb() == Color.Red.ToArgb())
							n++;
			return n;
		}

		[Fact]
		public void DigitalLedLightsTheSegmentsOfEachCharacter()
		{
			int minus = LitPixels("-");
			Assert.True(LitPixels("8") > minus && minus > 0);
			// "8" lights more segments than "-", and the decimal point adds pixels to "1". "x" has
			// no segments, so nothing is lit.
			Assert.True(LitPixels("1.") > LitPixels("1"));
			Assert.Equal(0, LitPixels("x"));
		}
	}
}
