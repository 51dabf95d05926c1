using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using SysaVo.ChartFX.Base;


namespace SysaVo.ChartFX
{
	public sealed partial class ScaleInfo : ScaleInfoBase, IDisplayInfo
	{
		internal Chart		OwnerChart;
		internal SetPropFlag	PendingProps;
		internal static int	DpiY;
		internal static Image	Watermark;

		/// <summary>
		/// The DPI is read from the screen only once per process and is shared by every chart,
		/// because DpiX and DpiY are static.
		/// </summary>
		internal ScaleInfo(Chart chart)
		{
			this.OwnerChart = chart;
			m_bNeedResize = true;
			m_nValidated = 0;
			m_nLogX = m_nLogY = 0;
			m_nScrollPos = 0;
			m_xyDist = 0;
			m_zDist = m_zMax = 0;
			m_nRemainder = 0;
			m_wPaint = PaintBar.PAINT_NORMAL;

			m_dwFlags = ScaleFlag.MINXMARGIN | ScaleFlag.MINZMARGIN;
			PendingProps = SetPropFlag.LPROP_MARGIN_ALL;

			if (DpiX == 0)
			  {
			    // A null window handle gives screen graphics, so the DPI is the display's and not
			    // any one control's.
			    Graphics gr = Graphics.FromHwnd(IntPtr.Zero);
			    if (gr != null)
			      {
				DpiX = (int)gr.DpiX;
				DpiY = (int)gr.DpiY;
			      }
			    gr.Dispose();
			  }
		} // ScaleInfo

		/// <summary>
		/// A second pass runs only if the first one left m_bNeedResize set. The flag is cleared
		/// afterwards either way, so there are never more than two passes per call.
		/// </summary>
		internal void UpdateLayout(IGraphicsEx g, bool bPrint, ref Rectangle cc, int _RESERVED)
		{
			if (m_bNeedResize)
				ComputeSizes(g, ref cc, bPrint);
			if (m_bNeedResize)
				ComputeSizes(g, ref cc, bPrint);
			m_bNeedResize = false;
		} // UpdateLayout

		/// <summary>
		/// Sets ScaleMin and ScaleMax from the data. Any earlier scale values are overwritten.
		/// </summary>
		internal void ComputeAxisBounds() // resets ScaleMin/Max
		{
			Axis x = OwnerChart.AxisX;

			if (!m_bUseXData) {
			  // for axes which don't have X values which are created automatically
			  // enlarge the visible range by .5 at either end

			  if ((x.Style2 & AxisStyle.ForceZero) != 0)
			    x.ScaleMin = 1;
			  else
			    x.ScaleMin = x.DataMin;	// Else just use data min
			  // Each point sits on a whole number with half a unit on either side. For example,
			  // DataMin 1 with 10 points gives ScaleMin 0.5 and ScaleMax 10.5.
			  x.ScaleMin -= .5;	// Enlarge visible range by .5
			  x.ScaleMax = x.ScaleMin + OwnerChart.dataStore.PointCount;

			  // The swap must come after the range is built, or the PointCount offset would be
			  // added to the wrong end.
			  if ((x.Style2 & AxisStyle.Inverted) != 0) // now that we have modified the
			    GraphicsUtil.SwapDoubles(ref x.ScaleMin, ref x.ScaleMax); // visible range, reverse it if necessary

			} else {
			  // Otherwise, just use the data values to determine the visible range
			  x.ScaleMin = x.DataMin;
			  x.ScaleMax = x.DataMax;
			}
		} // ComputeAxisBounds

		internal void UpdateHorizontalFlag() // determines m_bHorizontal
		{
		  // && binds tighter than ||, so SWAP alone is enough. A horizontal gallery counts only
		  // when the chart is not multi-type.
		  m_bHorizontal = OwnerChart.Attributes.IsType(ChartType.SWAP) || ((OwnerChart.Attributes.m_dwTypeProp & GalleryProp.HORIZONTAL_GALLERY) != 0) && (!OwnerChart.AnySeriesHas(null, MultiFlag.NoMulti));
		} // UpdateHorizontalFlag

