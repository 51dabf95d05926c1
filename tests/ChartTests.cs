using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SysaVo.ChartFX;
using SysaVo.ChartFX.Data;
using Xunit;

namespace Dradevo.Tests
{
	/// <summary>
	/// The chart as the statistics windows set it up. Its licence always refuses here, so these
	/// run the chart's own logic and check the refusal, not the plot.
	/// </summary>
	public class ChartTests
	{
		private static object Field(object o, string strName)
		{
			return o.GetType().GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
		}

		private static double[] Values(Chart chart, int iSeries, int iCount)
		{
			return Enumerable.Range(0, iCount).Select(i => chart.Value[iSeries, i]).ToArray();
		}

		[Fact]
		public void RefusedLicenceKeepsItsErrorsAndPaintsTheStatusWhileTheFormOpens()
		{
			using (Form form = new Form())
			{
				Chart chart = new Chart();
				chart.Dock = DockStyle.Fill;
				form.Controls.Add(chart);
				form.Show();
				Application.DoEvents();

				Assert.NotEqual(0, Convert.ToInt64(Field(Field(chart, "m_license"), "errors")));
				Assert.False(chart.Controls[0].Visible);
				using (Bitmap bmp = new Bitmap(chart.Width, chart.Height))
				{
					chart.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
					Color back = bmp.GetPixel(1, 1);
					Assert.Contains(Enumerable.Range(0, bmp.Width), x => bmp.GetPixel(x, bmp.Height / 2) != back);
				}
				// Exported as a picture (the chart's Export command), it shows the same status.
				using (MemoryStream stream = new MemoryStream())
				{
					chart.Export(FileFormat.Bitmap, stream);
					using (Bitmap bmp = new Bitmap(stream))
					{
						Color back = bmp.GetPixel(1, 1);
						Assert.Contains(Enumerable.Range(0, bmp.Width), x => bmp.GetPixel(x, bmp.Height / 2) != back);
					}
				}
			}
		}

		[Fact]
		public void RealTimeLoopKeepsPointsInPlaceAndOverwritesTheOldest()
		{
			// As frmDualControlChart: a buffer of hidden points, then one point and label a call.
			Chart chart = new Chart();
			chart.RealTimeSettings.BufferSize = 4;
			chart.OpenData(COD.Values | COD.AllocHidden | COD.Remove, 1, 4);
			chart.CloseData(COD.Values);
			chart.RealTimeSettings.Style = RealTimeStyle.LoopPos | RealTimeStyle.NoWaitArrow;
			Assert.True(Values(chart, 0, 4).All(d => d == 1e108));

			for (int k = 0; k < 6; k++)
			{
				chart.OpenData(COD.Values | COD.AddPoints, 1, 1);
				chart.Value[0, 0] = 10 + k;
				chart.Legend[0] = (k + 1).ToString();
				chart.CloseData(COD.Values | COD.RealTime | COD.ScrollLegend);
			}

			Assert.Equal(new double[] { 14, 15, 12, 13 }, Values(chart, 0, 4));
			Assert.Equal(new[] { "5", "6", "3", "4" }, Enumerable.Range(0, 4).Select(i => chart.Legend[i]));
		}

		[Fact]
		public void FixedAxisRangeIgnoresNewValuesUntilAutoScaleIsBack()
		{
			// As frmDualControlChart's ScaleChart: the range is fixed once data is there.
			Chart chart = new Chart();
			chart.OpenData(COD.Values, 1, 3);
			chart.Value[0, 0] = 5;
			chart.CloseData(COD.Values);
			chart.AxisY.Min = 0;
			chart.AxisY.Max = 10;
			Assert.False(chart.AxisY.AutoScale);
			chart.OpenData(COD.Values, 0, 0);
			chart.Value[0, 1] = 20;
			chart.CloseData(COD.Values);
			Assert.Equal(10, chart.AxisY.Max);

			chart.AxisY.AutoScale = true;
			chart.OpenData(COD.Values, 0, 0);
			chart.Value[0, 2] = 30;
			chart.CloseData(COD.Values);
			Assert.Equal(30, chart.AxisY.Max);
		}

