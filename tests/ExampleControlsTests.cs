using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace Dradevo.Tests
{
	/// <summary>
	/// The 011 controls that only the example hosts, without a window: currency input, the numeric
	/// up-down, the date picker's fields, and the task bar's collapsing boxes.
	/// </summary>
	[Collection("WinForms")]
	public class ExampleControlsTests
	{
		class TypedCurrencyTextBox : CurrencyTextBox
		{
			public void Type(string keys)
			{
				foreach (char ch in keys)
				{
					// Each character goes through ProcessKeyMessage as if typed at the keyboard.
					Message m = Message.Create(IntPtr.Zero, 0x0102, (IntPtr)ch, IntPtr.Zero);
					ProcessKeyMessage(ref m);
				}
			}
		}

		static TypedCurrencyTextBox UsCurrency()
		{
			TypedCurrencyTextBox c = new TypedCurrencyTextBox();
			c.Culture = new CultureInfo("en-US");
			// Selecting all makes the typed text replace the initial contents.
			c.SelectAll();
			return c;
		}

		[Fact]
		public void TypedCurrencyReadsBackAsADecimalInTheCultureFormat()
		{
			TypedCurrencyTextBox c = UsCurrency();
			c.Type("1234.5");
			Assert.Equal("$1,234.50", c.Text);
			Assert.Equal(1234.5m, c.DecimalValue);
			// "-" turns the value negative, and the en-US format writes negatives in parentheses.
			c.Type("-");
			Assert.Equal("($1,234.50)", c.Text);
			Assert.Equal(-1234.5m, c.DecimalValue);
			Assert.Equal(c.NegativeColor, c.ForeColor);
		}

		[Fact]
		public void CurrencyRefusesDigitsPastItsLimitReformatsOnAFormatChangeAndShowsNullStringForZero()
		{
			TypedCurrencyTextBox c = UsCurrency();
			c.CurrencyNumberDigits = 4;
			string refused = null;
			c.ValidationError += (s, e) => refused = e.InvalidText;
			// The fifth integer digit is refused. The value stays 1234 and the refused text is
			// reported.
			c.Type("12345");
			Assert.Equal(1234m, c.DecimalValue);
			Assert.Equal("$1,2345.00", refused);
			// Changing the symbol or the decimal digits reformats the current value.
			c.CurrencySymbol = "EUR ";
			c.CurrencyDecimalDigits = 1;
			Assert.Equal("EUR 1,234.0", c.Text);
			// Zero puts the box into its null state, which shows "0".
			c.DecimalValue = 0;
			Assert.True(c.NullState);
			Assert.Equal("0", c.Text);
		}

		[Fact]
		public void NumericUpDownExtStepsWithinItsBoundsAndKeepsABorderWhileThemed()
		{
			NumericUpDownExt n = new NumericUpDownExt();
			n.Maximum = 25;
			n.Increment = 10;
			// Three steps of 10 from 0 give 10, 20, then 25 at the maximum. One step down gives
			// 15.
			for (int i = 0; i < 3; i++)
				n.UpButton();
			Assert.Equal(25m, n.Value);
			n.DownButton();
			Assert.Equal(15m, n.Value);

			// While themed, a border of None becomes Fixed3D, even when None is set after themes
			// are on.
			n.BorderStyle = BorderStyle.None;
			n.ThemesEnabled = true;
			Assert.Equal(BorderStyle.Fixed3D, n.BorderStyle);
			n.BorderStyle = BorderStyle.None;
			Assert.Equal(BorderStyle.Fixed3D, n.BorderStyle);
		}

		static DateTimePickerExt Picker(DateTime value)
		{
			DateTimePickerExt p = new DateTimePickerExt();
			((ISupportInitialize)p).BeginInit();
			// Value is set inside BeginInit/EndInit, as the designer does.
			p.Value = value;
			((ISupportInitialize)p).EndInit();
			return p;
		}

		[Fact]
		public void DatePickerFieldsShowTheCultureAndKeepTheDayValidWhenMonthOrYearChange()
		{
			DateTimePickerExt p = Picker(new DateTime(2000, 3, 31, 9, 15, 0));
			Assert.Contains("French (France)", p.Cultures);
			p.Culture = "French (France)";
			DomainUpDown month = p.Controls.OfType<DomainUpDown>().Single();
			NumericUpDown year = p.Controls.OfType<NumericUpDown>().Single(n => n.Value == 2000);
			Assert.Equal("mars", month.Text);

			// The month list runs from December down: index 8 is April, which has 30 days.
			month.SelectedIndex = 8;
			Assert.Equal(new DateTime(2000, 4, 30, 9, 15, 0), p.Value);
			Assert.Equal("avril", month.Text);

			// Index 10 is February. The 31st clamps to 29 in the leap year 2000, then to 28 in
			// 2001.
			month.SelectedIndex = 10;
			Assert.Equal(new DateTime(2000, 2, 29, 9, 15, 0), p.Value);
			year.Value = 2001;
			Assert.Equal(new DateTime(2001, 2, 28, 9, 15, 0), p.Value);
		}

		[Fact]
		public void CollapsedTaskBarBoxShrinksToItsHeaderAndTheNextBoxMovesUp()
		{
			XPTaskBar bar = new XPTaskBar();
			XPTaskBarBox first = new XPTaskBarBox(), second = new XPTaskBarBox();
			first.Controls.Add(new TextBox());
			second.Controls.Add(new Label());
			bar.Controls.AddRange(new Control[] { first, second });
			bar.PerformLayout();
			// The header is the font height plus 8. The open box adds its content's height.
			int header = first.Font.Height + 8;
			Assert.Equal(header + first.Controls[0].Height, first.Height);

			first.Collapsed = true;
			Assert.True(bar.NeedLayout);
			bar.PerformLayout();
			Assert.Equal(header, first.Height);
			Assert.Equal(first.Bottom, second.Top);
		}

		[Fact]
		public void CustomFormatFieldsShowSundayKeepTheHalfOfTheDayAndAreReplacedWhenParsedAgain()
		{
			DateTimePickerExt p = Picker(new DateTime(2000, 4, 2, 0, 15, 0)); // a Sunday
			p.Culture = "French (France)";
			p.CustomFormat = "dddd HH:mm";
			p.Format = DateTimePickerFormat.Custom;
			Assert.Equal("dimanche", p.Controls.OfType<DomainUpDown>().Single(d => d.Items.Count == 7).Text);
			Assert.Equal(new DateTime(2000, 4, 2, 0, 15, 0), p.Value);
			// Switching the format away and back must not add a second set of fields.
			int count = p.Controls.Count;
			p.Format = DateTimePickerFormat.Long;
			p.Format = DateTimePickerFormat.Custom;
			Assert.Equal(count, p.Controls.Count);

			p = Picker(new DateTime(2000, 4, 3, 17, 15, 0));
			p.CustomFormat = "h:mm";
			p.Format = DateTimePickerFormat.Custom;
			Assert.Equal(new DateTime(2000, 4, 3, 17, 15, 0), p.Value);
			// 0:05 shows 12 in the 12-hour field, yet the value keeps the morning half of the day.
			p.Value = new DateTime(2000, 4, 3, 0, 5, 0);
			NumericUpDown hour = p.Controls.OfType<NumericUpDown>().Single(n => n.Visible && n.Maximum == 12);
			Assert.Equal(12m, hour.Value);
			Assert.Equal(new DateTime(2000, 4, 3, 0, 5, 0), p.Value);
		}

		[Fact]
		public void TypingZeroInAFullDayFieldStartsAgainAtTheFirstDay()
		{
			DateTimePickerExt p = Picker(new DateTime(2000, 3, 31, 9, 15, 0));
			p.Culture = "French (France)";
			NumericUpDown day = p.Controls.OfType<NumericUpDown>().Single(n => n.Value == 31);
			// ProcessCmdKey is protected, so it is called by reflection. Typing 0 into a day field
			// that already shows two digits starts again at 1.
			object[] args = { new Message(), Keys.D0 };
			typeof(Control).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(day, args);
			Assert.Equal(1m, day.Value);
			Assert.Equal(new DateTime(2000, 3, 1, 9, 15, 0), p.Value);
		}
	}
}
