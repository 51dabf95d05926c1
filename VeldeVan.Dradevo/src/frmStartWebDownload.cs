namespace VeldeVan.Dradevo
{
	/// <summary>
	/// First step of the simulator download: the terms of the web service. Only "I Agree" lets
	/// the download go on; Cancel or closing the window leaves m_bUserCNX set.
	/// </summary>
	public class frmStartWebDownload : System.Windows.Forms.Form
	{
		/// <summary>
		/// Starts true so Cancel, Esc and the close box all count as refusal. Only btnAgree_Click
		/// clears it.
		/// </summary>
		public bool m_bUserCNX = true;

		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.TextBox txtTerms;
		private System.Windows.Forms.Button btnAgree;
		private System.Windows.Forms.Button btnCancel;

		public frmStartWebDownload()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.txtTerms = new System.Windows.Forms.TextBox();
			this.btnAgree = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(12, 9);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(416, 36);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "This wizard downloads a simulator from the simulator web service. Please read the terms of the service.";
			// 
			// txtTerms
			// 
			this.txtTerms.Location = new System.Drawing.Point(12, 48);
			this.txtTerms.Multiline = true;
			this.txtTerms.Name = "txtTerms";
			this.txtTerms.ReadOnly = true;
			this.txtTerms.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtTerms.Size = new System.Drawing.Size(416, 160);
			this.txtTerms.TabIndex = 1;
			this.txtTerms.TabStop = false;
			this.txtTerms.Text = "Simulators are downloaded from the simulator web service for use with this program.\r\n\r\n" +
				"The service receives your serial number and the version of the program with each request.\r\n\r\n" +
				"Press I Agree to accept these terms and go on, or Cancel to stop.";
			// 
			// btnAgree
			// 
			this.btnAgree.Location = new System.Drawing.Point(272, 220);
			this.btnAgree.Name = "btnAgree";
			this.btnAgree.Size = new System.Drawing.Size(75, 24);
			this.btnAgree.TabIndex = 2;
			this.btnAgree.Text = "I Agree";
			this.btnAgree.Click += new System.EventHandler(this.btnAgree_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(353, 220);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// frmStartWebDownload
			// 
			this.AcceptButton = this.btnAgree;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(440, 256);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.txtTerms);
			this.Controls.Add(this.btnAgree);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmStartWebDownload";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Download a Simulator (Step 1 of 3)";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnAgree_Click(object sender, System.EventArgs e)
		{
			// Cleared before Close so the caller sees agreement once the form is gone.
			m_bUserCNX = false;
			Close();
		}
	}
}
