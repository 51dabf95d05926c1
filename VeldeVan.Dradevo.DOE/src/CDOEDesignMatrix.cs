using System;
using System.Collections.Generic;

namespace VeldeVan.Dradevo.DOE
{
	/// <summary>
	/// The catalogue of orthogonal two- and three-level designs, and the building of a chosen design
	/// into DOEParams: the design matrix in actual factor values, the effect names and counts.
	/// Full factorials take exactly their number of factors and estimate the two-factor
	/// interactions. Screening designs (orthogonal arrays) take any number of factors up to their
	/// number of columns, each factor on one column, and estimate main effects only.
	/// </summary>
	public class CDOEDesignMatrix
	{
		#region Variables
		/// <summary>
		/// The parameters completed by CompleteDesignDetails.
		/// </summary>
		public DOEParams m_DOEParameters;
		private List<DesignMetaData> m_Designs = new List<DesignMetaData>();
		#endregion

		public CDOEDesignMatrix()
		{
			for (int k = 1; k <= 5; k++)
				AddDesign(false, k, 2, 1 << k, "");
			AddDesign(true, 7, 2, 8, "L8");
			AddDesign(true, 11, 2, 12, "L12 (Plackett-Burman)");
			AddDesign(true, 15, 2, 16, "L16");
			for (int k = 1; k <= 3; k++)
				AddDesign(false, k, 3, (int)Math.Pow(3, k), "");
			AddDesign(true, 4, 3, 9, "L9");
			AddDesign(true, 13, 3, 27, "L27");
		}

		/// <summary>
		/// Names the design and gives it enough replicates for at least 16 results, and never fewer
		/// than 2, so that each run has a standard deviation.
		/// </summary>
		private void AddDesign(bool bScreening, int iNumFactors, int iNumLevels, int iNumRuns, string strArray)
		{
			string strDescription = bScreening
				? "Screening " + strArray + ": up to " + iNumFactors + " factors, " + iNumRuns + " runs"
				: "Full Factorial: " + iNumFactors + (iNumFactors == 1 ? " factor, " : " factors, ") + iNumRuns + " runs";
			int iNumReps = Math.Max(2, (16 + iNumRuns - 1) / iNumRuns);
			m_Designs.Add(new DesignMetaData(strDescription, bScreening, iNumFactors, iNumLevels, iNumRuns, iNumReps));
		}

		#region Catalogue
		public string[] GetAllPossible2LevelDesignNames(int iNumInputs)
		{
			return GetAllPossibleDesignNames(2, iNumInputs);
		}

		public string[] GetAllPossible3LevelDesignNames(int iNumInputs)
		{
			return GetAllPossibleDesignNames(3, iNumInputs);
		}

		/// <summary>
		/// A full factorial is possible when it has no more factors than there are inputs; a
		/// screening design whenever there are at least two inputs to screen.
		/// </summary>
		private string[] GetAllPossibleDesignNames(int iNumLevels, int iNumInputs)
		{
			List<string> names = new List<string>();
			foreach (DesignMetaData design in m_Designs)
			{
				if (design.NumLevels == iNumLevels
					&& (design.bScreening ? iNumInputs >= 2 : design.NumFactors <= iNumInputs))
					names.Add(design.Description);
			}
			return names.ToArray();
		}

		/// <summary>
		/// The number of factors of the design (for a screening design, the most it takes), and
		/// whether it is a screening design.
		/// </summary>
		public int GetNumFactorsAndScreeningInDesign(string strDesign, int iNumLevels, ref bool bScreen)
		{
			DesignMetaData design = FindDesign(strDesign, iNumLevels);
			bScreen = design.bScreening;
			return design.NumFactors;
		}

		public int GetNumRepsForDesign(string strDesign, int iNumLevels)
		{
			return FindDesign(strDesign, iNumLevels).NumReps;
		}

		private DesignMetaData FindDesign(string strDesign, int iNumLevels)
		{
			foreach (DesignMetaData design in m_Designs)
			{
				if (design.Description == strDesign && design.NumLevels == iNumLevels)
					return design;
			}
			throw new ArgumentException("There is no " + iNumLevels + "-level design named " + strDesign);
		}
		#endregion

