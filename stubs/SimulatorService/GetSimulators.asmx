<%@ WebService Language="C#" Class="SimulatorService.GetSimulators" %>
// Stands in for the simulator web service that VeldeVan.Dradevo's GetSimulators client calls:
// it answers from a folder of simulator files (web.config's SimulatorFolder, relative to this
// folder) with the list of them and with the one asked for (carrying its picture), and with the Ret_bCNX /
// Ret_strMessage answers its callers read (Ret_bCNX true: the service refuses, and says why).
using System;
using System.Data;
using System.IO;
using System.Web.Configuration;
using System.Web.Services;

namespace SimulatorService
{
	[WebService(Namespace = "http://simulator-service.example/webservice/")]
	[WebServiceBinding(Name = "GetSimulatorsSoap", Namespace = "http://simulator-service.example/webservice/")]
	public class GetSimulators : WebService
	{
		#region Web Methods

		/// <summary>
		/// Every simulator file in the folder, with the description its Simulator row gives. The
		/// stand-in does not screen: the difficulty and the Reqd flags do not narrow the list.
		/// </summary>
		[WebMethod]
		public DataSet GetListOfAvailableSims(string In_strSerialNum, string In_strDradeVoVersion, ref bool Ret_bCNX, ref string Ret_strMessage, string In_strDifficulty, bool In_bSingleOutputDOEReqd, bool In_DualOutputDOEReqd, bool In_BasicStatsReqd, bool In_MSAReqd, bool In_DFSSReqd)
		{
			DataSet pList = new DataSet("OnlineSimulators");
			DataTable pSims = pList.Tables.Add("Simulators");
			pSims.Columns.Add("SimFileName");
			pSims.Columns.Add("Description");

			string strFolder = SimulatorFolder();
			if (!Directory.Exists(strFolder))
			{
				Ret_bCNX = true;
				Ret_strMessage = "The simulator service has no simulators to offer at present.";
				return pList;
			}
			string[] pFiles = Directory.GetFiles(strFolder, "*.xml");
			Array.Sort(pFiles, StringComparer.OrdinalIgnoreCase);
			foreach (string strFile in pFiles)
			{
				DataSet pSim = new DataSet();
				pSim.ReadXml(strFile);
				string strDescription = "";
				DataTable pSimulator = pSim.Tables["Simulator"];
				if (pSimulator != null && pSimulator.Rows.Count > 0 && pSimulator.Columns.Contains("Description"))
					strDescription = pSimulator.Rows[0]["Description"].ToString();
				pSims.Rows.Add(Path.GetFileName(strFile), strDescription);
			}
			Ret_bCNX = false;
			Ret_strMessage = "";
			return pList;
		}

		/// <summary>
		/// The simulator file of that name in the folder; a name that is not one of its files is
		/// refused.
		/// </summary>
		[WebMethod]
		public DataSet GetSimulatorByName(string In_strSerialNum, string In_strDradeVoVersion, string In_strSimName, ref bool Ret_bCNX, ref string Ret_strMessage)
		{
			string strFile = Path.Combine(SimulatorFolder(), Path.GetFileName(In_strSimName + ""));
			if (Path.GetFileName(In_strSimName + "") != In_strSimName || !File.Exists(strFile))
			{
				Ret_bCNX = true;
				Ret_strMessage = "The simulator \"" + In_strSimName + "\" is not offered by the simulator service.";
				return null;
			}
			DataSet pSim = new DataSet();
			pSim.ReadXml(strFile);
			// the picture lies beside the file; the simulator carries it to the program
			DataTable pSimulator = pSim.Tables["Simulator"];
			string strPicture = Path.Combine(SimulatorFolder(), pSimulator.Rows[0]["AnimationFile"].ToString());
			pSimulator.Columns.Add("AnimationPicture", typeof(byte[]));
			if (File.Exists(strPicture))
				pSimulator.Rows[0]["AnimationPicture"] = File.ReadAllBytes(strPicture);
			Ret_bCNX = false;
			Ret_strMessage = "";
			return pSim;
		}

		#endregion

		#region Private Methods

		private string SimulatorFolder()
		{
			return Path.GetFullPath(Path.Combine(Server.MapPath("~"), WebConfigurationManager.AppSettings["SimulatorFolder"]));
		}

		#endregion
	}
}
