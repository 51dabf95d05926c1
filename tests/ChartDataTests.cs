using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using SysaVo.ChartFX;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Data;
using Xunit;

namespace Dradevo.Tests
{
	/// <summary>
	/// Each data provider set as a chart's data source, and the crosstab's own grouping rules
	/// read as the chart's DataSourceSettings.Load reads them.
	/// </summary>
	public class ChartDataTests
	{
		private static List<object[]> Rows(IDataProvider provider, out PropertyDescriptorCollection props)
		{
			props = provider.GetItemProperties();
			List<object[]> rows = new List<object[]>();
			while (provider.MoveNext())
			{
				object current = provider.Current;
				object[] row = new object[props.Count];
				for (int i = 0; i < props.Count; i++)
					row[i] = props[i].GetValue(current);
				rows.Add(row);
			}
			return rows;
		}

		private static DataTable Sales(params object[] cells)
		{
			DataTable table = new DataTable();
			table.Columns.Add("Year", typeof(string));
			table.Columns.Add("Region", typeof(string));
			table.Columns.Add("Sales", typeof(double));
			for (int i = 0; i < cells.Length; i += 3)
				table.Rows.Add(cells[i], cells[i + 1], cells[i + 2]);
			return table;
		}

		private static Chart Load(object source)
		{
			Chart chart = new Chart();
			chart.DataSource = source;
			return chart;
		}

		private static double[] Series(Chart chart, int iSeries)
		{
			double[] values = new double[chart.NValues];
			for (int i = 0; i < values.Length; i++)
				values[i] = chart.Value[iSeries, i];
			return values;
		}

		private static string[] Labels(Chart chart)
		{
			string[] labels = new string[chart.NValues];
			for (int i = 0; i < labels.Length; i++)
				labels[i] = chart.Legend[i];
			return labels;
		}

		[Fact]
		public void ListProviderGivesTheChartASeriesAnArrayAndLabelsFromTheStringArray()
		{
			// As frmCpk and frmHistogram: a shorter array leaves its last points hidden.
			Chart chart = Load(new ListProvider(new object[] { new float[] { 1, 2, 3 }, new float[] { 4, 5 }, new string[] { "a", "b", "c" } }));

			Assert.Equal(2, chart.NSeries);
			Assert.Equal(new double[] { 1, 2, 3 }, Series(chart, 0));
			Assert.Equal(new double[] { 4, 5, 1e108 }, Series(chart, 1));
			Assert.Equal(new[] { "a", "b", "c" }, Labels(chart));
		}

		[Fact]
		public void DataTableProviderGivesTheChartItsNumberColumnsJoiningTheTextColumnsIntoLabels()
		{
			Chart chart = Load(new DataTableProvider(Sales("2004", "East", 10.0, "2005", "West", 20.0)));

			Assert.Equal(1, chart.NSeries);
			Assert.Equal("Sales", chart.SerLeg[0]);
			Assert.Equal(new double[] { 10, 20 }, Series(chart, 0));
			Assert.Equal(new[] { "2004 - East", "2005 - West" }, Labels(chart));
		}

		[Fact]
		public void DataReaderIsReadForwardOnlyIntoAChartWhoseLengthItDoesNotKnow()
		{
			// A plain reader: the chart wraps it in 003's DataReaderProvider.
			Chart chart = Load(Sales("2004", "East", 10.0, "2005", "West", 20.0, "2006", "East", 30.0).CreateDataReader());

			Assert.Equal(new double[] { 10, 20, 30 }, Series(chart, 0));
			Assert.Equal("2006 - East", chart.Legend[2]);
		}

		[Fact]
		public void DataViewProviderGivesTheChartTheViewsRowsInItsOrder()
		{
			DataView view = new DataView(Sales("2004", "East", 10.0, "2005", "West", 20.0, "2006", "East", 30.0));
			view.RowFilter = "Region = 'East'";
			view.Sort = "Sales DESC";
			Chart chart = Load(new DataViewProvider(view));

			Assert.Equal(new double[] { 30, 10 }, Series(chart, 0));
			Assert.Equal(new[] { "2006 - East", "2004 - East" }, Labels(chart));
		}