		internal void DrawWatermark(IGraphicsEx g, float zoomFactor) 
		{
		  // Loaded the first time it is needed and then kept for all charts, since Watermark is
		  // static.
		  if (Watermark == null)
		    Watermark = (Image)GraphicsUtil.GetResource("Watermark.png", true);
		  Image theImage = Watermark; // get the image

		  if (theImage != null) {
		    Rectangle r = (Rectangle)m_rcChart;
		    GraphicsUtil.DrawImageMode(g, ref r, theImage, ImageMode.Backdrop, OwnerChart.InsideColor, zoomFactor);
		  }
		} // DrawWatermark()

		/// <summary>
		/// The checks run in order, so IOERR outranks EXPIRED and EXPIRED outranks LICINVALID. Only
		/// the last two outcomes return the flags as hex in text.
		/// </summary>
		internal String GetLicenseStatus(ChartOptions err, out String text)
		{
		  text = null;
		  if ((err & ChartOptions.IOERR) != 0)
		    return "NoData";
		  if ((err & ChartOptions.EXPIRED) != 0)
		    return "LicExpired";
		  if ((err & ChartOptions.LICINVALID) != 0) {
		    text = String.Format("{0:X}", err);
		    return "LicInvalid";
		  }

		  text = String.Format("{0:X}", err);
		  return "LicError";
		} // GetLicenseStatus

		internal Rectangle[] GetChartRects()		// used to compute hit boundaries
		{
		  // These 15 pixels match the status space that ComputeMargin adds to the bottom margin
		  // when a toolbar exists.
		  int addHeight;
		  if (OwnerChart.toolbar != null)
		    addHeight = 15; // This frame status bar is fixed size
		  else
		    addHeight = 0;
		  return GraphicsUtil.ComputeBorderRegion(ref m_rcControl, ref m_rcChart, addHeight);
		} // GetChartRects


		/// <summary>
		/// Recomputes only the sides flagged in PendingProps. Each side takes the preset gap if it
		/// is non-zero. Otherwise it takes the axis margin plus the space axes and legend need, or
		/// the suggested default when the axis margin is 0. The result is never below that needed
		/// space.
		/// </summary>
		private void ComputeMargin()			// from public margin preset values, chart size, axis size
		{
			IGraphicsEx g = GraphicsUtil.GetControlGraphics(OwnerChart);
			Rectangle sMax = new Rectangle(0, 0, 0, 0);		// preset
			int	nVal;

			bool bPolar = (this.OwnerChart.Attributes.m_dwTypeProp & GalleryProp.POLAR) != 0;

			if (!bPolar) {
				foreach (Axis a in OwnerChart.Axis) {
					if (a != null) {
						a.UpdateSetPropFlags(false);
						if ((a.PendingFlags & this.PendingProps) != 0)
							GraphicsUtil.AdjustRectangle(ref sMax, a.PendingFlags, a.GetAxisSize(g));
					}
				}

				{
					{
						// Automatic 3D bounds computation
						if (OwnerChart.Chart3D)
						{
							int n = OwnerChart.View3DDepth;
							// The depth is split onto the two diagonal sides. For example, depth3D
							// 20 gives n 20 and n2 14.
							int n2 = (int) (n * 0.7071); //sqrt(0.5)

							// Compute the minimum needed for preserving 3D look
                            sMax.X		= Math.Max(sMax.X, n);
							sMax.Y		= Math.Max(sMax.Y, n2);
							sMax.Width	= Math.Max(sMax.Width, n2); 			
                            sMax.Height = Math.Max(sMax.Height, n);
						}
					}
				}
			}

			if (null != this.OwnerChart.legend)
				OwnerChart.legend.ApplyMargins(PendingProps, ref sMax, g);

			RECT sMargin = OwnerChart.AxisY.Margin;
			RECT sSuggestedMargins;

			if (bPolar)
				sSuggestedMargins = new RECT(50, 30, 30, 30);
			else
				sSuggestedMargins = new RECT(30, 30, 30, 30);

			// determine left margin
			if ((PendingProps & SetPropFlag.LPROP_MARGIN_LEFT) != 0)
			{
				nVal = OwnerChart.gaps.left;
				if (nVal == 0)		// not using preset value
				{
					nVal = sMargin.left;
					if (nVal == 0)		// this element isn't preset either
						nVal = sSuggestedMargins.left;
					else
						nVal += sMax.X;
				}
				// A preset gap still cannot shrink the margin below what the axes and legend need.
				OwnerChart.offsets.left = Math.Max(nVal, sMax.X);
			}

			// determine top margin
			if ((PendingProps & SetPropFlag.LPROP_MARGIN_TOP) != 0)
			{
				nVal = OwnerChart.gaps.top;
				if (nVal == 0)		// not using preset value
				{
					nVal = sMargin.top;
					if (nVal == 0)		// this element isn't preset either
						nVal = sSuggestedMargins.top;
					else
						nVal += sMax.Y;
				}
				OwnerChart.offsets.top = Math.Max(nVal, sMax.Y);
			}

			// determine right margin
			if ((PendingProps & SetPropFlag.LPROP_MARGIN_RIGHT) != 0)
			{
				nVal = OwnerChart.gaps.right;
				if (nVal == 0)		// not using preset value
				{
					nVal = sMargin.right;
					if (nVal == 0)		// this element isn't preset either
						nVal = sSuggestedMargins.right;
					else
						nVal += sMax.Width;
				}
				OwnerChart.offsets.right = Math.Max(nVal, sMax.Width); 
			}

			// determine bottom margin
			if ((PendingProps & SetPropFlag.LPROP_MARGIN_BOTTOM) != 0)
			{
				if (OwnerChart.toolbar != null) {
					sMax.Height += 15; // Add spare space for the status
				}
				
				nVal = OwnerChart.gaps.bottom;
				if (nVal == 0)		// not using preset value
				{
					nVal = sMargin.bottom;
					if (nVal == 0)		// this element isn't preset either
						nVal = sSuggestedMargins.bottom;
					else
						nVal += sMax.Height;
				}
				OwnerChart.offsets.bottom = Math.Max(nVal, sMax.Height);
			}

			// Flags are cleared only after all four sides are done, so each side is recomputed
			// once per request.
			g.Dispose();
			PendingProps = 0;
		} // ComputeMargin

		
		internal bool IsChartType(ChartType t)
		{
			return OwnerChart.Attributes.IsType(t);
		}

