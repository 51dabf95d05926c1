using System;
using VeldeVan.Dradevo.Statistics;
using Xunit;

namespace Dradevo.Tests
{
	// Expected values are worked out by hand from the formulas in 010's classes.
	public class StatisticsTests
	{
		[Fact]
		public void ControlLimitsFromSubgroupsOfTwo()
		{
			CCalcControlLimits calc = new CCalcControlLimits(2, 2);
			calc.Add(1); calc.Add(3); calc.Add(2);
			Assert.False(calc.HasControlLimits);
			calc.Add(6);
			calc.Add(100);	// past capacity: ignored
			Assert.True(calc.HasControlLimits);

			ControlLimitVals xbar, range;
			calc.CalculateControlLimits(out xbar, out range);
			// Xbarbar = 12 / 4 = 3, Rbar = (2 + 4) / 2 = 3, A2(2) = 1.88, D4(2) = 3.267
			Assert.Equal(3.0, xbar.dCenter, 9);
			Assert.Equal(3.0 + 1.88 * 3, xbar.dUCL, 9);
			Assert.Equal(3.0 - 1.88 * 3, xbar.dLCL, 9);
			Assert.Equal(3.0 + 2 * 1.88, xbar.UprZoneAB, 9);
			Assert.Equal(3.0 - 1.88, xbar.LwrZoneBC, 9);
			Assert.Equal(3.0, range.dCenter, 9);
			Assert.Equal(3 * 3.267, range.dUCL, 9);
			// mirrored LCL and lower zones are floored at 0 for a range
			Assert.Equal(0.0, range.dLCL);
			Assert.Equal(0.0, range.LwrZoneAB);
			Assert.Equal(3.0 - (3 * 3.267 - 3.0) / 3.0, range.LwrZoneBC, 9);
		}

		[Fact]
		public void ControlLimitsForIndividualsUseMovingRanges()
		{
			CCalcControlLimits calc = new CCalcControlLimits(1, 3);
			calc.Add(2); calc.Add(4); calc.Add(8);
			ControlLimitVals xbar, range;
			calc.CalculateControlLimits(out xbar, out range);
			// moving ranges 2 and 4 -> Rbar 3; factors 2.66 and 3.27
			Assert.Equal(14.0 / 3.0 + 2.66 * 3, xbar.dUCL, 9);
			Assert.Equal(9.81, range.dUCL, 9);
			Assert.Equal(0.0, range.dLCL);
		}

		[Fact]
		public void SubgroupBufferGivesMeanRangeAndSigma()
		{
			CXbarRCalcBuffer buffer = new CXbarRCalcBuffer(3);
			buffer.Add(1); buffer.Add(2);
			Assert.False(buffer.FullSubGroup);
			buffer.Add(6);
			Assert.True(buffer.FullSubGroup);
			Assert.Equal(3.0, buffer.SubGroupMean, 9);
			Assert.Equal(5.0, buffer.SubGroupRange, 9);
			Assert.Equal(-1.0, buffer.ShortTermSigma);
			Assert.Equal(3.0, buffer.GrandAverage, 9);
			buffer.Add(4); buffer.Add(4); buffer.Add(4);
			Assert.Equal(4.0, buffer.SubGroupMean, 9);
			Assert.Equal(0.0, buffer.SubGroupRange, 9);
			Assert.Equal(3.5, buffer.GrandAverage, 9);
			Assert.Equal(2.5 / 1.693, buffer.ShortTermSigma, 9);	// mean range over 2 subgroups, d2(3)

			CXbarRCalcBuffer indiv = new CXbarRCalcBuffer(1);
			indiv.Add(5);
			Assert.Equal(-1.0, indiv.SubGroupRange);
			Assert.Equal(5.0, indiv.SubGroupMean, 9);
			indiv.Add(8);
			Assert.Equal(3.0, indiv.SubGroupRange, 9);
			Assert.Equal(8.0, indiv.SubGroupMean, 9);
			Assert.Equal(6.5, indiv.GrandAverage, 9);
			Assert.Equal(3.0 / 1.128, indiv.ShortTermSigma, 9);	// one moving range
		}

