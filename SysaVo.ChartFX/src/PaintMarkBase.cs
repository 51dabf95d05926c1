using System;
using System.Drawing;
using SysaVo.ChartFX;

namespace SysaVo.ChartFX.Base
{
	/// <summary>
	/// State of one marker walk over the chart: the painter fills these fields series by series and
	/// point by point (BeginPaint, BeginLoop, EndLoop) and hands itself to the gallery objects,
	/// which read the current position and drawing objects from here and paint the marker.
	/// </summary>
	public abstract class PaintMarkBase
	{
		#region Chart, scale and drawing surface
		internal ScaleInfo			m_scaleInfo;
		internal IGraphicsEx		m_gx;
		internal IView3D			m_px3D;
		internal IData				m_data;
		internal IAxisBase			m_axis;
		internal IAxisBase			m_axisX;
		internal AttributesBase		m_attributesThis;
		internal Bitmap				m_bitmapDetect;
		#endregion

		#region Gallery and type settings
		internal int				m_nValidated;
		internal PaintMarkFlags		m_flags;
		internal GalleryProp		m_dwTypeProp;
		internal ChartTypeEx		m_dwTypeExVal;
		internal MultiFlag			m_dwMultiMask;
		internal Stacked			m_nStackedVal;
		internal int				m_nDepthVal;
		internal bool				m_b3DViewVal;
		internal bool				m_bDetecting;
		internal bool				m_bAxis;
		internal bool				m_bConnected;
		internal bool				m_bBorders;
		internal ACCUMFLAG			m_nAccumulate;
		#endregion

		#region Walk over series and points
		internal int				m_nSerie;
		internal int				m_nPoint;
		internal int				m_nFirstSer;
		internal int				m_nLastSer;
		internal int				m_nFirstVal;
		internal int				m_nLastVal;
		internal int				m_nCurSer;
		internal int				m_nCurVal;
		internal int				m_nOldSer;
		internal int				m_nOldVal;
		internal int				m_nIndex;
		internal int				m_nValues;
		internal int				m_xyIncre;
		internal int				m_zIncre;
		internal int				m_nCluster;
		internal int				m_nSide;
		internal int				m_nThisCluster;
		internal bool				m_bFirst;
		internal bool				m_bPaint;
		internal int				m_nHidden;
		internal int				m_nOldHidden;
		internal Outside			m_nClipped;
		internal Outside			m_nOldClipped;
		#endregion

		#region Values of the current marker
		internal double				m_dValue;
		internal double				m_dMarkerValue;
		internal double				m_dXValue;
		internal double				m_dMin;
		internal double				m_dMax;
		internal double				m_dxMin;
		internal double				m_dxMax;
		internal double				m_dFactor;
		internal double				m_fZero;
		internal double				m_dAcumMin;
		internal double				m_dAcumMax;
		internal double				m_dTotalSeries;
		internal double				m_dTotalValue;
		#endregion

		#region Positions of the current marker
		internal Rectangle			m_rcChart;
		internal Point3D			m_p3DMarker;
		internal int				m_xyValue;
		internal int				m_xyIndex;
		internal int				m_xyLastValue;
		internal int				m_xyLastIndex;
		internal int				m_xyZero;
		internal int				m_xyDist;
		internal int				m_xyWidth;
		internal int				m_zWidth;
		internal Region				m_regionClip;
		internal Region				m_regionFull;
		#endregion

		#region Drawing objects and labels
		internal Brush				m_brushFill;
		internal Brush				m_brushClipped;
		internal Pen				m_penBorder;
		internal Pen				m_penMarker;
		internal Pen				m_penMarkerLeft;
		internal Font				m_fontPoint;
		internal Font				m_fontLabels;
		internal MarkerShape		m_nOriginalMarkerShape;
		internal DrawText			m_udtLabels;
		internal DrawText			m_udtLabelsInvert;
		internal DT					m_wLabelAlign;
		internal int				m_cyLabel;
		internal int				m_xLabelOffset;
		internal int				m_yLabelOffset;
		internal int				m_xLabelUserOffset;
		internal int				m_yLabelUserOffset;
		#endregion

		#region Type tests
		/// <summary>
		/// Tests the type mask of the attributes in use for the current series or point.
		/// </summary>
		public bool IsType(ChartType type)
		{
			// m_attributesThis must be set before this is called; with a null reference this
			// throws NullReferenceException.
			return m_attributesThis.IsType(type);
		}

		/// <summary>
		/// Reads the cached m_dwTypeExVal rather than the attributes object, so the result follows
		/// that field as the walk last set it. True when any bit of type is set: with type = A | B
		/// and only B set, the result is true.
		/// </summary>
		public bool IsTypeEx(ChartTypeEx type)
		{
			return (m_dwTypeExVal & type) != 0;
		}

		/// <summary>
		/// True when the attributes named by the flag vary between series or points, so they must
		/// be reloaded as the walk moves on.
		/// </summary>
		public bool IsMulti(MultiFlag flag)
		{
			// Any-bit test, like IsTypeEx: a mask naming several flags is true when one of them
			// varies.
			return (m_dwMultiMask & flag) != 0;
		}
		#endregion

		#region Painting walk
		public abstract bool BeginPaint(bool bAxis);
		public abstract void EndPaint();
		public abstract void BeginLoop();
		public abstract void EndLoop(int nChangeSeries, int nChangePoint);
		public abstract void Restore();
		public abstract void SelectSeries(int nSeries);
		public abstract bool SelectPoint(int nSeries, int nPoint);
		public abstract void SelectObjects();
		public abstract void GetMarkerPos();
		public abstract void GetPointPos();
		public abstract int GetReqSeries(int nSeries);
		public abstract IAxisBase MultiAxis(PaintMarkBase pms, int i);
		#endregion

		#region Markers, labels and drawing objects
		public abstract void DrawMarker(int x, int y, int z);
		public abstract void DrawMarker(int x, int y, int z, int nRadius);
		public abstract void ShowPointLabel(ref Point p2D, bool bDelayedLabel);
		public abstract PercLabelInfo InitPercentageLabel();
		public abstract string GetPercentageLabel(PercLabelInfo percLabel, double dRel);
		public abstract Pen CreatePen(ref LineInfo line, ElementColor elem);
		public abstract Pen CreateBorderPen(Color clr, BorderEffect borderEffect, out bool bDisposePen);
		public abstract Color GetBorderColor(BorderEffect borderEffect, Color clr);
		public abstract int XScrToPrn(int n);
		public abstract Color BackColor { get; }
		public abstract Color AreaColor { get; }
		#endregion

		#region Detection
		public abstract bool DetectCheck();
		public abstract void ResetDetect();
		#endregion
	}
}
