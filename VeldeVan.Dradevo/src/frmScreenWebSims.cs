namespace VeldeVan.Dradevo
{
	/// <summary>
	/// Asks which simulators the web service should offer: a difficulty and the kinds of study
	/// a simulator must support. On OK the fields hold the choices and m_bUserCNX is cleared.
	/// </summary>
	public class frmScreenWebSims : System.Windows.Forms.Form
	{
		public bool m_bUserCNX = true;
		public string m_strDifficulty;
		public bool m_bBasicStats;
		public bool m_bMSA;
		public bool m_bSingleDOE;
		public bool m_bDualDOE;
		public bool m_bDFSS;

		private System.Windows.Forms.Label lblDifficulty;
		private System.Windows.Forms.ComboBox cboDifficulty;
		private System.Windows.Forms.GroupBox grpStudies;
		private System.Windows.Forms.CheckBox chkBasicStats;
		private System.Windows.Forms.CheckBox chkMSA;
		private System.Windows.Forms.CheckBox chkSingleDOE;
		private System.Windows.Forms.CheckBox chkDualDOE;
		private System.Windows.Forms.CheckBox chkDFSS;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public frmScreenWebSims()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Without a starting pick SelectedItem would be null and OK would store a null
			// difficulty. The list is DropDownList, so the pick is always one of the three items.
			cboDifficulty.SelectedIndex = 0;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblDifficulty = new System.Windows.Forms.Label();
			this.cboDifficulty = new System.Windows.Forms.ComboBox();
			this.grpStudies = new System.Windows.Forms.GroupBox();
			this.chkBasicStats = new System.Windows.Forms.CheckBox();
			this.chkMSA = new System.Windows.Forms.CheckBox();
			this.chkSingleDOE = new System.Windows.Forms.CheckBox();
			this.chkDualDOE = new System.Windows.Forms.CheckBox();
			this.chkDFSS = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpStudies.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblDifficulty
			// 
			this.lblDifficulty.Location = new System.Drawing.Point(12, 15);
			this.lblDifficulty.Name = "lblDifficulty";
			this.lblDifficulty.Size = new System.Drawing.Size(80, 20);
			this.lblDifficulty.TabIndex = 0;
			this.lblDifficulty.Text = "Difficulty:";
			// 
			// cboDifficulty
			// 
			this.cboDifficulty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDifficulty.Items.AddRange(new object[] {
															   "Easy",
															   "Medium",
															   "Hard"});
			this.cboDifficulty.Location = new System.Drawing.Point(96, 12);
			this.cboDifficulty.Name = "cboDifficulty";
			this.cboDifficulty.Size = new System.Drawing.Size(120, 21);
			this.cboDifficulty.TabIndex = 1;
			// 
			// grpStudies
			// 
			this.grpStudies.Controls.Add(this.chkBasicStats);
			this.grpStudies.Controls.Add(this.chkMSA);
			this.grpStudies.Controls.Add(this.chkSingleDOE);
			this.grpStudies.Controls.Add(this.chkDualDOE);
			this.grpStudies.Controls.Add(this.chkDFSS);
			this.grpStudies.Location = new System.Drawing.Point(12, 44);
			this.grpStudies.Name = "grpStudies";
			this.grpStudies.Size = new System.Drawing.Size(256, 148);
			this.grpStudies.TabIndex = 2;
			this.grpStudies.TabStop = false;
			this.grpStudies.Text = "The simulator must support";
			// 
			// chkBasicStats
			// 
			this.chkBasicStats.Checked = true;
			this.chkBasicStats.Location = new System.Drawing.Point(12, 20);
			this.chkBasicStats.Name = "chkBasicStats";
			this.chkBasicStats.Size = new System.Drawing.Size(232, 24);
			this.chkBasicStats.TabIndex = 0;
			this.chkBasicStats.Text = "Basic statistics";
			// 
			// chkMSA
			// 
			this.chkMSA.Checked = true;
			this.chkMSA.Location = new System.Drawing.Point(12, 44);
			this.chkMSA.Name = "chkMSA";
			this.chkMSA.Size = new System.Drawing.Size(232, 24);
			this.chkMSA.TabIndex = 1;
			this.chkMSA.Text = "Measurement system analysis";
			// 
			// chkSingleDOE
			// 
			this.chkSingleDOE.Checked = true;
			this.chkSingleDOE.Location = new System.Drawing.Point(12, 68);
			this.chkSingleDOE.Name = "chkSingleDOE";
			this.chkSingleDOE.Size = new System.Drawing.Size(232, 24);
			this.chkSingleDOE.TabIndex = 2;
			this.chkSingleDOE.Text = "Single output DOE";
			// 
			// chkDualDOE
			// 
			this.chkDualDOE.Checked = true;
			this.chkDualDOE.Location = new System.Drawing.Point(12, 92);
			this.chkDualDOE.Name = "chkDualDOE";
			this.chkDualDOE.Size = new System.Drawing.Size(232, 24);
			this.chkDualDOE.TabIndex = 3;
			this.chkDualDOE.Text = "Dual output DOE";
			// 
			// chkDFSS
			// 
			this.chkDFSS.Checked = true;
			this.chkDFSS.Location = new System.Drawing.Point(12, 116);
			this.chkDFSS.Name = "chkDFSS";
			this.chkDFSS.Size = new System.Drawing.Size(232, 24);
			this.chkDFSS.TabIndex = 4;
			this.chkDFSS.Text = "Design for Six Sigma";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(112, 204);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 24);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(193, 204);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// frmScreenWebSims
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(280, 240);
			this.Controls.Add(this.lblDifficulty);
			this.Controls.Add(this.cboDifficulty);
			this.Controls.Add(this.grpStudies);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmScreenWebSims";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Choose the Simulators to Offer";
			this.grpStudies.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			m_strDifficulty = (string)cboDifficulty.SelectedItem;
			m_bBasicStats = chkBasicStats.Checked;
			m_bMSA = chkMSA.Checked;
			m_bSingleDOE = chkSingleDOE.Checked;
			m_bDualDOE = chkDualDOE.Checked;
			m_bDFSS = chkDFSS.Checked;
			// Cleared only here, after every field is copied. Cancel or closing the window leaves
			// it true, so the caller reads true as cancelled.
			m_bUserCNX = false;
			Close();
		}
	}
}
