using System;
using System.Drawing;
using SysaVo.ChartFX;

namespace SysaVo.ChartFX.Base
{
	/// <summary>
	/// The layout of the plot computed for one paint: control and plot rectangles, how many
	/// points and series are shown and the pixel spacing between them, the 3D depth, and the
	/// direction of the axes. The painters and the gallery objects read it through m_scaleInfo.
	/// </summary>
	public abstract class ScaleInfoBase
	{
		#region Layout state
		internal bool				m_bNeedResize;
		internal int				m_nValidated;
		internal bool				m_bPrint;
		internal PaintBar			m_wPaint;
		internal ScaleFlag			m_dwFlags;
		internal GalleryProp		m_dwTypeProp;
		internal bool				m_bHorizontal;
		internal bool				m_bUseXData;
		internal bool				m_bMultiStacked;
		internal int				m_nLogX;
		internal int				m_nLogY;
		#endregion

		#region Rectangles
		internal RECT				m_rcControl;
		internal RECT				m_rcChart;
		#endregion

		#region Points and series
		internal int				m_nNumMark;
		internal int				m_nScrollPos;
		internal int				m_nVisibleSeries;
		internal int				m_nDepth;
		internal int				m_nSideBySide;
		internal int				m_nFirstSer;
		internal int				m_nLastSer;
		internal int				m_nFirstVal;
		internal int				m_nLastVal;
		internal int				m_xyIncre;
		internal int				m_zIncre;
		#endregion

		#region Pixel metrics
		internal int				m_xyDist;
		internal int				m_nRemainder;
		internal int				m_iXsig;
		internal int				m_iSig;
		internal int				m_xyMin;
		internal int				m_xyMax;
		internal int				m_xyXMin;
		internal int				m_xyXMax;
		internal int				m_zDist;
		internal int				m_zMax;
		internal int				m_zDesp;
		internal int				m_zSig;
		internal int				m_x3DSig;
		internal int				m_xWall;
		internal int				m_zWall;
		internal bool				m_bFloor;
		#endregion

		#region Colours and tooltips
		public abstract string GetInfoString(PaintMarkBase pms, string sMask, HitType nHitType, int nHitSerie, int nHitPoint, GetInfoStringFlag wFlags);
		public abstract Color GetSeriesColor(int nSeries);
		public abstract Color GetElementColor(ElementColor elem, Color color);
		#endregion
	}
}