		internal void ApplyProperties(SetPropFlag sp)
		{
		  OwnerChart.SetPropChanged(sp);
		}

		/// <summary>
		/// Picks the drawing order for painter's-algorithm rendering: back-to-front along x-y and
		/// along z. It fills first/last series and value indices accordingly.
		/// </summary>
		private void ComputeSeriesDraw(PaintMarkPainter bar, int nPrim, int nLast)		// enumeration order
		{
			m_xyIncre = m_zIncre = 1;

			if (bar.m_b3DViewVal) // do this for 2D programmed in 3D as well
			{
				Point3D l;
				if (m_bHorizontal)
				{
					// determine whether to draw categories or series first along x-y
					if (bar.m_px3D.IsVisible(0, -100, 0, out l))
						m_xyIncre = -1;				// not normal 3D view, draw backwards along x-y
				}
				else
				{
					if (bar.m_px3D.IsVisible(-100, 0, 0, out l))
						m_xyIncre = -1;				// not normal 3D view, draw backwards along x-y
				}

				// determine whether to draw categories or series first for z axis
				if (m_nDepth > 1)
				{
					if (!bar.m_px3D.IsVisible(0, 0, 100, out l))
						m_zIncre = -1;				// need to go backwards in z to get the painter's algorithm rendering going
				}
				else if (m_nDepth == 1 && m_nSideBySide > 1)
					m_zIncre = m_xyIncre;			// if draw backwards in x-y then draw backwards in z as well
			}
			else if (m_nDepth > 1)
				m_zIncre = -1;

			// handle z axis depth drawing
			if (m_zIncre < 0)
			{
				// Going backwards in z swaps the series range, so the loop runs from nLast down to
				// nPrim.
				m_nFirstSer = nLast;
				m_nLastSer = nPrim;
			}
			else
			{
				m_nFirstSer = nPrim;
				m_nLastSer = nLast;
			}

			// handle xy axis drawing
			if ((OwnerChart.AxisX.Style2 & AxisStyle.Inverted) != 0)
				m_xyIncre = -m_xyIncre;					// indicates values in reverse order
			
			// When m_nNumMark is 0, the first or last value index ends up as -1.
			if (m_xyIncre < 0)
			{
				m_nFirstVal = m_nNumMark - 1;
				m_nLastVal = 0;
			}
			else
			{
				m_nFirstVal = 0;
				m_nLastVal = m_nNumMark - 1;
			}
		} // ComputeSeriesDraw