		[Fact]
		public void XmlDataProviderGivesTheChartTheDeclaredColumnsNamedByTheirDescription()
		{
			XmlDataProvider xml = new XmlDataProvider();
			xml.LoadXml("<DATA><COLUMNS><C NAME='Day' TYPE='Date'/><C NAME='Sales' TYPE='Double' DESCRIPTION='Sales in k'/><C NAME='N' TYPE='Integer'/></COLUMNS>"
				+ "<R Day='1/31/2004' Sales='1.5' N='7'/><R Day='2/1/2004' Sales=''/></DATA>");
			Chart chart = Load(xml);

			Assert.Equal(new[] { "Sales in k", "N" }, new[] { chart.SerLeg[0], chart.SerLeg[1] });
			Assert.Equal(new double[] { 1.5, 1e108 }, Series(chart, 0));
			Assert.Equal(new double[] { 7, 1e108 }, Series(chart, 1));
			Assert.Equal(new DateTime(2004, 2, 1).ToShortDateString(), chart.Legend[1]);
		}

		private static CrosstabDataProvider Crosstab(IDataProvider source, params CrosstabDataType[] roles)
		{
			CrosstabDataProvider crosstab = new CrosstabDataProvider();
			crosstab.DataSource = source;
			for (int i = 0; i < roles.Length; i++)
				crosstab.DataType[i] = roles[i];
			return crosstab;
		}

		[Fact]
		public void CrosstabGivesTheChartASeriesAColumnHeadingAndAPointARowHeading()
		{
			Chart chart = Load(Crosstab(new DataTableProvider(Sales("2004", "East", 10.0, "2004", "West", 20.0, "2005", "East", 30.0, "2005", DBNull.Value, 5.0)),
				CrosstabDataType.RowHeading, CrosstabDataType.ColumnHeading, CrosstabDataType.Value));

			// A row without a column heading goes to the series "Other".
			Assert.Equal(new[] { "East", "West", "Other" }, new[] { chart.SerLeg[0], chart.SerLeg[1], chart.SerLeg[2] });
			Assert.Equal(new double[] { 10, 30 }, Series(chart, 0));
			Assert.Equal(20, chart.Value[1, 0]);
			Assert.Equal(5, chart.Value[2, 1]);
			Assert.Equal(new[] { "2004", "2005" }, Labels(chart));
		}

		public class Sale
		{
			public string Year { get; set; }
			public string Quarter { get; set; }
			public string Region { get; set; }
			public double Amount { get; set; }
		}

		[Fact]
		public void CrosstabStartsAPointWheneverTheJoinedRowKeyChanges()
		{
			CrosstabDataProvider crosstab = Crosstab(new ListProvider(new[]
				{
					new Sale { Year = "2004", Quarter = "Q1", Region = "East", Amount = 1 },
					new Sale { Year = "2004", Quarter = null, Region = "East", Amount = 2 },
					new Sale { Year = "2004", Quarter = "Q1", Region = "West", Amount = 3 },
				}), CrosstabDataType.RowHeading, CrosstabDataType.RowHeading, CrosstabDataType.ColumnHeading, CrosstabDataType.Value);
			crosstab.Separator = "-";
			crosstab.XValue = true;
			PropertyDescriptorCollection props;
			List<object[]> rows = Rows(crosstab, out props);

			// A joined key is a label, never an x value; a null part is left out of it.
			Assert.Equal("Label", props[3].Name);
			Assert.Equal(new object[] { 0, 0, 1.0, "2004-Q1" }, rows[0]);
			Assert.Equal(new object[] { 0, 1, 2.0, "2004" }, rows[1]);
			Assert.Equal(new object[] { 1, 2, 3.0, "2004-Q1" }, rows[2]);
		}

		[Fact]
		public void CrosstabRefusesMissingRolesAndRowsWithoutARowHeading()
		{
			Exception e = Assert.Throws<Exception>(() => ((IDataProvider)Crosstab(new DataTableProvider(Sales()), CrosstabDataType.RowHeading, CrosstabDataType.NotUsed, CrosstabDataType.Value)).GetItemProperties());
			Assert.Equal("ColumnHeading datatype has not been defined", e.Message);

			IDataProvider provider = Crosstab(new DataTableProvider(Sales(DBNull.Value, "East", 1.0)), CrosstabDataType.RowHeading, CrosstabDataType.ColumnHeading, CrosstabDataType.Value);
			provider.GetItemProperties();
			provider.MoveNext();
			e = Assert.Throws<Exception>(() => provider.Current);
			Assert.Equal("RowHeading data is required", e.Message);
		}

