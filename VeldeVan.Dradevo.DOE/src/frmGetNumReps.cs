namespace VeldeVan.Dradevo.DOE
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// DOE wizard step 4: the number of replicates of each run, starting at the design's default.
	/// </summary>
	public class frmGetNumReps : frmDOEWizBase
	{
		#region Variables
		public int m_iNumReps;
		private System.Windows.Forms.NumericUpDown numReps;
		private System.Windows.Forms.Label lblReps;
		#endregion

		public frmGetNumReps(int NumReps)
		{
			InitializeComponent();
			label3.Text = "Select the number of replicates of each run";
			m_iNumReps = NumReps;
			// Clamped to the control's 1..100 range, because NumericUpDown throws
			// ArgumentOutOfRangeException outside it: 0 shows as 1 and 250 as 100. m_iNumReps
			// keeps the unclamped value until Finish.
			numReps.Value = Math.Max(numReps.Minimum, Math.Min(numReps.Maximum, NumReps));
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.numReps = new System.Windows.Forms.NumericUpDown();
			this.lblReps = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numReps)).BeginInit();
			this.SuspendLayout();
			// 
			// btnNext
			// 
			this.btnNext.Text = "&Finish";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnHelp
			// 
			this.btnHelp.Visible = false;
			// 
			// lblReps
			// 
			this.lblReps.Location = new System.Drawing.Point(8, 82);
			this.lblReps.Name = "lblReps";
			this.lblReps.Size = new System.Drawing.Size(120, 20);
			this.lblReps.Text = "Replicates:";
			// 
			// numReps
			// 
			this.numReps.Location = new System.Drawing.Point(136, 80);
			this.numReps.Minimum = new decimal(1);
			this.numReps.Maximum = new decimal(100);
			this.numReps.Name = "numReps";
			this.numReps.Size = new System.Drawing.Size(80, 20);
			this.numReps.TabIndex = 4;
			// 
			// frmGetNumReps
			// 
			this.Controls.Add(this.lblReps);
			this.Controls.Add(this.numReps);
			this.Name = "frmGetNumReps";
			this.Text = "DOE Wizard (Step 4 of 4)";
			((System.ComponentModel.ISupportInitialize)(this.numReps)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			m_iNumReps = (int)numReps.Value;
			m_ExitStatus = ExitStatus.ClickNext;
			this.Visible = false;
		}
	}
}
