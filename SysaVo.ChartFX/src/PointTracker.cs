/*
 * Lets the user inspect, recolor and drag one data point of a chart. The constructor collects up
 * to three attribute override sets, and GetAttribute and ApplyAttribute search them in order
 * before falling back to chart-wide values. A drag runs through MouseTrack, which decides whether
 * it may start, then BeginMouseTrack, MouseTracking and EndMouseTrack. BeginMouseTrack records the
 * value axis and the offsets that MouseTracking reads, so it must run first. MouseTracking turns
 * each pointer position back into data values and writes them into the data store unless an event
 * handler claims them.
 */
using System;
using System.Windows;
using System.Runtime.Serialization.Formatters;
using System.Drawing;
using System.Windows.Forms;

namespace SysaVo.ChartFX
{
    internal sealed class PointTracker : SysaVo.ChartFX.Base.IUIObjectTrack, SysaVo.ChartFX.Base.IUIObject
	{
		private Chart chart;
		private ScaleInfo scaleInfo;
		/// <summary>
		/// Searched in order: the exact point, the same point index across all series (series -1),
		/// then the series. Unfilled slots stay null and are skipped.
		/// </summary>
		private PointAttributes[] attributeSets;
		/// <summary>
		/// Gap between the value under the pointer at drag start and the stored value, so the point
		/// moves with the pointer instead of jumping to it. Example: clicking at 12.5 on a point
		/// holding 10 gives 2.5, and a later pointer value of 15 stores 12.5.
		/// </summary>
		private double yOffset;
		/// <summary>
		/// Assigned only when the scale uses X data; MouseTracking subtracts it in every case but
		/// stores the X result only in that case.
		/// </summary>
		private double xOffset;
		/// <summary>
		/// Chosen in BeginMouseTrack and read by MouseTracking.
		/// </summary>
		private Axis valueAxis;
        internal int seriesIndex;
        internal int pointIndex;
        internal SysaVo.ChartFX.Base.HitType hitType;
        /// <summary>
        /// EndMouseTrack sets this to empty, so MouseTrack refuses a new drag until it is assigned
        /// again.
        /// </summary>
        internal Rectangle dragRegion;
        /// <summary>
        /// Passed to InvalidateMarker; galleryValue is forwarded only when galleryProp has the 64
        /// bit set, otherwise 0 is passed.
        /// </summary>
        internal SysaVo.ChartFX.Base.GalleryProp galleryProp;
        internal int galleryValue;
        public PointTracker(Chart chart,int nSeries,int nPoint)
		{
            this.chart = chart;
            scaleInfo = chart.Scale;
            seriesIndex = nSeries;
            pointIndex = nPoint;
            hitType = SysaVo.ChartFX.Base.HitType.HitPoint;
            // With neither tag collection, attributeSets stays null and every lookup goes straight
            // to the chart-wide fallbacks.
            if (this.chart.pointTags != null || this.chart.serieTags != null)
            {
                int i = 0;
                attributeSets = new PointAttributes[4];
                if (this.chart.pointTags != null)
                {
                    attributeSets[i++] = this.chart.pointTags.GetExactPointAttributes(nSeries, nPoint);
                    attributeSets[i++] = this.chart.pointTags.GetExactPointAttributes(-1, nPoint);
                }
                if (this.chart.serieTags != null)
                    attributeSets[i++] = this.chart.serieTags.TryGetSeries(nSeries);
            }
        }
        /// <summary>
        /// Falls back to chart-wide values only for URL, Color and PostBack; any other attribute
        /// absent from every set returns null.
        /// </summary>
        private object GetAttribute(SysaVo.ChartFX.Base.AttributeCode nAttr)
		{
			object val;
			if (attributeSets != null)
			{
				foreach (PointAttributes w in attributeSets)
				{
					if (w != null)
					{
						val = w.OverRideValue(nAttr);
						if (val != null)
							return val;
					}
				}
			}

			// Color depends on the coloring mode. Example: point 3 of series 1 gets color 3 when
			// the chart is single-colored and color 1 otherwise.
			switch (nAttr)
			{
				case SysaVo.ChartFX.Base.AttributeCode.URL: return chart.Attributes.m_sURL;
				case SysaVo.ChartFX.Base.AttributeCode.Color: return scaleInfo.GetSeriesColor(chart.Attributes.IsSingleColored() ? pointIndex : seriesIndex);
				case SysaVo.ChartFX.Base.AttributeCode.PostBack: return chart.Attributes.m_bPostback;
			}

