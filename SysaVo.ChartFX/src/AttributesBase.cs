using System;
using System.Drawing;
using SysaVo.ChartFX;

namespace SysaVo.ChartFX.Base
{
	/// <summary>
	/// The drawing settings of a chart, series or point: gallery, type mask, colours, border,
	/// markers and point labels. Series and point overrides are applied onto a clone of the
	/// chart-wide set while painting.
	/// </summary>
	internal abstract class AttributesBase
	{
		#region Gallery
		internal Gallery			m_nGallery;
		internal int				m_nGalleryIndex;
		internal IGalleryType		m_pGalleryType;
		internal IGalleryTypeEx		m_pGalleryTypeEx;
		internal GalleryProp		m_dwTypeProp;
		internal ChartType			m_dwTypeMask;
		internal Stacked			m_nStacked;
		internal SmoothFlags		m_nSmoothFlags;
		internal IAxisBase			m_axis;
		#endregion

		#region Colours, border and fill
		internal Color				m_clrFore;
		internal Color				m_clrBack;
		internal LineInfo			m_Border;
		internal BorderEffect		m_nBorderEffect;
		internal Scheme				m_nScheme;
		internal short				m_nPattern;
		internal Image				m_image;
		internal short				m_nVolume;
		internal short				m_nCylSides;
		internal short				m_nSeparateSlice;
		#endregion

		#region Markers
		internal MarkerShape		m_nMarkerShape;
		internal short				m_nMarkerSize;
		internal short				m_nMarkerStep;
		#endregion

		#region Point labels and links
		internal Font				m_fontLabel;
		internal Color				m_clrLabel;
		internal DT					m_wLabelAlign;
		internal short				m_nLabelAngle;
		internal string				m_sURL;
		internal bool				m_bPostback;
		#endregion

		#region Methods
		/// <summary>
		/// Number of series the gallery of these attributes takes for one of its elements.
		/// </summary>
		public abstract int GetReqSeries();

		/// <summary>
		/// A shallow copy of the same kind: value settings are copied, while the gallery object,
		/// axis, font and image stay shared with this instance.
		/// </summary>
		internal AttributesBase GetClone()
		{
			return (AttributesBase)MemberwiseClone();
		}

		internal bool IsType(ChartType type)
		{
			return (m_dwTypeMask & type) != 0;
		}

		internal void SetTypeFlag(ChartType type, bool bSet)
		{
			if (bSet)
				m_dwTypeMask |= type;
			else
				m_dwTypeMask &= ~type;
		}
		#endregion
	}
}
