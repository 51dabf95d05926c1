using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VeldeVan.Dradevo.Outputs;
using VeldeVan.Dradevo.Statistics;
using Xunit;

namespace Dradevo.Tests
{
	/// <summary>
	/// The statistics windows as 008's Output opens and feeds them in an MDI main window. Their
	/// charts refuse the licence here (ChartTests checks that); these read the figures around them.
	/// </summary>
	public class StatisticsWindowsTests : IDisposable
	{
		private Form m_frmMain;
		private Output m_Output;

		public StatisticsWindowsTests()
		{
			m_frmMain = new Form();
			m_frmMain.IsMdiContainer = true;
			m_frmMain.Show();
			m_Output = new Output(TypeOutput.Variable, m_frmMain, "Yield", true, "a", true, 7, true, 13, true, true, true);
			m_Output.m_OutputInstrument = new CLabel("Yield", "0.00", -100, 100, Color.White, Color.Black, 10, 0, 0, 0.1f, 0.1f);
		}

		public void Dispose()
		{
			m_Output.Dispose();
			m_frmMain.Dispose();
		}

		private static object Field(object o, string strName)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo fi = t.GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (fi != null)
					return fi.GetValue(o);
			}
			throw new MissingFieldException(strName);
		}

		private void Feed(params double[] Values)
		{
			foreach (double d in Values)
				m_Output.Value = d;
		}

		/// <summary>The texts under the node of that text, anywhere in the window's tree.</summary>
		private static string[] Limbs(Form form, string strNode)
		{
			TreeNode node = All(((TreeView)Field(form, "treeView1")).Nodes).FirstOrDefault(n => n.Text == strNode);
			return node == null ? null : node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
		}

		private static System.Collections.Generic.IEnumerable<TreeNode> All(TreeNodeCollection nodes)
		{
			return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
		}

		private static int[] RedPoints(SysaVo.ChartFX.Chart chart)
		{
			return Enumerable.Range(0, 100).Where(i => chart.Point[0, i].Color.ToArgb() == Color.Red.ToArgb()).ToArray();
		}

		[Fact]
		public void ControlChartFindsLimitsAndOutOfControlPointsAndMemorizesThem()
		{
			m_Output.StartControlChart();
			Form form = (Form)Field(m_Output, "m_frmDualControlChart");
			// individuals: 25 points for the limits, mean 10, every moving range 1
			for (int i = 0; i < 6; i++)
				Feed(10, 11, 10, 9);
			Feed(10);
			Assert.Equal(new[] { "UCL = 12.66", "Center = 10.0", "LCL = 7.34" }, Limbs(form, "Current X/Xbar Limits"));
			Assert.Equal(new[] { "UCL = 3.27", "Center = 1.0", "LCL = 0.0" }, Limbs(form, "Current Range Limits"));
			Assert.Equal("Exceeds Limits = 0", Limbs(form, "Current Xbar")[0]);
			Assert.Equal("Exceeds Limits = 0", Limbs(form, "Current Range")[0]);	// the first individual has no moving range

			Feed(14);
			string[] ooc = Limbs(form, "Current Xbar");
			Assert.Equal("Exceeds Limits = 1", ooc[0]);
			Assert.Equal("Exceeds Limits = 1", Limbs(form, "Current Range")[0]);
			Assert.Equal("Total Conditions = 1", ooc[7]);
			Assert.Equal("n = 26", Limbs(form, "Current Long Term")[0]);
			// the first individual's empty slot is point 0 of the moving-range chart: both charts mark point 25
			Assert.Equal(new[] { 25 }, RedPoints((SysaVo.ChartFX.Chart)Field(form, "chart1")));
			Assert.Equal(new[] { 25 }, RedPoints((SysaVo.ChartFX.Chart)Field(form, "chart2")));

			m_Output.MemorizeData();
			Assert.Equal(ooc, Limbs(form, "Memorized Xbar Data"));
			Assert.Equal("UCL = 12.66", Limbs(form, "Memorized X/Xbar Limits")[0]);
			m_Output.ClearMemorizedData();
			Assert.Null(Limbs(form, "Memorized X/Xbar Limits"));
			Assert.Equal(ooc, Limbs(form, "Current Xbar"));

			m_Output.ResetData();
			Assert.Empty(Limbs(form, "Current X/Xbar Limits"));
			Assert.Empty(Limbs(form, "Current Xbar"));
			Assert.Empty(Limbs(form, "Current Long Term"));
		}

		[Fact]
		public void HistogramCountsItsClassesAndKeepsTheMemorizedOnes()
		{
			m_Output.StartHistogram();
			Form form = (Form)Field(m_Output, "m_frmHistogram");
			// six points: the limits (7..13) are wider than the data's range 4, so five groups of
			// 1.2 cover LSL..USL: [7, 8.2), [8.2, 9.4), ... [11.8, 13]
			Feed(8, 9, 10, 10, 11, 12);
			Assert.Equal(7, ((double[])Field(form, "m_dSlots"))[0], 9);
			Assert.Equal(new[] { 1, 1, 2, 1, 1 }, (int[])Field(form, "m_iPrimaryCount"));
			Assert.Equal("Mean = 10", Limbs(form, "Current Data")[1]);

			m_Output.MemorizeData();
			Feed(16);	// past the last class: three more of 1.2, the memorized counts padded alike
			Assert.Equal(new[] { 1, 1, 2, 1, 1, 0, 0, 1 }, (int[])Field(form, "m_iPrimaryCount"));
			Assert.Equal(new[] { 1, 1, 2, 1, 1, 0, 0, 0 }, (int[])Field(form, "m_iMemorizedCount"));
			Assert.Equal("n = 6", Limbs(form, "Memorized Data")[0]);
			Assert.Equal("n = 7", Limbs(form, "Current Data")[0]);

			m_Output.ClearMemorizedData();
			Assert.Null(Limbs(form, "Memorized Data"));
			m_Output.ResetData();
			Assert.Empty(Limbs(form, "Current Data"));
			Assert.All((int[])Field(form, "m_iPrimaryCount"), c => Assert.Equal(0, c));

			// data far narrower than the limits: still five classes over LSL..USL
			Feed(10, 10.001);
			Assert.Equal(new[] { 0, 0, 2, 0, 0 }, (int[])Field(form, "m_iPrimaryCount"));
		}

		[Fact]
		public void HistogramOpenedAfterDataStartsFromTheStoreAndTakesFurtherPoints()
		{
			for (int i = 0; i < 30; i++)
				Feed(8 + i % 5);
			m_Output.StartHistogram();
			Form form = (Form)Field(m_Output, "m_frmHistogram");
			Feed(10);
			Assert.Equal(31, ((int[])Field(form, "m_iPrimaryCount")).Sum());
			Assert.Equal(new[] { "n = 31", "Mean = 10" }, Limbs(form, "Current Data").Take(2));
		}

		[Fact]
		public void CpkShowsTheQualityFiguresAndKeepsTheMemorizedCurve()
		{
			m_Output.StartCpk();
			Form form = (Form)Field(m_Output, "m_frmCpk");
			Feed(9, 10, 11);
			Assert.Equal(new[] { "n = 3", "Mean = 10", "Standard Deviation = 1", "LSL = 7", "USL = 13",
				"Cp = 1", "Cpk = 1", "DPM = 2,700", "Sig Cap = 4.282" }, Limbs(form, "Current Data"));

			m_Output.MemorizeData();
			Feed(14);
			Assert.Equal("Mean = 11", Limbs(form, "Current Data")[1]);
			Assert.Equal("Mean = 10", Limbs(form, "Memorized Data")[1]);
			// the memorized curve is still the normal density of mean 10, sd 1 on the new x axis
			float[] x = (float[])Field(form, "m_fXAxis");
			float[] y = (float[])Field(form, "m_fYMemorizedValue");
			Assert.Equal(Math.Exp(-0.5 * (x[40] - 10) * (x[40] - 10)) / Math.Sqrt(2 * Math.PI), y[40], 5);

			m_Output.ClearMemorizedData();
			Assert.Null(Limbs(form, "Memorized Data"));
			Assert.False((bool)Field(form, "m_bHasMemorizedCurve"));
			m_Output.ResetData();
			Assert.Empty(Limbs(form, "Current Data"));
		}

		[Fact]
		public void HistogramMemorizedBeforeAnyPointTakesAFirstPointOnTheLowerLimit()
		{
			m_Output.StartHistogram();
			Form form = (Form)Field(m_Output, "m_frmHistogram");
			m_Output.MemorizeData();
			m_Output.ClearMemorizedData();
			m_Output.MemorizeData();
			Feed(7, 10);
			Assert.Equal(2, ((int[])Field(form, "m_iPrimaryCount")).Sum());
			Assert.Equal("n = 2", Limbs(form, "Current Data")[0]);
		}
	}
}
