using System;
using System.Drawing;
using System.Windows.Forms;

namespace VeldeVan.Dradevo.Statistics
{
	/// <summary>
	/// Asks for the number of subgroups collected before the control limits are computed.
	/// </summary>
	public class frmAdvancedOptions : System.Windows.Forms.Form
	{
		public bool m_bUserCNX = false;
		public bool m_bValueChanged = false;
		public int m_iReturnNumPtsForControlLimits;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numPtsForControlLimits;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmAdvancedOptions(int NumPtsForControlLimits)
		{
			InitializeComponent();
			m_iReturnNumPtsForControlLimits = NumPtsForControlLimits;
			// NumPtsForControlLimits must lie within 2..1000; NumericUpDown throws
			// ArgumentOutOfRangeException for a value outside its range.
			numPtsForControlLimits.Value = NumPtsForControlLimits;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.numPtsForControlLimits = new System.Windows.Forms.NumericUpDown();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numPtsForControlLimits)).BeginInit();
			this.SuspendLayout();
			//
			// label1
			//
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(216, 32);
			this.label1.TabIndex = 0;
			this.label1.Text = "Number of subgroups before the control limits are calculated:";
			//
			// numPtsForControlLimits
			//
			this.numPtsForControlLimits.Location = new System.Drawing.Point(232, 16);
			this.numPtsForControlLimits.Maximum = new decimal(new int[] {1000, 0, 0, 0});
			this.numPtsForControlLimits.Minimum = new decimal(new int[] {2, 0, 0, 0});
			this.numPtsForControlLimits.Name = "numPtsForControlLimits";
			this.numPtsForControlLimits.Size = new System.Drawing.Size(64, 20);
			this.numPtsForControlLimits.TabIndex = 1;
			this.numPtsForControlLimits.Value = new decimal(new int[] {25, 0, 0, 0});
			//
			// btnOK
			//
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(136, 56);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(76, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(220, 56);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(76, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			//
			// frmAdvancedOptions
			//
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(304, 88);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.numPtsForControlLimits);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAdvancedOptions";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Advanced Options";
			((System.ComponentModel.ISupportInitialize)(this.numPtsForControlLimits)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			int iValue = (int)numPtsForControlLimits.Value;
			// Compared with the value passed in: opening with 25 and pressing OK on 30 sets the
			// flag; OK on 25 clears it.
			m_bValueChanged = (iValue != m_iReturnNumPtsForControlLimits);
			m_iReturnNumPtsForControlLimits = iValue;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Esc clicks this button through CancelButton and sets the flag too; closing from the
			// title bar leaves it false.
			m_bUserCNX = true;
		}
	}
}
