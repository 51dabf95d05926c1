namespace VeldeVan.Dradevo.DOE
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	/// <summary>
	/// DOE wizard step 2: which inputs become the design's factors. A full factorial takes exactly
	/// its number of factors; a screening design takes one up to its number of factors. The first
	/// inputs are chosen to begin with, and when the design takes all inputs that choice stands
	/// and the page reports Next without being shown.
	/// </summary>
	public class frmGetFactorsForDOE : frmDOEWizBase
	{
		#region Variables
		/// <summary>
		/// The chosen inputs' display names, in the order of the inputs.
		/// </summary>
		public string[] m_strMainEffectActualNames;
		private string[] m_strInputNames;
		private int m_iNumFactors;
		private bool m_bScreen;
		private System.Windows.Forms.CheckedListBox lstFactors;
		#endregion

		public frmGetFactorsForDOE(string[] InputNames, int NumFactors, bool bScreen)
		{
			InitializeComponent();
			m_strInputNames = InputNames;
			m_iNumFactors = NumFactors;
			m_bScreen = bScreen;
			label3.Text = bScreen
				? "Select from 1 to " + Math.Min(NumFactors, InputNames.Length) + " inputs as factors"
				: "Select " + NumFactors + " inputs as factors";

			for (int i = 0; i < InputNames.Length; i++)
				lstFactors.Items.Add(InputNames[i], i < NumFactors);
			m_strMainEffectActualNames = GetCheckedNames();
			if (NumFactors == InputNames.Length)
				m_ExitStatus = ExitStatus.ClickNext;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lstFactors = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			// 
			// btnNext
			// 
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnHelp
			// 
			this.btnHelp.Visible = false;
			// 
			// lstFactors
			// 
			this.lstFactors.CheckOnClick = true;
			this.lstFactors.Location = new System.Drawing.Point(8, 64);
			this.lstFactors.Name = "lstFactors";
			this.lstFactors.Size = new System.Drawing.Size(424, 184);
			this.lstFactors.TabIndex = 4;
			// 
			// frmGetFactorsForDOE
			// 
			this.Controls.Add(this.lstFactors);
			this.Name = "frmGetFactorsForDOE";
			this.Text = "DOE Wizard (Step 2 of 4)";
			this.ResumeLayout(false);
		}
		#endregion

		private string[] GetCheckedNames()
		{
			List<string> names = new List<string>();
			for (int i = 0; i < m_strInputNames.Length; i++)
			{
				if (lstFactors.GetItemChecked(i))
					names.Add(m_strInputNames[i]);
			}
			return names.ToArray();
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			string[] names = GetCheckedNames();
			if (m_bScreen ? (names.Length < 1 || names.Length > m_iNumFactors) : names.Length != m_iNumFactors)
			{
				MessageBox.Show(label3.Text + ". " + names.Length + " are selected.");
				return;
			}
			m_strMainEffectActualNames = names;
			m_ExitStatus = ExitStatus.ClickNext;
			this.Visible = false;
		}
	}
}
