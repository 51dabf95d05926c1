/*
 * Wraps a Dial widget as an IInstrument. The constructor sets the caption, range, tick frequencies
 * and starting value, then relays the dial's ValueChanged as the parameterless Changed event. Draw
 * attaches the dial to a parent, sizes it and sets its look. MyResize scales the font, dial radius
 * and pointer radius to the height. CurrentValue converts between the interface's double and the
 * dial's integer value by truncation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JalveVex.Win.Widgets;

namespace VeldeVan.Dradevo.Inputs
{
	/// <summary>
	/// Summary description for CDial.
	/// </summary>
	public class CDial:Dial, IInstrument
	{
		
		#region Public Methods

		public CDial(string dialtext, int minimum, int maximum, int smallTickFrequency, int largeTickFrequency, double initValue)
		{
			Text = dialtext;

			base.Minimum = minimum;

			base.Maximum = maximum;

			base.SmallTickFrequency = smallTickFrequency;

			base.LargeTickFrequency = largeTickFrequency;

			// The starting value is truncated, so 7.9 becomes 7, and it is set before the handler
			// is attached so that construction raises no Changed.
			base.Value = (int)initValue;

			base.ValueChanged += new EventHandler(InstValueChanged);
		}

		public event InputInstrumentChangeEventHandler Changed;

		private void InstValueChanged(object sender, EventArgs e)
		{
			if (Changed != null)
				Changed();
		}

		#endregion
		
		#region Public Properties

		public double CurrentValue
		{
			get
			{
				return base.Value;
			}
			set
			{
				// The fraction is dropped, so setting 3.99 leaves the dial at 3.
				base.Value = (int)value;
			}
		}

		#endregion

		#region Public Methods

		public void Draw(System.Windows.Forms.UserControl control, System.Drawing.Size size, System.Drawing.Point location)
		{
		
			control.Controls.Add(this);
			

			MyResize(size,location);
			
			// Bevel, ticks, sweep angle and numbers are set only here, not in MyResize, so a later
			// resize keeps them as Draw left them.
			Bevel.Style = JalveVex.Win.Widgets.BevelStyle.Lowered;
			
			ShowTicks = true;
			
			TotalAngle = 250;
			
			ShowNumbers = true;

			this.Cursor = System.Windows.Forms.Cursors.Hand;
			
			this.BringToFront();
			
			this.Visible = true;
		}

		public void MyResize(System.Drawing.Size size, System.Drawing.Point location)
		{
			this.Size = size;
		
			this.Location = location;
			
			// The font steps from 5 pt below a height of 100 up to 11 pt at 250 or more.
			if (size.Height < 100)
				this.Font = new System.Drawing.Font("Microsoft Sans Serif", 5.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			else if (size.Height < 150)
				this.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			else if (size.Height < 200)
				this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			else if (size.Height < 250)
				this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			else
				this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			
			// The radii follow the height by integer steps: a height of 200 gives DialRadius 50
			// and PointerRadius 35, and a height of 150 gives 37 and (int)25.9 = 25.
			DialRadius = size.Height/4;
			
			PointerRadius = (int)(DialRadius*.7);
		}

		#endregion

		#region MyDispose

		public void MyDispose()
		{
			this.Dispose();
		}

		#endregion
		


	}
}