		/// <summary>
		/// From the factors chosen for the design (iNumMains, strMainNamesActual, dMainLows,
		/// dMainHighs, iNumReps), fills the design matrix in actual values, one column per factor,
		/// and the main effect, interaction and effect names and counts. The result is left both in
		/// Params and in m_DOEParameters.
		/// </summary>
		public void CompleteDesignDetails(ref DOEParams Params, string strDesign, int iNumLevels)
		{
			DesignMetaData design = FindDesign(strDesign, iNumLevels);
			if (Params.iNumMains > design.NumFactors)
				throw new ArgumentException(strDesign + " takes at most " + design.NumFactors + " factors");
			int[,] iLevels = GetLevels(design);
			int iNumRuns = iLevels.GetLength(0);

			Params.dDesignMatrix = new double[iNumRuns, Params.iNumMains];
			for (int iFactor = 0; iFactor < Params.iNumMains; iFactor++)
			{
				double dStep = (Params.dMainHighs[iFactor] - Params.dMainLows[iFactor]) / (iNumLevels - 1);
				for (int iRun = 0; iRun < iNumRuns; iRun++)
					Params.dDesignMatrix[iRun, iFactor] = Params.dMainLows[iFactor] + iLevels[iRun, iFactor] * dStep;
			}

			Params.strMainNames = new string[Params.iNumMains];
			for (int iFactor = 0; iFactor < Params.iNumMains; iFactor++)
				Params.strMainNames[iFactor] = ((char)('A' + iFactor)).ToString();

			List<string> interactions = new List<string>();
			if (!design.bScreening)
			{
				for (int i = 0; i < Params.iNumMains; i++)
					for (int j = i + 1; j < Params.iNumMains; j++)
						interactions.Add(Params.strMainNames[i] + "*" + Params.strMainNames[j]);
			}
			Params.strInteractionNames = interactions.ToArray();
			Params.iNumInteractions = interactions.Count;

			List<string> effects = new List<string>(Params.strMainNames);
			effects.AddRange(interactions);
			Params.strAllEffects = effects.ToArray();
			Params.iNumEffects = effects.Count;

			m_DOEParameters = Params;
		}

		#region Design levels
		/// <summary>
		/// The design's runs as levels 0 .. NumLevels-1, one column for each of its factors.
		/// A full factorial runs through every combination, the first factor changing fastest.
		/// A screening design of NumLevels^m runs is the orthogonal array whose columns are the
		/// independent linear combinations of the m digits of the run number, modulo NumLevels; the 12
		/// runs of the Plackett-Burman design are the cyclic shifts of its generator and a run of all
		/// lows.
		/// </summary>
		private int[,] GetLevels(DesignMetaData design)
		{
			int[,] iLevels = new int[design.NumRuns, design.NumFactors];
			if (design.bScreening && design.NumRuns == 12)
			{
				int[] iGenerator = { 1, 1, 0, 1, 1, 1, 0, 0, 0, 1, 0 };
				for (int iRun = 0; iRun < 11; iRun++)
					for (int iCol = 0; iCol < 11; iCol++)
						iLevels[iRun, iCol] = iGenerator[(iCol - iRun + 11) % 11];
				return iLevels;
			}

			int L = design.NumLevels;
			int m = 0;
			for (int n = 1; n < design.NumRuns; n *= L)
				m++;
			List<int> columns = GetArrayColumns(L, m);

			for (int iRun = 0; iRun < design.NumRuns; iRun++)
			{
				for (int iCol = 0; iCol < design.NumFactors; iCol++)
				{
					int iSum = 0;
					for (int r = iRun, c = columns[iCol]; r > 0 || c > 0; r /= L, c /= L)
						iSum += (r % L) * (c % L);
					iLevels[iRun, iCol] = iSum % L;
				}
			}
			return iLevels;
		}

		/// <summary>
		/// The coefficient vectors (as numbers written in base L with m digits) whose first non-zero
		/// digit is 1: no two are multiples of each other, so every two columns hold each pair of
		/// levels equally often. The single digits come first, so that the first columns alone make a
		/// full factorial, then the vectors of the most non-zero digits.
		/// </summary>
		private List<int> GetArrayColumns(int L, int m)
		{
			int iNumVectors = (int)Math.Pow(L, m);
			List<int> columns = new List<int>();
			for (int iWeight = 1, iPass = 0; iPass < m; iPass++, iWeight = m + 1 - iPass)
			{
				for (int v = 1; v < iNumVectors; v++)
				{
					int iFirst = 0, iDigits = 0;
					for (int c = v; c > 0; c /= L)
					{
						if (c % L != 0 && iDigits++ == 0)
							iFirst = c % L;
					}
					if (iFirst == 1 && iDigits == iWeight)
						columns.Add(v);
				}
			}
			return columns;
		}
		#endregion
	}
}
