/*
 * Runs a modal wizard that downloads a simulator from a web service and saves it as XML.
 * SimFromWebServiceWizard steps through a terms form, an internet check, a status form in mode 2
 * that fills the simulator list, a picker, and a status form in mode 3 that returns the chosen
 * simulator's data. The list is kept in m_dsSimList between steps. Any cancelled step ends the
 * wizard with false. Saving tries several folders in turn, and file names are kept inside the
 * target folder.
 */
using System;
using System.Web.Services;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using VeldeVan.Dradevo.com.dradevopro.www;

using System.IO;
using Microsoft.Win32;


namespace VeldeVan.Dradevo
{
	public class CUseWebDownload
	{

		private enum UserFormInput
		{
			Cancel = 0,
			Next = 1,
			Back = 2
		}

		/// <summary>
		/// Reports whether the machine has an internet connection; the flags returned through
		/// Description are ignored.
		/// </summary>
		[DllImport("wininet.dll")] 
		private extern static bool InternetGetConnectedState(out int Description, int ReservedValue); 

		private string m_UserSerialNumber;

		private string m_strDradeVoVersion = "1.0B";

		public string m_strDifficulty = "Easy";
		public bool m_bBasicStats = true;
		public bool m_bMSA = true;
		public bool m_bSingleDOE = true;
		public bool m_bDualDOE = true;
		public bool m_bDFSS = true;
		
		/// <summary>
		/// Passed by ref to the first status form, then replaced by that form's list, which the
		/// picker and the second status form both read.
		/// </summary>
		private com.dradevopro.www.OnlineSimulators m_dsSimList;

		public CUseWebDownload(string  In_strDradeVoVersion)
		{
			m_strDradeVoVersion = In_strDradeVoVersion;
		}

		/// <summary>
		/// Returns true once every step has finished and a save was attempted, even if the save
		/// failed. Ret_strSimFileName is set as soon as the user picks a simulator, even if a later
		/// step is cancelled.
		/// </summary>
		public bool SimFromWebServiceWizard(string UserSerialNumber, ref string Ret_strSimFileName, ref com.dradevopro.www.SimData  Ret_SimulatorAsXML)
		{

			m_UserSerialNumber = UserSerialNumber;

			UserFormInput NextStep = WebServiceTermsOfService();
			
			if (NextStep == UserFormInput.Cancel)
				return false;

			NextStep = CheckInternetConnection();

			if (NextStep == UserFormInput.Cancel)
				
				return false;

			frmGetAvailSimsStatus p = new frmGetAvailSimsStatus(2, m_UserSerialNumber, m_strDradeVoVersion , ref m_dsSimList);
			p.ShowDialog();

			if (p.bUserCNX)
				return false;

			// Must be copied before PickSimulatorFromWebService, which reads the Simulators rows
			// from this field.
			m_dsSimList = p.m_dsSimList;

			NextStep = PickSimulatorFromWebService(ref Ret_strSimFileName);

			if (NextStep == UserFormInput.Cancel)
				return false;

			frmGetAvailSimsStatus p2 = new frmGetAvailSimsStatus(3, m_UserSerialNumber, m_strDradeVoVersion, ref m_dsSimList);

			// The chosen file name is set before ShowDialog; the form's m_dsSimData then becomes
			// the returned simulator.
			p2.m_strSimulatorFileName = Ret_strSimFileName;
			p2.ShowDialog();
			if (p2.bUserCNX)
				return false;

			Ret_SimulatorAsXML = p2.m_dsSimData;
			p2.Dispose();

			SaveXMLFileToUsersHardDrive(Ret_strSimFileName, Ret_SimulatorAsXML);


			return true;
		}


