using System;
using System.Drawing;

namespace SysaVo.ChartFX.Base
{
	#region Galleries
	/// <summary>
	/// A gallery (chart type) plug-in.
	/// </summary>
	public interface IGalleryType
	{
		void Reset();
		int GetNumSeries(int nGallery);
		GalleryProp GetProperties(int nGallery);
		object GetAttr(int nGallery, GalleryAttribute nAttr, int nIndex, PaintMarkBase paintMark);
		void Paint(int nGallery, PaintMarkBase paintMark, out int nSeriesJump, out int nExtraSeries);
	}

	/// <summary>
	/// A gallery that is told when it becomes or stops being the gallery of a series, and that
	/// can give the data it really paints.
	/// </summary>
	public interface IGalleryTypeEx
	{
		bool CanActivate(int nGallery, int nSeries);
		void Activate(int nGallery, bool bActivate, int nSeries);
		void GetRealData(int nGallery, ref int nSeries, ref int nStart, ref int nPoints, COD options, int nFlags);
		/// <summary>True when the gallery converted the data itself.</summary>
		bool ConvertData(int nGallery, COD options);
		/// <summary>True when the gallery gave the label size itself.</summary>
		bool GetAxisLabelSize(int nGallery, AxisBase axis, IGraphicsEx gx, ref Size size);
		void GetAxisStep(int nGallery, AxisBase axis, IGraphicsEx gx, bool bMajor, ref double flStep, ref double flLabelOffset, ref double flLabelValue, ref object tag, ref string sLabel);
	}

	public interface IGalleryTypeDetect
	{
		bool HitTest(int nGallery, PaintMarkBase paintMark, int x, int y);
	}

	public interface IGalleryDesign
	{
		void GetRandomData(double[] dArr, Random random);
		double SetRange(double min, double max);
	}
	#endregion

	#region Axes
	public interface IValueFormat
	{
		int Decimals { get; set; }
		string FormatNumber(double d);
	}

	public interface ILabelList
	{
		string this[int i] { get; set; }
		Size GetTextExtent(IGraphicsEx gx, Font font, bool bSetFont, out bool pbFresh);
	}

	/// <summary>
	/// An axis as the painter and the galleries see it.
	/// </summary>
	public interface IAxisBase
	{
		int AxisPos { get; }
		double Factor { get; }
		int FirstLabel { get; }
		LineInfo Grid { get; }
		LineInfo Line { get; }
		LineInfo MinorGrid { get; }
		double Step { get; }
		double MinorStep { get; }
		Font MyFont { get; }
		AxisStyle Style { get; }
		Color TextColor { get; set; }
		bool Visible { get; set; }
		bool Gridlines { get; set; }
		int ValueToPixel(double dValue);
		void CalculateStep(PaintMarkBase b, int nLength);
		void FitNewValue(double flValue);
		void GetAxisLabel(ref string sLabel);
		ILabelList GetILabelList(out int n);
		void GetMinMax(out double dMin, out double dMax, bool b);
		bool GetPointLabel(ref string sLabel, int nSeries, int nPoint);
		IValueFormat GetValueFormat(bool b);
		void ShowPointLabel(PaintMarkBase b, double flValue, ref Point ptVal, ref DrawText sz);
	}
	#endregion
}