		/// <summary>
		/// Expands a tooltip mask. Each %code is replaced by a value of the hit point. When sMask
		/// is null, a mask is chosen from the gallery attributes or a resource string.
		/// </summary>
		public override string GetInfoString(PaintMarkBase pms, string sMask, HitType nHitType, int nHitSerie, int nHitPoint, GetInfoStringFlag wFlags)
		{
			// Sentinel meaning "total not yet computed". Each total is computed at most once per
			// call.
			const double NotComputed = 1e+108;

			StringBuilder sb = new StringBuilder(128);

			int	nSerie, nReqSeries;
			string sText;

			Axis axisY = OwnerChart.GetSeriesAxis(pms, nHitSerie);
			ValueFormat fmtY = axisY.GetFormat(true);

			SeriesAttributes serie = OwnerChart.GetSerie(pms, nHitSerie, MultiFlag.NoMulti);
			Gallery tbGal = serie.Gallery;
			GalleryProp	galprop = serie.GalleryProperties;
			nReqSeries = serie.GetRequiredSeries();

			double total = NotComputed;
			double totalPoint = NotComputed;
			int nFirstSerie = -1;

			ChartDataStore plot = OwnerChart.dataStore;

			int lenPoints = plot.PointCount;
			bool hasIniVals = (plot.InitialValues != null && ((galprop & GalleryProp.UseInitialValues) != 0));
			bool bHasX = ((pms != null) ? ((pms.m_flags & PaintMarkFlags.UseXValue) != 0) : m_bUseXData);
			bool bMultiType = OwnerChart.AnySeriesHas(pms, MultiFlag.NoMulti);

			// Percentages use the Y axis decimal places. For example, 2 gives the format "N2".
			String fDecimals = "N" + fmtY.DecimalPlaces.ToString();
			if (sMask == null) {
			  if ((galprop & GalleryProp.MASKFORMAT) != 0) {
			    GalleryAttrFlag translatedAttr = (GalleryAttrFlag)nHitType;

			    if (bHasX)
			      translatedAttr |= GalleryAttrFlag.ENC_XCOORD;

			    if (hasIniVals)
			      translatedAttr |= GalleryAttrFlag.INI_VALUES;
			    sMask = (String)serie.GalleryType.GetAttr((int) serie.Gallery, GalleryAttribute.TOOLTIP, (int) translatedAttr, null);
			  } else {
			    String mask;

			    if ((galprop & GalleryProp.PERCENT) != 0)
			      mask = "Mask.Percentage";
			    else if ((tbGal == Gallery.OpenHighLowClose) || (tbGal == Gallery.Candlestick))
			      mask = "Mask.OHLC";
			    else if (tbGal == Gallery.HiLow)
			      mask = "Mask.HLC";
			    else if (hasIniVals)
			      mask = "Mask.Ini";
			    else if (bHasX)
			      mask = "Mask.XY";
			    else if (nHitType == HitType.Line)
				mask = "Mask.Between";
			    else
				mask = "Mask.Default";

			    sMask = OwnerChart.ResourceString(mask);
			  }
			}

			// Each code keeps its own counter, so repeating a code in the mask moves to the next
			// point. Indices wrap with % lenPoints, which needs PointCount to be non-zero.
			int asPnt = 0; int xPnt = asPnt; int lPnt = asPnt; int xLblPnt = asPnt; int nPntStep = asPnt; int iPnt = 0;
			int lenmask = sMask.Length;
			char _char;

			while (iPnt < lenmask)
			{
				bool zeroLength = false;
			  // Process "%"
			  if (sMask[iPnt] == '%') {
			    iPnt++;
			    // A trailing % reads as '\0', which matches no case and so emits nothing.
			    if (iPnt < lenmask)
			      _char = sMask[iPnt];
			    else
			      _char = '\0'; // Last char of mask

			    switch (_char)
			      {
			      // Serie legend
			      case 's':
				if (OwnerChart.serieLabels != null) {
				  sText = OwnerChart.serieLabels[nHitSerie];

				  if (sText == String.Empty) {
				    zeroLength = true;
				    break;
				  } else
				    sb.Append(sText);
				} else
				  zeroLength = true;
				break;

			      // Point legend
			      case 'l':
				if (OwnerChart.AxisX.ValueLabels != null) {
				  // Example: nHitPoint 9 on the second %l with 10 points gives index (9+1)%10 = 0.
				  sText = OwnerChart.AxisX.ValueLabels[(nHitPoint + lPnt) % lenPoints];

				  if (sText == String.Empty)
				    zeroLength = true;
				  else
				    sb.Append(sText);
				} else
				  zeroLength = true;
				++lPnt;
				break;

			      // X-axis
			      case 'k':
				if (OwnerChart.AxisX.CustomLabels != null) {
				  sText = OwnerChart.AxisX.CustomLabels[(nHitPoint + xLblPnt) % lenPoints];

				  if (sText == String.Empty)
				    zeroLength = true;
				  else
				    sb.Append(sText);
				}
				++xLblPnt;
				break;

			      // X value
			      case 'x':
				if (bHasX) {
				  sb.Append(OwnerChart.AxisX.GetFormat(true).FormatNumber(plot.XValues[plot.GetDataIndex(nHitSerie, (nHitPoint + xPnt) % lenPoints)]));
				  ++xPnt;
				}
				break;

			      // Initial value
			      case 'i':
				if (hasIniVals) {
				  sb.Append(fmtY.FormatNumber(plot.InitialValues[plot.GetDataIndex(nHitSerie, (nHitPoint + asPnt) % lenPoints)]));
				  ++asPnt;
				}
				break;

			      // Numeric value
			      case 'v':
				if (iPnt + 1 < lenmask)
				  _char = sMask[iPnt + 1];
				else
				  _char = '\0';

				// %v followed by a digit n takes series n of the group holding the hit series, at
				// the hit point. The digit is consumed even when it is '0' or beyond nReqSeries,
				// and then nothing is appended.
				if (char.IsDigit(_char)) {  // digit?
				  if (nFirstSerie == -1) {
					if (bMultiType) {
						// walk back to the first series of the same gallery
						for (nFirstSerie = nHitSerie; nFirstSerie > 0 && (OwnerChart.GetSerie(pms, nFirstSerie - 1, MultiFlag.NoMulti).Gallery == tbGal); --nFirstSerie) {
						}
					} else nFirstSerie = nHitSerie / nReqSeries * nReqSeries;
				  }

				  if (_char >= '1') {
				    nSerie = _char - '1';
				    if (nSerie < nReqSeries)
				      sb.Append(fmtY.FormatNumber(plot.GetRawValue(nFirstSerie + nSerie, nHitPoint)));
				  }

				  iPnt++;
				} else {
				  sb.Append(fmtY.FormatNumber(plot.GetRawValue(nHitSerie, (nHitPoint + nPntStep) % lenPoints)));
				  ++nPntStep;
				}
				break;

			      // Percentage value
			      case 'p':
			      case 't': // sort of total value, for band charts
				// 'p' divides the hit value by the series' largest absolute sum. 'P' divides it by
				// the sum across the hit point.
				if (total == NotComputed)
				  total = plot.GetMaxAbsoluteSum(nHitSerie);

				if (_char == 't')
				  sb.Append(fmtY.FormatNumber(total));
				else {
				  double t = plot.GetRawValue(nHitSerie, nHitPoint) / total * 100;
				  sb.Append(t.ToString(fDecimals));
				}
				break;

			      // Percentage in point (stacked gallery)
			      case 'P':
			      case 'T':
				if (totalPoint == NotComputed)
				  totalPoint = plot.GetAbsoluteSum(nHitPoint);
				if (_char == 'T')
				  sb.Append(fmtY.FormatNumber(totalPoint));
				else {
				  double tp = plot.GetRawValue(nHitSerie, nHitPoint) / totalPoint * 100;
				  sb.Append(tp.ToString(fDecimals));
				}
				break;

			      // Serie number
			      case 'S':
				sb.Append(nHitSerie);
				break;

			      // Point number
			      case 'N':
				sb.Append(nHitPoint);
				break;

			      // Percentage simbol
			      case '%':
				sb.Append('%');
				break;

			      // Tag value
			      case 'L':
				{
				  Object userTag = null;

				  if (OwnerChart.pointTags != null) {
				    PointAttributes pointAttrs = OwnerChart.pointTags.GetExactPointAttributes(nHitSerie, nHitPoint);
				    // A per-series tag wins. Otherwise the tag for the same point in the
				    // all-series container is used (index -1), then the series tag.
				    if (pointAttrs == null)
				      pointAttrs = OwnerChart.pointTags.GetExactPointAttributes(-1, nHitPoint); // The same point index in the all-series tag container

				    if (pointAttrs != null)
				      userTag = pointAttrs.Tag;
				  }

				  if (userTag == null && (OwnerChart.serieTags != null)) {
				    SeriesAttributes serieAttrs = OwnerChart.serieTags.TryGetSeries(nHitSerie);
				    if (serieAttrs != null)
				      userTag = serieAttrs.Tag;
				  }

				  if (userTag == null)
				    break;

				  sb.Append(userTag.ToString());
				} break;
			      }
			}
			else
				sb.Append(sMask[iPnt]);

			iPnt++;

			// After a field that came out empty, following newlines, spaces and dashes are skipped
			// so no dangling separator is left.
			if (zeroLength)
			  for (; iPnt < lenmask; iPnt++) { // exclude blanks & other separators
			      _char = sMask[iPnt];
			      if(_char != '\n' && _char != ' ' && _char != '-')
				  break;
			  }
		    }                
		  return sb.ToString();
		}

