using System;
using System.Drawing;
using System.Windows.Forms;

namespace VeldeVan.Dradevo.Statistics
{
	/// <summary>
	/// Shows the out-of-control checker it is handed in a property grid; changes apply to that
	/// checker directly.
	/// </summary>
	public class frmOOCSettings : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PropertyGrid propertyGrid1;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;

		public frmOOCSettings(COutOfControlCheck OutOfControlCheck, string strCaption)
		{
			InitializeComponent();
			this.Text = strCaption;
			// The grid edits the passed object itself, and the form offers no Cancel, so every
			// committed edit stays on the checker.
			propertyGrid1.SelectedObject = OutOfControlCheck;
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
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// propertyGrid1
			//
			this.propertyGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.propertyGrid1.Location = new System.Drawing.Point(8, 8);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Size = new System.Drawing.Size(320, 336);
			this.propertyGrid1.TabIndex = 0;
			this.propertyGrid1.ToolbarVisible = false;
			//
			// btnOK
			//
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(248, 352);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			//
			// frmOOCSettings
			//
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(336, 384);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.propertyGrid1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmOOCSettings";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
