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
	/// The data providers read as the chart's DataSourceSettings.Load reads them: the
	/// descriptors, then each row's Current through every descriptor.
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

		[Fact]
		public void ListProviderReadsTheStatisticsArraysAsColumns()
		{
			PropertyDescriptorCollection props;
			List<object[]> rows = Rows(new ListProvider(new object[] { new float[] { 1, 2, 3 }, new float[] { 4, 5 }, new string[] { "a", "b", "c" } }), out props);

			Assert.Equal(new[] { "Field1", "Field2", "Field3" }, new[] { props[0].Name, props[1].Name, props[2].Name });
			Assert.Equal(typeof(float), props[1].PropertyType);
			Assert.Equal(typeof(string), props[2].PropertyType);
			Assert.Equal(3, rows.Count);
			Assert.Equal(new object[] { 3f, null, "c" }, rows[2]);
		}

		[Fact]
		public void DataTableProviderReadsTheRowsAndStartsOverAtPositionZero()
		{
			IDataProvider provider = new DataTableProvider(Sales("2004", "East", 10.0, "2005", "West", 20.0));
			PropertyDescriptorCollection props;
			List<object[]> rows = Rows(provider, out props);

			Assert.Equal("Sales", props[2].Name);
			Assert.Equal(typeof(double), props[2].PropertyType);
			Assert.Equal(new object[] { "2005", "West", 20.0 }, rows[1]);
			Assert.Equal(2, provider.Count);
			Assert.NotEqual((DataProviderFlags)0, provider.Flags & DataProviderFlags.Descriptors);
			provider.Position = 0;
			Assert.True(provider.MoveNext());
			Assert.Equal("East", props[1].GetValue(provider.Current));
		}

		[Fact]
		public void DataReaderProviderReadsTheReaderForwardOnly()
		{
			IDataProvider provider = new SysaVo.ChartFX.Data.DataReaderProvider(Sales("2004", "East", 10.0, "2005", "West", 20.0).CreateDataReader());
			PropertyDescriptorCollection props;
			List<object[]> rows = Rows(provider, out props);

			Assert.Equal(typeof(double), props["Sales"].PropertyType);
			Assert.Equal(new object[] { "2004", "East", 10.0 }, rows[0]);
			Assert.Equal(2, rows.Count);
			Assert.Equal(-1, provider.Position);
		}

		[Fact]
		public void DataViewProviderReadsTheViewsRowsInItsOrder()
		{
			DataView view = new DataView(Sales("2004", "East", 10.0, "2005", "West", 20.0, "2006", "East", 30.0));
			view.RowFilter = "Region = 'East'";
			view.Sort = "Sales DESC";
			IDataProvider provider = new DataViewProvider(view);
			PropertyDescriptorCollection props;
			List<object[]> rows = Rows(provider, out props);

			Assert.Equal(2, provider.Count);
			Assert.Equal(new object[] { "2006", "East", 30.0 }, rows[0]);
			Assert.Equal(new object[] { "2004", "East", 10.0 }, rows[1]);
		}

		[Fact]
		public void XmlDataProviderParsesTheDeclaredColumnsOfEachRow()
		{
			XmlDataProvider xml = new XmlDataProvider();
			xml.LoadXml("<DATA><COLUMNS><C NAME='Day' TYPE='Date'/><C NAME='Sales' TYPE='Double' DESCRIPTION='Sales in k'/><C NAME='N' TYPE='Integer'/></COLUMNS>"
				+ "<R Day='1/31/2004' Sales='1.5' N='7'/><R Day='2/1/2004' Sales=''/></DATA>");
			PropertyDescriptorCollection props;
			List<object[]> rows = Rows(xml, out props);

			// The chart names the series by DisplayName when the provider has Descriptors.
			Assert.Equal("Sales in k", props[1].DisplayName);
			Assert.Equal(DataProviderFlags.Descriptors, ((IDataProvider)xml).Flags & DataProviderFlags.Descriptors);
			Assert.Equal(new object[] { new DateTime(2004, 1, 31), 1.5, 7 }, rows[0]);
			Assert.Equal(new object[] { new DateTime(2004, 2, 1), null, null }, rows[1]);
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
		public void CrosstabTurnsRowsIntoSeriesAndPointsNamedByTheColumnHeadings()
		{
			CrosstabDataProvider crosstab = Crosstab(new DataTableProvider(Sales("2004", "East", 10.0, "2004", "West", 20.0, "2005", "East", 30.0, "2005", DBNull.Value, 5.0)),
				CrosstabDataType.RowHeading, CrosstabDataType.ColumnHeading, CrosstabDataType.Value);
			IDataProvider provider = crosstab;
			PropertyDescriptorCollection props;
			List<object[]> rows = Rows(provider, out props);

			Assert.Equal(new[] { DataType.Series, DataType.Point, DataType.Value, DataType.String }, (DataType[])((IDataProviderEx)crosstab).GetObjectEx(DataProviderEx.DataType));
			Assert.Equal(new object[] { 0, 0, 10.0, "2004" }, rows[0]);
			Assert.Equal(new object[] { 1, 0, 20.0, "2004" }, rows[1]);
			Assert.Equal(new object[] { 0, 1, 30.0, "2005" }, rows[2]);
			Assert.Equal(new object[] { 2, 1, 5.0, "2005" }, rows[3]);
			// The chart asks for the descriptors again (Descriptors, Repeat): the series names.
			Assert.Equal(DataProviderFlags.Descriptors | DataProviderFlags.Repeat, provider.Flags & (DataProviderFlags.Descriptors | DataProviderFlags.Repeat));
			PropertyDescriptorCollection series = provider.GetItemProperties();
			Assert.Equal(new[] { "East", "West", "Other" }, new[] { series[0].DisplayName, series[1].DisplayName, series[2].DisplayName });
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
	}
}
