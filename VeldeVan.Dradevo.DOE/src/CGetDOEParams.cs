using System;
using System.Windows.Forms;

using System.Xml.Serialization;

using VeldeVan.Dradevo;
using VeldeVan.Dradevo.Outputs;
using VeldeVan.Dradevo.Inputs;
using VeldeVan.Dradevo.EvalEquation;

using VeldeVan.Dradevo.DOE;

namespace VeldeVan.Dradevo.DOE
{
	/// <summary>
	/// Walks the user through the DOE setup forms (design type, factors, lows and highs, reps)
	/// and collects the results into m_DOEParams.
	/// </summary>
	public class CGetDOEParams
	{
		#region Variables
		public DOEParams m_DOEParams;
		public bool m_bComplete = false;
		SimInputs m_Inputs;
		#endregion
		/// <summary>
		/// Runs the wizard pages modally in sequence. m_bComplete is set only when the user goes
		/// past the last page.
		/// </summary>
		public CGetDOEParams(SimInputs inputs)
		{
			m_Inputs = inputs;
			string[] ReqArray2, ReqArray3; //has a list of orthogonal designs for 2 and 3 levels
			int iNumInputs = 0;

			// Only visible inputs become candidate factors, and their order follows
			// m_Inputs.Controls.
			foreach (Input newInput in m_Inputs.Controls)
			{
				if (newInput.m_bVisible == true)
					iNumInputs ++;
			}
			
			string[] DOEFacts = new string[iNumInputs];
			int i = 0;
			foreach ( Input newInput in m_Inputs.Controls)
			{
				if (newInput.m_bVisible == true)
				{
					DOEFacts[i] = newInput.m_strDisplayName;
					i++;
				}
			}

			CDOEDesignMatrix dOmap = new CDOEDesignMatrix();

			//Get all design names at once with frmGetDesignType
			ReqArray2 = dOmap.GetAllPossible2LevelDesignNames(iNumInputs);
			ReqArray3 = dOmap.GetAllPossible3LevelDesignNames(iNumInputs);

			//Setup looping for forms....
			string strPropertiesDesignType = "";
			int iPropertiesNumLevels = 0;
			ExitStatus status = ExitStatus.ClickNext;			
			int FormIndex = 0;
			bool bExitLoop = false;

			// FormIndex 0 to 3 are the pages. Next moves forward and Back moves back, with each
			// page reading or writing m_DOEParams, and 4 ends the loop.
			while (bExitLoop == false)
			{
				if (FormIndex == 0)	//frmGetDesignType
				{
					frmGetDesignType frmDESIGN = new frmGetDesignType(ReqArray2, ReqArray3);
					frmDESIGN.ShowDialog();
					status = frmDESIGN.m_ExitStatus;
					iPropertiesNumLevels = frmDESIGN.m_iNumLevelsInSelectedDesign;
					strPropertiesDesignType = frmDESIGN.m_strSelectedDesign;
				}
				else if (FormIndex == 1)	//Names
				{
					// The design lookup may set this to false.
					bool bScreen = true;
					m_DOEParams.iNumMains = dOmap.GetNumFactorsAndScreeningInDesign(strPropertiesDesignType, iPropertiesNumLevels, ref bScreen);
					frmGetFactorsForDOE frmNAMES = new frmGetFactorsForDOE(DOEFacts, m_DOEParams.iNumMains, bScreen);

					// The factor page is shown only when the design's factor count differs from
					// the number of visible inputs. Otherwise the form's defaults are used without
					// showing it.
					if (m_DOEParams.iNumMains != DOEFacts.GetLength(0))
					{		
						frmNAMES.ShowDialog();
						m_DOEParams.iNumMains = frmNAMES.m_strMainEffectActualNames.GetLength(0);
					}
					status = frmNAMES.m_ExitStatus;

					//this may not be neceessary, but the names of the factors is sent to the following routines
					m_DOEParams.strMainNamesActual = new string [m_DOEParams.iNumMains];
					// Copies the selected names so that later pages do not share the form's array.
					Array.Copy(frmNAMES.m_strMainEffectActualNames, m_DOEParams.strMainNamesActual, m_DOEParams.iNumMains);
				}
				else if (FormIndex == 2)	//Low and Highs
				{
					double[] dMin, dMax;
					InputType[] TypeInput;

					GetTypeMinAndMax(out dMin, out dMax, out TypeInput);

					frmGetLowsAndHighs frmGETLOWSANDHIGHS = new frmGetLowsAndHighs(iPropertiesNumLevels, m_DOEParams.strMainNamesActual, dMin, dMax, TypeInput);

					frmGETLOWSANDHIGHS.ShowDialog();
					status = frmGETLOWSANDHIGHS.m_ExitStatus;
					// Lows and highs are stored only on Next, so going Back leaves the earlier
					// values in place.
					if (frmGETLOWSANDHIGHS.m_ExitStatus == ExitStatus.ClickNext)
					{				 
						m_DOEParams.dMainLows = new double [ frmGETLOWSANDHIGHS.m_dLow.GetLength(0) ];
						Array.Copy( frmGETLOWSANDHIGHS.m_dLow, m_DOEParams.dMainLows, frmGETLOWSANDHIGHS.m_dLow.GetLength(0) );

						m_DOEParams.dMainHighs  = new double [ frmGETLOWSANDHIGHS.m_dHigh.GetLength(0) ];
						Array.Copy( frmGETLOWSANDHIGHS.m_dHigh, m_DOEParams.dMainHighs, frmGETLOWSANDHIGHS.m_dHigh.GetLength(0) );
					}
				}
				else if (FormIndex == 3)	//fourth form
				{
					int iReps = dOmap.GetNumRepsForDesign(strPropertiesDesignType, iPropertiesNumLevels);

					frmGetNumReps frmNUMREPS = new frmGetNumReps(iReps);
					frmNUMREPS.ShowDialog();
					status = frmNUMREPS.m_ExitStatus;
					m_DOEParams.iNumReps = frmNUMREPS.m_iNumReps;
				}
				else
				{
					// Reached only after Next on page 3. The status stays ClickNext, but the loop
					// still exits.
					m_bComplete = true;
					bExitLoop = true;
				}

				if (status == ExitStatus.ClickNext)
				{
					FormIndex++;
				}
				else if (status == ExitStatus.ClickBack)
				{
					FormIndex--;
				}
				else if (status == ExitStatus.ClickCancel)
				{
					bExitLoop = true;
				}
			}//end Loop

		
			//Build and write things into m_DOEParams
			if (m_bComplete)
			{
				dOmap.CompleteDesignDetails(ref m_DOEParams, strPropertiesDesignType, iPropertiesNumLevels);
				
				// CompleteDesignDetails leaves the full result in dOmap.m_DOEParameters, and that
				// replaces the fields gathered by the pages.
				m_DOEParams = dOmap.m_DOEParameters;		//shortcut to get all of the data from dOmap to the storage variable m_DOEParams
			}

		}

