using System;
using System.Collections.Generic;
using System.Linq;
using VeldeVan.Dradevo.DOE;
using Xunit;

namespace Dradevo.Tests
{
	public class DOEDesignMatrixTests
	{
		/// <summary>
		/// Every input is named "Input &lt;n&gt;" and reps are fixed at 2. CompleteDesignDetails
		/// fills in the rest of p through ref, including the design matrix.
		/// </summary>
		private static DOEParams Complete(CDOEDesignMatrix map, string strDesign, int iLevels, double[] dLows, double[] dHighs)
		{
			DOEParams p = new DOEParams();
			p.iNumMains = dLows.Length;
			p.strMainNamesActual = dLows.Select((d, i) => "Input " + i).ToArray();
			p.dMainLows = dLows;
			p.dMainHighs = dHighs;
			p.iNumReps = 2;
			map.CompleteDesignDetails(ref p, strDesign, iLevels);
			return p;
		}

		[Theory]
		[InlineData(2)]
		[InlineData(3)]
		public void EveryDesignIsBalancedAndOrthogonalWithItsEffectsCounted(int iLevels)
		{
			CDOEDesignMatrix map = new CDOEDesignMatrix();
			// Offering 15 inputs lets the list reach the larger designs as well as the small ones.
			string[] designs = iLevels == 2 ? map.GetAllPossible2LevelDesignNames(15) : map.GetAllPossible3LevelDesignNames(15);
			Assert.True(designs.Length >= 4);
			foreach (string strDesign in designs)
			{
				bool bScreen = false;
				// bScreen comes back through ref. It decides below whether full-factorial coverage
				// and interactions are expected.
				int k = map.GetNumFactorsAndScreeningInDesign(strDesign, iLevels, ref bScreen);
				DOEParams p = Complete(map, strDesign, iLevels, Enumerable.Repeat(-1.0, k).ToArray(), Enumerable.Repeat(1.0, k).ToArray());
				double[,] m = p.dDesignMatrix;
				int iRuns = m.GetLength(0);
				Assert.Equal(k, m.GetLength(1));
				for (int a = 0; a < k; a++)
				{
					// Balance: each level fills iRuns/iLevels rows of a column. For example, 8
					// runs at 2 levels gives 4 rows per level.
					Assert.All(Enumerable.Range(0, iRuns).GroupBy(r => m[r, a]), g => Assert.Equal(iRuns / iLevels, g.Count()));
					Assert.Equal(iLevels, Enumerable.Range(0, iRuns).Select(r => m[r, a]).Distinct().Count());
					for (int b = a + 1; b < k; b++)
					{
						// Orthogonality: every pair of columns shows all iLevels² level pairs,
						// each equally often. For example, 9 runs at 3 levels gives 9 pairs, once
						// each.
						var pairs = Enumerable.Range(0, iRuns).GroupBy(r => Tuple.Create(m[r, a], m[r, b])).ToList();
						Assert.Equal(iLevels * iLevels, pairs.Count);
						Assert.All(pairs, g => Assert.Equal(iRuns / (iLevels * iLevels), g.Count()));
					}
				}
				// A design that is not a screening design must hold every one of the iLevels^k
				// combinations. For example, 3 factors at 2 levels gives 8 distinct rows.
				if (!bScreen)
					Assert.Equal((int)Math.Pow(iLevels, k), Enumerable.Range(0, iRuns).Select(r => string.Join(",", Enumerable.Range(0, k).Select(c => m[r, c]))).Distinct().Count());
				// Only two-factor interactions are counted, k(k-1)/2 of them (k = 4 gives 6). A
				// screening design has none.
				Assert.Equal(bScreen ? 0 : k * (k - 1) / 2, p.iNumInteractions);
				Assert.Equal(p.strMainNames.Concat(p.strInteractionNames), p.strAllEffects);
				Assert.Equal(k + p.iNumInteractions, p.iNumEffects);
				Assert.Equal(p.iNumEffects, map.m_DOEParameters.strAllEffects.Length);
			}
		}

		[Fact]
		public void MatrixHoldsActualLowMidAndHighWithLetteredNames()
		{
			CDOEDesignMatrix map = new CDOEDesignMatrix();
			// Two factors at three levels give 9 runs.
			string strDesign = map.GetAllPossible3LevelDesignNames(2).Single(s => s.StartsWith("Full Factorial: 2"));
			DOEParams p = Complete(map, strDesign, 3, new[] { 1.0, 10.0 }, new[] { 5.0, 20.0 });

			// The middle level is the mean of low and high: (1+5)/2 = 3 and (10+20)/2 = 15.
			Assert.Equal(new[] { 1.0, 3.0, 5.0 }, Enumerable.Range(0, 9).Select(r => p.dDesignMatrix[r, 0]).Distinct().OrderBy(d => d));
			Assert.Equal(new[] { 10.0, 15.0, 20.0 }, Enumerable.Range(0, 9).Select(r => p.dDesignMatrix[r, 1]).Distinct().OrderBy(d => d));
			// Effects are lettered, while the input names stay in strMainNamesActual.
			Assert.Equal(new[] { "A", "B", "A*B" }, p.strAllEffects);
			Assert.Equal(new[] { "Input 0", "Input 1" }, map.m_DOEParameters.strMainNamesActual);
		}

		[Fact]
		public void OfferedDesignsFollowTheNumberOfInputs()
		{
			CDOEDesignMatrix map = new CDOEDesignMatrix();
			bool bScreen = false;
			foreach (string strDesign in map.GetAllPossible2LevelDesignNames(3))
				Assert.True(map.GetNumFactorsAndScreeningInDesign(strDesign, 2, ref bScreen) <= 3 || bScreen);
			// Three inputs offer exactly six designs. Designs with more columns appear only as
			// screening designs.
			Assert.Equal(6, map.GetAllPossible2LevelDesignNames(3).Length);
			Assert.Equal(new[] { "Full Factorial: 1 factor, 2 runs" }, map.GetAllPossible2LevelDesignNames(1));

			// A screening design takes fewer factors than its columns, estimating main effects only;
			// never more.
			string strL12 = map.GetAllPossible2LevelDesignNames(5).Single(s => s.Contains("L12"));
			// Five inputs in the L12 design give 12 runs and main effects only.
			DOEParams p = Complete(map, strL12, 2, new double[5], Enumerable.Repeat(1.0, 5).ToArray());
			Assert.Equal(12, p.dDesignMatrix.GetLength(0));
			Assert.Equal(0, p.iNumInteractions);
			Assert.Throws<ArgumentException>(() => Complete(map, strL12, 2, new double[12], new double[12]));
			// This design is given at least two reps.
			Assert.True(map.GetNumRepsForDesign(strL12, 2) >= 2);
		}
	}
}