			return null;
		}
        /// <summary>
        /// Writes only to the first set that already overrides the attribute, so the most specific
        /// existing override changes and the broader ones are kept. It then flags all properties as
        /// changed.
        /// </summary>
        private void ApplyAttribute(SysaVo.ChartFX.Base.AttributeCode nAttr, object nValue)
		{  
            if (attributeSets != null)
            {
                foreach (PointAttributes w in attributeSets)
                {
                    if (w != null)
                    {
                        object val = w.OverRideValue(nAttr);
                        if (val != null)
                        {
                            w.SetAttribute(nAttr, nValue); chart.SetPropChanged(SysaVo.ChartFX.Base.SetPropFlag.All);
                            return;
                        }
                    }
                }
            }
            // With no existing override, only Color is applied, to the same point or series that
            // GetAttribute reads from. Any other attribute is dropped.
            switch (nAttr)
            {
                case SysaVo.ChartFX.Base.AttributeCode.Color:
                    if (chart.Attributes.IsSingleColored())
                        chart.Point[pointIndex].Color = (Color)nValue;
                    else chart.Series[seriesIndex].Color = (Color)nValue;
                    break;
            }
		}
		public string GetString(SysaVo.ChartFX.Base.UIString nType)
        {
            switch (nType)
            {
                case SysaVo.ChartFX.Base.UIString.Name:
                    {
                        PaintMarkPainter pm = new PaintMarkPainter(chart, true, true);
                        return scaleInfo.GetInfoString(pm, chart.m_nUnit, hitType, seriesIndex, pointIndex, 0);
                    }
                case SysaVo.ChartFX.Base.UIString.URL:
					return (string)GetAttribute(SysaVo.ChartFX.Base.AttributeCode.URL);
            }
            return null;
        }
		public Color GetColor(SysaVo.ChartFX.Base.UIColor nColor)
        {
            switch (nColor)
            {
                case SysaVo.ChartFX.Base.UIColor.Background:
					// Any other color kind returns Color.Empty.
					return (Color)GetAttribute(SysaVo.ChartFX.Base.AttributeCode.Color);
            }
            return System.Drawing.Color.Empty;
        }
        public int GetCommandMenu(object objControl,int x,int y)
        {
            SysaVo.ChartFX.Base.ICommandBar bar = scaleInfo.OwnerChart.Commands;
            // The command's enabled state follows the chart's AllowEdit style each time the menu
            // is requested.
            bar.GetCommandFromPos(30).Enabled = chart.GetStyle(ChartStyle.AllowEdit);
            return 36;
        }
		public SysaVo.ChartFX.Base.HitType HitType
		{
			get { return hitType; }
		}
        void SysaVo.ChartFX.Base.IUIObject.OnCommandEvent(object objSource,SysaVo.ChartFX.Base.CommandsEventArgs evt)
		{
			System.Resources.ResourceSet cd;
			switch((SysaVo.ChartFX.Base.CommandID)evt.nID) 
			{
				case SysaVo.ChartFX.Base.CommandID.ChangePropMarker:
					// Only a normal notification selects a marker; other notifications jump to
					// ChangePropMarkerColor, which does nothing.
					if(evt.nNotify == SysaVo.ChartFX.Base.CommandEventNotify.Normal)
					{
						chart.FindPropMarker(seriesIndex, evt.nID2);
						break;
					}
					goto case SysaVo.ChartFX.Base.CommandID.ChangePropMarkerColor;
				case SysaVo.ChartFX.Base.CommandID.LMChangePropMarker:
					// The marker index passed on is this command's ID plus nID2.
					chart.FindPropMarker(seriesIndex, (int)SysaVo.ChartFX.Base.CommandID.LMChangePropMarker + evt.nID2);
					break;
				case SysaVo.ChartFX.Base.CommandID.ChangeFont:	
						{
							// PointLabelFont has no chart-wide fallback, so this is null unless an
							// override set holds a font. If the dialog returns the same font
							// object, nothing is applied.
							Font font = (Font)GetAttribute(SysaVo.ChartFX.Base.AttributeCode.PointLabelFont);
							Font newfont = GraphicsUtil.ShowFontDialog(font);
							if (font == newfont) goto case SysaVo.ChartFX.Base.CommandID.ChangePropMarkerColor;
							ApplyAttribute(SysaVo.ChartFX.Base.AttributeCode.PointLabelFont, newfont);
						}
					break;
				case SysaVo.ChartFX.Base.CommandID.PointMarkerColor:
					// nID2 indexes the chart's color palette.
					ApplyAttribute(SysaVo.ChartFX.Base.AttributeCode.Color, chart.ColorManager.Colors[evt.nID2]);
					break;
				case SysaVo.ChartFX.Base.CommandID.TranslateGalleryProperties:	
					cd = chart.GetResourceSet("UI.PropertyFrame", typeof(ResourceAnchor));
					SysaVo.ChartFX.UI.PropertyFrame.ShowObject(chart.PlotArea,chart,this,cd,1);
					break;
				case SysaVo.ChartFX.Base.CommandID.ChangePropMarkerColor:
					break;
			}
        }
		bool SysaVo.ChartFX.Base.IUIObject.MouseTrack(int x,int y)
        {
			// A drag needs AllowDrag and the 4096 bit in the scale's type properties; only then is
			// the point's region tested.
			if (!chart.AllowDrag || ((int)scaleInfo.m_dwTypeProp & 4096) == 0)
				return false;

			return dragRegion.Contains(x, y);
		}
		SysaVo.ChartFX.Base.UITrackDirection SysaVo.ChartFX.Base.IUIObjectTrack.BeginMouseTrack(int x, int y)
        {            
            // On horizontal charts the screen axes are swapped, so x always feeds the X axis and y
            // the value axis.
            if (scaleInfo.m_bHorizontal)
                GraphicsUtil.SwapInts(ref x, ref y);
            double m_daXStart = chart.AxisX.PixelToValue(x);
		    double m_daYStart;
			object oIndex = GetAttribute(SysaVo.ChartFX.Base.AttributeCode.AxisYIndex);
			// Without an AxisYIndex override, axis 0 is used.
			valueAxis = chart.Axis[oIndex!=null ? (int)oIndex : 0];
            m_daYStart = valueAxis.PixelToValue(y);

            yOffset = m_daYStart - chart.dataStore.GetRawValue(seriesIndex, pointIndex);
			if (scaleInfo.m_bUseXData) xOffset = m_daXStart - chart.dataStore.GetXValue(seriesIndex, pointIndex);
           
            // Without X data only the value can change, so the drag is locked to the direction of
            // the value axis.
            if (!scaleInfo.m_bUseXData)
                return scaleInfo.m_bHorizontal ? SysaVo.ChartFX.Base.UITrackDirection.Horizontal : SysaVo.ChartFX.Base.UITrackDirection.Vertical;
            return SysaVo.ChartFX.Base.UITrackDirection.Both;
        }
		void SysaVo.ChartFX.Base.IUIObjectTrack.MouseTracking(int x, int y)
        {            
			double OldXValue, OldYValue;
            bool bValChanged = false;
            // Uses the same swap as BeginMouseTrack, so the offsets it recorded still line up.
            if (scaleInfo.m_bHorizontal)
                GraphicsUtil.SwapInts(ref x, ref y);
            OldXValue = chart.AxisX.PixelToValue(x) - xOffset;
		    OldYValue = valueAxis.PixelToValue(y) - yOffset;

			// Each value is first offered to OnDataChangedByUser as text. If a handler sets
			// handled, the stored value is left as it is.
			PointLabelEventArgs evt = new PointLabelEventArgs(OldYValue.ToString(),seriesIndex,pointIndex,valueAxis);
			chart.OnDataChangedByUser(evt);
			if (!evt.handled) 
			{
				chart.dataStore.SetRawValue(seriesIndex,pointIndex,OldYValue);
				bValChanged = true;
			}

			if (scaleInfo.m_bUseXData) 
			{
				evt = new PointLabelEventArgs(OldXValue.ToString(),seriesIndex,pointIndex,chart.AxisX);
				chart.OnDataChangedByUser(evt);
				if (!evt.handled) 
				{
					chart.dataStore.SetXValue(seriesIndex,pointIndex,OldXValue);
					bValChanged = true;
				}
			}
			
			// When every change was handled, no tooltip or repaint happens.
			if (!bValChanged) return;
			if(chart.ShowTips)
			{
				string strLabel;
				if (scaleInfo.m_bUseXData)
					strLabel = string.Format("{0},{1}",chart.AxisX.GetFormat(true).FormatNumber(OldXValue),valueAxis.GetFormat(true).FormatNumber(OldYValue));
				else strLabel = valueAxis.GetFormat(true).FormatNumber(OldYValue);
				chart.PlotArea.Tooltips.SetToolTipText(strLabel);
			}
			// With X data the point can also move sideways, so the whole plot area is repainted.
			// Otherwise only the marker is redrawn, along with the data editor when it is shown.
			if (scaleInfo.m_bUseXData)
            {
                chart.PlotArea.Invalidate();
                return;
            }
            
            chart.PlotArea.InvalidateMarker(pointIndex, galleryProp, (((int)galleryProp & 4) != 0) &&
                !(pointIndex == scaleInfo.m_nScrollPos), false, (((int)galleryProp & 64) != 0) ? galleryValue : 0);
            if (chart.DataEditor)
			    chart.dataEditor.Invalidate();
        }
        void SysaVo.ChartFX.Base.IUIObjectTrack.EndMouseTrack(int x,int y)
        {
            // Clearing the region blocks further drags, and clearing the tooltip removes the last
            // value shown during the drag.
            dragRegion = Rectangle.Empty;
			if(chart.ShowTips)
				chart.PlotArea.Tooltips.SetToolTipText(string.Empty);
        }
    };
}
