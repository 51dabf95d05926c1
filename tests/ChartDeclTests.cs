using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization;
using SysaVo.ChartFX;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Data;
using Xunit;

namespace Dradevo.Tests
{
	/// <summary>
	/// The chart library's persisters as a line's settings and a whole chart go through them.
	/// </summary>
	public class ChartDeclTests
	{
		private static LineInfo CustomLine()
		{
			LineInfo line = new LineInfo();
			line.m_clr = Color.DarkOrange;
			line.m_nWidth = 3;
			line.m_nStyle = DashStyle.Dot;
			line.m_nStartCap = LineCap.Round;
			line.m_nEndCap = LineCap.ArrowAnchor;
			return line;
		}

		[Fact]
		public void LineSettingsSurviveTheSerializationInfoPersisters()
		{
			SerializationInfo info = new SerializationInfo(typeof(LineInfo), new FormatterConverter());
			IPersistable written = CustomLine();
			written.Serialize(true, new InfoPersister(info, new StreamingContext()));

			IPersistable read = new LineInfo();
			read.Serialize(false, new InfoReader(info, new StreamingContext()));
			LineInfo line = (LineInfo)read;

			Assert.Equal(Color.DarkOrange.ToArgb(), line.m_clr.ToArgb());
			Assert.Equal(3, line.m_nWidth);
			Assert.Equal(DashStyle.Dot, line.m_nStyle);
			Assert.Equal(LineCap.Round, line.m_nStartCap);
			Assert.Equal(LineCap.ArrowAnchor, line.m_nEndCap);
			using (Pen pen = line.CreatePen(Color.Empty))
			{
				Assert.Equal(Color.DarkOrange.ToArgb(), pen.Color.ToArgb());
				Assert.Equal(3f, pen.Width);
				Assert.Equal(DashStyle.Dot, pen.DashStyle);
			}
		}

		[Fact]
		public void TheDefaultPersisterPutsEverySettingBackToItsDefault()
		{
			LineInfo line = CustomLine();
			line.Serialize(false, new DefaultPersister());

			Assert.Equal(Color.Empty, line.m_clr);
			Assert.Equal(1, line.m_nWidth);
			Assert.Equal(DashStyle.Solid, line.m_nStyle);
			Assert.Equal(LineCap.Flat, line.m_nStartCap);
			Assert.Equal(LineCap.Flat, line.m_nEndCap);
		}

		[Fact]
		public void AMissingEntryReadsAsTheDefault()
		{
			SerializationInfo info = new SerializationInfo(typeof(LineInfo), new FormatterConverter());
			info.AddValue("Width", 5);
			LineInfo line = CustomLine();
			line.Serialize(false, new InfoReader(info, new StreamingContext()));

			Assert.Equal(5, line.m_nWidth);
			Assert.Equal(Color.Empty, line.m_clr);
			Assert.Equal(DashStyle.Solid, line.m_nStyle);
		}

		/// <summary>
		/// Two series from a crosstab of (day, series, value) rows, with the tool bar on.
		/// </summary>
		private static Chart WeekChart()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Day", typeof(string));
			table.Columns.Add("Series", typeof(string));
			table.Columns.Add("Value", typeof(double));
			table.Rows.Add("Mon", "A", 3.0);
			table.Rows.Add("Mon", "B", 5.0);
			table.Rows.Add("Tue", "A", 4.0);
			table.Rows.Add("Tue", "B", 1.0);
			table.Rows.Add("Wed", "A", 7.0);
			table.Rows.Add("Wed", "B", 0.0);
			CrosstabDataProvider crosstab = new CrosstabDataProvider();
			crosstab.DataSource = new DataTableProvider(table);
			crosstab.DataType[0] = CrosstabDataType.RowHeading;
			crosstab.DataType[1] = CrosstabDataType.ColumnHeading;
			crosstab.DataType[2] = CrosstabDataType.Value;
			Chart chart = new Chart();
			chart.DataSource = crosstab;
			chart.ToolBar = true;
			return chart;
		}

		[Theory]
		[InlineData(FileFormat.Binary)]
		[InlineData(FileFormat.Text)]
		public void AnExportedChartImportsIntoANewChartWithItsSeriesValuesAndLabels(FileFormat format)
		{
			WinForms.Settle();
			MemoryStream stream = new MemoryStream();
			using (Chart chart = WeekChart())
				chart.Export(format, stream);

			using (Chart chart = new Chart())
			{
				chart.Import(format, new MemoryStream(stream.ToArray()));

				Assert.True(chart.ToolBar);
				Assert.Equal(2, chart.NSeries);
				Assert.Equal(3, chart.NValues);
				Assert.Equal(new[] { "A", "B" }, new[] { chart.SerLeg[0], chart.SerLeg[1] });
				Assert.Equal(new[] { "Mon", "Tue", "Wed" }, new[] { chart.Legend[0], chart.Legend[1], chart.Legend[2] });
				Assert.Equal(new double[] { 3, 4, 7 }, new[] { chart.Value[0, 0], chart.Value[0, 1], chart.Value[0, 2] });
				Assert.Equal(new double[] { 5, 1, 0 }, new[] { chart.Value[1, 0], chart.Value[1, 1], chart.Value[1, 2] });
			}
		}

