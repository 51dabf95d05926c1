namespace VeldeVan.Dradevo.DOE
{
	using System.Windows.Forms;

	/// <summary>
	/// The frame of every DOE wizard page: a title label and the Help, Cancel, Back and Next
	/// buttons. Back and Cancel end the page here; each page handles Next itself, setting
	/// m_ExitStatus to ExitStatus.ClickNext and hiding the page once what it shows is acceptable.
	/// A page closed in any other way reports ClickCancel.
	/// </summary>
	public class frmDOEWizBase : System.Windows.Forms.Form
	{
		public ExitStatus m_ExitStatus = ExitStatus.ClickCancel;
		protected System.Windows.Forms.Button btnNext;
		protected System.Windows.Forms.Button btnBack;
		protected System.Windows.Forms.Button btnCancel;
		protected System.Windows.Forms.Button btnHelp;
		protected System.Windows.Forms.Label label3;

		public frmDOEWizBase()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.btnNext = new System.Windows.Forms.Button();
			this.btnBack = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnNext
			// 
			this.btnNext.Location = new System.Drawing.Point(335, 263);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(67, 24);
			this.btnNext.TabIndex = 3;
			this.btnNext.Text = "&Next >";
			// 
			// btnBack
			// 
			this.btnBack.Location = new System.Drawing.Point(267, 263);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(68, 24);
			this.btnBack.TabIndex = 2;
			this.btnBack.Text = "< &Back";
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(189, 263);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(67, 24);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnHelp
			// 
			this.btnHelp.Location = new System.Drawing.Point(12, 263);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(67, 24);
			this.btnHelp.TabIndex = 0;
			this.btnHelp.Text = "&Help";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(6, 26);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(342, 33);
			// 
			// frmDOEWizBase
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 310);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.btnNext);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDOEWizBase";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "DOE Wizard";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// A page ends by hiding itself. Under Mono a modal form that is only hidden leaves the
		/// other windows disabled, so hiding a shown page ends it through DialogResult instead,
		/// which also hides it.
		/// </summary>
		protected override void SetVisibleCore(bool value)
		{
			if (!value && Modal)
			{
				DialogResult = DialogResult.OK;
				return;
			}
			base.SetVisibleCore(value);
		}

		private void btnBack_Click(object sender, System.EventArgs e)
		{
			m_ExitStatus = ExitStatus.ClickBack;
			this.Visible = false;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			m_ExitStatus = ExitStatus.ClickCancel;
			this.Visible = false;
		}
	}
}