		[Fact]
		public void AxisLabelsWidenTheMarginsOnTheSidesTheAxesStandOn()
		{
			Chart chart = new Chart();
			chart.Size = new Size(500, 400);
			chart.OpenData(COD.Values, 1, 3);
			for (int i = 0; i < 3; i++)
				chart.Value[0, i] = 1000 + i;
			chart.CloseData(COD.Values);
			chart.AxisY.Font = chart.AxisX.Font = new Font("Arial", 40f);
			using (MemoryStream stream = new MemoryStream())
				chart.Export(FileFormat.Bitmap, stream);
			// The value axis stands on the left and the category axis at the bottom; the other two
			// sides keep the suggested 30.
			SysaVo.ChartFX.Base.RECT margins = chart.offsets;
			Assert.True(margins.left > 30 && margins.bottom > 30);
			Assert.Equal(new[] { 30, 30 }, new[] { margins.top, margins.right });
		}

		[Fact]
		public void LimitLinesAndZonesFillTheirSlotsAndClear()
		{
			// As frmDualControlChart's control limits and frmHistogram's lines on axis 3.
			Chart chart = new Chart();
			Axis slots = chart.Axis[3];
			slots.YAxis = false;
			ConstantLine lsl = chart.ConstantLines[1];
			lsl.Axis = AxisItem.Chart;
			chart.Stripes[5].Axis = AxisItem.Y;
			Assert.Equal(2, chart.ConstantLines.Count);
			Assert.Equal(6, chart.Stripes.Count);
			Assert.Same(slots, Field(lsl, "m_axis"));
			Assert.Same(chart.AxisY, Field(chart.ConstantLines[0], "m_axis"));

			chart.Stripes.Clear();
			chart.ConstantLines.Clear();
			Assert.Equal(0, chart.Stripes.Count + chart.ConstantLines.Count);
		}

		[Fact]
		public void ListProviderColumnsGiveValuesAndSharedXValues()
		{
			// As frmCpk: two value columns and one X column shared by both series.
			Chart chart = new Chart();
			chart.ClearData(ClearDataFlag.All);
			chart.DataSourceSettings.DataType[0] = DataType.Value;
			chart.DataSourceSettings.DataType[1] = DataType.Value;
			chart.DataSourceSettings.DataType[2] = DataType.XValue;
			chart.DataSourceSettings.DataSource = new ListProvider(new object[] { new float[] { 1, 2, 3 }, new float[] { 4, 5, 6 }, new float[] { 20.5f, 21.5f, 22.5f } });

			Assert.Equal(new double[] { 1, 2, 3 }, Values(chart, 0, 3));
			Assert.Equal(new double[] { 4, 5, 6 }, Values(chart, 1, 3));
			Assert.Equal(new double[] { 21.5, 21.5 }, new[] { chart.XValue[0, 1], chart.XValue[1, 1] });
			// The X values span the X axis only: the Y axis keeps the values' range.
			Assert.Equal(new double[] { 1, 6 }, new[] { chart.AxisY.DataMin, chart.AxisY.DataMax });
			Assert.Equal(new double[] { 20.5, 22.5 }, new[] { chart.AxisX.DataMin, chart.AxisX.DataMax });
		}

		[Fact]
		public void ListProviderTextColumnGivesThePointLabels()
		{
			// As frmHistogram: two count columns and one column of bin labels.
			Chart chart = new Chart();
			chart.DataSourceSettings.DataType[0] = DataType.Numeric;
			chart.DataSourceSettings.DataType[1] = DataType.Numeric;
			chart.DataSourceSettings.DataType[2] = DataType.String;
			chart.DataSourceSettings.DataSource = new ListProvider(new object[] { new int[] { 3, 7 }, new int[] { 2, 5 }, new string[] { "0 - 5", "5 - 10" } });

			Assert.Equal(new double[] { 3, 7 }, Values(chart, 0, 2));
			Assert.Equal(new[] { "0 - 5", "5 - 10" }, new[] { chart.Legend[0], chart.Legend[1] });
		}
	}
}
