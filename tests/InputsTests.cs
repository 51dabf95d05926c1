using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VeldeVan.Dradevo.Inputs;
using Xunit;

namespace Dradevo.Tests
{
	[Collection("WinForms")]
	public class InputsTests
	{
		/// <summary>
		/// A shown form holding the UserControl the instruments are drawn on.
		/// </summary>
		static UserControl Host(Form form)
		{
			// Draw needs a host control in a shown form.
			UserControl uc = new UserControl();
			uc.Size = new Size(400, 400);
			form.Controls.Add(uc);
			form.Show();
			return uc;
		}

		class KeyedSlider : CSlider
		{
			public KeyedSlider() : base("Temperature", 0, 100, 5, 20, 3.9) { }
			public void Key(Keys key) { OnKeyDown(new KeyEventArgs(key)); }
		}

		[Fact]
		public void SliderTruncatesCurrentValueAndRaisesChangedOnAKey()
		{
			using (Form form = new Form())
			{
				KeyedSlider s = new KeyedSlider();
				int n = 0;
				s.Changed += () => n++;
				s.Draw(Host(form), new Size(200, 100), new Point(0, 0));
				// The initial 3.9 reads back truncated to 3.
				Assert.Equal(3, s.CurrentValue);
				s.CurrentValue = 42.7;
				Assert.Equal(42, s.CurrentValue);
				s.Key(Keys.Right);
				// The Right key moves 10 from 42 to 52. Changed fires once for the set and once
				// for the key.
				Assert.Equal(52, s.CurrentValue);
				Assert.Equal(2, n);
			}
		}

		class PressedDial : CDial
		{
			public PressedDial() : base("Pressure", 0, 100, 5, 20, 10) { }
			public void Press(int x, int y)
			{
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
				OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
			}
		}

		[Fact]
		public void DialTruncatesCurrentValueAndRaisesChangedWhenTurned()
		{
			using (Form form = new Form())
			{
				PressedDial d = new PressedDial();
				int n = 0;
				d.Changed += () => n++;
				d.Draw(Host(form), new Size(200, 200), new Point(0, 0));
				d.CurrentValue = 2.7;
				// Setting a value and turning the dial each raise Changed once.
				Assert.Equal(2, d.CurrentValue);
				// Draw sets a 250 degree scale: straight right of the centre (100, 100) is 86.
				d.Press(160, 100);
				Assert.Equal(86, d.CurrentValue);
				Assert.Equal(2, n);
			}
		}

		[Fact]
		public void BinaryRadioReadsOneOnlyForTheFirstOptionAndRaisesChangedOnAClick()
		{
			using (Form form = new Form())
			{
				CBinaryRadio r = new CBinaryRadio("Mode", "A", "B", 2);
				int n = 0;
				r.Changed += () => n++;
				r.Draw(Host(form), new Size(250, 120), new Point(0, 0));
				r.CurrentValue = 1.9;
				// 1.9 truncates to 1, the first option. Any other value, 0 included, reads as 2.
				Assert.Equal(1, r.CurrentValue);
				r.CurrentValue = 0;
				Assert.Equal(2, r.CurrentValue);
				Assert.Equal(2, n);
				r.radioButton1.PerformClick();
				Assert.Equal(1, r.CurrentValue);
				Assert.Equal(3, n);
			}
		}

		[Fact]
		public void UpDownKeepsCurrentValueInRangeAndRaisesChangedOnItsButton()
		{
			using (Form form = new Form())
			{
				CUpDown u = new CUpDown("Speed", 0, 50, 12.345, 3, 0.5);
				int n = 0;
				u.Changed += () => n++;
				u.Draw(Host(form), new Size(200, 150), new Point(0, 0));
				u.CurrentValue = 3.25;
				Assert.Equal(3.25, u.CurrentValue);
				// CUpDown keeps fractions. The up button adds 0.5.
				u.numericUpDown.UpButton();
				Assert.Equal(3.75, u.CurrentValue);
				Assert.Equal(2, n);
				// A value above the maximum of 50 throws instead of clamping.
				Assert.Throws<ArgumentOutOfRangeException>(() => u.CurrentValue = 60);
			}
		}

		/// <summary>
		/// Runs create while closing every message box it shows on this thread, and counts them.
		/// </summary>
		static int ClosingMessageBoxes(Action create)
		{
			int iBoxes = 0;
			WinForms.Settle();
			using (Timer timer = new Timer())
			{
				timer.Interval = 50;
				timer.Tick += delegate
				{
					// Every modal form on this thread is counted and closed. Its Close lets create
					// continue.
					foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !f.InvokeRequired).ToArray())
					{
						iBoxes++;
						f.Close();
					}
				};
				timer.Start();
				create();
			}
			return iBoxes;
		}

		[Theory]
		[InlineData("TempIn", -2, "tempin", 0, 1)]
		[InlineData("TempIn", 1.5, "tempin", 1.5, 0)]
		[InlineData("Temp In", 1.5, "temp in", 1.5, 1)]
		public void InputLowerCasesItsNameAndClampsANegativeStandardDeviation(string name, double sd, string expectedName, double expectedSd, int expectedBoxes)
		{
			Input input = null;
			// A negative deviation is set to 0 with one message box. A name with a space also
			// raises one box but is still lower-cased.
			int iBoxes = ClosingMessageBoxes(() => input = new Input("Temperature", name, true, TypeStandardDev.ValueStandardDev, sd, 0, 0, 10));
			Assert.Equal(expectedName, input.m_strNameInEquation);
			Assert.Equal(expectedSd, input.m_dStandardDev);
			Assert.Equal(expectedBoxes, iBoxes);
		}
	}
}
