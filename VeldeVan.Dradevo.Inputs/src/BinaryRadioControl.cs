/*
 * A user control that offers a choice between two options as two radio buttons above a centered
 * caption label, and reports the choice as the integer 1 or 2. The click handlers set both buttons
 * so the pair stays exclusive, and Value reads and writes that state. The three text properties
 * pass straight through to the child controls. A resize handler restacks the children vertically
 * in proportion to the control's height.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using JalveVex.Windows.Forms.Magnetic;

namespace VeldeVan.Dradevo.Inputs
{
	/// <summary>
	/// Summary description for BinaryRadioControl.
	/// </summary>
	public class BinaryRadioControl : System.Windows.Forms.UserControl
	{
		public JalveVex.Windows.Forms.Magnetic.RadioButton radioButton1;
		public JalveVex.Windows.Forms.Magnetic.RadioButton radioButton2;
		private System.Windows.Forms.Label label1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public BinaryRadioControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region Dispose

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

		#endregion
		
		#region InitializeComponent

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.radioButton1 = new JalveVex.Windows.Forms.Magnetic.RadioButton();
			this.radioButton2 = new JalveVex.Windows.Forms.Magnetic.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// radioButton1
			// 
			this.radioButton1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.radioButton1.Location = new System.Drawing.Point(8, 8);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.Size = new System.Drawing.Size(216, 24);
			this.radioButton1.TabIndex = 0;
			this.radioButton1.Text = "radioButton1";
			this.radioButton1.Text3D = new JalveVex.Windows.Forms.Magnetic.Text3D(false, false, System.Drawing.Color.DarkGray, System.Drawing.Color.White);
			this.radioButton1.Click += new System.EventHandler(this.radioButton1_Click);
			// 
			// radioButton2
			// 
			this.radioButton2.Location = new System.Drawing.Point(8, 40);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new System.Drawing.Size(216, 24);
			this.radioButton2.TabIndex = 1;
			this.radioButton2.Text = "radioButton2";
			this.radioButton2.Text3D = new JalveVex.Windows.Forms.Magnetic.Text3D(false, false, System.Drawing.Color.DarkGray, System.Drawing.Color.White);
			this.radioButton2.Click += new System.EventHandler(this.radioButton2_Click);
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.label1.Location = new System.Drawing.Point(8, 80);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(232, 24);
			this.label1.TabIndex = 2;
			this.label1.Text = "label1";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// BinaryRadioControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.radioButton2,
																		  this.radioButton1});
			this.Name = "BinaryRadioControl";
			this.Size = new System.Drawing.Size(248, 120);
			this.Resize += new System.EventHandler(this.BinaryRadioControl_Resize);
			this.ResumeLayout(false);

		}

		#endregion

		#region Public properties

		/// <summary>
		/// Returns 1 only when the first button is checked and 2 otherwise, so a state with neither
		/// checked also reads as 2. The setter treats any value other than 1, such as 0 or 5, as a
		/// request for the second option.
		/// </summary>
		public int Value
		{
			get
			{
				if (radioButton1.Checked)
					return 1;
				//radioButton2 Checked
				return 2;
			}
			set
			{
				if (value == 1)
				{
					radioButton1.Checked = true;
					radioButton2.Checked = false;
				}
				else
				{
					radioButton1.Checked = false;
					radioButton2.Checked = true;
				}
			}
		}

		public string BinaryText
		{
			get
			{
				return label1.Text;
			}
			set
			{
				label1.Text = value;
			}
		}

		public string Option1Text
		{
			get
			{
				return radioButton1.Text;
			}
			set
			{
				radioButton1.Text = value;
			}
		}

		public string Option2Text
		{
			get
			{
				return radioButton2.Text;
			}
			set
			{
				radioButton2.Text = value;
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Spacing uses integer division of the height: at height 120 the first button goes to Top
		/// 12, the second to 36 + 12 = 48, and the label to 72 + 8 = 80.
		/// </summary>
		private void BinaryRadioControl_Resize(object sender, System.EventArgs e)
		{
			radioButton1.Top = this.Height/10;

			radioButton2.Top = radioButton1.Bottom + this.Height/10;

			label1.Top = radioButton2.Bottom + this.Height/15;
		}

		/// <summary>
		/// Both flags are set directly, so this handler alone keeps exactly one button checked.
		/// </summary>
		private void radioButton1_Click(object sender, System.EventArgs e)
		{
			radioButton1.Checked = true;

			radioButton2.Checked = false;
		}

		private void radioButton2_Click(object sender, System.EventArgs e)
		{
			radioButton2.Checked = true;

			radioButton1.Checked = false;
		}

		#endregion
	}
}
