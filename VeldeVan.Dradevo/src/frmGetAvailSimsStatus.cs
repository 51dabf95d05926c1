using System;
using System.Configuration;
using System.Windows.Forms;

using VeldeVan.Dradevo.com.dradevopro.www;

namespace VeldeVan.Dradevo
{
	/// <summary>
	/// Asks the simulator web service while the user waits: mode 2 fetches the list of
	/// simulators into m_dsSimList, mode 3 the simulator named m_strSimulatorFileName into
	/// m_dsSimData. It closes itself when the answer is in; bUserCNX stays set if the user
	/// cancels or the service cannot be reached or refuses, and the form says why.
	/// </summary>
	public class frmGetAvailSimsStatus : System.Windows.Forms.Form
	{
		public bool bUserCNX = true;
		public OnlineSimulators m_dsSimList;
		public string m_strSimulatorFileName;
		public SimData m_dsSimData;

		private int m_iMode;
		private string m_strSerialNum;
		private string m_strDradeVoVersion;
		private GetSimulators m_WebService;

		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.ProgressBar prgBusy;
		private System.Windows.Forms.Button btnCancel;

		public frmGetAvailSimsStatus(int In_iMode, string In_strSerialNum, string In_strDradeVoVersion, ref OnlineSimulators In_dsSimList)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_iMode = In_iMode;
			m_strSerialNum = In_strSerialNum;
			m_strDradeVoVersion = In_strDradeVoVersion;
			m_dsSimList = In_dsSimList;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblStatus = new System.Windows.Forms.Label();
			this.prgBusy = new System.Windows.Forms.ProgressBar();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(12, 12);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(336, 32);
			this.lblStatus.TabIndex = 0;
			this.lblStatus.Text = "Connecting to the simulator web service...";
			// 
			// prgBusy
			// 
			this.prgBusy.Location = new System.Drawing.Point(12, 48);
			this.prgBusy.Name = "prgBusy";
			this.prgBusy.Size = new System.Drawing.Size(336, 20);
			this.prgBusy.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.prgBusy.TabIndex = 1;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(273, 80);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// frmGetAvailSimsStatus
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(360, 116);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.prgBusy);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmGetAvailSimsStatus";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Download a Simulator";
			this.Load += new System.EventHandler(this.frmGetAvailSimsStatus_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmGetAvailSimsStatus_FormClosed);
			this.ResumeLayout(false);

		}
		#endregion

		#region Web Service Calls

		private void frmGetAvailSimsStatus_Load(object sender, System.EventArgs e)
		{
			m_WebService = new GetSimulators();
			// The service's address is a setting in the program's own config file (read from
			// beside this assembly, so a test host loading it reads the same file).
			m_WebService.Url = ConfigurationManager.OpenExeConfiguration(typeof(GetSimulators).Assembly.Location).AppSettings.Settings["GetSimulatorsUrl"].Value;

			if (m_iMode == 2)
			{
				lblStatus.Text = "Getting the list of available simulators...";
				m_WebService.GetListOfAvailableSimsCompleted += new GetListOfAvailableSimsCompletedEventHandler(ListCompleted);
				// The wizard asks no screening choices, so the list is asked for with the ones
				// CUseWebDownload starts with.
				m_WebService.GetListOfAvailableSimsAsync(m_strSerialNum, m_strDradeVoVersion, false, "", "Easy", true, true, true, true, true, this);
			}
			else if (m_iMode == 3)
			{
				lblStatus.Text = "Downloading the simulator " + m_strSimulatorFileName + "...";
				m_WebService.GetSimulatorByNameCompleted += new GetSimulatorByNameCompletedEventHandler(SimulatorCompleted);
				m_WebService.GetSimulatorByNameAsync(m_strSerialNum, m_strDradeVoVersion, m_strSimulatorFileName, false, "", this);
			}
		}

		private void ListCompleted(object sender, GetListOfAvailableSimsCompletedEventArgs e)
		{
			if (e.Cancelled)
				return;
			if (AnswerFailed(e.Error) || ServiceRefused(e.Ret_bCNX, e.Ret_strMessage))
				return;
			m_dsSimList = e.Result;
			bUserCNX = false;
			Close();
		}

		private void SimulatorCompleted(object sender, GetSimulatorByNameCompletedEventArgs e)
		{
			if (e.Cancelled)
				return;
			if (AnswerFailed(e.Error) || ServiceRefused(e.Ret_bCNX, e.Ret_strMessage))
				return;
			m_dsSimData = e.Result;
			bUserCNX = false;
			Close();
		}

		private bool AnswerFailed(Exception In_Error)
		{
			if (In_Error == null)
				return false;
			MessageBox.Show("The simulator web service could not be reached, so no simulator can be downloaded now.\n\n" + In_Error.Message, "DradeVo Message", MessageBoxButtons.OK, MessageBoxIcon.Error);
			Close();
			return true;
		}

		private bool ServiceRefused(bool In_bCNX, string In_strMessage)
		{
			if (!In_bCNX)
				return false;
			MessageBox.Show(In_strMessage, "DradeVo Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
			Close();
			return true;
		}

		private void frmGetAvailSimsStatus_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			// a call still under way when the user cancels is dropped
			m_WebService.CancelAsync(this);
			m_WebService.Dispose();
		}

		#endregion
	}
}