		/// <summary>
		/// Tries three destinations in turn: My Simulators under the user's documents, then the
		/// temp folder, then a save dialog. Each exception falls through to the next option, and a
		/// failure or cancel in the dialog is silent.
		/// </summary>
		private void SaveXMLFileToUsersHardDrive(string In_strSimFileName, com.dradevopro.www.SimData  In_SimulatorAsXML)
		{
			string pstrFullFileName = "";
			try
			{
				string myDocuments = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal); 
				pstrFullFileName = CombineWithinFolder(myDocuments + "\\My Simulators\\", In_strSimFileName);
				In_SimulatorAsXML.WriteXml(pstrFullFileName);
				MessageBox.Show("The simulator has been downloaded and saved in the following folder for future use \n" + pstrFullFileName, "File Saved", MessageBoxButtons.OK, MessageBoxIcon.Information);

			}
			catch(System.Exception)
			{
				try
				{
					pstrFullFileName = CombineWithinFolder(System.IO.Path.GetTempPath(), In_strSimFileName);
					In_SimulatorAsXML.WriteXml(pstrFullFileName);
					MessageBox.Show("The simulator has been downloaded and saved in the following folder for future use \n" + pstrFullFileName, "File Saved", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				catch(System.Exception)
				{
					try
					{


						SaveFileDialog saveFileDialog1 = new SaveFileDialog();

						saveFileDialog1.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
						saveFileDialog1.FilterIndex = 1 ;
						saveFileDialog1.RestoreDirectory = true;

						if(saveFileDialog1.ShowDialog() == DialogResult.OK)
						{
							//save result
							In_SimulatorAsXML.WriteXml(saveFileDialog1.FileName);
							pstrFullFileName = saveFileDialog1.FileName;
					    }
					}
					catch(System.Exception)
					{
					}

				}
			}


		}
		

		/// <summary>
		/// Resolves the name against the folder and throws IOException unless the result lies
		/// inside it. Names with "..", absolute paths elsewhere, or a name that resolves to the
		/// folder itself are rejected; "a.xml" in a temp folder resolves to that folder plus
		/// "a.xml". The comparison ignores case.
		/// </summary>
		private static string CombineWithinFolder(string In_strFolder, string In_strFileName)
		{
			string pstrBase = Path.GetFullPath(In_strFolder);
			// The trailing separator stops a sibling such as "Temp2" from passing the prefix check
			// for "Temp".
			if (!pstrBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
				pstrBase += Path.DirectorySeparatorChar;
			string pstrFull = Path.GetFullPath(Path.Combine(pstrBase, In_strFileName));
			if (!pstrFull.StartsWith(pstrBase, StringComparison.OrdinalIgnoreCase) || pstrFull.Length == pstrBase.Length)
				throw new IOException("The simulator file name does not refer to a file in " + pstrBase);
			return pstrFull;
		}

		private UserFormInput PickSimulatorFromWebService(ref string Ret_strSimName)
		{
			
			// An empty list ends the wizard with a message instead of showing an empty picker.
			if (m_dsSimList.Simulators.Rows.Count == 0)
			{
				MessageBox.Show("There are no simulators that match your search criteria.", "DradeVo Message", MessageBoxButtons.OK, MessageBoxIcon.None);
				return UserFormInput.Cancel;
			}
			
				frmWebSimSelect p = new frmWebSimSelect(m_dsSimList.Simulators);
				p.ShowDialog();
				if (p.m_bCNX == false)
				{
					Ret_strSimName = p.m_strSimFileName;
					return UserFormInput.Next;
				}
				return UserFormInput.Cancel;

		}

		private UserFormInput GetScreeningParametersFromUser()
		{

			frmScreenWebSims p = new frmScreenWebSims();
			p.ShowDialog();

			if (p.m_bUserCNX)
			{
				return UserFormInput.Cancel;
			}
			m_strDifficulty = p.m_strDifficulty;
			m_bBasicStats = p.m_bBasicStats;
			m_bMSA = p.m_bMSA;
			m_bSingleDOE = p.m_bSingleDOE;
			m_bDualDOE = p.m_bDualDOE;
			m_bDFSS = p.m_bDFSS;
			

			return UserFormInput.Next;

		}

		private UserFormInput CheckInternetConnection()
		{
			try
			{

				int Desc; 
				bool bConnected = InternetGetConnectedState(out Desc, 0); 
				if(bConnected==false)
				{
					// Answering Yes lets the wizard carry on without a detected connection.
					DialogResult hBox = MessageBox.Show("This computer is not connected to the internet. A connection to the internet is required to download simulators. Would you like to try to download simulators anyway?", "Not Connected", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (hBox == DialogResult.Yes)
						return UserFormInput.Next;
					return UserFormInput.Cancel;
				}
				else
				{
					return UserFormInput.Next;
				}

			}
			catch(System.Exception)
			{
				// If the check itself throws, for example because the DLL cannot be loaded, the
				// wizard goes on as if connected.
				return UserFormInput.Next;
			}
		}


		private UserFormInput WebServiceTermsOfService()
		{
			
			UserFormInput Ret = UserFormInput.Cancel;

			frmStartWebDownload f = new frmStartWebDownload();

			f.ShowDialog();

			// Only an explicit cancel on the terms form stops the wizard; any other close counts
			// as acceptance.
			if (f.m_bUserCNX)
				Ret = UserFormInput.Cancel;
			else
				Ret = UserFormInput.Next;

			return Ret;
		}

	}
}