		[Fact]
		public void DataTableProviderPassesOverARowDeletedButNotAccepted()
		{
			DataTable table = Sales("2004", "East", 10.0, "2005", "West", 20.0, "2006", "East", 30.0);
			table.AcceptChanges();
			table.Rows[1].Delete();
			Chart chart = Load(new DataTableProvider(table));

			// as the table bound directly (through its view) gives it
			Assert.Equal(new double[] { 10, 30 }, Series(chart, 0));
			Assert.Equal(new[] { "2004 - East", "2006 - East" }, Labels(chart));
		}

		[Fact]
		public void CrosstabLeavesOutADbNullKeyPartAndPutsANullColumnHeadingUnderOther()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Year", typeof(int));
			table.Columns.Add("Quarter", typeof(string));
			table.Columns.Add("Region", typeof(string));
			table.Columns.Add("Sales", typeof(double));
			table.Rows.Add(2004, "Q1", "East", 1.0);
			table.Rows.Add(DBNull.Value, "Q2", "East", 2.0);
			CrosstabDataProvider crosstab = Crosstab(new DataTableProvider(table),
				CrosstabDataType.RowHeading, CrosstabDataType.RowHeading, CrosstabDataType.ColumnHeading, CrosstabDataType.Value);
			crosstab.Separator = "-";
			Assert.Equal(new[] { "2004-Q1", "Q2" }, Labels(Load(crosstab)));

			Chart chart = Load(Crosstab(new ListProvider(new[]
				{
					new Sale { Year = "2004", Region = "East", Amount = 1 },
					new Sale { Year = "2004", Region = null, Amount = 2 },
				}), CrosstabDataType.RowHeading, CrosstabDataType.NotUsed, CrosstabDataType.ColumnHeading, CrosstabDataType.Value));
			Assert.Equal(new[] { "East", "Other" }, new[] { chart.SerLeg[0], chart.SerLeg[1] });
			Assert.Equal(2, chart.Value[1, 0]);
		}

		[Fact]
		public void TextProviderReadsDashedDatesEscapesAndAHeaderWithoutRows()
		{
			PropertyDescriptorCollection props;
			TextProvider text = new TextProvider(new System.IO.StringReader("\tDay\tSales\nA\t2020-01-05\t3\nB\t2020-01-06\t4\n"));
			text.DateFormat = "yyyy-MM-dd";
			List<object[]> rows = Rows(text, out props);
			Assert.Equal(typeof(DateTime), props[1].PropertyType);
			Assert.Equal(new DateTime(2020, 1, 6), rows[1][1]);
			Assert.Equal(4.0, rows[1][2]);

			rows = Rows(new TextProvider(new System.IO.StringReader("\tName\nA\tt\\\"x\nB\t\"a\\b\"\\\"\n")), out props);
			Assert.Equal("t\"x", rows[0][1]);
			Assert.Equal("a\\b\"", rows[1][1]);

			rows = Rows(new TextProvider(new System.IO.StringReader("\tA\tB\n")), out props);
			Assert.Equal(3, props.Count);
			Assert.Empty(rows);
		}

		[Fact]
		public void ABoundTableLoadsFromItsFirstRowAndAnEmptyOrFailedLoadLeavesTheChartUsable()
		{
			// The chart's own binding manager, moved to the last row as a grid bound beside it would.
			DataTable table = Sales("2004", "East", 10.0, "2005", "West", 20.0, "2006", "East", 30.0);
			Chart chart = new Chart();
			chart.BindingContext[table].Position = 2;
			chart.DataSource = table;
			Assert.Equal(new double[] { 10, 20, 30 }, Series(chart, 0));
			Assert.Equal(2, chart.BindingContext[table].Position);

			// A list of plain numbers has no descriptors: empty, it gives an empty chart.
			chart.DataSource = new double[0];
			Assert.Equal(0, chart.NValues);

			// A point column with a fractional cell fails the load; the next reset loads again.
			DataTable points = new DataTable();
			points.Columns.Add("Point", typeof(double));
			points.Columns.Add("Sales", typeof(double));
			points.Rows.Add(1.5, 7.0);
			chart = new Chart();
			chart.DataSourceSettings.DataType[0] = SysaVo.ChartFX.DataType.Point;
			Assert.Throws<InvalidCastException>(() => chart.DataSource = points);
			Assert.Equal((RenderFlags)0, chart.PendingRender & RenderFlags.DataLoading);
			chart.DataSourceSettings.DataType[0] = SysaVo.ChartFX.DataType.Ignore;
			points.DefaultView.Sort = "Sales";
			Assert.Equal(new double[] { 7 }, Series(chart, 0));
		}
	}
}