		/// <summary>
		/// Collects the range and type of each selected factor for the low/high page, matched to
		/// inputs by display name.
		/// </summary>
		private void GetTypeMinAndMax(out double[] dMin, out double[] dMax, out InputType[] TypeInput)
		{
			dMin = new double[m_DOEParams.iNumMains];
  
			dMax = new double[m_DOEParams.iNumMains];
  
			TypeInput = new InputType[m_DOEParams.iNumMains];

			// i advances once for each matching input in Controls order, which may differ from the
			// order of strMainNamesActual.
			int i = 0; //this is the loop count for the TypeInput 
			foreach (Input newInput in m_Inputs.Controls)
			{
				for (int j = 0; j < m_DOEParams.iNumMains; j++)
				{
					if (newInput.m_strDisplayName == m_DOEParams.strMainNamesActual[j])
					{	//if this is a binary radio button
						if (newInput.m_Instrument.ToString() == "VeldeVan.Dradevo.Inputs.CBinaryRadio")
						{
							// A binary radio input is treated as a two-valued factor with levels 1
							// and 2.
							TypeInput[i] = InputType.Binomial;
							dMin[i] = 1;
							dMax[i] = 2;
						}
						else if (newInput.m_Instrument.ToString() == "VeldeVan.Dradevo.Inputs.CUpDown")
						{
							TypeInput[i] = InputType.Real;
							dMin[i] = newInput.m_dMin;
							dMax[i] = newInput.m_dMax;
						}
						else
						{
							TypeInput[i] = InputType.Integer;
							dMin[i] = newInput.m_dMin;
							dMax[i] = newInput.m_dMax;
						}
						i++;
						// Only the first matching name is used for each input.
						break;
					}
				}
			}
		}//end GetTypeMinAndMax
	}
}
