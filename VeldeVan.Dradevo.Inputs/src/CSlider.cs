/*
 * Wraps a Slider as an IInstrument and pairs it with a separate caption Label placed just below it
 * on the same parent. The constructor stores the caption, range, ticks and starting value, then
 * relays ValueChanged as Changed. Draw creates the label before calling MyResize, because MyResize
 * positions that label. MyDispose disposes both the label and the slider.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JalveVex.Win.Widgets;

namespace VeldeVan.Dradevo.Inputs
{
	/// <summary>
	/// Summary description for CSlider.
	/// </summary>
	public class CSlider: Slider, IInstrument
	{
		/// <summary>
		/// Stays null until Draw creates it, and MyResize and MyDispose both use it, so Draw must
		/// run before either of them.
		/// </summary>
		Label m_Label;

		public string SliderText;

		#region Public Methods

		public CSlider(string slidertext, int minimum, int maximum, int smallTickFrequency, int largeTickFrequency, double initValue)
		{
			Text = slidertext;

			SliderText = slidertext;

			base.Minimum = minimum;

			base.Maximum = maximum;

			base.SmallTickFrequency = smallTickFrequency;

			base.LargeTickFrequency = largeTickFrequency;

			// The starting value is truncated to an integer and assigned before the handler is
			// attached, so construction raises no Changed.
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
				base.Value = (int)value;
			}
		}

		#endregion

		#region Public Methods

		public void Draw(System.Windows.Forms.UserControl control, System.Drawing.Size size, System.Drawing.Point location)
		{
		
			control.Controls.Add(this);
			
			Bevel.Style = JalveVex.Win.Widgets.BevelStyle.Lowered;
			
			ShowTicks = true;
			
			ShowNumbers = true;

			this.Cursor = System.Windows.Forms.Cursors.Hand;
			
			this.BringToFront();
			
			this.Visible = true;

			// The caption label is created here, after the slider is on the parent, and copies the
			// slider's Text.
			m_Label = new Label();

			m_Label.Text = Text;

			m_Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			
			// This call has to come after the label exists, because MyResize sets the label's
			// location and size.
			MyResize(size,location);

			// The label goes onto the parent, not into the slider, so it sits outside the slider's
			// bounds.
			control.Controls.Add(m_Label);
			
			
		}

		public void MyResize(System.Drawing.Size size, System.Drawing.Point location)
		{
			this.Size = size;
		
			this.Location = location;
			
			if (size.Height < 100)
				this.Font = new System.Drawing.Font("Microsoft Sans Serif", 4.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			else if (size.Height < 150)
				this.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			else if (size.Height < 200)
				this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			else if (size.Height < 250)
				this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			else
				this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		

			// For a location of (10, 20) and a size of 200 x 60, the slider's Bottom is 80, so the
			// label lands at (10, 82) and measures 200 x 16.
			m_Label.Location = new System.Drawing.Point(location.X, this.Bottom + 2);
			
			m_Label.Size = new System.Drawing.Size(size.Width, 16);
		}

		#endregion

		#region MyDispose

		public void MyDispose()
		{
			// The label is not a child of the slider, so disposing the slider alone would leave it
			// on the parent.
			m_Label.Dispose();

			this.Dispose();
		}

		#endregion
		


	}
}
