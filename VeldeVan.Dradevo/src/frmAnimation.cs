using System;
using System.Drawing;
using System.Windows.Forms;

namespace VeldeVan.Dradevo
{
	/// <summary>
	/// The window of the animated picture; CAnimation paints the picture and the output
	/// instruments place themselves on it.
	/// </summary>
	public class frmAnimation : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;

		public frmAnimation()
		{
			InitializeComponent();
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
			// 
			// frmAnimation
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(320, 240);
			this.ControlBox = false;
			this.Name = "frmAnimation";
			this.Text = "Animated Graphic";
		}
		#endregion
	}
}
