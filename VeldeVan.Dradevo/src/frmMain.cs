using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace VeldeVan.Dradevo
{
	/// <summary>
	/// The main window: an MDI parent whose menus reach every operation of the open simulator.
	/// </summary>
	public partial class frmMain : System.Windows.Forms.Form
	{
		// CAnimation hands these two to CInInstruments, which places the input instruments with them
		public System.Windows.Forms.TabControl tabControl;
		public Syncfusion.Windows.Forms.Tools.DockingManager dockingManager1;

		private CAutoTest m_AutoTest;
		private CRegistry m_Registry;
		private string m_strSimulatorFile;

		private Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager mainFrameBarManager1;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar barMainMenu;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentFile;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentRun;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentData;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentExport;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentStatistics;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentSelectOutput;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentDOE;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentHelp;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuOpen;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuClose;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuDownload;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuExit;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuRunOne;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuRunTen;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuRunHundred;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuReseed;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuShowDataGrid;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuMemorize;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuClearMemorized;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuResetCurrent;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuResetAlways;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuExportExcel;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuExportCSVCurrent;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuExportCSVMemorized;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuExportTABCurrent;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuExportTABMemorized;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuExportCLIPCurrent;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuExportCLIPMemorized;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuControlChart;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuHistogram;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuCpk;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuStartDOE;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuViewLog;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuAbout;
		private System.ComponentModel.IContainer components;

		public frmMain(string strSimulatorFile)
		{
			InitializeComponent();
			m_AutoTest = new CAutoTest();
			m_Registry = new CRegistry();
			// The menu check starts out matching the stored setting.
			menuResetAlways.Checked = m_Registry.GetCurrentDataResetAlways();
			// The simulator menus stay disabled until a simulator opens.
			EnableSimulatorMenus(false);
			// Only stored here; OnLoad opens the file once the window exists.
			m_strSimulatorFile = strSimulatorFile;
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
			this.components = new System.ComponentModel.Container();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.dockingManager1 = new Syncfusion.Windows.Forms.Tools.DockingManager(this.components);
			this.mainFrameBarManager1 = new Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager(this.components, this);
			this.barMainMenu = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.mainFrameBarManager1, "MainMenuBar");
			this.parentFile = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.parentRun = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.parentData = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.parentExport = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.parentStatistics = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.parentSelectOutput = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.parentDOE = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.parentHelp = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.menuOpen = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuClose = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuDownload = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuExit = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuRunOne = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuRunTen = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuRunHundred = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuReseed = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuShowDataGrid = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuMemorize = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuClearMemorized = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuResetCurrent = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuResetAlways = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuExportExcel = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuExportCSVCurrent = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuExportCSVMemorized = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuExportTABCurrent = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuExportTABMemorized = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuExportCLIPCurrent = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuExportCLIPMemorized = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuControlChart = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuHistogram = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuCpk = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuStartDOE = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuViewLog = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.menuAbout = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.mainFrameBarManager1.BeginInit();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Name = "tabControl";
			this.tabControl.TabIndex = 1;
			this.tabControl.Visible = false;
			// 
			// mainFrameBarManager1
			// 
			this.mainFrameBarManager1.Bars.Add(this.barMainMenu);
			this.mainFrameBarManager1.Categories.Add("Menu");
			this.mainFrameBarManager1.CurrentBaseFormType = "System.Windows.Forms.Form";
			this.mainFrameBarManager1.Form = this;
			this.mainFrameBarManager1.ImageList = null;
			this.mainFrameBarManager1.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.parentFile,
				this.parentRun,
				this.parentData,
				this.parentExport,
				this.parentStatistics,
				this.parentSelectOutput,
				this.parentDOE,
				this.parentHelp,
				this.menuOpen,
				this.menuClose,
				this.menuDownload,
				this.menuExit,
				this.menuRunOne,
				this.menuRunTen,
				this.menuRunHundred,
				this.menuReseed,
				this.menuShowDataGrid,
				this.menuMemorize,
				this.menuClearMemorized,
				this.menuResetCurrent,
				this.menuResetAlways,
				this.menuExportExcel,
				this.menuExportCSVCurrent,
				this.menuExportCSVMemorized,
				this.menuExportTABCurrent,
				this.menuExportTABMemorized,
				this.menuExportCLIPCurrent,
				this.menuExportCLIPMemorized,
				this.menuControlChart,
				this.menuHistogram,
				this.menuCpk,
				this.menuStartDOE,
				this.menuViewLog,
				this.menuAbout});
			this.mainFrameBarManager1.LargeImageList = null;
			// 
			// barMainMenu
			// 
			this.barMainMenu.BarName = "MainMenuBar";
			this.barMainMenu.BarStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle)((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.Visible | Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.IsMainMenu)));
			this.barMainMenu.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.parentFile,
				this.parentRun,
				this.parentData,
				this.parentStatistics,
				this.parentDOE,
				this.parentHelp});
			this.barMainMenu.Manager = this.mainFrameBarManager1;
			// 
			// parentFile
			// 
			this.parentFile.CategoryIndex = 0;
			this.parentFile.ID = "&File";
			this.parentFile.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.menuOpen,
				this.menuClose,
				this.menuDownload,
				this.menuExit});
			this.parentFile.Text = "&File";
			// 
			// menuOpen
			// 
			this.menuOpen.CategoryIndex = 0;
			this.menuOpen.ID = "&Open Simulator...";
			this.menuOpen.Text = "&Open Simulator...";
			this.menuOpen.Click += new System.EventHandler(this.menuOpen_Click);
			// 
			// menuClose
			// 
			this.menuClose.CategoryIndex = 0;
			this.menuClose.ID = "&Close Simulator";
			this.menuClose.Text = "&Close Simulator";
			this.menuClose.Click += new System.EventHandler(this.menuClose_Click);
			// 
			// menuDownload
			// 
			this.menuDownload.CategoryIndex = 0;
			this.menuDownload.ID = "&Download Simulator...";
			this.menuDownload.Text = "&Download Simulator...";
			this.menuDownload.Click += new System.EventHandler(this.menuDownload_Click);
			// 
			// menuExit
			// 
			this.menuExit.CategoryIndex = 0;
			this.menuExit.ID = "E&xit";
			this.menuExit.Text = "E&xit";
			this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
			// 
			// parentRun
			// 
			this.parentRun.CategoryIndex = 0;
			this.parentRun.ID = "&Run";
			this.parentRun.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.menuRunOne,
				this.menuRunTen,
				this.menuRunHundred,
				this.menuReseed});
			this.parentRun.Text = "&Run";
			// 
			// menuRunOne
			// 
			this.menuRunOne.CategoryIndex = 0;
			this.menuRunOne.ID = "Run &One Step";
			this.menuRunOne.Text = "Run &One Step";
			this.menuRunOne.Click += new System.EventHandler(this.menuRunOne_Click);
			// 
			// menuRunTen
			// 
			this.menuRunTen.CategoryIndex = 0;
			this.menuRunTen.ID = "Run &10 Steps";
			this.menuRunTen.Text = "Run &10 Steps";
			this.menuRunTen.Click += new System.EventHandler(this.menuRunTen_Click);
			// 
			// menuRunHundred
			// 
			this.menuRunHundred.CategoryIndex = 0;
			this.menuRunHundred.ID = "Run 1&00 Steps";
			this.menuRunHundred.Text = "Run 1&00 Steps";
			this.menuRunHundred.Click += new System.EventHandler(this.menuRunHundred_Click);
			// 
			// menuReseed
			// 
			this.menuReseed.CategoryIndex = 0;
			this.menuReseed.ID = "&Reseed Random";
			this.menuReseed.Text = "&Reseed Random";
			this.menuReseed.Click += new System.EventHandler(this.menuReseed_Click);
			// 
			// parentData
			// 
			this.parentData.CategoryIndex = 0;
			this.parentData.ID = "&Data";
			this.parentData.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.menuShowDataGrid,
				this.menuMemorize,
				this.menuClearMemorized,
				this.menuResetCurrent,
				this.menuResetAlways,
				this.parentExport});
			this.parentData.Text = "&Data";
			// 
			// menuShowDataGrid
			// 
			this.menuShowDataGrid.CategoryIndex = 0;
			this.menuShowDataGrid.ID = "Show Data &Grid";
			this.menuShowDataGrid.Text = "Show Data &Grid";
			this.menuShowDataGrid.Click += new System.EventHandler(this.menuShowDataGrid_Click);
			// 
			// menuMemorize
			// 
			this.menuMemorize.CategoryIndex = 0;
			this.menuMemorize.ID = "&Memorize";
			this.menuMemorize.Text = "&Memorize";
			this.menuMemorize.Click += new System.EventHandler(this.menuMemorize_Click);
			// 
			// menuClearMemorized
			// 
			this.menuClearMemorized.CategoryIndex = 0;
			this.menuClearMemorized.ID = "&Clear Memorized";
			this.menuClearMemorized.Text = "&Clear Memorized";
			this.menuClearMemorized.Click += new System.EventHandler(this.menuClearMemorized_Click);
			// 
			// menuResetCurrent
			// 
			this.menuResetCurrent.CategoryIndex = 0;
			this.menuResetCurrent.ID = "&Reset Current Data";
			this.menuResetCurrent.Text = "&Reset Current Data";
			this.menuResetCurrent.Click += new System.EventHandler(this.menuResetCurrent_Click);
			// 
			// menuResetAlways
			// 
			this.menuResetAlways.CategoryIndex = 0;
			this.menuResetAlways.ID = "Reset Current Data &Always";
			this.menuResetAlways.Text = "Reset Current Data &Always";
			this.menuResetAlways.Click += new System.EventHandler(this.menuResetAlways_Click);
			// 
			// parentExport
			// 
			this.parentExport.CategoryIndex = 0;
			this.parentExport.ID = "&Export";
			this.parentExport.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.menuExportExcel,
				this.menuExportCSVCurrent,
				this.menuExportCSVMemorized,
				this.menuExportTABCurrent,
				this.menuExportTABMemorized,
				this.menuExportCLIPCurrent,
				this.menuExportCLIPMemorized});
			this.parentExport.Text = "&Export";
			// 
			// menuExportExcel
			// 
			this.menuExportExcel.CategoryIndex = 0;
			this.menuExportExcel.ID = "&Excel";
			this.menuExportExcel.Text = "&Excel";
			this.menuExportExcel.Click += new System.EventHandler(this.menuExportExcel_Click);
			// 
			// menuExportCSVCurrent
			// 
			this.menuExportCSVCurrent.CategoryIndex = 0;
			this.menuExportCSVCurrent.ID = "CSV (Current)";
			this.menuExportCSVCurrent.Text = "CSV (Current)";
			this.menuExportCSVCurrent.Click += new System.EventHandler(this.menuExportCSVCurrent_Click);
			// 
			// menuExportCSVMemorized
			// 
			this.menuExportCSVMemorized.CategoryIndex = 0;
			this.menuExportCSVMemorized.ID = "CSV (Memorized)";
			this.menuExportCSVMemorized.Text = "CSV (Memorized)";
			this.menuExportCSVMemorized.Click += new System.EventHandler(this.menuExportCSVMemorized_Click);
			// 
			// menuExportTABCurrent
			// 
			this.menuExportTABCurrent.CategoryIndex = 0;
			this.menuExportTABCurrent.ID = "TAB (Current)";
			this.menuExportTABCurrent.Text = "TAB (Current)";
			this.menuExportTABCurrent.Click += new System.EventHandler(this.menuExportTABCurrent_Click);
			// 
			// menuExportTABMemorized
			// 
			this.menuExportTABMemorized.CategoryIndex = 0;
			this.menuExportTABMemorized.ID = "TAB (Memorized)";
			this.menuExportTABMemorized.Text = "TAB (Memorized)";
			this.menuExportTABMemorized.Click += new System.EventHandler(this.menuExportTABMemorized_Click);
			// 
			// menuExportCLIPCurrent
			// 
			this.menuExportCLIPCurrent.CategoryIndex = 0;
			this.menuExportCLIPCurrent.ID = "Clipboard (Current)";
			this.menuExportCLIPCurrent.Text = "Clipboard (Current)";
			this.menuExportCLIPCurrent.Click += new System.EventHandler(this.menuExportCLIPCurrent_Click);
			// 
			// menuExportCLIPMemorized
			// 
			this.menuExportCLIPMemorized.CategoryIndex = 0;
			this.menuExportCLIPMemorized.ID = "Clipboard (Memorized)";
			this.menuExportCLIPMemorized.Text = "Clipboard (Memorized)";
			this.menuExportCLIPMemorized.Click += new System.EventHandler(this.menuExportCLIPMemorized_Click);
			// 
			// parentStatistics
			// 
			this.parentStatistics.CategoryIndex = 0;
			this.parentStatistics.ID = "&Statistics";
			this.parentStatistics.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.parentSelectOutput,
				this.menuControlChart,
				this.menuHistogram,
				this.menuCpk});
			this.parentStatistics.Text = "&Statistics";
			// 
			// parentSelectOutput
			// 
			this.parentSelectOutput.CategoryIndex = 0;
			this.parentSelectOutput.ID = "&Output";
			this.parentSelectOutput.Text = "&Output";
			// 
			// menuControlChart
			// 
			this.menuControlChart.CategoryIndex = 0;
			this.menuControlChart.ID = "&Control Chart";
			this.menuControlChart.Text = "&Control Chart";
			this.menuControlChart.Click += new System.EventHandler(this.menuControlChart_Click);
			// 
			// menuHistogram
			// 
			this.menuHistogram.CategoryIndex = 0;
			this.menuHistogram.ID = "&Histogram";
			this.menuHistogram.Text = "&Histogram";
			this.menuHistogram.Click += new System.EventHandler(this.menuHistogram_Click);
			// 
			// menuCpk
			// 
			this.menuCpk.CategoryIndex = 0;
			this.menuCpk.ID = "C&pk";
			this.menuCpk.Text = "C&pk";
			this.menuCpk.Click += new System.EventHandler(this.menuCpk_Click);
			// 
			// parentDOE
			// 
			this.parentDOE.CategoryIndex = 0;
			this.parentDOE.ID = "D&OE";
			this.parentDOE.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.menuStartDOE});
			this.parentDOE.Text = "D&OE";
			// 
			// menuStartDOE
			// 
			this.menuStartDOE.CategoryIndex = 0;
			this.menuStartDOE.ID = "&Start DOE...";
			this.menuStartDOE.Text = "&Start DOE...";
			this.menuStartDOE.Click += new System.EventHandler(this.menuStartDOE_Click);
			// 
			// parentHelp
			// 
			this.parentHelp.CategoryIndex = 0;
			this.parentHelp.ID = "&Help";
			this.parentHelp.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.menuViewLog,
				this.menuAbout});
			this.parentHelp.Text = "&Help";
			// 
			// menuViewLog
			// 
			this.menuViewLog.CategoryIndex = 0;
			this.menuViewLog.ID = "View &Log";
			this.menuViewLog.Text = "View &Log";
			this.menuViewLog.Click += new System.EventHandler(this.menuViewLog_Click);
			// 
			// menuAbout
			// 
			this.menuAbout.CategoryIndex = 0;
			this.menuAbout.ID = "&About...";
			this.menuAbout.Text = "&About...";
			this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(1000, 700);
			this.Controls.Add(this.tabControl);
			this.IsMdiContainer = true;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "DradeVo Pro";
			this.mainFrameBarManager1.EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Menu handlers

		private void menuDownload_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("Download Simulator");
			// The wizard fills both through ref: the name gives the window title and the picture's
			// folder.
			string strSimFileName = "";
			com.dradevopro.www.SimData SimulatorData = null;
			CUseWebDownload WebDownload = new CUseWebDownload(Application.ProductVersion);
			// The downloaded SimData is already read, so it goes straight to the overload that
			// skips ReadXml. A false return means the wizard ended without a simulator.
			if (WebDownload.SimFromWebServiceWizard(m_Registry.GetSerialNumber(), ref strSimFileName, ref SimulatorData))
				OpenSimulator(SimulatorData, strSimFileName);
		}

		private void menuExit_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("Exit");
			// Close sends WM_CLOSE, so WndProc tells the data grid first and OnClosing then closes
			// the simulator.
			Close();
		}

		private void menuResetAlways_Click(object sender, System.EventArgs e)
		{
			// The check is toggled, then stored, so the registry always matches the menu.
			menuResetAlways.Checked = !menuResetAlways.Checked;
			m_Registry.SetCurrentDataResetAlways(menuResetAlways.Checked);
			m_AutoTest.Update("Reset Current Data Always = " + menuResetAlways.Checked.ToString());
		}

		private void menuViewLog_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("View Log");
			m_AutoTest.OpenFile();
		}

		private void menuAbout_Click(object sender, System.EventArgs e)
		{
			m_AutoTest.Update("About");
			MessageBox.Show(this, AboutText(), "About " + Text);
		}

		#endregion

		/// <summary>
		/// The registered company, user name and serial number, as CRegistry returns them.
		/// </summary>
		public string AboutText()
		{
			// Text carries the open simulator's name, since OpenSimulator sets it.
			return Text + " " + Application.ProductVersion + "\n\n"
				+ "Company: " + m_Registry.GetCompany() + "\n"
				+ "User Name: " + m_Registry.GetUserName() + "\n"
				+ "Serial Number: " + m_Registry.GetSerialNumber();
		}
	}
}
