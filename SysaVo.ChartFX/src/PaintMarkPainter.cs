/*
 * Paints a chart's markers by running the chart's gallery painter once per marker over the visible
 * series and points. The constructor clones the chart attributes, adjusts the clone and the 3D
 * view to what the gallery supports, and can fit a 3D layout. After that, BeginPaint sets the
 * bounds and the marker count, and PaintMarkers repeats BeginLoop, SelectObjects,
 * PaintCurrentMarker and EndLoop until that count reaches zero. BeginLoop loads attributes and
 * computes positions, SelectObjects builds brushes and pens, PaintCurrentMarker clips, raises
 * events, paints and labels, and EndLoop moves to the next series or point. All steps share
 * iteration state in fields such as m_nCurSer, m_nCurVal and the stack accumulators, so they must
 * run in that order. EndPaint disposes the drawing objects, and Restore puts back the Y axis style
 * that the contour setup changes.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using SysaVo.ChartFX;
using SysaVo.ChartFX.Base;
namespace SysaVo.ChartFX
{
	/// <summary>
	/// Paints the markers of a chart.
	/// </summary>
	internal sealed partial class PaintMarkPainter : PaintMarkBase
	{
		/// <summary>
		/// Y axis Style2 read in the constructor; Restore writes it back after the contour setup
		/// adds ValuesUseHorizontally.
		/// </summary>
		public AxisStyle		SavedAxisStyle;
		/// <summary>
		/// Attribute set for the current series; SelectPoint clones per-point attributes from it,
		/// and LoadSeriesAttributes rebuilds it from BaseAttributes when series tags exist.
		/// </summary>
		public AttributesBase	ActiveAttributes;
		/// <summary>
		/// Clone of the chart attributes with the type mask adjusted by the gallery properties;
		/// per-series attribute sets are cloned from it, so the chart's own attributes stay
		/// untouched.
		/// </summary>
		public AttributesBase	BaseAttributes;
		public Chart			OwnerChart;
		private ColorPalette	m_palette;
		/// <summary>
		/// Colours used when the fill brush and border pens were last built; SelectObjects compares
		/// against them to skip rebuilding, and BeginPaint resets them to Empty so the first marker
		/// always differs.
		/// </summary>
		private Color			m_clrLastFore = Color.Empty;
		private Color			m_clrLastBack = Color.Empty;
		/// <summary>
		/// Set by BeginPaint in detect mode when stacking keeps the series order from being
		/// reversed.
		/// </summary>
		public bool				StackReversed;
		/// <summary>
		/// View replaced by BeginFlatView, kept so EndFlatView can put it back; null means there is
		/// nothing to restore.
		/// </summary>
		private IView3D			m_px3DSaved = null;

		/// <summary>
		/// Snapshots the chart settings into the painter and its base fields. With bIsDetecting it
		/// sets up for hit detection, and with bPrepare3D it also fits the 3D layout.
		/// </summary>
		internal PaintMarkPainter(Chart chart, bool bIsDetecting, bool bPrepare3D)
		{
			OwnerChart = chart;
			m_scaleInfo = chart.Scale;
			m_palette = chart.ColorManager;
			m_bDetecting = bIsDetecting;
			m_px3D = chart.view3DSettings;

			// Set on every construction, before the guard below, so the X-data flag follows the
			// current scale.
			if (m_scaleInfo.m_bUseXData)
				m_flags |= PaintMarkFlags.UseXValue;

			// Only the call that raises the counter to 1 runs the setup below; any later call
			// keeps just the fields set above.
			if (++m_nValidated > 1)
				return;

			m_nStackedVal = OwnerChart.Attributes.m_nStacked;
			m_nDepthVal = OwnerChart.View3DDepth;
			m_b3DViewVal = m_px3D.Show3DView;
			m_dwTypeExVal = OwnerChart.TypeEx;
			m_dwMultiMask = OwnerChart.Attributes.MultiFlags;

            // A clone, so clearing or adding type bits below never changes the chart's own
            // attributes.
            BaseAttributes = OwnerChart.Attributes.GetClone();

			// attributes info
			ActiveAttributes = BaseAttributes;
			// Same object as BaseAttributes at this point, so scaling the marker size here also
			// scales it in BaseAttributes.
			m_attributesThis = BaseAttributes;
			m_attributesThis.m_nMarkerSize = (short)XScrToPrn(m_attributesThis.m_nMarkerSize);

			// data info
            ChartDataStore data = OwnerChart.dataStore;

			m_data = data;
			m_axis = m_attributesThis.m_axis;
			m_axisX = OwnerChart.AxisX;
			m_nSerie = data.SeriesCount;
			m_nPoint = data.PointCount;

			// preserve the old settings for some of these options
			SavedAxisStyle = OwnerChart.AxisY.Style2;

			SetGalleryProperties(OwnerChart.Attributes.m_dwTypeProp);

			// the gallery doesn't allow labels below the values
			if ((m_dwTypeProp & GalleryProp.AllowLabelBelow) == 0)
				BaseAttributes.m_dwTypeMask &= ~ChartType.LabelBelow;

			// the gallery is always drawn flat
			if ((m_dwTypeProp & GalleryProp.NearBack) != 0)
				BaseAttributes.m_dwTypeMask &= ~ChartType.Chart3D;

			// the gallery can't be shown with a rotated 3D view
			if ((m_dwTypeProp & GalleryProp.NoView3D) != 0 && m_b3DViewVal)
			{
				// The view is cloned before it is changed, so the chart's view3DSettings object
				// keeps its rotated view.
				m_px3D = (IView3D)m_px3D.Clone();
				m_px3D.Show3DView = m_b3DViewVal = false;
			}

			// Block runs only when IsMulti(MultiFlag.NoMulti) is false. Clustered is added only
			// when nothing is stacked and multi-multi stacking is off.
			if (!IsMulti(MultiFlag.NoMulti))
			{
				// the gallery doesn't do multi-multi, so disable them now
				if ((m_dwTypeProp & GalleryProp.NoMultiMulti) != 0)
					BaseAttributes.m_dwTypeMask &= ~ChartType.Clustered;
				else if ((m_dwTypeProp & GalleryProp.Multi) != 0 && m_nStackedVal == 0 && !IsMulti(MultiFlag.MultiMultiStacked))
					BaseAttributes.m_dwTypeMask |= ChartType.Clustered;

				// the gallery doesn't support stacking, force no stacking
				if ((m_dwTypeProp & GalleryProp.Stacking) == 0)
					m_nStackedVal = 0;

				// some gallery need the labels below the values
				if ((m_dwTypeProp & GalleryProp.HasLabelBelow) != 0)
					BaseAttributes.m_dwTypeMask |= ChartType.LabelBelow;

				// Contour is drawn as a view straight down: 90 degrees on X, no Y rotation and no
				// perspective, on a cloned view with Chart3D forced on.
				if (OwnerChart.Attributes.m_nGallery == Gallery.Contour)
				{
					m_px3D = (IView3D)m_px3D.Clone();

					m_px3D.AngleX = 90;
					m_px3D.AngleY = 000;
					m_px3D.Perspective = 0;
					m_px3D.Show3DView = m_b3DViewVal = true;

					BaseAttributes.m_dwTypeMask |= ChartType.Chart3D;
					// Depth follows the control's aspect ratio, so the contour's z extent scales
					// with its width relative to its height.
					m_nDepthVal = GraphicsUtil.MulDiv(100, m_scaleInfo.m_rcControl.Width, m_scaleInfo.m_rcControl.Height);

					Axis axis = OwnerChart.AxisY;
					// This changes the chart's own Y axis, which is why SavedAxisStyle is captured
					// above and written back by Restore.
					axis.Style2 |= AxisStyle.ValuesUseHorizontally;
				}
			}

			// Without Chart3D, every later projection uses the default View3D instance and the
			// rotated view is off. This holds even if a contour setup above turned it on.
			if ((BaseAttributes.m_dwTypeMask & ChartType.Chart3D) == 0)
			{
				m_b3DViewVal = false;
				m_px3D = View3D.GetInstance();
			}

			// Final stacking and type mask after every adjustment become the current attributes
			// used while painting.
			m_attributesThis.m_nStacked = m_nStackedVal;
			m_attributesThis.m_dwTypeMask = BaseAttributes.m_dwTypeMask;

			// detection settings
			if (bIsDetecting)
			{
				// Detection paints on a cloned view without a shadow, so the chart's view keeps
				// its shadow.
				if (m_px3D.Shadow != Shadow.None)
				{
					m_px3D = (IView3D)m_px3D.Clone();
					m_px3D.Shadow = Shadow.None;
				}
				// ForeColor is dropped from the multi mask, and Minimal forces the later colour
				// choices to black and white (black frames and labels, hatch fills, white
				// backgrounds).
				m_dwMultiMask &= ~MultiFlag.ForeColor;
				m_dwTypeExVal |= ChartTypeEx.Minimal |
                    ChartTypeEx.AxesExternal |
                    ChartTypeEx.DelayedDelete;
			}

			// Apply3DLayout reads the Chart3D bit, so it has to run after the type mask is final.
			if (bPrepare3D)
				Apply3DLayout();
		}

		/// <summary>
		/// Undoes the Y axis style change made by the contour setup; call it once painting with
		/// this painter is done.
		/// </summary>
		public override void Restore()
		{
			OwnerChart.AxisY.Style2 = SavedAxisStyle;
		}

		/// <summary>
		/// For 3D charts, grows the control rectangle along z by the depth margin (converted to
		/// printer units) on both ends, then selects the view with the chart rectangle inflated by
		/// the same margin. Other charts are left unchanged.
		/// </summary>
		internal void Apply3DLayout()
		{
			if (IsType(ChartType.Chart3D))
			{
				// Depth margin in printer units; it is used as a negative front z and added beyond
				// m_zMax at the back.
				int percent = XScrToPrn(OwnerChart.depthMargin);

				//Resize the chart window so 3D Galleries fit.
				m_px3D.Resize(ref m_scaleInfo.m_rcControl, -percent, m_scaleInfo.m_zMax + percent, 1);

				RECT rect = m_scaleInfo.m_rcChart;
				rect.Inflate(percent, percent);

				m_px3D.SelectView(ref m_scaleInfo.m_rcControl, ref rect, -percent, m_scaleInfo.m_zMax + percent);
			}
		}

		/// <summary>
		/// Sets up iteration for one pass and returns whether there is anything to paint. With
		/// bAxis false it only resets the per-pass flags and returns true. Otherwise it computes
		/// the point and series bounds, the steps, the starting cluster, the first visible series
		/// and m_nValues, which is marks × visible series. PaintMarkers loops until EndLoop has
		/// decremented m_nValues to zero.
		/// </summary>
		public override bool BeginPaint(bool bAxis)
		{
			m_bAxis = bAxis;
			m_rcChart = (Rectangle)m_scaleInfo.m_rcChart;
			m_bFirst = true;
			m_nOldSer = m_nOldVal = -1;
			StackReversed = false;

			// Without axis mode, no bounds or marker count are computed.
			if (!bAxis)
				return true;

			int nNumMarks;
			// No marks on the scale means nothing to paint.
			if (m_scaleInfo.m_nNumMark == 0)
				return false;

			// Clamps to the points left after scrolling: 10 marks, 25 points and scroll 20 give 5.
			nNumMarks = Math.Min(m_scaleInfo.m_nNumMark, OwnerChart.dataStore.PointCount - m_scaleInfo.m_nScrollPos);

			// get real boundaries
			m_nFirstSer = m_scaleInfo.m_nFirstSer;
			m_nLastSer = m_scaleInfo.m_nLastSer;
			// With the numbers above, first 0 becomes 20 and last 9 is clamped to 4, then becomes
			// 24.
			m_nFirstVal = Math.Min(m_scaleInfo.m_nFirstVal, nNumMarks - 1) + m_scaleInfo.m_nScrollPos;
			m_nLastVal = Math.Min(m_scaleInfo.m_nLastVal, nNumMarks - 1) + m_scaleInfo.m_nScrollPos;

			// On an inverted X axis both bounds shift by the points not shown, m_nPoint −
			// nNumMarks.
			if (OwnerChart.AxisX.Inverted)
			{
				m_nFirstVal += m_nPoint - nNumMarks;
				m_nLastVal += m_nPoint - nNumMarks;
			}

			// get increments
			m_xyIncre = m_scaleInfo.m_xyIncre;
			m_zIncre = m_scaleInfo.m_zIncre;

			// in the detect mode, display in reverse order
			if (m_bDetecting)
			{
				// Detect mode walks the points in reverse drawing order by swapping the bounds and
				// negating the step.
				GraphicsUtil.SwapInts(ref m_nFirstVal, ref m_nLastVal);
				m_xyIncre = -m_xyIncre;

				// Series are reversed too only when nothing is stacked; with stacking the series
				// order is kept and StackReversed reports it.
				if (m_attributesThis.m_nStacked == 0 && !m_scaleInfo.m_bMultiStacked)
				{
					m_zIncre = -m_zIncre;
					GraphicsUtil.SwapInts(ref m_nFirstSer, ref m_nLastSer);
				}
				else
					StackReversed = true;
			}

			// Cluster and side start at index 0 when stepping forward and at their last index when
			// stepping backward.
			m_nCluster = (m_zIncre > 0) ? 0 : m_scaleInfo.m_nDepth - 1;
			m_nSide = (m_zIncre > 0) ? 0 : m_scaleInfo.m_nSideBySide - 1;
			// Number of series left in the current cluster; AdvanceCluster counts it down and
			// moves on to the next cluster when it reaches zero.
			m_nThisCluster = OwnerChart.GetSerie(this, m_nFirstSer, MultiFlag.NoMulti).GetRequiredSeries();

			// If no series between the first and last is visible, the loop below returns false.
			m_nCurSer = m_nFirstSer;
			m_nCurVal = m_nFirstVal;

			// begin painting at the first visible serie
			while (!OwnerChart.GetSerie(this, m_nCurSer, MultiFlag.Visibility).Visible)
			{
				if (m_nCurSer == m_nLastSer)
					return false;
				m_nCurSer += m_zIncre;
			}

			// Pixel positions of −1 mark that no previous marker exists yet.
			m_xyValue = m_xyIndex = -1;
			m_brushClipped = new SolidBrush(Color.Gray);
			// compute the total number of values to paint
			m_nValues = nNumMarks * m_scaleInfo.m_nVisibleSeries;

			// get minimum and maximum values for DateTime axis
			OwnerChart.AxisX.GetMinMax(out m_dxMin, out m_dxMax);

			// Cleared so the first SelectObjects of this pass always builds fresh brushes and
			// pens.
			m_clrLastFore = Color.Empty;
			m_clrLastBack = Color.Empty;

			return m_nValues > 0;
		}

		/// <summary>
		/// Disposes the drawing objects built during painting; a detecting painter builds none, so
		/// it disposes nothing.
		/// </summary>
		public override void EndPaint()
		{
			if (!m_bDetecting)
			{
				if (m_brushClipped != null)
					m_brushClipped.Dispose();
				if (m_brushFill != null)
					m_brushFill.Dispose();
				if (m_fontPoint != null)
					m_fontPoint.Dispose();
				if (m_penBorder != null)
					m_penBorder.Dispose();
				if (m_penMarker != null)
					m_penMarker.Dispose();
                m_udtLabels.Dispose();
                m_udtLabelsInvert.Dispose();
            }
		}

		/// <summary>
		/// Prepares the current marker (m_nCurSer, m_nCurVal). It loads series attributes when the
		/// series changes, then calls SelectPoint. Connected galleries select the previous point
		/// (m_nOldVal) and skip the first value, while other galleries select the current point. It
		/// then looks up the data index and computes the stacked value. In axis mode it also
		/// computes the baseline and value pixels, the marker's z and whether the marker is
		/// painted.
		/// </summary>
		public override void BeginLoop()
		{
			// Reloaded for every marker, so flags added while handling the previous marker start
			// over from the chart's mask.
			m_dwMultiMask = OwnerChart.Attributes.MultiFlags;
			int nSeries, n;
			double d;

			// select the attributes of a new series
			nSeries = m_nCurSer;
			// For non-compound galleries, series attributes are reloaded only when the series
			// differs from the last marker's.
			if ((m_dwTypeProp & GalleryProp.Compound) == 0)
			{
				if (m_nCurSer != m_nOldSer)
				{
					m_nClipped = m_nOldClipped = Outside.None;
					m_nHidden = 0;

					// take this step twice, so all things concerning multimulti are setup
					LoadSeriesAttributes(nSeries);

					// A WaitMulti gallery may report a different series for its MultiSeries
					// attribute; that series' attributes are then loaded instead.
					if ((m_dwTypeProp & GalleryProp.WaitMulti) != 0)
					{
						n = (int)m_attributesThis.m_pGalleryType.GetAttr(m_attributesThis.m_nGalleryIndex,
							GalleryAttribute.MultiSeries, 0, this);
						if (n != nSeries)
						{
							nSeries = n;
							LoadSeriesAttributes(nSeries);
						}
					}

					// Must follow the attribute load because it reads the axis and gallery
					// properties that load just set.
					PrepareSeries(nSeries);

					// this has to be done always because the axis min/max could have changed
					if ((m_nAccumulate & ACCUMFLAG.ReCalcTotalSeries) != 0)
					{
						m_dAcumMin = m_dAcumMax = 0;
						m_dTotalSeries = OwnerChart.dataStore.GetMaxAbsoluteSum(m_nCurSer);
					}
				}
			}
			else if (m_nCurSer != m_nOldSer)
			{
				// Compound galleries keep one attribute set, so a series change only restarts the
				// stack accumulators.
				m_dAcumMin = m_dAcumMax = 0;

				if ((m_nAccumulate & ACCUMFLAG.ReCalcTotalSeries) != 0)
				{
					m_dTotalSeries = OwnerChart.dataStore.GetMaxAbsoluteSum(m_nCurSer);
				}
			}

			// select a new point only if this is a single marker, a first marker, the 
			// first marker of this user series, or a new user series.

			if (!m_bConnected || m_nCurVal != m_nFirstVal)
				SelectPoint(nSeries, m_bConnected ? m_nOldVal : m_nCurVal);

			// get the index of the current mark
			m_nIndex = OwnerChart.dataStore.GetDataIndex(m_nCurSer, m_nCurVal);

			// m_nIndex, looked up just above, indexes Values, XValues and the empty-point test for
			// the rest of this marker.
			m_bPaint = true;

			// only paint if this not is just for detection
			if (!m_bAxis)
			{
                // Without axis mode only the value and the accumulators advance; no pixel
                // positions are computed.
                ComputeMarkerValue();
				return;
			}

			// compute marker positions

			m_xyDist = m_scaleInfo.m_xyDist;
			// add one to avoid gaps between markers
			if (m_scaleInfo.m_nRemainder != 0 && (int)(m_nCurVal*OwnerChart.AxisX.PixelFactor) + m_scaleInfo.m_xyDist != (int)((m_nCurVal + 1)*OwnerChart.AxisX.PixelFactor + 0.5))
				m_xyDist ++;

			// Bar width is m_nVolume percent of the slot, e.g. 80 percent of 11 gives 8. The slot
			// is widened by one pixel when rounding would leave a gap: with PixelFactor 10.5,
			// m_xyDist 10 and point 1, 10 + 10 = 20 differs from (int)(21 + 0.5) = 21, so the slot
			// becomes 11.
			m_xyWidth = m_xyDist*m_attributesThis.m_nVolume/100;

			// get the effective total value for this series
			if (m_nCurVal != m_nOldVal)
			{
				// A new point starts the stacks from zero.
				m_dAcumMin = m_dAcumMax = 0;
				if ((m_nAccumulate & ACCUMFLAG.ReCalcTotalValue) != 0)
				{
					// Sum of the point's absolute values across series. It is divided by 100 so a
					// value divided by it yields a percent: values 30 and 70 give 1, and 30
					// becomes 30.
					m_dTotalValue = OwnerChart.dataStore.GetAbsoluteSum(m_nCurVal);
					if (OwnerChart.AxisY.LabelsFormat.Format != AxisFormat.DateTime)
						m_dTotalValue /= 100;
				}
			}

			// get the effective value for this marker
			if (OwnerChart.dataStore.InitialValues != null && (m_dwTypeProp & GalleryProp.UseInitialValues) != 0)
				d = OwnerChart.dataStore.InitialValues[m_nIndex];
			else if (OwnerChart.dataStore.Values[m_nIndex] >= 0)
			{
				// The baseline is the current top of the positive stack, or m_fZero when nothing
				// is stacked yet. It is read before ComputeMarkerValue adds this marker's value.
				if ((d = m_dAcumMax) == 0)
					d += m_fZero;
			}
			else
			{
				// Negative values build on the negative stack; when that is still 0 the baseline
				// is m_fZero as well.
				if ((d = m_dAcumMin) == 0)
					d = m_fZero - d;
			}

			// Called after the baseline is read so the baseline excludes this marker. The baseline
			// is then clamped to the axis range before it becomes m_xyZero.
			ComputeMarkerValue();

			// limit to the min-max
			if (d > m_dMax)
				d = m_dMax;
			else if (d < m_dMin)
				d = m_dMin;

			// get the zero pixel (contrary of the marker origin in the object)
			m_xyZero = m_axis.ValueToPixel(d);

			// store the index for other 'global' computations
			GetMarkerPos();

			// Countdown of markers still to suppress after an empty point.
			if (m_nHidden != 0)
				m_nHidden--;

			// compute clipping for this marker
			if (OwnerChart.dataStore.IsEmptyPoint(m_nIndex))	// the value has the NaN associated so it is hidden
			{
				// Empty point: the value pixel is set at the axis minimum. A connected gallery
				// with no pending count gets 2, so this marker and the next one are not painted
				// (the next call lowers the count to 1) and the one after that is. Other galleries
				// add 1, so only this marker is suppressed.
				m_xyValue = m_scaleInfo.m_xyMin;	// get just about the limit
				if (m_bConnected && m_nHidden == 0)		// line chart must draw the NaN one more time
					m_nHidden = 2;
				else
					m_nHidden++;				// the point needs not to be drawn
			}
			else
				m_xyValue = m_axis.ValueToPixel(m_dValue);

			// the value is hidden because it's outside
			m_bPaint = (m_bPaint && m_nHidden == 0);

			// The marker is centred in its cluster's depth slot: cluster 2, m_zDist 20 and
			// m_zWidth 16 give 40 + 2 = 42.
			m_p3DMarker.z = m_nCluster*m_scaleInfo.m_zDist + (m_scaleInfo.m_zDist - m_zWidth)/2;
		}

		/// <summary>
		/// Moves the iteration to the next marker as the gallery requested. A non-zero
		/// nChangeSeries steps across series first and wraps to the next point after the last
		/// series. A non-zero nChangePoint steps across points and moves to the next series after
		/// the last point. It always consumes one unit of m_nValues.
		/// </summary>
		public override void EndLoop(int nChangeSeries, int nChangePoint)
		{
			// save clipping info for line charts
			m_nOldSer = m_nCurSer;
			// Saved first; BeginLoop and SelectPoint of the next marker compare against these
			// values.
			m_nOldVal = m_nCurVal;

			if (nChangeSeries != 0)
			{
				// bNewGallery is set once the search wraps to the next point.
				bool bFound, bNewGallery = false;
				bool bClusterChanged = false;

				int nCluster = m_nCluster;
				Gallery galNext;

				// see what is the NEXT serie to be shown
				do
				{
					// Cleared each round; it is set only when the step stays on the same point and
					// moves to another series.
					bClusterChanged = false;
					if (m_nCurSer == m_nLastSer)
					{
						// After the last series the search wraps to the first series. The point
						// advances unless it is already the last one, and the cluster and side are
						// reset for the new point.
						m_nCurSer = m_nFirstSer;

						if (m_nCurVal != m_nLastVal)
						{
							bNewGallery = true;
							m_nCurVal += m_xyIncre;

							m_nCluster = (m_zIncre > 0) ? 0 : m_scaleInfo.m_nDepth - 1;
							m_nSide = (m_zIncre > 0) ? 0 : m_scaleInfo.m_nSideBySide - 1;
							m_nThisCluster = OwnerChart.GetSerie(this, m_nCurSer, MultiFlag.NoMulti).GetRequiredSeries();
						}
					}
					else
					{
						// Moving to the next series within a point is what can end the current
						// cluster.
						bClusterChanged = true;
						m_nCurSer += m_zIncre;
					}

					bool bVisible;
					bVisible = OwnerChart.GetSerie(this, m_nCurSer, MultiFlag.Visibility).Visible;
					galNext = OwnerChart.GetSerie(this, m_nCurSer, MultiFlag.NoMulti).Gallery;
					// With multi visibility, an invisible series is skipped; continue jumps to the
					// loop test, which repeats because bFound is false.
					if ((IsMulti(MultiFlag.Visibility)))
					{
						if (!bVisible)
						{
							bFound = false;
							continue;
						}
					}

					// Counts the cluster down only when the series changed within the same point.
					if (bClusterChanged)
						AdvanceCluster();

					// Without multi-multi any reached series is accepted. With it, the series must
					// have the same gallery and still be in the cluster the search started in.
					bFound = (!IsMulti(MultiFlag.NoMulti) ||				// no multimulti at all
						(m_attributesThis.m_nGallery == galNext &&			// multimulti, galleries match
						nCluster == m_nCluster));							// and the cluster is the same

					// On the last point without a wrap there is nothing further to find, so the
					// point goes back to the first value and the search stops.
					if (!bFound && !bNewGallery && m_nCurVal == m_nLastVal)	// nothing was found
					{
						m_nCurVal = m_nFirstVal;
						break;
					}
				}
				while (!bFound);
			}

			// Point stepping: on the last point the iteration moves to the next series (skipping
			// invisible ones under multi visibility) and starts again at the first point. On the
			// last point of the last series nothing moves.
			if (nChangePoint != 0)
			{
				if (m_nCurVal == m_nLastVal)
				{
					if (m_nCurSer != m_nLastSer)
					{
						m_nCurVal = m_nFirstVal;
						do
						{
							m_nCurSer += m_zIncre;
						}
						while (m_nCurSer != m_nLastSer && (IsMulti(MultiFlag.Visibility) && !OwnerChart.GetSerie(this, m_nCurSer, MultiFlag.Visibility).Visible));
						AdvanceCluster();
					}
				}
				else
					m_nCurVal += m_xyIncre;
			}

			// One marker consumed; PaintMarkers stops when this reaches zero.
			m_nValues--;
		}

		/// <summary>
		/// Counts down the series left in the current cluster. Only when the count reaches zero
		/// does it decide whether the stack continues or restarts, and whether the cluster index or
		/// the side index moves.
		/// </summary>
		private void AdvanceCluster()
		{
			// Series still remain in this cluster, so nothing else changes yet.
			if (--m_nThisCluster != 0)
				return;

			// compute next cluster
			bool bLastSer;
			bool bGalChanged, bValuesChanged;

			SeriesAttributes prop;
			// The series just left, one step back against the direction of travel.
			int nLastSer = m_nCurSer - m_zIncre;

			SeriesAttributes propLast = OwnerChart.GetSerie(this, nLastSer, MultiFlag.NoMulti);
			Gallery galLast = propLast.Gallery;
			GalleryProp gpLast = propLast.GalleryProperties;


			prop = OwnerChart.GetSerie(this, m_nCurSer, MultiFlag.NoMulti);
			Gallery gallery = prop.Gallery;
			GalleryProp gp = prop.GalleryProperties;

			// if multimulti and we moved one serie backwards to go to the next serie,
			// and this serie has something stacked or we moved foward and the serie we
			// came from has stacked values, don't let stacked values accumulate across
			// multimulti element borders
			if (m_scaleInfo.m_bMultiStacked)
			{
				// the serie we moved to is a serie that has multimulti and adds to the
				// existing stacked values
				bLastSer = OwnerChart.GetSerie(this, m_nCurSer, MultiFlag.MultiMultiStacked).Stacked
					&& (gp & GalleryProp.Stacking) != 0;

				// Stepping backward, the stack continues only if the series just left was stacked
				// in a stacking gallery and the new series is in the same stacking gallery.
				if (m_zIncre < 0)
				{
					// backwards, check if the serie on which we started had something
					// stacked on it
					bValuesChanged = OwnerChart.GetSerie(this, nLastSer, MultiFlag.MultiMultiStacked).Stacked
						&& (gpLast & GalleryProp.Stacking) != 0;
					// Any break in that chain counts as a change and restarts the stacks.
					bGalChanged = !bValuesChanged || (gp & GalleryProp.Stacking) == 0 || !(gallery == galLast);
				}
				else
					bGalChanged = !bLastSer || (gpLast & GalleryProp.Stacking) == 0 || !(gallery == galLast);
			}
			else
			{
				// Outside multi-stacking, any stacking keeps the stack running across clusters;
				// without stacking every cluster restarts it.
				bLastSer = !(m_attributesThis.m_nStacked == 0);
				bGalChanged = !bLastSer;
			}

			// every gallery element that has multimulti as one serie will get multimulti checked
			// multistacked will control if that multimulti is stacked or not
			if (bGalChanged)
				m_dAcumMin = m_dAcumMax = 0;

			// serie for the next comparison
			m_nThisCluster = prop.GetRequiredSeries();

			// Clustered charts move to the next depth slot, and the return leaves the side index
			// unchanged. Otherwise multi-multi or paired galleries move to the next side-by-side
			// slot.
			if (bGalChanged)
			{
				if (IsType(ChartType.Clustered))
				{
					m_nCluster += m_zIncre;
					return;
				}
				else if (!IsMulti(MultiFlag.NoMulti) || (gpLast & GalleryProp.Paired) != 0)
					m_nSide += m_zIncre;
			}
		}

		/// <summary>
		/// Paints every marker of the pass set up by BeginPaint. It builds a clip region, runs
		/// BeginLoop, SelectObjects, PaintCurrentMarker and EndLoop until m_nValues is zero, and
		/// passes the gallery's change requests from the paint into EndLoop. It then frees the
		/// region and clears the selected marker.
		/// </summary>
		internal void PaintMarkers(IGraphicsEx gx)
		{
			int i1 = 0, i2 = 1;

			// Painting always runs in non-detect mode, whatever the constructor was given.
			m_bDetecting = false;

			// save clipping regions and boundaries
			m_regionFull = gx.Graphics.Clip;

			// The clip area extends the chart rectangle to cover the depth offset upward and to
			// the right. With rectangle (10,20,100,50) and m_zDesp 8 it becomes (10,12,108,58),
			// keeping the bottom at 70.
			Rectangle rc = new Rectangle(m_rcChart.X, m_rcChart.Y, m_rcChart.Width, m_rcChart.Height);
			rc.Width += m_scaleInfo.m_zDesp;
			rc.Height += m_scaleInfo.m_zDesp;
			rc.Y -= m_scaleInfo.m_zDesp;
			m_regionClip = new Region(rc);

			// Ends only when EndLoop has counted m_nValues down to zero.
			while (m_nValues != 0)
			{
				BeginLoop();
				SelectObjects();
				PaintCurrentMarker(out i1, out i2);
				EndLoop(i1, i2);
			}

			// The region is freed and both fields are cleared, so nothing refers to them after
			// painting.
			m_regionClip.Dispose();
			m_regionClip = null;
			m_regionFull = null;

			// make this marker non existant
			m_px3D.SelectMarker(gx, -1, -1);
		}

		/// <summary>
		/// Paints the current marker. It first applies the marker step, then computes whether the
		/// value or X lies outside the axis range and, for segments, where they cross the clip
		/// rectangle. For each crossing it paints an extra gallery step at the edge, then paints
		/// the marker itself between the pre-paint and paint events and finally draws its point
		/// label. The change requests of the last gallery paint are returned to the caller.
		/// </summary>
		internal void PaintCurrentMarker(out int nChangeSeries, out int nChangePoint)
		{
			int i, nFirst, nStep;
			double x;

			Outside nOut = 0;
			bool bHidden;
			double dMin, dMax;		// min and max values for axis Y
			double dValue;
			int nConnectResult = 0;
			IntPoint[] auiPoints = new IntPoint[3];

			m_px3D.SelectMarker(m_gx, m_nCurSer, m_nCurVal);

			// suppress the marker on the points skipped by the marker step
			m_nOriginalMarkerShape = m_attributesThis.m_nMarkerShape;
			i = m_nCurVal;
			// A negative step shifts the count. For connected galleries, step 3 shows points 0, 3,
			// 6 and step −3 shows points 1, 4, 7. For other galleries, step 3 shows points 2, 5, 8
			// and step −3 shows points 0, 3, 6. Steps 0 and 1 show every point.
			if (m_attributesThis.m_nMarkerStep < 0)
			{
				nStep = -m_attributesThis.m_nMarkerStep;

				i += nStep - 1;
			}
			else
				nStep = Math.Max(m_attributesThis.m_nMarkerStep, (short)1);

			// A connected gallery also hides the marker while the previous point is clipped.
			if (m_bConnected)
			{
				// for line galleries the marker of a clipped point is suppressed too
				if (m_nClipped != Outside.None || (i%nStep) != 0)
					m_attributesThis.m_nMarkerShape = MarkerShape.None;
			}
			else
			{
				if (((i + 1)%nStep) != 0)
					m_attributesThis.m_nMarkerShape = MarkerShape.None;
			}

			// Empty points skip the range checks, so their nOut stays 0.
			bHidden = OwnerChart.dataStore.IsEmptyPoint(m_nIndex);	// whether the point is hidden or not

			// compute clipping region (only for valid points)
			if (!bHidden)
			{
				dMin = m_dMin;
				dMax = m_dMax;

				// Which side counts as Min or Max depends on the axis direction: a negative
				// m_dFactor swaps them.
				if (m_dValue < dMin)
					nOut |= m_dFactor < 0 ? Outside.Max : Outside.Min;
				if (m_dValue > dMax)
					nOut |= m_dFactor < 0 ? Outside.Min : Outside.Max;

				// XY data is also checked against the X axis range, swapped the same way for a
				// negative PixelFactor.
				if (m_scaleInfo.m_bUseXData)
				{
					x = OwnerChart.dataStore.XValues[m_nIndex];
					dMin = m_dxMin;
					dMax = m_dxMax;

					if (x < dMin)
						nOut |= (OwnerChart.AxisX.PixelFactor < 0) ? Outside.MaxX : Outside.MinX;
					if (x > dMax)
						nOut |= (OwnerChart.AxisX.PixelFactor < 0) ? Outside.MinX : Outside.MaxX;
				}

				// compute where the segment to this point crosses the clipping rectangle
				if ((m_dwTypeProp & GalleryProp.MarkersBelow) == 0 && m_nOldHidden < 2)
				{
					// Clip box in scale pixels; the segment runs from the previous marker's pixel
					// position to this one. Segments are clipped unless the gallery draws markers
					// below or the previous point is still pending hidden.
					RECT rcClip = new RECT(m_scaleInfo.m_xyXMin, m_scaleInfo.m_xyMin,
						m_scaleInfo.m_xyXMax, m_scaleInfo.m_xyMax);
					RECT rectSigns = new RECT(m_xyLastIndex, m_xyLastValue, m_xyIndex, m_xyValue);

					// Segment crossing is computed only for connected, unstacked, non-Normal
					// galleries past the first value. In every other case ClipSegment just returns
					// the end point clamped into the box.
					ClipSegment(ref rcClip, ref rectSigns, m_scaleInfo.m_iXsig, m_scaleInfo.m_iSig,
						m_bConnected && m_nCurVal != m_nFirstVal && m_attributesThis.m_nStacked == 0
						&& !m_scaleInfo.m_bMultiStacked && (m_dwTypeProp & GalleryProp.Normal) == 0,
						m_scaleInfo.m_bUseXData, nOut, m_nClipped, ref auiPoints, ref nConnectResult);
				}
			}

			m_xyLastValue = m_xyValue;
			m_xyLastIndex = m_xyIndex;
			m_nOldClipped = m_nClipped;

			// Saved because the edge painting below shifts m_nFirstVal temporarily.
			nFirst = m_nFirstVal;

			// this implementation is ugly as hell but fast
			if (nConnectResult > 1)
			{
				dValue = m_dValue;
				m_dValue = double.MaxValue;

				i = m_nLastVal;
				m_nLastVal += (m_nLastVal > m_nFirstVal) ? 1 : -1;
				bool bTmp = m_bPaint;
				// The entry point is painted only when the previous point was not outside on X.
				m_bPaint = (m_nClipped & (Outside.MinX | Outside.MaxX)) == 0;
				m_xyIndex = auiPoints[0].X;
				m_xyValue = auiPoints[0].Y;
				GetPointPos();
				PaintGalleryMarker(out nChangeSeries, out nChangePoint);
				m_nFirstVal += (m_nLastVal > m_nFirstVal) ? -1 : 1;
				m_bPaint = bTmp;

				m_nOldClipped = Outside.Min;

				// A third point means the segment both entered and left the box, so the exit
				// crossing is painted too, as an unclipped point.
				if (nConnectResult > 2)
				{
					m_nClipped = Outside.None;

					m_xyIndex = auiPoints[1].X;
					m_xyValue = auiPoints[1].Y;

					GetPointPos();
					PaintGalleryMarker(out nChangeSeries, out nChangePoint);
				}
				m_dValue = dValue;
				m_nLastVal = i;
			}

			// The last point from ClipSegment is the clamped end of the segment, so the marker
			// itself is drawn there.
			if (nConnectResult != 0)
			{
				m_xyIndex = auiPoints[nConnectResult - 1].X;
				m_xyValue = auiPoints[nConnectResult - 1].Y;
			}
			else if (nOut != 0 && (m_dwTypeProp & GalleryProp.MarkersBelow) == 0)
				m_bPaint = false;

			// This marker's outside flags become the previous state for the next marker.
			m_nClipped = nOut;

			// A pre-paint handler that sets handled suppresses the gallery paint, and the paint
			// event afterwards reports the projected centre.
			bool bEvPaintMarker = IsType(ChartType.EventPaintMarker)
				&& !m_bDetecting && !bHidden;

			PaintMarkerEventArgs eventPaintMarkerArgs;
			if (bEvPaintMarker)
			{
                eventPaintMarkerArgs = new PaintMarkerEventArgs(
					m_gx.Graphics, m_nCurSer, m_nCurVal, new Point(0,0));
				OwnerChart.OnPrePaintMarker(eventPaintMarkerArgs);
				if (eventPaintMarkerArgs.handled)
					m_bPaint = false;
			}


			GetPointPos();
			PaintGalleryMarker(out nChangeSeries, out nChangePoint);
			// Restores the first bound that the edge steps moved.
			m_nFirstVal = nFirst;

			m_nOldHidden = m_nHidden;
			m_xyIndex = m_xyLastIndex;
			m_xyValue = m_xyLastValue;

			Point center;
			center = m_px3D.Proyect(ref m_p3DMarker);
			// show point label
			if (!m_bConnected && !bHidden)
				ShowPointLabel(ref center,false);

			// Restores the shape changed by the marker step.
			m_attributesThis.m_nMarkerShape = m_nOriginalMarkerShape;
			if (bEvPaintMarker)
                OwnerChart.OnPaintMarker(new PaintMarkerEventArgs(
                    m_gx.Graphics, m_nCurSer, m_nCurVal, new Point(center.X, center.Y)));
		}

		/// <summary>
		/// Runs the gallery's paint for the current marker and clears m_bFirst, so only the first
		/// paint after BeginPaint, or after a PrepareSeries without multi-multi, sees it set.
		/// </summary>
		internal void PaintGalleryMarker(out int nChangeSeries, out int nChangePoint)
		{
			m_attributesThis.m_pGalleryType.Paint(m_attributesThis.m_nGalleryIndex, this, out nChangeSeries, out nChangePoint);
			m_bFirst = false;
		}

		/// <summary>
		/// Draws the value label at p2D when the marker is not clipped, labels are on and the
		/// painter is not detecting. bDelayedLabel labels the previous point instead: m_nCurVal is
		/// moved to it temporarily and is put back on every path.
		/// </summary>
		public override void ShowPointLabel(ref Point p2D, bool bDelayedLabel)
		{
			if ((m_nClipped == Outside.None) &&
				!(m_bDetecting) &&
				(IsType(ChartType.PointLabels)))
			{
				int xOffset, yOffset;

				// compute offsets of the label

				xOffset = m_xLabelOffset + m_xLabelUserOffset;
				yOffset = m_yLabelOffset + m_yLabelUserOffset;

				// get the value

				double dValue;
				int nIndex;
				int nOldVal = m_nCurVal;

				if (bDelayedLabel)
				{
					nIndex = OwnerChart.dataStore.GetDataIndex(m_nCurSer,m_nOldVal);
					m_nCurVal = m_nOldVal;

				}
				else
				{
					nIndex = m_nIndex;
				}
				dValue = OwnerChart.dataStore.Values[nIndex];
				
				// A value equal to 1e108 gets no label.
				if (dValue == 1e108)
				{
					m_nCurVal = nOldVal;
					return;
				}

				// A negative value with a zero baseline has its label placed on the opposite side:
				// the offsets are mirrored, and the text uses an alignment flipped along the value
				// direction.
				if (dValue < 0 && m_fZero == 0.0)	// use the other format
				{
					if (m_scaleInfo.m_bHorizontal)
					{
						p2D.Y += yOffset;
						p2D.X -= xOffset;
					}
					else
					{
						p2D.Y -= yOffset;
						p2D.X += xOffset;
					}

					// The flipped text object is built once and reused until it is disposed in
					// EndPaint. The angle is kept in tenths of a degree.
					if (m_udtLabelsInvert.IsEmpty)
					{
						DT dtAlign = m_wLabelAlign;
						int lAngle = m_attributesThis.m_nLabelAngle*10;

						if (m_scaleInfo.m_bHorizontal)
						{
							if ((m_wLabelAlign & DT.VCenter) == 0)
							{
								dtAlign &= ~DT.HorMask;
								if ((m_wLabelAlign & DT.Right) != 0)
									dtAlign |= DT.Left;
								else
									dtAlign |= DT.Right;
							}
						}
						else
						{
							if ((m_wLabelAlign & DT.HCenter) == 0)
							{
								dtAlign &= ~DT.VerMask;
								if ((m_wLabelAlign & DT.Top) != 0)
									dtAlign |= DT.Bottom;
								else
									dtAlign |= DT.Top;
							}
						}

						m_udtLabelsInvert = DrawText.FromDT(m_attributesThis.m_clrLabel,
							DT.NoClip | DT.NoPrefix | dtAlign, lAngle, lAngle);
					}

					// opposite format
					m_attributesThis.m_axis.ShowPointLabel(this, dValue, ref p2D, ref m_udtLabelsInvert);
				}
				else
				{
					p2D.Y += yOffset;
					p2D.X += xOffset;

					m_attributesThis.m_axis.ShowPointLabel(this, dValue, ref p2D, ref m_udtLabels);
				}
				m_nCurVal = nOldVal;

			}
		}


		/// <summary>
		/// Sets m_xyIndex, the marker's pixel along the category axis. For XY data it converts the
		/// point's X value. Otherwise the category position is counted from ScaleMin, or down from
		/// ScaleMax when the axis has the Offset style. Interval galleries are shifted half a
		/// category toward the middle: point 3 with ScaleMin 0 maps to 3.5, and with ScaleMax 10
		/// under Offset to 6.5.
		/// </summary>
		public override void GetMarkerPos()
		{
			double d;
			Axis axis = OwnerChart.AxisX;

			// special case for x-y plots
			if ((m_flags & PaintMarkFlags.UseXValue) != 0)
			{
				m_dXValue = OwnerChart.dataStore.XValues[m_nIndex];

				// get the index of the marker on the screen
				m_xyIndex = axis.ValueToPixel(m_dXValue);
				return;
			}

			// get the position of the marker (index is used also for the label)
			if ((axis.Style2 & AxisStyle.Offset) != 0)
			{
				d = axis.ScaleMax - m_nCurVal;
				if ((m_dwTypeProp & GalleryProp.Interval) != 0)
					d -= 0.5;
			}
			else
			{
				d = m_nCurVal + axis.ScaleMin;
				if ((m_dwTypeProp & GalleryProp.Interval) != 0)
					d += 0.5;
			}

			// get the index of the marker on the screen
			m_xyIndex = axis.ValueToPixel(d);
		}

		/// <summary>
		/// Clips a segment from (rcLine.left, rcLine.top) to (rcLine.right, rcLine.bottom) against
		/// rcClip. It writes the points to paint into points and their count into nPoints, which
		/// starts at 0 when called from PaintCurrentMarker. All coordinates are first multiplied by
		/// the axis signs so the clip box grows in both directions, and the results are multiplied
		/// back at the end.
		/// </summary>
		internal void ClipSegment(ref RECT rcClip, ref RECT rcLine, int xSig, int ySig, bool bConnect, bool bUseX,
			Outside nOut, Outside nOldOut, ref IntPoint[] points, ref int nPoints)
		{
			rcClip.left *= xSig;
			rcClip.top *= ySig;
			rcClip.right *= xSig;
			rcClip.bottom *= ySig;

			rcLine.left *= xSig;
			rcLine.top *= ySig;
			rcLine.right *= xSig;
			rcLine.bottom *= ySig;

			// Crossings are searched only when bConnect is set. Either early return below leaves
			// nPoints unchanged, without even the end point.
			if (bConnect)
			{
				Outside nBoth = nOut | nOldOut;

				// Both ends outside on the same X side: there is no X crossing to compute.
				if ((nBoth & (Outside.MinX | Outside.MaxX)) != 0 && (nOut & (Outside.MinX | Outside.MaxX)) == (nOldOut & (Outside.MinX | Outside.MaxX)))
					return;
				// Same outside state at both ends and neither end outside on Y: there is no Y
				// crossing to compute.
				if (nOut == nOldOut && ((nBoth & (Outside.Min | Outside.Max)) == 0))
					return;

				int top = Math.Min(rcLine.top, rcLine.bottom);
				int bottom = Math.Max(rcLine.top, rcLine.bottom);
				// Overlap of the clip box and the segment's bounding box, inclusive of the far
				// edges (+1); ClipAtY and ClipAtX search within it.
				RECT rectOut = new RECT(
					Math.Max(rcClip.left, Math.Min(rcLine.left, rcLine.right)),
					Math.Max(rcClip.top, top),
					Math.Min(rcClip.right, Math.Max(rcLine.left, rcLine.right)) + 1,
					Math.Min(rcClip.bottom, bottom) + 1);

				if (!rectOut.IsEmpty())
				{
					if ((nBoth & (Outside.Min)) != 0)
						ClipAtY(ref rcLine, ref rectOut, ref points, ref nPoints, rcClip.top);

					if ((nBoth & (Outside.Max)) != 0)
						ClipAtY(ref rcLine, ref rectOut, ref points, ref nPoints, rcClip.bottom);
				}

				if (bUseX)
				{
					// When the value also crossed Y, the X search uses the segment's full vertical
					// span.
					if ((nBoth & (Outside.Min | Outside.Max)) != 0)
					{
						rectOut.top = top;
						rectOut.bottom = bottom + 1;
					}

					if ((nBoth & (Outside.MinX)) != 0)
						ClipAtX(ref rcLine, ref rectOut, ref points, ref nPoints, rcClip.left);

					if ((nBoth & (Outside.MaxX)) != 0)
						ClipAtX(ref rcLine, ref rectOut, ref points, ref nPoints, rcClip.right);
				}
			}

			// this section is here to guarantee that the point closest to the pivot is p[0]
			if (nPoints == 2 && Math.Abs(points[0].X - rcLine.left) > Math.Abs(points[1].X - rcLine.left))
			{
				GraphicsUtil.SwapInts(ref points[0].X, ref points[1].X);
				GraphicsUtil.SwapInts(ref points[0].Y, ref points[1].Y);
			}

			// The segment end is always appended last, so the array holds at most two crossings
			// plus the end, which is its three slots.
			points[nPoints].X = rcLine.right;
			points[nPoints].Y = rcLine.bottom;
			nPoints++;

			// make sure there all inside the clip rectangle
			for (int i2 = 0; i2 < nPoints; i2++)
			{
				// Clamps every point into the box and then restores the real signs.
				if (points[i2].X < rcClip.left)
					points[i2].X = rcClip.left;
				else if (points[i2].X > rcClip.right)
					points[i2].X = rcClip.right;

				if (points[i2].Y < rcClip.top)
					points[i2].Y = rcClip.top;
				else if (points[i2].Y > rcClip.bottom)
					points[i2].Y = rcClip.bottom;

				points[i2].X *= xSig;
				points[i2].Y *= ySig;
			}
		}


		/// <summary>
		/// Copies the index and value pixels into m_p3DMarker; horizontal charts swap them so the
		/// value runs along x.
		/// </summary>
		public override void GetPointPos()
		{
			if (m_scaleInfo.m_bHorizontal)
			{
				m_p3DMarker.x = m_xyValue;
				m_p3DMarker.y = m_xyIndex;
			}
			else
			{
				m_p3DMarker.x = m_xyIndex;
				m_p3DMarker.y = m_xyValue;
			}
		}

		/// <summary>
		/// Sets m_dValue. Without accumulation it is the raw value. Otherwise the value is made
		/// absolute if the gallery requires it and turned into a percent for 100% stacking, then
		/// added to the negative or the positive stack. For example, 30, −10 and 20 give 30, −10
		/// and 50.
		/// </summary>
		private void ComputeMarkerValue()
		{
			if (m_nAccumulate == ACCUMFLAG.None)
			{
				m_dValue = OwnerChart.dataStore.Values[m_nIndex];
				return;
			}

			// GetValue rather than Values is the source when accumulating.
			m_dMarkerValue = OwnerChart.dataStore.GetValue(m_nIndex);
			if ((m_dwTypeProp & GalleryProp.AbsoluteAccumulate) != 0)
				m_dMarkerValue = Math.Abs(m_dMarkerValue);

			if ((m_nAccumulate & ACCUMFLAG.Percentage) != 0)
				m_dMarkerValue /= m_dTotalValue;

			// accumulate the new value
			if (m_dMarkerValue < 0)	// negative value means accumulate negative
				m_dValue = m_dAcumMin = m_dAcumMin + m_dMarkerValue;
			else
				m_dValue = m_dAcumMax = m_dAcumMax + m_dMarkerValue;
		}

		/// <summary>
		/// Paints subsequent galleries flat. XY mode is enabled only when X values exist and the
		/// gallery uses them. NearBack galleries on a 3D chart temporarily get the default view and
		/// lose Chart3D, which EndFlatView must undo.
		/// </summary>
		internal void BeginFlatView()
		{
			m_px3DSaved = null;

			if (OwnerChart.dataStore.XValues != null && (m_dwTypeProp & GalleryProp.XYValue) != 0)
				m_flags |= PaintMarkFlags.UseXValue;
			else
				m_flags &= ~PaintMarkFlags.UseXValue;

			if ((m_dwTypeProp & GalleryProp.NearBack) != 0 && IsType(ChartType.Chart3D))
			{
				// it needs a clean 3d-style for 2d proyection
				m_px3DSaved = m_px3D;
				m_px3D = View3D.GetInstance();
				m_attributesThis.m_dwTypeMask &= ~ChartType.Chart3D;
			}
		}

		/// <summary>
		/// Undoes BeginFlatView only if it swapped the view.
		/// </summary>
		internal void EndFlatView()
		{
			if (m_px3DSaved != null)
			{
				// restore the 3d view
				m_attributesThis.m_dwTypeMask |= ChartType.Chart3D;
				m_px3D = m_px3DSaved;
			}			
		}

		/// <summary>
		/// Paints the per-series gallery cells. With depth above 1 and a compound gallery, or with
		/// NoMulti, each series gets its own grid cell, painted flat with its label centred above
		/// the cell. Otherwise one flat paint covers the whole chart.
		/// </summary>
		internal void PaintSeriesLabels(IGraphicsEx gx, LabelList labels)
		{
			int cy, cx;
			// Minimal charts label in black; others use the decoration colour.
			Color cClr = (IsTypeEx(ChartTypeEx.Minimal)) ? Color.Black : m_scaleInfo.GetElementColor(ElementColor.Decoration, Color.Empty);
			DrawText udt = new DrawText(cClr, StringAlignment.Center, StringAlignment.Near);
			
			// add space needed for the labels
			if ((m_scaleInfo.m_nDepth > 1))
			{
				if ((((m_scaleInfo.m_dwTypeProp & GalleryProp.Compound) != 0) || (IsMulti(MultiFlag.NoMulti))))
				{
					int nRows = ComputeGridColumns();
					string sText;

					m_nCurSer = m_scaleInfo.m_nFirstSer;
					int i2 = 0;
					// Each step advances by the series the gallery needs, so a cell can span
					// several series.
					while (m_nCurSer <= m_scaleInfo.m_nLastSer)
					{
						m_nFirstSer = m_nLastSer = m_nCurSer;
						SelectSeries(m_nCurSer);

						Point pPrint;

						// DirectionY galleries get no cell here, and the cell index does not
						// advance for them.
						if (!IsType(ChartType.DirectionY))
						{
							cy = SetClusterBounds(nRows, i2, m_attributesThis.m_nVolume);
							BeginFlatView();
							// The change requests are discarded; cell painting does not iterate.
							PaintGalleryMarker(out cx, out cx);
							EndFlatView();

							if (labels != null && labels.Count != 0)
							{
								sText = labels[m_nCurSer];
								// cy is the cell's vertical inset from SetClusterBounds, so the
								// label sits just above the shrunk cell.
								pPrint = new Point((m_rcChart.Left + m_rcChart.Right) / 2, m_rcChart.Top - cy);
								udt.DrawString(gx, m_fontLabels, sText, pPrint);
							}
							i2++;
						}
						m_nCurSer += m_attributesThis.GetReqSeries();
					}
				}
				else
				{
					m_nCurSer = m_nFirstSer = m_scaleInfo.m_nFirstSer;
					m_nLastSer = m_scaleInfo.m_nLastSer;
					SetClusterBounds(1, -1, 100);
					SelectSeries(m_nCurSer);

					BeginFlatView();
					PaintGalleryMarker(out cx, out cx);
					EndFlatView();
				}
			}
			else
			{
				m_nCurSer = m_nFirstSer = m_scaleInfo.m_nFirstSer;
				m_nLastSer = m_scaleInfo.m_nLastSer;
				SetClusterBounds(1, -1, 100);
				SelectSeries(m_nCurSer);

				BeginFlatView();
				PaintGalleryMarker(out cx, out cx);
				EndFlatView();
			}

			// make this marker non existant
			m_px3D.SelectMarker(gx, -1, -1);

			udt.Dispose();
		}

		/// <summary>
		/// Picks a column count for laying out m_nDepth cells to match the chart's aspect ratio,
		/// then removes columns while the rows still fit. For a 400×200 chart with depth 5: ratio 2
		/// gives ceil(sqrt(10)) = 4 columns and 2 rows. Three columns still hold 5 (2 × 3 = 6), but
		/// two do not (2 × 2 = 4), so 3 is returned.
		/// </summary>
		internal int ComputeGridColumns()
		{
			double ratio = (double)m_scaleInfo.m_rcChart.Width/(double)m_scaleInfo.m_rcChart.Height;

			int nCol = (int)Math.Ceiling(Math.Sqrt(m_scaleInfo.m_nDepth*ratio));
			int nRow = (m_scaleInfo.m_nDepth + nCol - 1)/nCol;
			// Drops a column while the same number of rows would still hold every cell.
			for (; nRow*(nCol - 1) >= m_scaleInfo.m_nDepth; nCol--)
			{}
			return nCol;
		}

		/// <summary>
		/// With nCurr ≥ 0, sets m_rcChart to cell nCurr of an nCols-wide grid, shrunk by xShift and
		/// yShift, which come from nFactor. A negative nCurr uses the whole chart. It then sets
		/// m_zMax and the 3D view for that area and reloads the axis range. It returns the vertical
		/// shift so the caller can place a label above the cell.
		/// </summary>
		internal int SetClusterBounds(int nCols, int nCurr, int nFactor)
		{
			RECT rectSeparator;
			int cx, cy, nCol, nRow, xShift, yDepthGal, yShift;
			if (nCurr >= 0)
			{
				cx = m_scaleInfo.m_rcChart.Width;
				cy = m_scaleInfo.m_rcChart.Height;
				nCol = nCurr%nCols;
				nRow = nCurr/nCols;
				yDepthGal = (m_scaleInfo.m_nDepth + nCols - 1)/nCols;
				xShift = GraphicsUtil.MulDiv(cx, 100 - nFactor, 200*nCols);
				yShift = GraphicsUtil.MulDiv(cy, 100 - nFactor, 200*yDepthGal);
				rectSeparator = new RECT(m_scaleInfo.m_rcChart.left + GraphicsUtil.MulDiv(cx, nCol, nCols),
					m_scaleInfo.m_rcChart.top + GraphicsUtil.MulDiv(cy, nRow, yDepthGal),
					m_scaleInfo.m_rcChart.left + GraphicsUtil.MulDiv(cx, nCol + 1, nCols),
					m_scaleInfo.m_rcChart.top + GraphicsUtil.MulDiv(cy, nRow + 1, yDepthGal));

				m_rcChart = (Rectangle)rectSeparator;
				m_rcChart.Inflate(-xShift, -yShift);
			}
			else
			{
				rectSeparator = m_scaleInfo.m_rcControl;
				m_rcChart = (Rectangle)m_scaleInfo.m_rcChart;
				yShift = 0;
			}

			// Depth is taken from the cell width: directly for a rotated view, and through an
			// oblique 45-degree correction otherwise.
			if (IsType(ChartType.Chart3D))
			{
				if (m_px3D.Show3DView)
				{
					m_scaleInfo.m_zMax = GraphicsUtil.MulDiv(m_rcChart.Width, m_nDepthVal, 100);
				}
				else
				{
					double tmp;
					int currWidth = m_rcChart.Width;
					tmp = (double)m_nDepthVal*0.7071/100.0;
					m_scaleInfo.m_zMax = GraphicsUtil.MulDiv(
						currWidth - ((int)((currWidth + tmp)/(1.0 + tmp))), m_nDepthVal, 100);
				}

				RECT rectView = new RECT(m_rcChart.Left, m_rcChart.Top, m_rcChart.Right, m_rcChart.Bottom);
				m_px3D.SelectView(ref rectSeparator, ref rectView, 0, m_scaleInfo.m_zMax);
			}
			else
				m_scaleInfo.m_zMax = 0;

			// make sure the scale is still ok !!!
			m_attributesThis.m_axis.GetMinMax(out this.m_dMin, out this.m_dMax, true);
			return yShift;
		}

		/// <summary>
		/// Builds the shared state for percentage labels. It holds the number format with the axis
		/// decimals, the X axis label list and, when point labels are on, the measured size of a
		/// sample label at 100%.
		/// </summary>
		public override PercLabelInfo InitPercentageLabel()
		{
			PercLabelInfo percInfo;

			percInfo = new PercLabelInfo();
			percInfo.m_sb = new StringBuilder(128);
			percInfo.m_sFormat = "f" + m_axis.GetValueFormat(true).Decimals;

			IAxisBase axSec = OwnerChart.AxisX;

			// this is used just to know how many labels are there
			percInfo.m_pLabel = axSec.GetILabelList(out percInfo.m_nLabelCount);

			if (IsType(ChartType.PointLabels))
			{
				// remove all clutter and just print the normal label and let it
				// return the position for the hash
				percInfo.m_szSizeLabel = m_gx.MeasureString(
					GetPercentageLabel(percInfo, 1.0), m_fontLabels).ToSize();
			}
			return percInfo;
		}

		/// <summary>
		/// Builds the percentage label for the current point. A chart point-label mask takes
		/// precedence. Otherwise the text is the point's X label, then ": " when that label is
		/// non-empty, an optional value in brackets and the percent; 0.25 with one decimal yields
		/// "25.0%".
		/// </summary>
		public override string GetPercentageLabel(PercLabelInfo percLabel, double dRel)
		{
			if (OwnerChart.pointLabelMask != null)
				return m_scaleInfo.GetInfoString(
					this, OwnerChart.pointLabelMask, HitType.AxisLabelY,
					m_nCurSer, m_nCurVal,
					GetInfoStringFlag.None);

			StringBuilder sb = percLabel.m_sb;

			sb.Length = 0;
			sb.Append(percLabel.m_pLabel[m_nCurVal]);

			if (IsType(ChartType.PointLabels))
			{
				if (sb.Length != 0)
					sb.Append(": ");

				if (IsType(ChartType.Values))
				{
					sb.Append(" (");
					sb.Append(m_attributesThis.m_axis.GetValueFormat(true).FormatNumber(m_dMarkerValue));
					sb.Append(") ");
				}

				dRel *= 100;
				sb.Append(dRel.ToString(percLabel.m_sFormat));
				sb.Append("%");
			}
			return sb.ToString();
		}

		/// <summary>
		/// Applies series tags to a fresh clone of BaseAttributes and switches to it only if the
		/// tags applied. Series totals are recomputed when the accumulate flags ask for them.
		/// </summary>
		internal void ApplyPointAttributes(int nSeries)
		{
			if (OwnerChart.serieTags != null)
			{
				ActiveAttributes = BaseAttributes.GetClone();

				if (OwnerChart.serieTags.ApplyAttributesAt(nSeries, ActiveAttributes))
				{
					m_attributesThis = ActiveAttributes;
					SetGalleryProperties(m_attributesThis.m_dwTypeProp);
				}
			}

			if ((m_nAccumulate & ACCUMFLAG.ReCalcTotalSeries) != 0)
			{
				m_dAcumMin = m_dAcumMax = 0;
				m_dTotalSeries = OwnerChart.dataStore.GetMaxAbsoluteSum(m_nCurSer);
			}
		}

		/// <summary>
		/// Builds the attributes of series nSeries. With series tags, each series starts from a
		/// fresh clone, so overrides do not leak between series, and the palette colours are set
		/// before the tags so tags can replace them. Without tags the colours are written into
		/// ActiveAttributes itself. Polar charts skip series colours because SelectPoint colours
		/// them per point.
		/// </summary>
		internal void LoadSeriesAttributes(int nSeries)
		{
			if (OwnerChart.serieTags != null)
			{
				ActiveAttributes = BaseAttributes.GetClone();
				if (!IsType(ChartType.Polar))
					ApplySeriesColors(nSeries);

				OwnerChart.serieTags.ApplyAttributesAt(nSeries, ActiveAttributes);
				ActiveAttributes.m_nMarkerSize = (short)XScrToPrn(ActiveAttributes.m_nMarkerSize);
			}
			else if (!IsType(ChartType.Polar))
				ApplySeriesColors(nSeries);

			m_attributesThis = ActiveAttributes;
			SetGalleryProperties(m_attributesThis.m_dwTypeProp);
			m_axis = m_attributesThis.m_axis;
		}

		/// <summary>
		/// Readies a series after its attributes are loaded. In axis mode it reads the axis range
		/// and factor and sets m_fZero to 0 when the axis has the Zero style and its range spans 0,
		/// else to the minimum (−5..10 gives 0, 5..10 gives 5). It then fixes the marker shape and
		/// the depth width, and prepares the labels.
		/// </summary>
		internal void PrepareSeries(int nSeries)
		{
			// Forces the next SelectObjects to rebuild the fill brush and pens for the new series.
			m_dwMultiMask |= (MultiFlag.ForeColor | MultiFlag.Border);

			if (m_bAxis)
			{
				m_axis.GetMinMax(out m_dMin, out m_dMax, true);
				m_dFactor = m_axis.Factor;

				if ((m_axis.Style & AxisStyle.Zero) != 0 && m_dMin <= 0 && m_dMax >= 0)
					m_fZero = 0;
				else
					m_fZero = m_dMin;
			}

			// the gallery does not support markers
			if ((m_dwTypeProp & GalleryProp.Marker) == 0)
				m_attributesThis.m_nMarkerShape = MarkerShape.None;
			else if (!IsMulti(MultiFlag.Marker))
				m_attributesThis.m_nMarkerShape = OwnerChart.Attributes.m_nMarkerShape;

			// force the first clip point
			if (IsMulti(MultiFlag.NoMulti))
				m_bFirst = true;

			// compute marker volumes and positions
			if (m_scaleInfo.m_nDepth > 1)
				m_zWidth = m_scaleInfo.m_zDist*m_attributesThis.m_nVolume/100;
			else
				m_zWidth = m_scaleInfo.m_zDist;

			// does the gallery have serie labels? then force redo of the fonts so
			// stuff like serie names under pie chart is there
			bool bCompoundAndItsSerieName = ((m_dwTypeProp & GalleryProp.Compound) != 0);

			// the labels are prepared per point when there are point attributes
			if (OwnerChart.pointTags == null || bCompoundAndItsSerieName)
				PrepareLabels(bCompoundAndItsSerieName);
		}

		/// <summary>
		/// Loads the attributes of a series and then prepares it; the order matters because
		/// PrepareSeries reads what the load set.
		/// </summary>
		public override void SelectSeries(int nSeries)
		{
			LoadSeriesAttributes(nSeries);
			PrepareSeries(nSeries);
		}

		/// <summary>
		/// Applies per-point settings. Compound and polar galleries are coloured by point index.
		/// With point tags the point gets its own clone of ActiveAttributes, and a change to
		/// NoBorder or TransparentPointsOff forces the border pens to be rebuilt. It returns true
		/// only when point tags exist.
		/// </summary>
		public override bool SelectPoint(int nSeries, int nPoint)
		{
			// reset some first

			if ((m_dwTypeProp & GalleryProp.Compound) != 0 || IsType(ChartType.Polar))
			{
				ApplySeriesColors(m_nCurVal);
				m_dwMultiMask |= (MultiFlag.ForeColor | MultiFlag.Border);
			}

			if (OwnerChart.pointTags != null)
			{
				m_attributesThis = ActiveAttributes.GetClone();

				if (OwnerChart.pointTags.HasAttributeSet(nSeries, nPoint, m_attributesThis))
				{
					// the border settings have changed so reset the pen
					if (((m_attributesThis.m_dwTypeMask ^ ActiveAttributes.m_dwTypeMask) & (ChartType.NoBorder | ChartType.TransparentPointsOff)) != 0)
						m_dwMultiMask |= MultiFlag.Border;
				}
				PrepareLabels(false);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Sets the label colour and, when labels are shown or bForce is set, rebuilds the label
		/// font, alignment and offsets. The rebuild happens only on first use or when the font,
		/// angle or alignment varies per series.
		/// </summary>
		internal void PrepareLabels(bool bForce)
		{
			m_attributesThis.m_clrLabel = (IsTypeEx(ChartTypeEx.Minimal)) ? Color.Black : m_scaleInfo.GetElementColor(ElementColor.AxisLabel, m_attributesThis.m_clrLabel);

			// create the font for the labels
			if (bForce || IsType(ChartType.PointLabels))
			{
				if (m_fontLabels == null || IsMulti(MultiFlag.AxisLabelFont | MultiFlag.AxisLabelAngle | MultiFlag.LabelAlign))
				{
					int lAngle = (m_attributesThis.m_nLabelAngle*10);
					
					m_fontLabels = OwnerChart.GetPointLabelFont(m_attributesThis.m_fontLabel);

					int nHei, nHeiOffset;
					DT dtAlign = m_attributesThis.m_wLabelAlign;

					m_cyLabel = nHei = m_gx.GetFontHeight(m_fontLabels);
					nHeiOffset = nHei/2;

					// standard graph style, up and down
					if (BaseAttributes.m_nStacked != 0)
					{
						if ((dtAlign & DT.Top) != 0)
							dtAlign &= ~DT.Top;
						else if ((dtAlign & DT.Bottom) != 0)
						{
							dtAlign |= DT.Top;
							dtAlign &= ~DT.Bottom;
						}
						m_cyLabel = -m_cyLabel;
					}

					// initialize the switches for horiz/verti plots
					if (m_scaleInfo.m_bHorizontal)
					{
						// left and right are displayed vertically
						if ((dtAlign & DT.VCenter) != 0)
						{
							dtAlign &= ~(DT.HorMask | DT.VerMask);
							dtAlign |= DT.HCenter | DT.Left;
						}
						else
						{
							dtAlign &= ~(DT.HorMask);
							if ((dtAlign & DT.Bottom) != 0)
								dtAlign |= DT.Right;
							else
								dtAlign = DT.Left;
						}
					}

					// in the bottom case, the center is set, 
					// make sure an displacement is set
					if ((dtAlign & DT.HCenter) != 0)
					{
						dtAlign &= ~DT.VerMask;
						dtAlign |= DT.Bottom;

						if (lAngle != 0)
						{
							double dAngle;
							dAngle = GraphicsUtil.DegreesToRadians((double)lAngle/10);

							m_yLabelOffset = (int)(-Math.Cos(dAngle)*nHei/2);
							m_xLabelOffset = (int)(-Math.Sin(dAngle)*nHei/2);
						}
						else
						{
							m_yLabelOffset = - nHei/2;

							if (m_scaleInfo.m_bHorizontal && (dtAlign & DT.VCenter) == 0)
							{
								if ((dtAlign & DT.Right) != 0)
									m_xLabelOffset = -nHeiOffset/2;
								else
									m_xLabelOffset = nHeiOffset/2;
							}
							else
								m_xLabelOffset = 0;
						}
					}
					else
						m_yLabelOffset = m_xLabelOffset = 0;

					// User offsets are given in chart terms and swapped for horizontal charts,
					// with the Y offset negated because screen y grows downward.
					if (m_scaleInfo.m_bHorizontal)
					{
						m_xLabelUserOffset = OwnerChart.pointLabelOffsetY;
						m_yLabelUserOffset = -OwnerChart.pointLabelOffsetX;
					}
					else
					{
						m_xLabelUserOffset = OwnerChart.pointLabelOffsetX;
						m_yLabelUserOffset = -OwnerChart.pointLabelOffsetY;
					}

					m_udtLabels = DrawText.FromDT(m_attributesThis.m_clrLabel,
						DT.NoClip | DT.NoPrefix | dtAlign, lAngle, lAngle);

					m_wLabelAlign = dtAlign;
				}
			}
		}

		/// <summary>
		/// Gives the series its palette colour, a hatch pattern index equal to nSeries, and a
		/// soft-border shade of that colour as the back colour.
		/// </summary>
		public void ApplySeriesColors(int nSeries)
		{
			ActiveAttributes.m_nPattern = (short)nSeries;
			ActiveAttributes.m_clrFore = m_scaleInfo.GetSeriesColor(nSeries);
			ActiveAttributes.m_clrBack = GraphicsUtil.GetBorderColor(BorderEffect.SoftBorder, ActiveAttributes.m_clrFore);
		}


		/// <summary>
		/// Builds or reuses the fill brush, border pens and marker font for the current attributes;
		/// a detecting painter builds none. The brush and pens are rebuilt only when the multi mask
		/// asks for it or the colours differ from those used last time.
		/// </summary>
		public override void SelectObjects()
		{
			if (m_bDetecting)
				return;

			if ((m_dwMultiMask & MultiFlag.FillItemCandidate) != 0 || ((m_dwMultiMask & (MultiFlag.ForeColor | MultiFlag.BackColor)) != 0 && (m_clrLastFore != m_attributesThis.m_clrFore || m_clrLastBack != m_attributesThis.m_clrBack)))
			{
				if (m_brushFill != null)
					m_brushFill.Dispose();
				m_brushFill = CreateFillBrush(m_px3D, ref m_rcChart, true);
			}

			if ((m_dwMultiMask & MultiFlag.BorderItemCandidate) != 0 || ((m_dwMultiMask & MultiFlag.ForeColor) != 0 && m_clrLastFore != m_attributesThis.m_clrFore))
				CreateBorderPens();

			m_clrLastFore = m_attributesThis.m_clrFore;
			m_clrLastBack = m_attributesThis.m_clrBack;

			if ((m_dwTypeProp & GalleryProp.Marker) != 0 &&
				(int)m_attributesThis.m_nMarkerShape < 0) // flags to use custom font
			{
				// Font markers use a pixel font sized 2 × marker size + 1, in the chart's marker
				// font or a default face.
				if (IsMulti(MultiFlag.MarkerSize) || m_fontPoint == null)
				{
					String sFaceName;
					FontStyle fs;

					if (OwnerChart.markerFont == null)
					{
						sFaceName = "Wingdings";
						fs = FontStyle.Regular;
					}
					else
					{
						sFaceName = OwnerChart.markerFont.Name;
						fs = OwnerChart.markerFont.Style;
					}

					if (m_fontPoint != null)
						m_fontPoint.Dispose();
					m_fontPoint = new Font(sFaceName,
						m_attributesThis.m_nMarkerSize*2 + 1, fs,
						GraphicsUnit.Pixel);
				}
			}
		}

		/// <summary>
		/// Rebuilds the border pen and, for marker galleries, the marker pens. The light pen is
		/// white for the Shadow effect and otherwise the marker pen itself, which DrawMarkerShape
		/// treats as a single outline.
		/// </summary>
		private void CreateBorderPens()
		{
			if (m_bDetecting)
				return;

			bool bTransparentBorder = (m_dwTypeProp & GalleryProp.BorderTransparent) != 0;

			m_bBorders = !IsType(ChartType.NoBorder);

			// destroy the old thing
			if (m_penBorder != null)
				m_penBorder.Dispose();

			if (bTransparentBorder || m_bBorders)
			{
				m_penBorder = CreateFramePen(ref m_attributesThis.m_Border, bTransparentBorder && IsType(ChartType.TransparentPointsOff));
			}
			else
				m_penBorder = new Pen(Color.Transparent);


			// to draw markers, uses different styles than the normal border
			if ((m_dwTypeProp & GalleryProp.Marker) != 0)
			{
				// recreate the marker if the style has changed

				if (m_penMarker == null || (m_dwMultiMask & MultiFlag.Border) != 0 ||
					(m_attributesThis.m_nBorderEffect != BorderEffect.Flat) || !m_bBorders)
				{
					// destroy the old thing
					if (m_penMarker != null)
						m_penMarker.Dispose();

					Color clr = GetFrameColor(!m_bBorders);

					// GetFrameColor returns Empty for flat borders, so the border line colour is
					// used.
					if (clr == Color.Empty)
						clr = m_attributesThis.m_Border.m_clr;

					m_penMarker = new Pen(clr, 1);

					if (m_attributesThis.m_nBorderEffect == BorderEffect.Shadow)
						m_penMarkerLeft = Pens.White;
					else
						m_penMarkerLeft = m_penMarker;
				}
			}
		}

		/// <summary>
		/// Creates the fill brush for the current attributes and passes it to the view's
		/// SelectColor; an unknown scheme gives a null brush.
		/// </summary>
		private Brush CreateFillBrush(IView3D view, ref Rectangle rcFill, bool bInflate)
		{
			Brush br;
			Scheme nScheme = m_attributesThis.m_nScheme;

			Color clrFore, clrBack, clrSelect;
			clrFore = clrSelect = m_attributesThis.m_clrFore;
			clrBack = m_attributesThis.m_clrBack;

			// Minimal forces a black-on-white hatch, or the image if one is set.
			if (IsTypeEx(ChartTypeEx.Minimal))
				nScheme = Scheme.HatchPatterned;

			switch (nScheme)
			{
				case Scheme.Solid:						// fill with a solid color
					br = new SolidBrush(clrFore);
					break;

				case Scheme.HatchPatterned:				// fill with a hatch pattern
					clrFore = Color.Black;
					clrSelect = clrBack = Color.White;
					goto case Scheme.ImageFill;

				case Scheme.ImageFill:					// fill with an image
					Image imgTexture = m_attributesThis.m_image;

					if (imgTexture != null)
						br = new TextureBrush(imgTexture);
					else
					{
						// get the hatch style
						HatchStyle hatch = (HatchStyle)((short)m_attributesThis.m_nPattern%53);
						br = new HatchBrush(hatch, clrFore, clrBack);
					}
					break;

				case Scheme.GradFill:					// fill with a gadient fill
					Rectangle rect = rcFill;

					if (bInflate)
					{
						rect.Inflate(1, 1);
						// An oblique 3D view offsets the gradient to the cluster's projected depth
						// and widens it by m_zWidth × 0.7071, e.g. 20 gives 14.
						if (IsType(ChartType.Chart3D) && !m_b3DViewVal)
						{
							Point3D place;
							Point ptScr;

							// now proyect this point and offset the whole rectagle by this much
							place.x = place.y = 0;
							place.z = (int)(m_nCluster*m_scaleInfo.m_zDist);
							ptScr = view.Proyect(ref place);
							rect.Offset(ptScr);

							// correct for the offset of the 45,more volume = more dynamics for gradient fill
							int width=(int)(((double) m_zWidth)*0.7071);
							rect.Width+=width;
							rect.Y-=width;								
							rect.Height+=width;
						}
					}
					clrBack = m_attributesThis.m_clrBack;

					br = new LinearGradientBrush(rect,
						clrFore, clrBack,
						(m_scaleInfo.m_bHorizontal) ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical);
					break;

				default:
					br = null;
					break;
			}

			// let the graph handle the 3D automatic config
			if (view != null)
				view.SelectColor(m_gx, br, clrSelect, m_attributesThis.m_nBorderEffect);
			return br;
		}

		/// <summary>
		/// Creates a pen from the Line when given, black for Minimal charts; otherwise a pen in the
		/// element colour.
		/// </summary>
		public Pen CreateLinePen(Line l, ElementColor nColor)
		{
			Color clr = Color.Empty;

			if (IsTypeEx(ChartTypeEx.Minimal))
				clr = Color.Black;

			if (l != null)
				return l.CreatePen(clr);

			return new Pen(m_scaleInfo.GetElementColor(nColor, Color.Empty));
		}
		public override Color GetBorderColor(BorderEffect borderEffect, Color clr)
		{
			return GraphicsUtil.GetBorderColor(borderEffect, clr);
		}

		/// <summary>
		/// NoBorder returns the shared transparent pen with bDisposePen false, so the caller must
		/// not dispose it.
		/// </summary>
		public override Pen CreateBorderPen(Color clr, BorderEffect borderEffect, out bool bDisposePen)
		{
			Pen pen;

			if (IsType(ChartType.NoBorder))
			{
				pen = Pens.Transparent;
				bDisposePen = false;
			}
			else
			{
				pen = new Pen(GraphicsUtil.GetBorderColor(borderEffect, clr));
				bDisposePen = true;
			}

			return pen;
		}

		/// <summary>
		/// Minimal draws black frames; b selects the fore colour; non-flat effects derive a shade
		/// from it; a flat border returns Empty.
		/// </summary>
		private Color GetFrameColor(bool b)
		{
			if (IsTypeEx(ChartTypeEx.Minimal))
				return Color.Black;

			// frame sits in the back of the object
			if (b)
			{
				// return the fore color
				return m_attributesThis.m_clrFore;
			}
			if (m_attributesThis.m_nBorderEffect != BorderEffect.Flat)
				return GraphicsUtil.GetBorderColor(m_attributesThis.m_nBorderEffect, m_attributesThis.m_clrFore);
			return Color.Empty;
		}

		private Pen CreateFramePen(ref LineInfo line, bool bForeColor)
		{
			Pen pen;

			// get the color of the border
			Color clr = GetFrameColor(bForeColor);

			// create the pen from the LINEINFO structure
			pen = line.CreatePen(clr);

			pen.Alignment = PenAlignment.Right;

			return pen;
		}

		public override IAxisBase MultiAxis(PaintMarkBase pms, int i)
		{
			return OwnerChart.GetSeriesAxis(pms, i);
		}

		public override Color BackColor
		{
			get
			{
				return (IsTypeEx(ChartTypeEx.Minimal)) ? Color.White : OwnerChart.BackColor;
			}
		}

		public override Color AreaColor
		{
			get
			{
				return (IsTypeEx(ChartTypeEx.Minimal)) ? Color.White : OwnerChart.InsideColor;
			}
		}

		/// <summary>
		/// Hit detection paints into a one-pixel bitmap; any non-white pixel means the last paint
		/// touched it. ResetDetect sets it back to white before the next test.
		/// </summary>
		public override bool DetectCheck()
		{
			Color clr = m_bitmapDetect.GetPixel(0, 0);
			return (clr.R != 255 || clr.G != 255 || clr.B != 255);
		}

		public override void ResetDetect()
		{
			m_bitmapDetect.SetPixel(0, 0, Color.White);
		}

		//
		// GraphObj virtual functions & helpers to draw the graph objects
		//

		internal static void DrawMarkerShape(IGraphicsEx gx, int x, int y, int z, MarkerShape nShape, Brush brFill, Pen pnBorderShadow, Pen pnBorderLight, bool bMinimal, Font fontMarker, Image image)
		{
			// Draws one marker of radius z centred at (x, y), spanning x − z to x + z; x 50 and z
			// 3 give 47 to 53. When the shadow pen equals the light pen, shapes get a single
			// outline; otherwise the light pen highlights the top left.
			Brush brush;
			int d = z*2;

			if (bMinimal)
				brush = Brushes.Black;
			else
				brush = brFill;


			int nStartX = x - z, nStartY = y - z, nEndX = nStartX + d, nEndY = nStartY + d;
			Point[] py;
			Pen pnTmpBorder;

			switch (nShape)
			{
				case MarkerShape.None:
					break;

				case MarkerShape.Square:
					gx.FillRectangle(brush, nStartX, nStartY, d, d);
					if (pnBorderShadow == pnBorderLight)
						gx.DrawRectangle(pnBorderShadow, nStartX, nStartY, d, d);
					else
					{
						gx.DrawLine(pnBorderLight, nStartX + 1, nStartY + 1, nStartX + 1, nEndY);
						gx.DrawLine(pnBorderLight, nStartX + 1, nStartY + 1, nEndX, nStartY + 1);
						gx.DrawLine(pnBorderShadow, nStartX, nEndY, nEndX, nEndY);
						gx.DrawLine(pnBorderShadow, nEndX, nStartY, nEndX, nEndY);
					}
					break;

				case MarkerShape.Ellipse:
					gx.FillEllipse(brush, nStartX, nStartY, d, d);
					gx.DrawEllipse(pnBorderShadow, nStartX, nStartY, d, d);
					// Jumping to None just leaves the switch.
					if (pnBorderShadow == pnBorderLight)
						goto case MarkerShape.None;
					else
						gx.DrawArc(pnBorderLight, nStartX + 1, nStartY + 1, d - 2, d - 2, -45, -180);
					break;

				case MarkerShape.Triangle:
					py = new Point[3];
					py[0].X = x;
					py[0].Y = y - z;
					py[1].X = x - z;
					py[1].Y = y + z;
					py[2].X = x + z;
					py[2].Y = y + z;
					gx.FillPolygon(brush, py);
					gx.DrawPolygon(pnBorderShadow, py);
					if (pnBorderShadow == pnBorderLight)
						goto case MarkerShape.None;
					else
						gx.DrawLine(pnBorderLight, py[0].X, py[0].Y, py[1].X, py[1].Y);
					break;

				case MarkerShape.Diamond:
					py = new Point[4];
					py[0].X = x;
					py[0].Y = y - z;
					py[1].X = x + z;
					py[1].Y = y;
					py[2].X = x;
					py[2].Y = y + z;
					py[3].X = x - z;
					py[3].Y = y;
					gx.FillPolygon(brush, py);
					gx.DrawPolygon(pnBorderShadow, py);
					if (pnBorderShadow == pnBorderLight)
						goto case MarkerShape.None;
					else
						gx.DrawLine(pnBorderLight, py[0].X, py[0].Y + 1, py[3].X + 1, py[3].Y);
					break;

				case MarkerShape.BrightEllipse:
					pnBorderLight = Pens.White;
					goto case MarkerShape.Ellipse;

				case MarkerShape.HorzLine:
					gx.FillRectangle(brush, nStartX, y, d + 1, 1);
					gx.DrawRectangle(pnBorderShadow, nStartX - 1, y - 1, d + 2, 2);
					break;

				case MarkerShape.VertLine:
					gx.FillRectangle(brush, x, nStartY, 1, d + 1);
					gx.DrawRectangle(pnBorderShadow, x - 1, nStartY - 1, 2, d + 2);
					break;

				case MarkerShape.Cross:
					gx.DrawRectangle(pnBorderShadow, nStartX - 1, y - 1, d + 2, 2);
					gx.DrawRectangle(pnBorderShadow, x - 1, nStartY - 1, 2, d + 2);

					gx.FillRectangle(brush, nStartX, y, d + 1, 1);
					gx.FillRectangle(brush, x, nStartY, 1, d + 1);
					break;

				case MarkerShape.DiagCross:
					pnTmpBorder = new Pen(brush);
					gx.DrawLine(pnBorderShadow, nStartX - 1, nStartY, nEndX - 1, nEndY);
					gx.DrawLine(pnTmpBorder, nStartX, nStartY, nEndX, nEndY);
					gx.DrawLine(pnBorderShadow, nStartX + 1, nStartY, nEndX + 1, nEndY);

					gx.DrawLine(pnBorderShadow, nEndX - 1, nStartY, nStartX - 1, nEndY);
					gx.DrawLine(pnTmpBorder, nEndX, nStartY, nStartX, nEndY);
					gx.DrawLine(pnBorderShadow, nEndX + 1, nStartY, nStartX + 1, nEndY);

					gx.DrawLine(pnBorderShadow, nStartX - 1, nStartY, nStartX + 1, nStartY);
					gx.DrawLine(pnBorderShadow, nStartX - 1, nEndY, nStartX + 1, nEndY);
					gx.DrawLine(pnBorderShadow, nEndX - 1, nStartY, nEndX + 1, nStartY);
					gx.DrawLine(pnBorderShadow, nEndX - 1, nEndY, nEndX + 1, nEndY);

					pnTmpBorder.Dispose();
					break;

				case MarkerShape.InvDiamond:
					py = new Point[3];
					py[0].X = x;
					py[0].Y = y + z;
					py[1].X = nStartX;
					py[1].Y = nStartY;
					py[2].X = x + z;
					py[2].Y = nStartY;
					gx.FillPolygon(brush, py);
					gx.DrawPolygon(pnBorderShadow, py);
					if (pnBorderShadow == pnBorderLight)
						goto case MarkerShape.None;
					else
						gx.DrawLine(pnBorderLight, nStartX + 1, nStartY + 1, py[2].X - 1, nStartY + 1);
					break;

				case MarkerShape.Image:
					if (image != null)
					{
						gx.DrawImage(image, new Rectangle(x - z, y - z, z*2 + 1, z*2 + 1));
					}
					else
						goto case MarkerShape.Square;
					break;

				case MarkerShape.Bubble:
					// Bubble is three smaller markers drawn by recursion, with radius z − 1.
					DrawMarkerShape(gx, x - 1, y - 1, z - 1, MarkerShape.Square, Brushes.Gray, Pens.Black, pnBorderLight, bMinimal, fontMarker, image);
					DrawMarkerShape(gx, x + 1, y + 1, z - 1, MarkerShape.Ellipse, Brushes.Gray, Pens.Black, pnBorderLight, bMinimal, fontMarker, image);
					DrawMarkerShape(gx, x, y + 2, z - 1, MarkerShape.Triangle, brFill, pnBorderShadow, pnBorderLight, bMinimal, fontMarker, image);
					break;

				default:
					// Negative shapes draw the character with code |nShape| in the marker font,
					// centred on the point.
					if (nShape < 0)
					{
						// using a text font that is the marker
						string str;
						str = new String((char)Math.Abs((int)nShape), 1);

						StringFormat sFormat = new StringFormat();
						sFormat.Alignment = StringAlignment.Center;
						sFormat.LineAlignment = StringAlignment.Center;
						
						gx.DrawString(str, 
							fontMarker, brush,
							x + 1, y + 1, 
							sFormat);
					}
					break;
			}
		}

		public override void DrawMarker(int x, int y, int z)
		{
			DrawMarker(x, y, z, (int)m_attributesThis.m_nMarkerSize);
		}

		/// <summary>
		/// Draws the current marker with radius nRadius. It adds m_zWidth to z when the view
		/// reports visibility, and projects the point when the chart is 3D.
		/// </summary>
		public override void DrawMarker(int x, int y, int z, int nRadius)
		{
			if (m_attributesThis.m_nMarkerShape == MarkerShape.None)
				return;

			Point ptScr;
			Point3D place1, place2;
			bool b3D = IsType(ChartType.Chart3D);
			if (m_px3D.IsVisible(0, 0, 100, out place2))
				z += m_zWidth;

			if (b3D)
			{
				place1.x = x;
				place1.y = y;
				place1.z = z;
				ptScr = m_px3D.Proyect(ref place1);
				x = ptScr.X;
				y = ptScr.Y;
			}

			MarkerShape nShape = GetMarkerShape(m_nCurSer, m_attributesThis.m_nMarkerShape);
			DrawMarkerShape(m_gx, x, y, nRadius, nShape, m_brushFill, m_penMarker, m_penMarkerLeft, IsTypeEx(ChartTypeEx.Minimal), m_fontPoint, m_attributesThis.m_image);
		}

		/// <summary>
		/// Stores the gallery properties and derives m_bConnected and m_nAccumulate. Stacking or
		/// absolute accumulation turns accumulation on, 100% stacking adds per-point totals and
		/// percentages, and exploded galleries add per-series totals.
		/// </summary>
		private void SetGalleryProperties(GalleryProp dw)
		{
			m_dwTypeProp = dw;
			m_bConnected = !((m_dwTypeProp & GalleryProp.Connected) == 0);
			m_nAccumulate = ((m_dwTypeProp & (GalleryProp.Stacking | GalleryProp.AbsoluteAccumulate)) != 0) ? ACCUMFLAG.Accumulate : ACCUMFLAG.None;

			if ((m_attributesThis != null && m_attributesThis.m_nStacked == Stacked.Stacked100) || m_nStackedVal == Stacked.Stacked100)
				m_nAccumulate |= (ACCUMFLAG.ReCalcTotalValue | ACCUMFLAG.Percentage);

			if ((m_dwTypeProp & GalleryProp.Exploded) != 0)
				m_nAccumulate |= (ACCUMFLAG.Accumulate | ACCUMFLAG.ReCalcTotalSeries);
		}

		/// <summary>
		/// Draws a marker for the current point; galleries without marker support, and 3D charts,
		/// get a square.
		/// </summary>
		internal void DrawPointMarker(int x, int y, int r, int dy)
		{
			MarkerShape nShape;

			if ((m_dwTypeProp & GalleryProp.Marker) != 0 && !IsType(ChartType.Chart3D))
				nShape = GetMarkerShape(m_nCurSer, m_attributesThis.m_nMarkerShape);
			else
				// dot for multi families
				nShape = MarkerShape.Square;

			bool bMarker = !((m_dwTypeProp & GalleryProp.Marker) == 0);

			DrawMarkerLine(m_gx, nShape, x, y, r, 0, 
				((m_dwTypeProp & GalleryProp.BorderTransparent) != 0 && !IsType(ChartType.Chart3D)) ? m_penBorder : null,
				(m_brushFill != null) ? m_brushFill : Brushes.Transparent,
				(bMarker) ? m_penMarker : m_penBorder,
				(bMarker) ? m_penMarkerLeft : m_penBorder,
				m_fontPoint, 
				(bMarker) ? IsTypeEx(ChartTypeEx.Minimal) : false, 
				m_attributesThis.m_image);
		}

		/// <summary>
		/// Draws a legend-style marker. A non-zero yOff fills a band instead. Otherwise a border
		/// line through the point spans the radius plus one on each side and then halves the
		/// radius: radius 6 draws a line from x − 7 to x + 7 and a marker of radius 3. Images and
		/// font shapes get no line.
		/// </summary>
		internal static void DrawMarkerLine(IGraphicsEx gx, MarkerShape nShape, int x, int y, int nRadius, int yOff, Pen penBorder, Brush brsFill, Pen penMarker, Pen penMarkerLeft, Font fontMarker, bool bMinimal, Image image)
		{
			if (yOff != 0)
			{
				gx.FillRectangle(brsFill, x - nRadius, y - yOff/2, nRadius*2, yOff);
			}
			else
			{
				if (nShape != MarkerShape.Image && penBorder != null && (int)nShape >= 0)
				{
					gx.DrawLine(penBorder, x - nRadius - 1, y, x + nRadius + 1, y);
					nRadius /= 2;
				}
				if (nShape != MarkerShape.None)
					DrawMarkerShape(gx, x, y, nRadius, nShape, brsFill, penMarker, penMarkerLeft, bMinimal, fontMarker, image);
			}
		}

		/// <summary>
		/// Draws zero lines where the axes cross zero; the X line is drawn only for XY data.
		/// </summary>
		internal void DrawAxisLines(IGraphicsEx gx, bool bDraw, bool bLayer)
		{
			// grill the axes
			if (!bLayer || bDraw)
			{
				Axis ax;

				ax = OwnerChart.AxisY;	// primary axis Y or X
				if (ax.CrossesZero())
					DrawLimitLine(bLayer, 0, ax, m_scaleInfo.m_bHorizontal, ax.GridLine, ElementColor.Frame, true);

				ax = OwnerChart.AxisX;	// primary axis X or Y
				if (m_scaleInfo.m_bUseXData && ax.CrossesZero())
					DrawLimitLine(bLayer, 0, ax, !m_scaleInfo.m_bHorizontal, ax.GridLine, ElementColor.Frame, true);
			}
		}

		/// <summary>
		/// Returns the pixel of dValue on the axis, or −1 when it lies outside the chart rectangle.
		/// The line is drawn only when it lies inside and bShow is set.
		/// </summary>
		internal int DrawLimitLine(bool bLayer, double dValue, Axis axis, bool bVertical, Line line, ElementColor nColor, bool bShow)
		{
			int pos;
			Pen pn = CreateLinePen(line, nColor);

			pos = axis.ValueToPixel(dValue);
			if (bVertical)
			{
				if (pos >= m_scaleInfo.m_rcChart.left && pos <= m_scaleInfo.m_rcChart.right)
				{
					if (bShow)
						m_scaleInfo.ShowVertLimit(this, m_gx, pn, pos, bLayer);
				}
				else
					pos = -1;
			}
			else
			{
				if (pos >= m_scaleInfo.m_rcChart.top && pos <= m_scaleInfo.m_rcChart.bottom)
				{
					if (bShow)
						m_scaleInfo.ShowHorzLimit(this, m_gx, pn, pos, bLayer);
				}
				else
					pos = -1;
			}

			pn.Dispose();

			return pos;
		}


		public override Pen CreatePen(ref LineInfo line, ElementColor elem)
		{
			Color clr = Color.Empty;

			if (IsTypeEx(ChartTypeEx.Minimal))
				clr = Color.Black;

			return line.CreatePen(clr);
		}

		public override int GetReqSeries(int nSeries)
		{
			return (OwnerChart.GetSerie(this, nSeries, MultiFlag.NoMulti).GetRequiredSeries());
		}

		//==========================================================================

		public override int XScrToPrn(int n)
		{
			return ((IDisplayInfo)m_scaleInfo).XScrToPrn(n);
		}

		// this is a thin rectangle where the chart has painted
		internal void DrawCenteredText(IGraphicsEx gx, Font fontLabels, string sMessage)
		{
			Rectangle rc;
			rc = (Rectangle)m_scaleInfo.m_rcControl;

			DrawText udt = new DrawText(
				m_scaleInfo.GetElementColor(ElementColor.AxisLabel, m_attributesThis.m_clrLabel),
				StringAlignment.Center,
				StringAlignment.Center);

			udt.DrawString(gx, fontLabels, sMessage, ref rc);
			udt.Dispose();
		}

		//===============================================================

		internal void PaintBackdrop(IGraphicsEx gx, IAdornment adornment, bool bLimit, Point ptOffset)
		{
			bool bOnChart = bLimit &&
                !IsTypeEx(ChartTypeEx.FullBackground) &&
				(m_dwTypeProp & GalleryProp.LimitToChart) != 0 &&
				!m_scaleInfo.m_rcChart.IsEmpty() &&
                adornment == null;

			Color clrCanvas = OwnerChart.BackColor;
			if (clrCanvas != Color.Transparent)
			{
				Brush brs;
				Rectangle rcRect = (Rectangle)m_scaleInfo.m_rcControl;

				// fill with a solid color the canvas color
				Color clrInsideColor = OwnerChart.InsideColor;

				// the condition
				if (bOnChart && (!IsType(ChartType.Chart3D)))
				{
					// In 2D, with an opaque inside colour that differs from the canvas, only the
					// four bands around the chart are filled, leaving the chart area to be painted
					// over.
					if (clrInsideColor.A == 255 && clrCanvas != clrInsideColor)
					{
						brs = new SolidBrush(clrCanvas);

						// the inside color is opaque and after filling, there would be no
						// need to blt the chart.
						// Now we have the 4 chunks to fill to create a 'hole' for the chart
						// to be blt'ed, it saves one blt

						// fill top stuff
						rcRect.Height = 1 + m_scaleInfo.m_rcChart.top - m_scaleInfo.m_rcControl.top;
						gx.FillRectangle(brs, rcRect);

						// fill bottom stuff
						rcRect.Y = m_scaleInfo.m_rcChart.bottom;
						rcRect.Height = m_scaleInfo.m_rcControl.bottom - m_scaleInfo.m_rcChart.bottom;
						gx.FillRectangle(brs, rcRect);

						// right side
						rcRect.Y = m_scaleInfo.m_rcControl.top;
						rcRect.Height = m_scaleInfo.m_rcControl.bottom - m_scaleInfo.m_rcControl.top;
						rcRect.X = m_scaleInfo.m_rcChart.right;
						rcRect.Width = m_scaleInfo.m_rcControl.right - m_scaleInfo.m_rcChart.right;
						gx.FillRectangle(brs, rcRect);

						// left side
						rcRect.X = m_scaleInfo.m_rcControl.left;
						rcRect.Width = 1 + m_scaleInfo.m_rcChart.left - m_scaleInfo.m_rcControl.left;
						gx.FillRectangle(brs, rcRect);

						brs.Dispose();
					}
					else
					{
                        PaintInfo pi = new PaintInfo();
                        pi.gx = gx;
                        pi.adornmentInfo.ptOffset = ptOffset;
                        pi.adornmentInfo.host = OwnerChart;
                        
                        GraphicsUtil.PaintBackgroundByRef(ref pi, ref rcRect, adornment, clrCanvas);
					}
				}
				else
				{
                    PaintInfo pi = new PaintInfo();
                    pi.gx = gx;
                    pi.adornmentInfo.ptOffset = ptOffset;
                    pi.adornmentInfo.host = OwnerChart;

					GraphicsUtil.PaintBackgroundByRef(ref pi, ref rcRect, adornment, clrCanvas);
				}
			}

			// erase the background for 3d stuff
			m_px3D.EraseBkgnd(gx, this.BackColor);
		}

		/// <summary>
		/// With bLayer set, fills the inside area when it has its own colour or an adornment; when
		/// printing this happens only if the background is requested, and never for Minimal charts.
		/// Otherwise it draws the axes frame in the given style.
		/// </summary>
		internal void DrawAxesFrame(IGraphicsEx gx, AxesStyle nStyle, bool bLayer, IAdornment adornment)
		{
			// fill with a color
			bool bExcludeScale;
			Pen pn;
			Rectangle rcRect = (Rectangle)m_scaleInfo.m_rcChart;

			if (bLayer)										// inside
			{
				// fill also the rectange with the color
				Color clrInsideColor = OwnerChart.InsideColor;
				Color clrCanvas = OwnerChart.BackColor;
				
				if (
					((clrInsideColor != Color.Transparent && (clrInsideColor != clrCanvas)) ||
					(adornment!=null))
					)
				{
					if (!m_scaleInfo.m_bPrint || ((m_scaleInfo.m_wPaint & PaintBar.Background) != 0))
					{
						if (!IsTypeEx(ChartTypeEx.Minimal))
						{
                            GraphicsUtil.PaintBackground(gx, ref rcRect, adornment, clrInsideColor, OwnerChart);
                        }
					}
				}
				return;
			}

			// draw extra layers
			bExcludeScale = IsTypeEx(ChartTypeEx.Minimal | ChartTypeEx.AxesExternal);

			switch (nStyle)
			{
				case AxesStyle.None:			// 
					return;

				case AxesStyle.Simple:			// simple like a rectangle
					rcRect.Width += 1;
					rcRect.Height += 1;
					DefaultBorderCore.DrawEdge(gx, ref rcRect, BorderCoreType.Rectangle, BorderCoreFlag.LTRB | ((bExcludeScale || m_scaleInfo.m_bPrint) ? BorderCoreFlag.NoAntialias : 0), this.BackColor, false);
					break;

				case AxesStyle.Frame:			// simple frame - based below
				case AxesStyle.FrameEx:			// every axis gets a line
					bool bLeft, bRight, bTop, bBottom;
					ScaleFlag dwFlagLft, dwFlagRgt, dwFlagTop, dwFlagBot;

					// get origin for in scales
					if (nStyle == AxesStyle.Frame)
					{
						// Frame draws only the sides flagged in the scale; FrameEx draws all four.
						if (m_scaleInfo.m_bHorizontal)
						{
							dwFlagLft = ScaleFlag.H_LFT;
							dwFlagRgt = ScaleFlag.H_RGT;
							dwFlagTop = ScaleFlag.H_TOP;
							dwFlagBot = ScaleFlag.H_BOT;
						}
						else
						{
							dwFlagLft = ScaleFlag.V_LFT;
							dwFlagRgt = ScaleFlag.V_RGT;
							dwFlagTop = ScaleFlag.V_TOP;
							dwFlagBot = ScaleFlag.V_BOT;
						}

						// lines 
						bLeft = (m_scaleInfo.m_dwFlags & dwFlagLft) != 0;
						bRight = (m_scaleInfo.m_dwFlags & dwFlagRgt) != 0;
						bBottom = (m_scaleInfo.m_dwFlags & dwFlagBot) != 0;
						bTop = (m_scaleInfo.m_dwFlags & dwFlagTop) != 0;
					}
					else
						bLeft = bRight = bBottom = bTop = true;

					Axis ax;

					// axis Y border
					ax = OwnerChart.AxisY;
					pn = CreateLinePen(ax.AxisLine, ElementColor.Frame);

					if (bLeft)
					{
						if ((ax.Style2 & AxisStyle.Offset) != 0)
							gx.DrawLine(pn, rcRect.Left, rcRect.Top, rcRect.Left, rcRect.Bottom);
						else
							gx.DrawLine(pn, rcRect.Left, rcRect.Bottom, rcRect.Left, rcRect.Top);
					}
					if (bRight)
					{
						if ((ax.Style2 & AxisStyle.Offset) != 0)
							gx.DrawLine(pn, rcRect.Right, rcRect.Top, rcRect.Right, rcRect.Bottom);
						else
							gx.DrawLine(pn, rcRect.Right, rcRect.Bottom, rcRect.Right, rcRect.Top);
					}
					pn.Dispose();

					// axis X border
					ax = OwnerChart.AxisX;
					pn = CreateLinePen(ax.AxisLine, ElementColor.Frame);
					if (bTop)
					{
						if ((ax.Style2 & AxisStyle.Offset) != 0)
							gx.DrawLine(pn, rcRect.Right, rcRect.Top, rcRect.Left, rcRect.Top);
						else
							gx.DrawLine(pn, rcRect.Left, rcRect.Top, rcRect.Right, rcRect.Top);
					}
					if (bBottom)
					{
						if ((ax.Style2 & AxisStyle.Offset) != 0)
							gx.DrawLine(pn, rcRect.Right, rcRect.Bottom, rcRect.Left, rcRect.Bottom);
						else
							gx.DrawLine(pn, rcRect.Left, rcRect.Bottom, rcRect.Right, rcRect.Bottom);
					}
					pn.Dispose();
					break;
			}
		}

		/// <summary>
		/// Draws the 3D walls. Simple and FrameEx draw solid Y and Z walls plus a floor when the
		/// scale has one, all as thick as nDepth in printer units. Frame draws three edge lines.
		/// </summary>
		internal void DrawWalls(IGraphicsEx gx, AxesStyle nStyle, int nDepth)
		{
			m_px3D.SelectMarker(gx, null);

			Brush br;
			Pen pn;
			Point3D p1, p2;
			int nSigZ;
			bool bDisposePen;

			switch (nStyle)
			{
				case AxesStyle.None:
					return;

				case AxesStyle.Simple:	// create an __3DWALL, the Y-axis wall
				case AxesStyle.FrameEx:

					nSigZ = XScrToPrn(nDepth);
					Color clrInsideColor = OwnerChart.InsideColor;
					// The pen is disposed only if CreateBorderPen reported a new pen.
					pn = CreateBorderPen(clrInsideColor, BorderEffect.SoftBorder, out bDisposePen);
					br = new SolidBrush(clrInsideColor);
					m_px3D.SelectColor(gx, br, clrInsideColor, BorderEffect.Flat);

					p1.x = m_scaleInfo.m_xWall;
					p2.x = m_scaleInfo.m_xWall + (nSigZ*m_scaleInfo.m_x3DSig);
					p1.y = m_scaleInfo.m_rcChart.top;
					p2.y = m_scaleInfo.m_rcChart.bottom + ((m_scaleInfo.m_bFloor) ? nSigZ : 0);
					p1.z = (m_scaleInfo.m_zSig > 0) ? 0 : -nSigZ;
					p2.z = (m_scaleInfo.m_zSig > 0) ? m_scaleInfo.m_zMax + nSigZ : m_scaleInfo.m_zMax;

					m_px3D.Cube(gx, p1, p2, br, pn, null, Face.YZ, Flag3D.Default, 0, 0);

					// create a __3DWALL , the Z-axis wall
					p1.x = m_scaleInfo.m_rcChart.left;
					p2.x = m_scaleInfo.m_rcChart.right;
					p1.z = m_scaleInfo.m_zWall;
					p2.z = m_scaleInfo.m_zWall + (nSigZ*m_scaleInfo.m_zSig);

					m_px3D.Cube(gx, p1, p2, br, pn, null, Face.YZ, Flag3D.Default, 0, 0);

					// create a floor for the thing if the depth is setup
					if (m_scaleInfo.m_bFloor)
					{
						p1.x = m_scaleInfo.m_rcChart.left;
						p2.x = m_scaleInfo.m_rcChart.right;
						p1.y = m_scaleInfo.m_rcChart.bottom;
						p2.y = m_scaleInfo.m_rcChart.bottom + nSigZ;
						p1.z = 0;
						p2.z = m_scaleInfo.m_zMax;

						m_px3D.Cube(gx, p1, p2, br, pn, null, Face.YZ, Flag3D.Default, 0, 0);
					}

					br.Dispose();
					if (bDisposePen)
						pn.Dispose();
					break;

				case AxesStyle.Frame:

					pn = CreateLinePen(OwnerChart.AxisX.AxisLine, ElementColor.Frame);
					m_px3D.DrawLine(gx, pn,
						m_scaleInfo.m_xWall,
						m_scaleInfo.m_rcChart.top - 1,
						0,
						m_scaleInfo.m_xWall,
						m_scaleInfo.m_rcChart.bottom,
						0);
					pn.Dispose();

					pn = CreateLinePen(OwnerChart.AxisY.AxisLine, ElementColor.Frame);
					m_px3D.DrawLine(gx, pn,
						m_scaleInfo.m_rcChart.left,
						m_scaleInfo.m_rcChart.bottom,
						0,
						m_scaleInfo.m_rcChart.right + 1,
						m_scaleInfo.m_rcChart.bottom,
						0);
					m_px3D.DrawLine(gx, pn,
						m_scaleInfo.m_xWall,
						m_scaleInfo.m_rcChart.bottom,
						0,
						m_scaleInfo.m_xWall,
						m_scaleInfo.m_rcChart.bottom,
						m_scaleInfo.m_zMax);
					pn.Dispose();
					break;
			}
		}
	}
}
