/*
 * Adapts the two-option control to IInstrument so that it can be placed, resized, read and
 * disposed like the other input instruments. The constructor fills in the caption, option texts
 * and starting choice before subscribing to changes, so the initial assignment does not raise
 * Changed. CurrentValue maps the 1 or 2 choice to and from a double, and MyResize picks a font
 * size from the requested height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VeldeVan.Dradevo.Inputs
{
	/// <summary>
	/// Summary description for CBinaryRadio.
	/// </summary>
	public class CBinaryRadio: BinaryRadioControl, IInstrument
	{
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// radioButton1
			// 
			this.radioButton1.Location = new System.Drawing.Point(8, 8);
			// 
			// radioButton2
			// 
			this.radioButton2.Location = new System.Drawing.Point(8, 40);
			// 
			// CBinaryRadio
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.radioButton2,
																		  this.radioButton1});
			this.Name = "CBinaryRadio";
			this.ResumeLayout(false);

		}

		public event InputInstrumentChangeEventHandler Changed;

		public CBinaryRadio(string BinaryRadioText, string Option1Text, string Option2Text, int InitValue)
		{
			BinaryText = BinaryRadioText;

			this.Option1Text = Option1Text;

			this.Option2Text = Option2Text;

			Value = InitValue;

			// Any switch between the two options flips the first button's checked state, so
			// watching that one button is enough to report every change.
			radioButton1.CheckedChanged += new EventHandler(InstValueChanged);
		}

		private void InstValueChanged(object sender, EventArgs e)
		{
			if (Changed != null)
				Changed();
		}

#region Public Properties

		public double CurrentValue
		{
			get
			{
				return Value;
			}
			set
			{
				// The cast truncates: 1.9 becomes 1 and selects the first option, while 0.5
				// becomes 0 and, like any value other than 1, selects the second.
				Value = (int)value;
			}
		}

#endregion
		#region Public Methods

		/// <summary>
		/// The control is added to the parent before it is sized and placed, then it gets a hand
		/// cursor, is raised above its siblings and is shown.
		/// </summary>
		public void Draw(System.Windows.Forms.UserControl control, System.Drawing.Size size, System.Drawing.Point location)
		{
		
			control.Controls.Add(this);
			

			MyResize(size,location);
			
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			
			this.BringToFront();
			
			this.Visible = true;
		}

		public void MyResize(System.Drawing.Size size, System.Drawing.Point location)
		{
			this.Size = size;
		
			this.Location = location;
			
			// The font grows in steps with the height: a height of 120 gives 10 pt, and 250 or
			// more gives 13 pt.
			if (size.Height < 100)
				this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			else if (size.Height < 150)
				this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			else if (size.Height < 200)
				this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			else if (size.Height < 250)
				this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			else
				this.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
