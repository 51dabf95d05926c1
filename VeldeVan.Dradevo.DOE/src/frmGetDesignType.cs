namespace VeldeVan.Dradevo.DOE
{
	using System.Windows.Forms;

	/// <summary>
	/// DOE wizard step 1: the choice of a two- or three-level design among those the catalogue
	/// offers for the inputs. Next hands back the design's name and number of levels.
	/// </summary>
	public class frmGetDesignType : frmDOEWizBase
	{
		#region Variables
		public string m_strSelectedDesign = "";
		public int m_iNumLevelsInSelectedDesign;
		private string[] m_str2LevelDesigns;
		private string[] m_str3LevelDesigns;
		private System.Windows.Forms.RadioButton rdo2Level;
		private System.Windows.Forms.RadioButton rdo3Level;
		private System.Windows.Forms.ListBox lstDesigns;
		#endregion

		public frmGetDesignType(string[] TwoLevelDesigns, string[] ThreeLevelDesigns)
		{
			InitializeComponent();
			label3.Text = "Select the number of levels and the design";

			// Both arrays must be non-null, because their Length is read below.
			m_str2LevelDesigns = TwoLevelDesigns;
			m_str3LevelDesigns = ThreeLevelDesigns;
			rdo2Level.Enabled = m_str2LevelDesigns.Length > 0;
			rdo3Level.Enabled = m_str3LevelDesigns.Length > 0;
			// Checking a radio button raises rdoLevel_CheckedChanged, which fills the list, so
			// two-level designs are listed first when there are any.
			if (rdo2Level.Enabled)
				rdo2Level.Checked = true;
			else if (rdo3Level.Enabled)
				rdo3Level.Checked = true;
			// With both arrays empty, both buttons stay unchecked, the list stays empty and Next
			// cannot be pressed.
			btnNext.Enabled = rdo2Level.Enabled || rdo3Level.Enabled;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.rdo2Level = new System.Windows.Forms.RadioButton();
			this.rdo3Level = new System.Windows.Forms.RadioButton();
			this.lstDesigns = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// btnNext
			// 
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnBack
			// 
			this.btnBack.Enabled = false;
			// 
			// btnHelp
			// 
			this.btnHelp.Visible = false;
			// 
			// rdo2Level
			// 
			this.rdo2Level.Location = new System.Drawing.Point(8, 64);
			this.rdo2Level.Name = "rdo2Level";
			this.rdo2Level.Size = new System.Drawing.Size(140, 20);
			this.rdo2Level.TabIndex = 4;
			this.rdo2Level.Text = "2-Level designs";
			this.rdo2Level.CheckedChanged += new System.EventHandler(this.rdoLevel_CheckedChanged);
			// 
			// rdo3Level
			// 
			this.rdo3Level.Location = new System.Drawing.Point(160, 64);
			this.rdo3Level.Name = "rdo3Level";
			this.rdo3Level.Size = new System.Drawing.Size(140, 20);
			this.rdo3Level.TabIndex = 5;
			this.rdo3Level.Text = "3-Level designs";
			this.rdo3Level.CheckedChanged += new System.EventHandler(this.rdoLevel_CheckedChanged);
			// 
			// lstDesigns
			// 
			this.lstDesigns.Location = new System.Drawing.Point(8, 92);
			this.lstDesigns.Name = "lstDesigns";
			this.lstDesigns.Size = new System.Drawing.Size(424, 160);
			this.lstDesigns.TabIndex = 6;
			// 
			// frmGetDesignType
			// 
			this.Controls.Add(this.rdo2Level);
			this.Controls.Add(this.rdo3Level);
			this.Controls.Add(this.lstDesigns);
			this.Name = "frmGetDesignType";
			this.Text = "DOE Wizard (Step 1 of 4)";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Lists the designs of the checked number of levels, the first one selected.
		/// </summary>
		private void rdoLevel_CheckedChanged(object sender, System.EventArgs e)
		{
			// The event fires for the button being unchecked too; skipping it fills the list only
			// once per switch.
			if (!((RadioButton)sender).Checked)
				return;
			lstDesigns.Items.Clear();
			lstDesigns.Items.AddRange(rdo2Level.Checked ? m_str2LevelDesigns : m_str3LevelDesigns);
			// Index 0 exists because a level's radio button is enabled only when its array has
			// entries.
			lstDesigns.SelectedIndex = 0;
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			if (lstDesigns.SelectedIndex < 0)
			{
				MessageBox.Show("Select a design");
				return;
			}
			m_strSelectedDesign = (string)lstDesigns.SelectedItem;
			m_iNumLevelsInSelectedDesign = rdo2Level.Checked ? 2 : 3;
			m_ExitStatus = ExitStatus.ClickNext;
			// Hides instead of closing, so the form and its public results stay available to the
			// code that showed it.
			this.Visible = false;
		}
	}
}
