/*
 * Builds a numeric spin box with a caption label as a user control, and in CUpDown adapts it to
 * IInstrument. UpDownControl exposes range, step, decimal places, caption and value as double, int
 * and string properties that convert to and from the spin box's decimal settings. Each property
 * copies into a backing field, but every getter rereads the child control first. CUpDown sets
 * these properties in its constructor, relays ValueChanged as Changed, and picks a font size from
 * the requested height.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace VeldeVan.Dradevo.Inputs
{
	/// <summary>
	/// Summary description for UpDownControl.
	/// </summary>
	public class UpDownControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.NumericUpDown numericUpDown;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UpDownControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			// Set after InitializeComponent, because the designer creates the spin box there.
			numericUpDown.ThousandsSeparator = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.numericUpDown = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// numericUpDown
			// 
			this.numericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.numericUpDown.DecimalPlaces = 3;
			this.numericUpDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.numericUpDown.Location = new System.Drawing.Point(8, 24);
			this.numericUpDown.Name = "numericUpDown";
			this.numericUpDown.Size = new System.Drawing.Size(168, 27);
			this.numericUpDown.TabIndex = 0;
			this.numericUpDown.Value = new System.Decimal(new int[] {
																		2312,
																		0,
																		0,
																		196608});
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(0, 104);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(192, 24);
			this.label1.TabIndex = 1;
			this.label1.Text = "label1";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// UpDownControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.numericUpDown});
			this.Name = "UpDownControl";
			this.Size = new System.Drawing.Size(192, 144);
			this.Resize += new System.EventHandler(this.UpDownControl_Resize);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region UpDown Resized

		private void UpDownControl_Resize(object sender, System.EventArgs e)
		{
			// The label is anchored to the bottom and moves with a resize, and the spin box is
			// then kept 20 pixels above it: with the label at Top 104 and a box height of 27, the
			// box Top is 57.
			numericUpDown.Top = label1.Top - numericUpDown.Height - 20;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// The double is cast to decimal for the spin box, and the getter returns the control's own
		/// setting rather than the stored field.
		/// </summary>
		public double Increment
		{
			get
			{
				m_dIncrement = (double)numericUpDown.Increment;
				
				return m_dIncrement;
			}
			set
			{
				m_dIncrement = value;
			
				numericUpDown.Increment = (decimal)m_dIncrement;
			}
		}


		public double Maximum
		{
			get
			{
				m_dMaximum = (double)numericUpDown.Maximum;

				return m_dMaximum;
			}
			set
			{
				
				m_dMaximum = value;
				
				numericUpDown.Maximum = (decimal)m_dMaximum;
			}
		}

		public double Minimum
		{
			get
			{
				m_dMinimum = (double)numericUpDown.Minimum;
				
				return m_dMinimum;
			}
			set
			{
				m_dMinimum = value;
				
				numericUpDown.Minimum = (decimal)m_dMinimum;
			}
		}

		public int NumDecimalPlaces
		{
			get
			{
				m_iNumDecimalPlaces = numericUpDown.DecimalPlaces;
				
				return m_iNumDecimalPlaces;
			}
			set
			{
				m_iNumDecimalPlaces = value;
				
				numericUpDown.DecimalPlaces = m_iNumDecimalPlaces;
			}
		}

		public string UpDownText
		{
			get
			{
				m_strText = label1.Text;
				
				return m_strText;
			}
			set
			{
				m_strText = value;
				
				label1.Text = m_strText;
			}
		}

		/// <summary>
		/// The double is cast to decimal; NumericUpDown throws ArgumentOutOfRangeException for a
		/// value outside Minimum to Maximum, so the range must be set first.
		/// </summary>
		public double Value
		{
			get
			{
				m_dValue = (double)numericUpDown.Value;
				
				return m_dValue;
			}
			set
			{
				m_dValue = value;
			
				numericUpDown.Value = (decimal)m_dValue;
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// These fields are overwritten on every get and set, and the properties always report the
		/// child controls' current state.
		/// </summary>
		string m_strText;
		
		double m_dValue;
		
		int m_iNumDecimalPlaces;
		
		double m_dMinimum;
		
		double m_dMaximum;
		
		double m_dIncrement;
		
		#endregion
	}

	public class CUpDown: UpDownControl, IInstrument
	{
		private System.ComponentModel.IContainer components; 

		public event InputInstrumentChangeEventHandler Changed;
		
		/// <summary>
		/// The range is set before the value so that InitValue is checked against the new bounds.
		/// The handler is attached last, so construction raises no Changed.
		/// </summary>
		public CUpDown(string UpDownText,
						double Minimum,
						double Maximum, 
						double InitValue,
						int NumDecimalPlaces,
						double Increment)
		{
			this.UpDownText = UpDownText;
		
			this.Minimum = Minimum;
		
			this.Maximum = Maximum;
		
			this.Value = InitValue;
		
			this.NumDecimalPlaces = NumDecimalPlaces;
		
			this.Increment = Increment;

			this.numericUpDown.ValueChanged += new EventHandler(InstValueChanged);
		}

		private void InstValueChanged(object sender, EventArgs e)
		{
			if (this.Changed != null)
				this.Changed();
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
				Value = (double)value;
			}
		}

		#endregion

		#region Public Methods

		public void Draw(System.Windows.Forms.UserControl control, System.Drawing.Size size, System.Drawing.Point location)
		{
		
			control.Controls.Add(this);
			

			MyResize(size,location);
			
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			
			this.BringToFront();
			
			this.Visible = true;
		}

		/// <summary>
		/// The font steps from 4 pt below a height of 100 up to 9 pt at 250 or more, the same steps
		/// as the slider.
		/// </summary>
		public void MyResize(System.Drawing.Size size, System.Drawing.Point location)
		{
			base.Size = size;
		
			base.Location = location;
			
			if (size.Height < 100)
				base.Font = new System.Drawing.Font("Microsoft Sans Serif", 4.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			else if (size.Height < 150)
				base.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			else if (size.Height < 200)
				base.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			else if (size.Height < 250)
				base.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			else
				base.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		}

		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// CUpDown
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.numericUpDown});
			this.Name = "CUpDown";
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		#region MyDispose

		/// <summary>
		/// Forwards to the standard Dispose.
		/// </summary>
		public void MyDispose()
		{
			this.Dispose();
		}

		#endregion
		
	}

}