		public override Color GetSeriesColor(int nSeries)
		{
			return OwnerChart.ColorManager.GetSeriesColor(nSeries);
		}

		public override Color GetElementColor(ElementColor elem, System.Drawing.Color color)
		{
			if (OwnerChart.HasExtType(ChartTypeEx.POLAR))
				return Color.Black;
			return OwnerChart.ColorManager.ResolveColor(elem, color);
		}

		// IDisplayInfo
		Font IDisplayInfo.Font { get { return OwnerChart.Font; } }
		Object IDisplayInfo.FontInfo { get { return null; } }
		void IDisplayInfo.Repaint()
		{
			ApplyProperties(SetPropFlag.LPROP_REDRAW);
		}

		void IDisplayInfo.UpdateMargin(SetPropFlag sp)
		{
		  ApplyProperties(sp | SetPropFlag.LPROP_MARGIN_MIN | SetPropFlag.LPROP_REDRAW);	// min margins w/ redraw
		}

		void IDisplayInfo.GetMargins(ref Size prop, ref Size max)
		{
		  prop.Width = m_rcChart.left - m_rcControl.left;
		  // The z displacement is taken off the top and right margins, since the 3D depth extends
		  // there.
		  prop.Height = m_rcChart.top - m_rcControl.top - m_zDesp;
		  
		  max.Width = m_rcControl.right - m_rcChart.right - m_zDesp;
		  max.Height = m_rcControl.bottom - m_rcChart.bottom;
		}

		Color IDisplayInfo.GetElementColor(ElementColor elem, System.Drawing.Color color)
		{
			return OwnerChart.ColorManager.ResolveColor(elem, color);
		}
		// IDisplayInfo


		// Public Methods

		public int ScreenToPrinterX(int n)
		{
			// Applies only while printing with a printer resolution set. For example, 100 screen
			// pixels at 96 DPI with m_nLogX 600 give 625.
			if (m_bPrint && m_nLogX != 0)
				return GraphicsUtil.MulDiv(n, m_nLogX, DpiX);
			return n;
		}

		public void Scroll(int nPos)
		{
			if (nPos == m_nScrollPos)
			  return;
			// With X data the stored position is always 0. The scroll bar is still given the
			// absolute value of nPos.
			m_nScrollPos = m_bUseXData ? 0 : nPos;
			if (nPos < 0)
			  nPos = -nPos;
			if ((OwnerChart.dataEditor != null) && OwnerChart.dataEditor.Visible)
				OwnerChart.dataEditor.ScrollPosition = nPos;
			if (OwnerChart.PlotArea != null)
				OwnerChart.PlotArea.Invalidate();
		} // Scroll

		internal static int DpiX = 0;
	}
}
