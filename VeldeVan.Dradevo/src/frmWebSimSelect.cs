using System.Data;
using System.Windows.Forms;

namespace VeldeVan.Dradevo
{
	/// <summary>
	/// Lists the simulators the web service offers and lets the user pick one. On Download,
	/// m_strSimFileName holds the pick and m_bCNX is cleared; Cancel or closing leaves it set.
	/// </summary>
	public class frmWebSimSelect : System.Windows.Forms.Form
	{
		public bool m_bCNX = true;
		public string m_strSimFileName;

		private System.Windows.Forms.Label lblChoose;
		private System.Windows.Forms.ListView lvwSimulators;
		private System.Windows.Forms.ColumnHeader colSimulator;
		private System.Windows.Forms.ColumnHeader colDescription;
		private System.Windows.Forms.Button btnDownload;
		private System.Windows.Forms.Button btnCancel;

		public frmWebSimSelect(DataTable In_Simulators)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			foreach (DataRow pRow in In_Simulators.Rows)
			{
				// The table must have SimFileName and Description columns, or the indexer throws.
				// A DBNull cell shows as an empty string.
				lvwSimulators.Items.Add(new ListViewItem(new string[] { pRow["SimFileName"].ToString(), pRow["Description"].ToString() }));
			}
			// the wizard opens this form only for a list that is not empty
			lvwSimulators.Items[0].Selected = true;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblChoose = new System.Windows.Forms.Label();
			this.lvwSimulators = new System.Windows.Forms.ListView();
			this.colSimulator = new System.Windows.Forms.ColumnHeader();
			this.colDescription = new System.Windows.Forms.ColumnHeader();
			this.btnDownload = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblChoose
			// 
			this.lblChoose.Location = new System.Drawing.Point(12, 9);
			this.lblChoose.Name = "lblChoose";
			this.lblChoose.Size = new System.Drawing.Size(416, 20);
			this.lblChoose.TabIndex = 0;
			this.lblChoose.Text = "Choose the simulator to download:";
			// 
			// lvwSimulators
			// 
			this.lvwSimulators.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.colSimulator,
																							this.colDescription});
			this.lvwSimulators.FullRowSelect = true;
			this.lvwSimulators.HideSelection = false;
			this.lvwSimulators.Location = new System.Drawing.Point(12, 32);
			this.lvwSimulators.MultiSelect = false;
			this.lvwSimulators.Name = "lvwSimulators";
			this.lvwSimulators.Size = new System.Drawing.Size(416, 176);
			this.lvwSimulators.TabIndex = 1;
			this.lvwSimulators.View = System.Windows.Forms.View.Details;
			this.lvwSimulators.DoubleClick += new System.EventHandler(this.btnDownload_Click);
			// 
			// colSimulator
			// 
			this.colSimulator.Text = "Simulator";
			this.colSimulator.Width = 150;
			// 
			// colDescription
			// 
			this.colDescription.Text = "Description";
			this.colDescription.Width = 260;
			// 
			// btnDownload
			// 
			this.btnDownload.Location = new System.Drawing.Point(272, 220);
			this.btnDownload.Name = "btnDownload";
			this.btnDownload.Size = new System.Drawing.Size(75, 24);
			this.btnDownload.TabIndex = 2;
			this.btnDownload.Text = "Download";
			this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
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
			// frmWebSimSelect
			// 
			this.AcceptButton = this.btnDownload;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(440, 256);
			this.Controls.Add(this.lblChoose);
			this.Controls.Add(this.lvwSimulators);
			this.Controls.Add(this.btnDownload);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmWebSimSelect";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Download a Simulator";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnDownload_Click(object sender, System.EventArgs e)
		{
			// A double-click or Enter can arrive with no row selected. Returning keeps the form
			// open and m_bCNX set.
			if (lvwSimulators.SelectedItems.Count == 0)
				return;
			// Text is the first column, which holds the SimFileName value.
			m_strSimFileName = lvwSimulators.SelectedItems[0].Text;
			m_bCNX = false;
			Close();
		}
	}
}
