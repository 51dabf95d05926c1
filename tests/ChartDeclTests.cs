using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using SysaVo.ChartFX;
using SysaVo.ChartFX.Base;
using Xunit;

namespace Dradevo.Tests
{
	/// <summary>
	/// The chart library's persisters as a line's settings go through them.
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
	}
}
