// Stands in for Syncfusion.Windows.Forms.MdiWindowDialog of the shared Syncfusion assembly: the
// "More windows" dialog that 011's MdiListMoreWindowsItem opens to pick an MDI child.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// Lists the given windows by title; the one chosen with OK is ActiveChildForm.
	/// </summary>
	public class MdiWindowDialog : Form
	{
		#region Fields
		private ListBox m_lbWindows;
		private Button m_btnOK;
		private Button m_btnCancel;
		private Form[] m_aForms = new Form[0];
		#endregion

		public MdiWindowDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Fills the list with the titles of forms and selects active.
		/// </summary>
		public void SetItems(Form active, Form[] forms)
		{
			m_aForms = forms;
			m_lbWindows.Items.Clear();
			foreach (Form form in forms)
				m_lbWindows.Items.Add(form.Text);
			m_lbWindows.SelectedIndex = Array.IndexOf(forms, active);
		}

		/// <summary>
		/// The selected form, or null.
		/// </summary>
		public Form ActiveChildForm
		{
			get { return m_lbWindows.SelectedIndex < 0 ? null : m_aForms[m_lbWindows.SelectedIndex]; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lbWindows = new System.Windows.Forms.ListBox();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_lbWindows
			// 
			this.m_lbWindows.Location = new System.Drawing.Point(8, 8);
			this.m_lbWindows.Name = "m_lbWindows";
			this.m_lbWindows.Size = new System.Drawing.Size(276, 160);
			this.m_lbWindows.TabIndex = 0;
			this.m_lbWindows.DoubleClick += new System.EventHandler(this.m_lbWindows_DoubleClick);
			// 
			// m_btnOK
			// 
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.Location = new System.Drawing.Point(128, 176);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.TabIndex = 1;
			this.m_btnOK.Text = "OK";
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(209, 176);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.TabIndex = 2;
			this.m_btnCancel.Text = "Cancel";
			// 
			// MdiWindowDialog
			// 
			this.AcceptButton = this.m_btnOK;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 208);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.m_lbWindows,
				this.m_btnOK,
				this.m_btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MdiWindowDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Window";
			this.ResumeLayout(false);
		}
		#endregion

		private void m_lbWindows_DoubleClick(object sender, EventArgs e)
		{
			if (m_lbWindows.SelectedIndex >= 0)
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}
	}
}
