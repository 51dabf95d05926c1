using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using VeldeVan.Dradevo;
using VeldeVan.Dradevo.com.dradevopro.www;
using Xunit;

namespace Dradevo.Tests
{
	// The download runs against the stand-in service (stubs/SimulatorService, built with the
	// solution), started here on the port of the program's own setting.
	public class WebDownloadTests
	{
		[Fact]
		public void WizardFetchesTheChosenSimulatorAndSavesIt()
		{
			// the completions of the client's async calls come back on the dialogs' thread, as in the program
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
			string strBase = AppDomain.CurrentDomain.BaseDirectory;
			SimData pSample = new SimData();
			pSample.ReadXml(Path.Combine(strBase, "Simulators", "CoffeeRoaster.xml"));
			// the service hands the picture on with the simulator
			pSample.Simulator.Rows[0]["AnimationPicture"] = File.ReadAllBytes(Path.Combine(strBase, "Simulators", "CoffeeRoaster.gif"));
			string[] pSaveTo = {
				Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "My Simulators", "CoffeeRoaster.xml"),
				Path.Combine(Path.GetTempPath(), "CoffeeRoaster.xml") };
			// Both places the file may be saved are cleared first, so the search after the run
			// finds only this run's file.
			foreach (string strFile in pSaveTo)
				File.Delete(strFile);

			// The port comes from the program's own config, so the service listens where the
			// client will call.
			string strUrl = ConfigurationManager.OpenExeConfiguration(typeof(GetSimulators).Assembly.Location).AppSettings.Settings["GetSimulatorsUrl"].Value;
			Process pService = StartService(new Uri(strUrl).Port);
			WinForms.Settle();
			try
			{
				System.Windows.Forms.Timer pUser = new System.Windows.Forms.Timer();
				// a user who takes the default button of each dialog: I Agree, Download, OK
				pUser.Interval = 300;
				pUser.Tick += delegate
				{
					if (Application.OpenForms.Count == 0)
						return;
					// The most recently opened form is the dialog on top.
					Form pTop = Application.OpenForms[Application.OpenForms.Count - 1];
					if (pTop.AcceptButton != null)
						pTop.AcceptButton.PerformClick();
					else if (!(pTop is frmGetAvailSimsStatus))
						pTop.Close();
				};
				pUser.Start();

				string strName = "";
				SimData pSim = null;
				// The wizard blocks in its modal dialogs. The timer ticks inside their message
				// loops and acts as the user.
				bool bDone = new CUseWebDownload("1.0B").SimFromWebServiceWizard("TEST-0001", ref strName, ref pSim);
				// The timer is disposed so it cannot click dialogs of later tests.
				pUser.Dispose();

				Assert.True(bDone);
				Assert.Equal("CoffeeRoaster.xml", strName);
				Assert.Equal(pSample.GetXml(), pSim.GetXml());
			}
			finally
			{
				// The service is killed even when an assert fails, so the process never outlives
				// the test.
				if (!pService.HasExited)
					pService.Kill();
			}
			// saved in My Simulators when that folder is there, else in the temp folder
			string strSaved = Array.Find(pSaveTo, File.Exists);
			Assert.NotNull(strSaved);
			SimData pSaved = new SimData();
			pSaved.ReadXml(strSaved);
			File.Delete(strSaved);
			Assert.Equal(pSample.GetXml(), pSaved.GetXml());
		}

		[Fact]
		public void SavedNamesMustStayInTheFolder()
		{
			// The method is private static and is reached by reflection. Invoke wraps anything it
			// throws in TargetInvocationException.
			MethodInfo pCombine = typeof(CUseWebDownload).GetMethod("CombineWithinFolder", BindingFlags.NonPublic | BindingFlags.Static);
			string strFolder = Path.Combine(Path.GetTempPath(), "My Simulators");
			Func<string, string> Combine = delegate(string strName)
			{
				try
				{
					return (string)pCombine.Invoke(null, new object[] { strFolder, strName });
				}
				catch (TargetInvocationException e)
				{
					Assert.IsType<IOException>(e.InnerException);
					return null;
				}
			};

			Assert.Equal(Path.Combine(strFolder, "a.xml"), Combine("a.xml"));
			Assert.Null(Combine(Path.Combine("..", "a.xml")));
			// A sibling folder whose name begins with the folder's name must still be refused.
			Assert.Null(Combine(Path.Combine("..", "My SimulatorsX", "a.xml")));
			Assert.Null(Combine(Path.Combine(Path.GetTempPath(), "a.xml")));
			Assert.Null(Combine(""));
		}

		private static Process StartService(int In_iPort)
		{
			string strRoot = AppDomain.CurrentDomain.BaseDirectory;
			// The search walks up from the output folder until it reaches the one holding
			// stubs/SimulatorService.
			while (!Directory.Exists(Path.Combine(strRoot, "stubs", "SimulatorService")))
				strRoot = Path.GetDirectoryName(strRoot.TrimEnd(Path.DirectorySeparatorChar));
			strRoot = Path.Combine(strRoot, "stubs", "SimulatorService");

			// Both paths are quoted because they may contain spaces.
			Process pService = Process.Start(new ProcessStartInfo("mono",
				"\"" + Path.Combine(strRoot, "bin", "SimulatorService.exe") + "\" --port " + In_iPort + " --root \"" + strRoot + "\"") { UseShellExecute = false });
			// The loop waits up to 100 tries of 100 ms, about 10 seconds, for the port to accept a
			// connection.
			for (int i = 0; i < 100; i++)
			{
				try
				{
					new TcpClient("127.0.0.1", In_iPort).Close();
					break;
				}
				catch (SocketException)
				{
					Thread.Sleep(100);
				}
			}
			return pService;
		}
	}
}
