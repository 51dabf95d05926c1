using System.Windows.Forms;

using System.Xml.Serialization;

using VeldeVan.Dradevo;
using VeldeVan.Dradevo.Outputs;
using VeldeVan.Dradevo.Inputs;
using VeldeVan.Dradevo.EvalEquation;

namespace VeldeVan.Dradevo.DOE
{
	/// <summary>
	///	DOE Struct
	/// </summary>
	public struct DOEParams
	{
		/// <summary>
		/// The rows are runs and the first iNumMains columns are the factor settings.
		/// </summary>
		public double[,] dDesignMatrix;			//Design Matrix
		public string[] strMainNamesActual;		//Actual names of the factors
		public string[] strMainNames;			//Names of the main effects
		public string[] strInteractionNames;	//names of all of the possible interactions
		public string[] strAllEffects;			//Main Names and Interaction names 
		public double[] dMainLows;				//The low values of the factors
		public double[] dMainHighs;				//The high values of the factors
		/// <summary>
		/// This must agree with the lengths of the name, low and high arrays.
		/// </summary>
		public int iNumMains;					//The number of "Mains" different than number of Inputs, because there are some radio buttons, and category Inputs
		public int iNumInteractions;			//Number of interactions
		/// <summary>
		/// Used for the Y1..Yn replicate headings.
		/// </summary>
		public int iNumReps;					//The number of replicates
		public int iNumEffects;
	}	//end DOEParams
}
