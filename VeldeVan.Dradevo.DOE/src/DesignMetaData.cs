/*
 * Holds one design's description, screening flag and its factor, level, run and replicate counts
 * as public fields, each set once by the constructor.
 */
using System.ComponentModel;
using System.Windows.Forms;

using System.Xml.Serialization;

using VeldeVan.Dradevo;
using VeldeVan.Dradevo.Outputs;
using VeldeVan.Dradevo.Inputs;
using VeldeVan.Dradevo.EvalEquation;

namespace VeldeVan.Dradevo.DOE
{
	public class DesignMetaData
	{
		#region Variables
		public string Description;
		public int NumFactors;
		public int NumLevels;
		public int NumRuns;
		public bool bScreening;		
		public int NumReps;
		#endregion
		/// <summary>
		/// The screening flag comes second here, unlike the field order, and the four ints are
		/// positional, so swapping them still compiles.
		/// </summary>
		public DesignMetaData(string description, bool screening, int numFactors, int numLevels, int numRuns, int numReps)
		{
			Description = description;
			bScreening	= screening;
			NumFactors	= numFactors;
			NumLevels	= numLevels;
			NumRuns		= numRuns;
			NumReps		= numReps;
		}
	}
}