		[Fact]
		public void AFontAndACustomFormatSurviveTheSerializationInfoPersistersAndAMissingFontReadsAsNone()
		{
			SerializationInfo info = new SerializationInfo(typeof(ConstantLine), new FormatterConverter());
			ConstantLine written = new ConstantLine();
			written.Font = new Font(FontFamily.GenericSansSerif, 15f, FontStyle.Bold);
			((IPersistable)written).Serialize(true, new InfoPersister(info, new StreamingContext()));
			ConstantLine read = new ConstantLine();
			((IPersistable)read).Serialize(false, new InfoReader(info, new StreamingContext()));
			Assert.Equal(15f, read.Font.Size);
			Assert.Equal(FontStyle.Bold, read.Font.Style);

			info = new SerializationInfo(typeof(ConstantLine), new FormatterConverter());
			info.AddValue("Value", 5.0);
			read = new ConstantLine();
			((IPersistable)read).Serialize(false, new InfoReader(info, new StreamingContext()));
			Assert.Equal(5.0, read.Value);

			info = new SerializationInfo(typeof(ValueFormat), new FormatterConverter());
			ValueFormat format = new ValueFormat();
			format.CustomFormat = "0.0 kg";
			((IPersistable)format).Serialize(true, new InfoPersister(info, new StreamingContext()));
			format = new ValueFormat();
			format.Culture = System.Globalization.CultureInfo.InvariantCulture;
			((IPersistable)format).Serialize(false, new InfoReader(info, new StreamingContext()));
			Assert.Equal("0.0 kg", format.CustomFormat);
			Assert.Equal("1.5 kg", format.FormatNumber(1.5));
		}

		[Fact]
		public void AnImportedChartKeepsAFontSharedByTwoAxesAndGrowsWithItsXValues()
		{
			WinForms.Settle();
			MemoryStream stream = new MemoryStream();
			using (Chart chart = new Chart())
			{
				chart.OpenData(COD.Values, 1, 3);
				chart.OpenData(COD.XValues, 1, 3);
				for (int i = 0; i < 3; i++)
				{
					chart.Value[0, i] = 5 + i;
					chart.XValue[0, i] = i;
				}
				chart.CloseData(COD.XValues);
				chart.CloseData(COD.Values);
				Font font = new Font("Arial", 11f, FontStyle.Bold);
				chart.AxisX.Font = font;
				chart.AxisY.Font = font;
				chart.Export(FileFormat.Binary, stream);
			}

			using (Chart chart = new Chart())
			{
				chart.Import(FileFormat.Binary, new MemoryStream(stream.ToArray()));
				Assert.Equal(11f, chart.AxisX.Font.SizeInPoints);
				Assert.Equal(11f, chart.AxisY.Font.SizeInPoints);

				chart.OpenData(COD.Values, 1, 5);
				chart.CloseData(COD.Values);
				Assert.Equal(5, chart.NValues);
				Assert.Equal(2.0, chart.XValue[0, 2]);
			}
		}

		[Fact]
		public void TheDesignTemplateRestoresTheGalleryAndATextExportKeepsBraces()
		{
			using (Chart chart = new Chart())
			{
				chart.Gallery = Gallery.Lines;
				ChartCommandController controller = new ChartCommandController(chart);
				controller.templateStream = new MemoryStream();
				chart.Export(FileFormat.BinaryTemplate, controller.templateStream);
				chart.Gallery = Gallery.Pie;
				controller.ApplyTemplateStream();
				Assert.Equal(Gallery.Lines, chart.Gallery);
			}

			MemoryStream stream = new MemoryStream();
			using (Chart chart = new Chart())
			{
				chart.SerLeg[0] = "Mean {x}";
				chart.Export(FileFormat.Text, stream);
			}
			using (Chart chart = new Chart())
			{
				chart.Import(FileFormat.Text, new MemoryStream(stream.ToArray()));
				Assert.Equal("Mean {x}", chart.SerLeg[0]);
			}
		}

		[Fact]
		public void AChartFileNamingAnAssemblyOutsideTheChartsIsRefused()
		{
			using (Chart chart = new Chart())
			{
				XmlPersistReader reader = new XmlPersistReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(
					"<CHARTFX><EXTRA type=\"System.Xml.XmlDocument\" assembly=\"System.Xml\"/></CHARTFX>")), chart);
				Assert.Throws<FileLoadException>(() => reader.Serialize("Extra", null, null, ObjFlags.None));
			}
		}
	}
}