		[Fact]
		public void DataStoreKeepsStatisticsOfAllPointsAndWrapsItsWindow()
		{
			CVarDataStore store = new CVarDataStore(2);
			store.Add(2); store.Add(4);
			store.Add(6);
			Assert.Equal(3, store.TotalDataPoints);
			Assert.Equal(4.0, store.Mean, 9);
			Assert.Equal(2.0, store.StandardDeviation, 9);
			Assert.Equal(6.0, store.LastEntry);
			double[] data;
			store.AllData(out data);
			Assert.Equal(new double[] { 6, 4 }, data);	// storage order once full
		}

		[Fact]
		public void QualityFiguresForACenteredThreeSigmaProcess()
		{
			CQualityStats stats = new CQualityStats(true, true, -3, 3);
			string[] s = stats.GetQualityString(10, 0, 1, false);
			Assert.Equal("Cp = 1", s[5]);
			Assert.Equal("Cpk = 1", s[6]);
			double dpm;
			Assert.True(stats.CalculateDPM(out dpm));
			Assert.InRange(dpm, 2699, 2701);	// two tails of 0.00135
			double sigma;
			Assert.True(stats.CalculateSigmaCapability(false, out sigma));
			Assert.InRange(sigma, 2.78 + 1.5 - 0.01, 2.78 + 1.5 + 0.01);
			Assert.True(stats.CalculateSigmaCapability(true, out sigma));
			Assert.Equal(3.0, sigma, 5);
		}

		[Fact]
		public void QualityFiguresWithOneLimitOrNoSpread()
		{
			CQualityStats upperOnly = new CQualityStats(false, true, 0, 16);
			string[] s = upperOnly.GetQualityString(4, 10, 2, false);
			Assert.Equal("No LSL", s[3]);
			Assert.Equal("Cp is NA", s[5]);
			Assert.Equal("Cpk = 1", s[6]);	// (16 - 10) / (3 * 2)

			string[] flat = new CQualityStats(true, true, 0, 1).GetQualityString(3, 0.5, 0, false);
			Assert.Equal("Standard Deviation = 0", flat[2]);
			Assert.Null(flat[5]);
			Assert.Null(flat[8]);
		}

		[Fact]
		public void OutOfControlRulesCountAndFlagPoints()
		{
			ControlLimitVals limits = new ControlLimitVals();
			limits.dCenter = 0; limits.dUCL = 3; limits.dLCL = -3;
			limits.UprZoneAB = 2; limits.UprZoneBC = 1; limits.LwrZoneAB = -2; limits.LwrZoneBC = -1;

			COutOfControlCheck check = new COutOfControlCheck(10, false);
			check.SetControlLimits(limits);
			check.Add(3);		// on the UCL: not beyond
			check.Add(3.5);
			check.Add(-4);
			Assert.Equal(2, check.m_OutOfControlCounts.BeyondLimitsCount);
			Assert.Equal(new bool[] { false, true, true, false, false, false, false, false, false, false }, check.OutOfControlArray);
			for (int i = 0; i < 7; i++)
				check.Add(0.5);	// 7 above center after -4: not yet a run of 8
			Assert.Equal(0, check.m_OutOfControlCounts.SideCenterCount);
			check.Add(0.5);
			Assert.Equal(1, check.m_OutOfControlCounts.SideCenterCount);
			Assert.Equal(3, check.m_OutOfControlCounts.TotalOutOfControlCount);
			string[] text = check.OutOfControlString;
			Assert.Equal("Exceeds Limits = 2", text[0]);
			Assert.Equal("Total Conditions = 3", text[4]);	// zone checks off
			Assert.Null(text[5]);

			// Limits before the points: the empty buffer slots are no points of a run.
			limits.dCenter = 10; limits.dUCL = 13; limits.dLCL = 7;
			limits.UprZoneAB = 12; limits.UprZoneBC = 11; limits.LwrZoneAB = 8; limits.LwrZoneBC = 9;
			check = new COutOfControlCheck(10, true);
			check.SetControlLimits(limits);
			check.Add(9);
			Assert.Equal(0, check.m_OutOfControlCounts.TotalOutOfControlCount);
		}

		[Fact]
		public void LimitsSetLaterRecheckEveryExistingPoint()
		{
			ControlLimitVals limits = new ControlLimitVals();
			limits.dUCL = 3; limits.dLCL = -3;
			COutOfControlCheck check = new COutOfControlCheck(5, false);
			check.Add(10);
			check.Add(0);
			check.SetControlLimits(limits);
			Assert.Equal(1, check.m_OutOfControlCounts.BeyondLimitsCount);
			Assert.Equal(new bool[] { true, false, false, false, false }, check.OutOfControlArray);
		}
	}
}
