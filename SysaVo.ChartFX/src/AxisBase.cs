/*
 * Keeps the scale state of one chart axis and turns it into steps, pixel positions and painted
 * ticks, grid lines, labels and a title. Values reach the axis through ExtendRange, which widens
 * DataMin/DataMax, and ApplyAutoRange rounds that range outward. ComputeStep picks a major step
 * from the available length and the measured label size. GetOffsets and UpdateViewRange trim the
 * scale to the visible ViewMin/ViewMax window, and UpdatePixelFactor maps that window onto pixels.
 * PaintTicks reads all of these to draw, then shrinks the plot rectangle by the axis thickness. An
 * unset minimum is held as double.MaxValue and an unset maximum as double.MinValue, and many
 * methods test for these markers.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Globalization;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Design;

namespace SysaVo.ChartFX {
	/// <summary>
	/// This abstract class represents all axes from the ChartFX.Chart class.
	/// </summary>
	[
	TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))
	]
	public abstract partial class AxisBase : IAxisBase, IRequiresDisplayInfo, IDisposable {
		/// <summary>
		/// Pixel thickness of the scroll bar strip; GetAxisThickness adds it whenever HasScrollBar
		/// is true.
		/// </summary>
		internal const int TickSize=8;

		internal int LayoutOffset;
		/// <summary>
		/// True for a value axis. IsHorizontal combines it with the scale's m_bHorizontal, and
		/// Min/Max use it to find the opposite axis.
		/// </summary>
		internal bool IsYAxis;
		internal int AxisIndex;
		internal AxisStyle Style2;

		/// <summary>
		/// Range of the data, or of the values set through Min/Max. double.MaxValue and
		/// double.MinValue mean not yet set, so the first ExtendRange call replaces both.
		/// </summary>
		internal double DataMin,DataMax;
		/// <summary>
		/// Linear range the scale covers. ApplyAutoRange and the Min/Max setters copy it from the
		/// data range; ToScaledValue converts it before it is compared with the view.
		/// </summary>
		internal double ScaleMin,ScaleMax;
		/// <summary>
		/// Major and minor step. ComputeStep only recomputes Step2 when it is not positive and
		/// stores its result negated, so readers take Math.Abs. Zero means not computed yet.
		/// </summary>
		internal double Step2,MinorStep2;
		/// <summary>
		/// Pixels per scale unit. ComputeStep divides the length by it to cap the range, and
		/// GetOffsets both reads it and, on a fixed range, rewrites it.
		/// </summary>
		internal double PixelSpacing;
		/// <summary>
		/// Count of minor steps trimmed from the scale to form the view, and how many of them come
		/// off the minimum end; UpdateViewRange applies both. A nonzero TickCount turns on the
		/// scroll bar.
		/// </summary>
		internal int TickCount,FirstTickIndex;
		/// <summary>
		/// Logarithm base of the axis; zero means a linear axis.
		/// </summary>
		internal double LogBase2;
		/// <summary>
		/// Values are divided by this before they are formatted as labels.
		/// </summary>
		internal double UnitDivisor;
		/// <summary>
		/// Value units per label index. ComputeStep snaps the step to it when it is not 1, and
		/// PaintTicks scales both label values and label indexes by it.
		/// </summary>
		internal double LabelStep;
		/// <summary>
		/// Used as the label rotation angle. BarMeasure rotates measured sizes by it, and
		/// PaintTicks multiplies it by 10 to get an angle in tenths of a degree.
		/// </summary>
		internal short PaddingPixels;

		internal Line GridLine;
		internal Line MinorGridLine;

		internal TickMark MajorTickMark;
		internal TickMark MinorTickMark2;

		internal bool GridlinesEnabled,MinorGridlinesEnabled;
		/// <summary>
		/// Offset of the first labelled major tick, in steps; it is counted in minor steps when
		/// MinorStep2 is positive.
		/// </summary>
		internal int FirstLabelIndex;
		internal Color TextColorValue;

		internal Line AxisLine;

		internal AxisPosition Position2;
		internal int LayoutIndex;
		internal Color AlternateColorValue;
		internal bool UseXDataLabels,UseFixedRange;

		/// <summary>
		/// Margin flag for the side this axis occupies, set by UpdateSetPropFlags. Passing it to
		/// ApplyProperties asks for that side to be laid out again.
		/// </summary>
		internal SetPropFlag PendingFlags;

		/// <summary>
		/// Visible window in scaled units, which are exponents on a log axis. ValueToPixel,
		/// PixelToValue and CalcPixel all measure from ViewMin.
		/// </summary>
		internal double ViewMin,ViewMax;
		/// <summary>
		/// Kept in step with the data limits by ExtendRange and swapped together with them.
		/// </summary>
		internal double RangeMin,RangeMax;
		/// <summary>
		/// Pixels per scaled unit, set by UpdatePixelFactor.
		/// </summary>
		internal double PixelFactor;

		internal Title AxisTitle;
		internal ScaleInfo Scale;
		/// <summary>
		/// Value labels; GetLabelList uses them only when CustomLabels is null or empty.
		/// </summary>
		internal LabelList ValueLabels;

		internal ValueFormat DefaultFormat;
		/// <summary>
		/// Format returned by GetFormat(true) when it is not null; otherwise DefaultFormat is used.
		/// </summary>
		internal ValueFormat AlternateFormat;

		internal Font CustomFont;
		internal LabelList CustomLabels;
		/// <summary>
		/// Cycle of major step sizes. When it is set, PaintTicks advances each major tick by the
		/// next entry, wrapping around at the end.
		/// </summary>
		internal double[] CustomSteps2;
		/// <summary>
		/// Index in the label list of the label PaintTicks last looked up, or -1.
		/// </summary>
		internal int LastLabelIndex;
		internal bool ForceLabelRounding;
		/// <summary>
		/// Scroll bar painter. PaintScrollBar creates it lazily, and PaintTicks drops it when no
		/// scroll bar is shown.
		/// </summary>
		internal SliderTracker StripePainter;

		/// <summary>
		/// Lets a derived axis rewrite an axis label just before PaintTicks draws it.
		/// </summary>
		protected abstract void GetAxisLabelX(ref string sLabel);
		/// <summary>
		/// Lets a derived axis rewrite a point label; DrawPointLabel draws the label only when this
		/// returns true.
		/// </summary>
		protected abstract bool GetPointLabelX(ref string sLabel,int nSeries,int nPoint);

		/// <summary>
		/// Constructor for this class.
		/// </summary>
		public AxisBase() : this(true) {
		}

		/// <summary>
		/// Every axis starts with AutoScale and ForceZero set and with unset-limit markers in the
		/// data and scale ranges. X axes (bYData false) also get a 40-pixel spacing and zero
		/// decimals.
		/// </summary>
		internal AxisBase(bool bYData) {
			IsYAxis=bYData;
			DefaultFormat=new ValueFormat(this);
			AlternateFormat=null;
			if (!IsYAxis) {
				PixelSpacing=40;
				DefaultFormat.Decimals=0;
			}
			UnitDivisor=LabelStep=1.0;
			Style2=AxisStyle.SingleLine|AxisStyle.BreakZero|AxisStyle.LongTick|AxisStyle.AutoScale|AxisStyle.ForceZero;
			ScaleMin=DataMin=double.MaxValue;
			ScaleMax=DataMax=double.MinValue;
			MajorTickMark=TickMark.Outside;
			MinorTickMark2=TickMark.Inside;
			PixelFactor=1.0;
			Position2=AxisPosition.Near;
			LastLabelIndex=-1;
		}

		// ---- IDisposable
		void IDisposable.Dispose() {
			// The custom font is the only resource released here. Clearing the field makes MyFont
			// fall back to the chart font.
			if (CustomFont != null) {
				CustomFont.Dispose();
				CustomFont=null;
			}
		}

		// ---- IRequiresDisplayInfo
		void IRequiresDisplayInfo.SetDisplayInfo(IDisplayInfo pScale) {
			// Attaches the scale to each child object that exists, then moves the three lines to
			// the axis colour slot. Finally it recomputes PendingFlags without asking the chart to
			// update its scale flags, which would need the other axes.
			Scale=(ScaleInfo)pScale;
			GraphicsUtil.SetDisplayInfoRecursive(ValueLabels,Scale);
			GraphicsUtil.SetDisplayInfoRecursive(CustomLabels,Scale);
			GraphicsUtil.SetDisplayInfoRecursive(AxisTitle,Scale);
			GraphicsUtil.SetDisplayInfoRecursive(GridLine,Scale);
			GraphicsUtil.SetDisplayInfoRecursive(MinorGridLine,Scale);
			GraphicsUtil.SetDisplayInfoRecursive(AxisLine,Scale);
			if (GridLine!=null)
				GridLine.colorSlot=ElementColor.Axis;
			if (MinorGridLine!=null)
				MinorGridLine.colorSlot=ElementColor.Axis;
			if (AxisLine!=null)
				AxisLine.colorSlot=ElementColor.Axis;
			UpdateSetPropFlags(false);
		}

		// ---- IAxisBase
		LineInfo IAxisBase.Grid {
			get {
				// Lines are created on first access, so an axis that is never touched carries no
				// line objects.
				if (GridLine==null)
					GridLine=CreateLine();
				return GetLineInfo(GridLine);
			}
		}

		LineInfo IAxisBase.Line {
			get {
				if (AxisLine==null)
					AxisLine=CreateLine();
				return GetLineInfo(AxisLine);
			}
		}

		LineInfo IAxisBase.MinorGrid {
			get {
				if (MinorGridLine==null)
					MinorGridLine=CreateLine();
				return GetLineInfo(MinorGridLine);
			}
		}

		double IAxisBase.Step {
			get {
				return Step2;
			}
		}

		double IAxisBase.MinorStep {
			get {
				return MinorStep2;
			}
		}

		int IAxisBase.AxisPos {
			get {
				return AxisIndex;
			}
		}

		int IAxisBase.FirstLabel {
			get {
				return FirstLabelIndex;
			}
		}

		AxisStyle IAxisBase.Style {
			get {
				return Style2;
			}
		}

		double IAxisBase.Factor {
			get {
				return PixelFactor;
			}
		}

		internal Line CreateLine() {
			return new Line(Scale,ElementColor.Axis);
		}

		internal LineInfo GetLineInfo(Line pLine) {
			// Returns the line's info with its colour field filled from the line's current Color.
			LineInfo pInfo=pLine.lineInfo;
			pInfo.m_clr=pLine.Color;
			return pInfo;
		}

		/// <summary>
		/// Runs only on a visible axis whose step is not positive and whose scale has been set. A
		/// log axis or a negative length stores -1. Otherwise it counts how many measured labels
		/// fit along nLength, caps that count by the number of representable decimal units, divides
		/// the range by the count and rounds the result to one or two significant digits. Example:
		/// range 100, length 400, label width 40 and zero decimals give 10 steps and a raw step of
		/// 10. Rounding to 10^2 overshoots by 90, which is more than 10, so it rounds to 10^1
		/// instead and Step2 becomes -10.
		/// </summary>
		internal void ComputeStep(PaintMarkBase b,int nLength) {
			if (((Style2&AxisStyle.Hide)==0) && !(Step2>0.0) && (ScaleMin!=double.MaxValue)) {
				if ((LogBase2!=0) || (nLength<0))
					Step2=-1;
				else {
					int nSteps;
					int nDecimals=DefaultFormat.DecimalPlaces;
					AxisFormat nType=DefaultFormat.FormatType;
					double flDifference;
					// flLog10 is the number of units per 1 at the label precision; with 2 decimals
					// it is 100.
					double flLog10=Math.Pow(10,nDecimals);

					// On a fixed range the visible span is used, otherwise the full linear scale
					// span.
					flDifference=UseFixedRange ? Math.Abs(ViewMax-ViewMin) : Math.Abs(ScaleMax-ScaleMin);
					double flStep,flRounded;
					bool bHorz;
					Size sz;
					double flMaxSteps;
					bool bRound;
					bool bNumeric=DefaultFormat.IsNumeric;
					bool bScientific=nType==AxisFormat.Scientific;
					bool bTime=nType==AxisFormat.Time || nType==AxisFormat.DateTime;

					// Percentages show values times 100, so two more decimal places are needed.
					if (nType==AxisFormat.Percentage) {
						nDecimals+=2;
						flLog10=Math.Pow(10,nDecimals);
					}
					// Non-numeric formats get no decimal scaling: date-only formats use 1 and the
					// others use 1e6.
					if (!bNumeric)
						flLog10=(nType==AxisFormat.ShortDate || nType==AxisFormat.LongDate) ? 1.0 : 1000000.0;

					int nCount;
					double flValue,flSpacing;
					// When the chart style bit tested here or ForceLabelRounding is set, the range
					// is capped at the number of PixelSpacing intervals that fit in nLength,
					// floored to the precision. Example: 300 px at 40 px spacing gives 7.5,
					// floored to 7. When printing, the spacing is first scaled by m_nLogX over
					// ScaleInfo.DpiX.
					if ((((int)Scale.OwnerChart.styleFlags&8388608)!=0) || ForceLabelRounding) {
						if ((PixelSpacing!=0) && (LogBase2==0)) {
							flSpacing=PixelSpacing;
							if (Scale.m_bPrint && Scale.m_nLogX!=0)
								flSpacing=flSpacing*Scale.m_nLogX/ScaleInfo.DpiX;
							flValue=nLength/flSpacing;
							flValue=Math.Floor(flValue*flLog10)/flLog10;
							if (flValue<flDifference)
								flDifference=flValue;
						}
					}
					// Label size, already rotated by BarMeasure; its width or height divides the
					// length below.
					BarMeasure(b.m_gx,false,out sz,out nCount);
					bHorz=IsHorizontal();
					// Staggered labels alternate between two rows, so twice as many fit. This does
					// not apply to a horizontal axis in a 3D view.
					if ((Style2&AxisStyle.Staggered)!=0) {
						if (!b.m_b3DViewVal || !bHorz)
							nLength*=2;
					}
					int nCountY,nCountX;
					Point3D pt3D;
					Point ptOrg,ptEnd;
					// In 3D the origin and the axis end are projected. The label count is the
					// larger of the fits along projected X and Y, unless a horizontal axis rotates
					// its labels with the 3D angle, where only X counts.
					if (b.m_b3DViewVal) {
						pt3D=new Point3D();
						pt3D.x=pt3D.y=pt3D.z=0;
						ptOrg=b.m_px3D.Proyect(ref pt3D);
						if (bHorz)
							pt3D.x=nLength;
						else
							pt3D.y=nLength;
						ptEnd=b.m_px3D.Proyect(ref pt3D);
						nCountX=Math.Abs(ptEnd.X-ptOrg.X)/sz.Width;
						if (!bHorz || (Style2&AxisStyle.Rotate3D)==0) {
							nCountY=Math.Abs(ptEnd.Y-ptOrg.Y)/sz.Height;
							nSteps=Math.Max(nCountY,nCountX);
						} else
							nSteps=nCountX;
					} else
						nSteps=nLength/(bHorz ? sz.Width : sz.Height);

					flMaxSteps=nSteps;
					// Rounding is skipped for Scientific formats and when NoStepRounding is set;
					// such steps are stored unrounded below.
					bRound=((Style2&AxisStyle.NoStepRounding)==0) && !bScientific;
					if (bRound && !bTime) {
						if (bNumeric) {
							// Each step must cover at least one unit of the last shown decimal.
							// Example: range 0.5 with 1 decimal allows floor(0.5*10/1)=5 steps at
							// most.
							flMaxSteps=Math.Floor(flDifference*flLog10/UnitDivisor);
						} else
							flMaxSteps=Math.Floor(flDifference/UnitDivisor);
						nSteps=(int)Math.Min((double)nSteps,flMaxSteps);
					}
					// Math.Max keeps the divisor at least 1 when no label fits.
					flStep=Math.Abs(flDifference/Math.Max(nSteps,1));
					if (flStep==0 || !bRound) {
						Step2=-flStep;
					} else {
						if (bNumeric) {
							if (!bScientific) {
								// Rounds the step up to a whole multiple of the range's leading
								// power of ten.
								int nLog=(int)Math.Floor(Math.Log10(flDifference));
								double flPow=Math.Pow(10,nLog);
								flRounded=Math.Ceiling(flStep/flPow)*flPow;
								// If that overshoots the raw step by more than a tenth of the
								// range, it rounds to the next lower power of ten instead, as in
								// the example above.
								if (flRounded-flStep>0.1*flDifference) {
									flPow=Math.Pow(10,nLog-1);
									flRounded=Math.Ceiling(flStep/flPow)*flPow;
								}
								flStep=flRounded;
							}
						} else if (flStep>30)
							flStep=Math.Ceiling(flStep/30)*30;

						// A label step other than 1 snaps larger steps up to a multiple of it and
						// smaller steps to an even fraction of it. Example: LabelStep 5 turns 7
						// into 10 and turns 3 into 5/2=2.5. Otherwise, when the count was capped
						// or zero, the step is rounded up to the label precision.
						if (LabelStep!=1.0) {
							if (flStep>LabelStep)
								flStep=Math.Ceiling(flStep/LabelStep)*LabelStep;
							else
								flStep=LabelStep/Math.Ceiling(LabelStep/flStep);
						} else if (nSteps==0 || flMaxSteps!=nSteps)
							flStep=Math.Ceiling(flStep*flLog10)/flLog10;
						// Stored negated, which marks it as computed.
						Step2=-flStep;
					}
				}
			}
			// A minor step that is zero or negative follows the major step's size, stored negated.
			if (MinorStep2<=0.0) {
				// minor step less than actual step has no sense
				MinorStep2=-Math.Abs(Step2);
			}
		}

		void IAxisBase.CalculateStep(PaintMarkBase b,int nLength) {
			ComputeStep(b,nLength);
		}

		/// <summary>
		/// Swaps all three pairs together so that data, scale and range limits keep the same
		/// orientation.
		/// </summary>
		internal void SwapMinMaxPairs() {
			GraphicsUtil.SwapDoubles(ref DataMin,ref DataMax);
			GraphicsUtil.SwapDoubles(ref ScaleMin,ref ScaleMax);
			GraphicsUtil.SwapDoubles(ref RangeMin,ref RangeMax);
		}

		/// <summary>
		/// Widens the data, scale and range limits to include flValue, but only on auto-scaled axes
		/// and never for empty values. Any widening flags the labels for recalculation.
		/// </summary>
		internal void ExtendRange(double flValue) {
			if ((Style2&AxisStyle.AutoScale)==0 || ChartDataStore.IsEmptyValue(flValue))
				return;

			if ((Style2&AxisStyle.InverseScale)==0) {
				if (flValue<DataMin) {
					ScaleMin=DataMin=flValue;
					RangeMin=flValue;
					Scale.m_dwFlags|=ScaleFlag.RecalcLabels;
				}
				if (flValue>DataMax) {
					ScaleMax=DataMax=flValue;
					RangeMax=flValue;
					Scale.m_dwFlags|=ScaleFlag.RecalcLabels;
				}
			} else {
				// An inverse scale keeps the pairs reversed, with the larger value in the minimum.
				// A still-unset axis is swapped too, putting double.MaxValue in DataMax and
				// double.MinValue in DataMin, so its first value replaces both.
				if (DataMin<DataMax || DataMin==double.MaxValue)
					SwapMinMaxPairs();
				if (flValue<DataMax) {
					ScaleMax=DataMax=flValue;
					RangeMax=flValue;
					Scale.m_dwFlags|=ScaleFlag.RecalcLabels;
				}
				if (flValue>DataMin) {
					ScaleMin=DataMin=flValue;
					RangeMin=flValue;
					Scale.m_dwFlags|=ScaleFlag.RecalcLabels;
				}
			}
		}

		void IAxisBase.FitNewValue(double flValue) {
			ExtendRange(flValue);
		}

		internal ValueFormat GetFormat(bool b) {
			// The alternate format is used only when it is requested and has been set.
			return (!b || AlternateFormat==null) ? DefaultFormat : AlternateFormat;
		}

		IValueFormat IAxisBase.GetValueFormat(bool b) {
			return GetFormat(b);
		}

		ILabelList IAxisBase.GetILabelList(out int n) {
			return GetLabelList(out n);
		}

		/// <summary>
		/// With b true, the view ends are converted back from scaled units and returned in
		/// ascending order. Example: a log10 view of 2..0 gives 1 and 100. With b false, the raw
		/// view values are returned, scaled and possibly reversed.
		/// </summary>
		internal void GetScaledMinMax(out double dMin,out double dMax,bool b) {
			if (b) {
				if (ViewMin<ViewMax) {
					dMin=FromScaledValue(ViewMin);
					dMax=FromScaledValue(ViewMax);
				} else {
					dMin=FromScaledValue(ViewMax);
					dMax=FromScaledValue(ViewMin);
				}
			} else {
				dMin=ViewMin;
				dMax=ViewMax;
			}
		}
		void IAxisBase.GetMinMax(out double dMin,out double dMax,bool b) {
			GetScaledMinMax(out dMin,out dMax,b);
		}

		internal Font MyFont {
			get {
				// Falls back to the owning chart's font when no custom font is set.
				if (CustomFont!=null)
					return CustomFont;
				return Scale.OwnerChart.Font;
			}
		}

		Font IAxisBase.MyFont {
			get {
				return MyFont;
			}
		}

		void IAxisBase.GetAxisLabel(ref string sLabel) {
			GetAxisLabelX(ref sLabel);
		}

		bool IAxisBase.GetPointLabel(ref string sLabel,int nSeries,int nPoint) {
			return GetPointLabelX(ref sLabel,nSeries,nPoint);
		}

		internal void DrawPointLabel(PaintMarkBase b,double flValue,ref Point ptVal,ref DrawText sz) {
			// The label text comes from the chart's point label mask when one is set, otherwise
			// from the value divided by UnitDivisor in the alternate format. The graphics'
			// CurrentObject is cleared while drawing and restored afterwards.
			string label;
			if (Scale.OwnerChart.pointLabelMask!=null)
				label=Scale.GetInfoString(b,Scale.OwnerChart.pointLabelMask,HitType.Axis,b.m_nCurSer,b.m_nCurVal,0);
			else
				label=GetFormat(true).FormatNumber(flValue / UnitDivisor);
			if (GetPointLabelX(ref label,b.m_nCurSer,b.m_nCurVal)) {
				object target=b.m_gx.CurrentObject;
				b.m_gx.CurrentObject=null;
				sz.DrawString(b.m_gx,b.m_fontLabels,label,ptVal);
				b.m_gx.CurrentObject=target;
			}
		}

		void IAxisBase.ShowPointLabel(PaintMarkBase b,double flValue,ref Point ptVal,ref DrawText sz) {
			DrawPointLabel(b,flValue,ref ptVal,ref sz);
		}

		private int CalcPixel(double flValue) {
			// Pixel offset from the view start, rounded by adding 0.5 before the truncating cast.
			// Example: ViewMin 0, factor 4 and value 10.3 give 41.2+0.5, which becomes 41.
			return (int)((ToScaledValue(flValue)-ViewMin)*PixelFactor+0.5);
		}

		/// <summary>
		/// Returns the position in pixels from the top-left corner of the
		///  <see cref="SysaVo.ChartFX.Chart"/>
		///  for a specified value on this axis
		/// </summary>
		public int ValueToPixel(double dValue) {
			// Adds the plot origin and a direction sign from the scale. Example: m_xyMin 400,
			// m_iSig -1, ViewMin 0, factor 4 and value 25 give 400-100=300.
			return IsYAxis ?
			Scale.m_xyMin+Scale.m_iSig*(int)((ToScaledValue(dValue)-ViewMin)*PixelFactor+0.5) :
			Scale.m_xyXMin+Scale.m_iXsig*(int)((ToScaledValue(dValue)-ViewMin)*PixelFactor+0.5);
		}

		/// <summary>
		/// Returns the logical value in this axis
		/// of a specified pixel on the
		/// <see cref="SysaVo.ChartFX.Chart"/>
		/// </summary>
		public double PixelToValue(int xyPixel) {
			// Inverts ValueToPixel without rounding and without FromScaledValue, so a log axis
			// returns the exponent. Example: with the numbers above, 300 gives
			// (300-400)/(4*-1)+0=25.
			return IsYAxis ?
			(xyPixel-Scale.m_xyMin)/(PixelFactor*Scale.m_iSig)+ViewMin :
			(xyPixel-Scale.m_xyXMin)/(PixelFactor*Scale.m_iXsig)+ViewMin;
		}

		/// <summary>
		/// Resets the current axis scale to automatic.
		/// </summary>
		public void ResetScale() {
			// Puts back the unset markers and zero steps, so ExtendRange and ComputeStep rebuild
			// the scale from scratch.
			ScaleMax=DataMax=double.MinValue;
			ScaleMin=DataMin=double.MaxValue;
			Step2=MinorStep2=0;
			Style2|=AxisStyle.AutoScale;
		}

		internal void UpdateSetPropFlags(bool b) {
			// A horizontal axis takes the bottom margin, or the top one when inverted. A vertical
			// axis takes the left margin, or the right one when inverted. With b true, the chart's
			// axis collection is asked to update its scale flags.
			bool bHorz=IsHorizontal();
			bool bInverted=IsInverted();
			if (bInverted)
				PendingFlags=bHorz ? SetPropFlag.LPROP_MARGIN_TOP : SetPropFlag.LPROP_MARGIN_RIGHT;
			else
				PendingFlags=bHorz ? SetPropFlag.LPROP_MARGIN_BOTTOM : SetPropFlag.LPROP_MARGIN_LEFT;
			if (b)
				Scale.OwnerChart.Axis.UpdateScaleFlags();
		}

		internal void NotifyScaleChanged(bool b) {
			if (b && Scale!=null)
				Scale.ApplyProperties(PendingFlags|SetPropFlag.eLegendVal|SetPropFlag.eLayoutChange);
		}

		/// <summary>
		/// Applies only to auto-scaled axes with data and a numeric format, that is, formats
		/// ordered before ShortDate. It works on an ascending range and swaps back at the end.
		/// ForceZero with a nonnegative minimum pins the minimum to 0. A log axis widens to whole
		/// powers of the base; a linear axis rounds out to a power-of-ten grid.
		/// </summary>
		internal void ApplyAutoRange() {
			if ((Style2&AxisStyle.AutoScale)==0)
				return;
			if (DefaultFormat.FormatType>=AxisFormat.ShortDate || DataMin==double.MaxValue)
				return;

			double dTemp;
			int nTemp;
			bool bFlip=DataMin>DataMax;
			if (bFlip)
				GraphicsUtil.SwapDoubles(ref DataMin,ref DataMax);
			bool b=((Style2&AxisStyle.ForceZero)!=0 && DataMin>=0);
			if (b)
				DataMin=0;
			if (LogBase2!=0) {
				if (!b)
					DataMin=Math.Pow(LogBase2,Math.Floor(ToScaledValue(DataMin)));
				DataMax=Math.Pow(LogBase2,Math.Ceiling(ToScaledValue(DataMax)));
			} else {
				double flDifference=Math.Abs(DataMax-DataMin);
				nTemp=(int)Math.Floor(Math.Log10(flDifference));
				// Grid unit is the range's leading power of ten, or one power lower if rounding
				// would overshoot by more than 10%. Example: range 84 keeps 10, since 90 is not
				// more than 92.4, so 3..87 becomes 0..90. Range 12 drops to 1, since 20 is more
				// than 13.2.
				dTemp=Math.Pow(10,nTemp);
				if (Math.Ceiling(flDifference/dTemp)*dTemp>1.1*flDifference)
					dTemp=Math.Pow(10,nTemp-1);
				if (!b)
					DataMin=Math.Floor(DataMin/dTemp)*dTemp;
				DataMax=Math.Ceiling(DataMax/dTemp)*dTemp;
			}
			if (bFlip)
				GraphicsUtil.SwapDoubles(ref DataMin,ref DataMax);
			ScaleMin=DataMin;
			ScaleMax=DataMax;
		}

		internal void GetMinMax(out double flMin,out double flMax) {
			GetScaledMinMax(out flMin,out flMax,true);
		}

		/// <summary>
		/// True only when BreakZero is set and the view strictly straddles zero, in either
		/// direction. Example: views -5..10 and 10..-5 both return true.
		/// </summary>
		internal bool CrossesZero() {
			int nSignTemp;
			if ((Style2&AxisStyle.BreakZero)==0)
				return false;
			if (ViewMin>ViewMax)
				nSignTemp=-1;
			else
				nSignTemp=1;
			return nSignTemp*ViewMin<0 && nSignTemp*ViewMax>0;
		}

		internal int GetAxisSize(IGraphicsEx gr) {
			// Zero when there is no valid range, the text is hidden or the chart style bit tested
			// here is set. Otherwise it is the label size across the axis plus the cell layout
			// parts.
			if (!HasValidRange() || (Style2&AxisStyle.HideText)!=0 || ((int)Scale.OwnerChart.styleFlagsEx&32)!=0)
				return 0;
			Size sz;
			int nCount;
			BarMeasure(gr,false,out sz,out nCount);
			bool bHorz=IsHorizontal();
			int nSize=bHorz ? sz.Height : sz.Width;
			CellInfo info;
			Rectangle[] rcs=Scale.GetChartRects();
			ComputeCellInfo(gr,Scale.IsChartType(ChartType.Chart3D),bHorz,rcs,out info);
			return GetAxisThickness(nSize,ref info,bHorz);
		}

		internal int GetAxisThickness(int nSize,ref CellInfo info,bool bHorz) {
			// Staggered labels double the label size and a scroll bar adds TickSize. It then adds
			// info.Tag, |info.Left| and the cell extent that PaintTitle uses for the title strip.
			if ((Style2&AxisStyle.Staggered)!=0)
				nSize*=2;
			if (HasScrollBar())
				nSize+=TickSize;
			return nSize + info.Tag + Math.Abs(info.Left) + (bHorz ? info.Extent.Height : info.Extent.Width);
		}

		internal LabelList GetLabelList(out int nCount) {
			// IgnoreLabels yields no list. Otherwise non-empty custom labels win, then value
			// labels, except on an X data axis of a scatter chart without ForceLabels. Anything
			// still null falls back to LabelList.GetDefaultInstance(), and nCount comes from the
			// list returned.
			LabelList pList;
			if ((Style2&AxisStyle.IgnoreLabels)!=0)
				pList=null;
			else {
				pList=CustomLabels;
				int nCount2=pList==null ? 0 : pList.Count;
				bool bXData=IsXAxisWithData();

				if (nCount2==0) {
					if (bXData && (!Scale.IsChartType(ChartType.Scatter) || Scale.IsChartType(ChartType.ForceLabels)) || !bXData)
						pList=ValueLabels;
				}
			}
			if (pList==null)
				pList=LabelList.GetDefaultInstance();
			nCount=pList.Count;
			return pList;
		}

		private LabelList BarMeasure(IGraphicsEx gr,bool bHorz,out Size sz,out int nCount) {
			LabelList pList=MeasureLabelList(gr,bHorz,out sz,out nCount);
			// The measured size is rotated by the label angle, so width and height are those of
			// the rotated text.
			if (PaddingPixels!=0)
				GraphicsUtil.RotateSize(ref sz,PaddingPixels);
			return pList;
		}

		internal Size MeasureValueLabel(IGraphicsEx gr,Font font,double flValue1,double flValue2,ValueFormat pVal) {
			// If the first value is an unset marker the second is used instead. If both are
			// markers the size is zero.
			if (flValue1==double.MaxValue || flValue1==double.MinValue)
				flValue1=flValue2;
			if (flValue1!=double.MaxValue && flValue1!=double.MinValue) {
				string s=pVal.FormatNumber(flValue1 / UnitDivisor);
				return gr.MeasureString(s,font).ToSize();
			}
			return new Size(0,0);
		}

		/// <summary>
		/// A gallery extension may supply the size outright. Numeric formats measure the formatted
		/// maximum and minimum and keep the larger of each dimension. Date formats probe a fixed
		/// reference date formatted with en-US, then measure further dates chosen by the characters
		/// found in that probe string.
		/// </summary>
		internal Size MeasureLabels(IGraphicsEx gr,Font font,bool bAlternate) {
			Size sz=new Size(),sz1;

			GlobalAttributes attr=Scale.OwnerChart.Attributes;
			if (attr.m_pGalleryTypeEx!=null && attr.m_pGalleryTypeEx.GetAxisLabelSize(attr.m_nGalleryIndex,this,gr,ref sz))
				return sz;

			ValueFormat pVal=GetFormat(bAlternate);
			if (pVal.FormatType<AxisFormat.ShortDate) {
				// double values
				sz=MeasureValueLabel(gr,font,ScaleMax,DataMax,pVal);
				sz1=MeasureValueLabel(gr,font,ScaleMin,DataMin,pVal);

				return new Size(Math.Max(sz1.Width,sz.Width),Math.Max(sz1.Height,sz.Height));
			}

			int nIndex;
			// day of the 21 of december of 1970, Monday
			DateTime dt=new DateTime(1970,12,21);
			// dt2 tracks the widest of the measured week days.
			DateTime dt1,dt2=dt;
			bool bHasWeekDay=false;

			sz=MeasureValueLabel(gr,font,dt.ToOADate(),0,pVal);
			CultureInfo ci=new CultureInfo("en-US");
			string sVal=dt.ToString(pVal.CustomFormatString,ci);

			if (sVal.IndexOf('M')!=-1) {
				// has a char M in the text, weekday names
				bHasWeekDay=true;

				// test all the days of the week
				for(nIndex=0;nIndex<6;nIndex++) {
					dt=dt.AddDays(1);

					sz1=MeasureValueLabel(gr,font,dt.ToOADate(),0,pVal);
					if (sz1.Width>sz.Width)
						dt2=dt;
					sz=new Size(Math.Max(sz1.Width,sz.Width),Math.Max(sz1.Height,sz.Height));
				}
			}

			if (sVal.IndexOf('D')!=-1)
			{
				// has char D, month names
				DateTime dMax=dt2;
				for (nIndex=1;nIndex<=12;nIndex++)
				{
					// dt2's day lies between 21 and 27, so it exists in every month, February
					// included.
					dt1=new DateTime(dt2.Year,nIndex,dt2.Day);
					sz1=MeasureValueLabel(gr,font,dt1.ToOADate(),0,pVal);
					if (sz1.Width>sz.Width)
						dMax=dt1;
					sz=new Size(Math.Max(sz1.Width,sz.Width),Math.Max(sz1.Height,sz.Height));
				}
				if (bHasWeekDay) {
					// widest month together with the widest weekday
					dt1=new DateTime(1970,dMax.Month,12);
					for (nIndex=0;nIndex<7;nIndex++)
					{
						if (dt1.DayOfWeek==dt2.DayOfWeek)
							break;
						dt1=dt1.AddDays(1);
					}
					sz1=MeasureValueLabel(gr,font,dt1.ToOADate(),0,pVal);
					sz=new Size(Math.Max(sz1.Width,sz.Width),Math.Max(sz1.Height,sz.Height));
				}
			}
			return sz;
		}

		internal bool IsHorizontal() {
			// False before a scale is attached. Otherwise a Y axis is horizontal only on a rotated
			// chart, and an X axis only on an unrotated one.
			if (Scale==null)
				return false;
			return (Scale.m_bHorizontal && IsYAxis) || (!Scale.m_bHorizontal && !IsYAxis);
		}

		internal double FromScaledValue(double flValue) {
			// (base ^ value)
			if (LogBase2!=0) {
				if (LogBase2==Math.E) {
					return Math.Exp(flValue);
				} else {
					return Math.Pow(LogBase2,flValue);
				}
			} else
				return flValue;
		}

		internal double ToScaledValue(double flValue) {
			// log(value)
			double b;
			if ((b=LogBase2)!=0) {
				if (flValue<=0) return -DefaultFormat.DecimalPlaces;
				else if (b==10)
					return Math.Log10(flValue);
				else if (b==Math.E)
					return Math.Log(flValue);
				else {
					b=Math.Log(b);
					return Math.Log(flValue)/b;
				}
			} else
				return flValue;
		}

		internal bool HasValidRange() {
			// Visible and with both scale limits set.
			return ((Style2&AxisStyle.Hide)==0) && ScaleMin!=double.MaxValue && ScaleMax!=double.MinValue;
		}

		private void GetOffsets(int nRange) {
			// A zero pixel range clears any trimming. A zero minor step leaves the previous values
			// in place.
			if (nRange==0) {
				TickCount=FirstTickIndex=0;
				return;
			}

			int nOffset;
			double b;
			if ((b=Math.Abs(MinorStep2))==0)
				return;

			// The previous TickCount is kept so the end of the method can tell whether trimming
			// switched on or off.
			int nTemp=TickCount;
			double vS,flFactor2;
			if (UseFixedRange) {
				// On a fixed range, the counts are the number of minor steps between each scale
				// end and the matching view end. PixelSpacing becomes pixels per unit over nRange
				// minus 8.
				FirstTickIndex=(int)Math.Floor(Math.Abs((ViewMin-ToScaledValue(ScaleMin))/b));
				TickCount=FirstTickIndex+(int)Math.Ceiling(Math.Abs(ToScaledValue(ScaleMax)-ViewMax)/b);
				PixelSpacing=(nRange-8)/Math.Abs(ViewMax-ViewMin);
			} else {
				nOffset=0;
				// Otherwise, when the style bit or ForceLabelRounding is set along with the type
				// property bit tested here, TickCount is the number of minor steps that do not fit
				// at PixelSpacing. Example: scale 0..100, 400 px, spacing 10 and minor step 5 give
				// ceil((100-40)/5)=12. FirstTickIndex is then clamped to at most that count.
				if ((((int)Scale.OwnerChart.styleFlags&8388608)!=0) || ForceLabelRounding) {
					if (PixelSpacing!=0 && (((int)Scale.m_dwTypeProp&4096)!=0)) {
						vS=Math.Abs(ToScaledValue(ScaleMax)-ToScaledValue(ScaleMin));
						if (b!=0) {
							if (Scale.m_bPrint && Scale.m_nLogX!=0)
								flFactor2=PixelSpacing*Scale.m_nLogX/ScaleInfo.DpiX;
							else
								flFactor2=PixelSpacing;
							nOffset=(int)Math.Ceiling((vS-nRange/flFactor2)/b);
							nOffset=Math.Max(nOffset,0);
						}
					}
				}
				TickCount=nOffset;
				FirstTickIndex=Math.Min(FirstTickIndex,nOffset);
			}

			// When trimming switches between zero and nonzero, the scroll bar appears or
			// disappears, so this side is laid out again.
			if ((TickCount!=0 && nTemp==0) || (TickCount==0 && nTemp!=0)) {
				Scale.ApplyProperties(PendingFlags);
			}
		}

		internal void UpdateViewRange() {
			double flStep;
			// The step takes the sign of the scale direction, so trimming moves both ends inward
			// on reversed scales too.
			if (ScaleMin>ScaleMax)
				flStep=-Math.Abs(MinorStep2);
			else
				flStep=Math.Abs(MinorStep2);

			if (flStep==0) {
				ViewMin=ToScaledValue(ScaleMin);
				ViewMax=ToScaledValue(ScaleMax);
				return;
			}
			// Example: scale 0..100, step 5, TickCount 12 and FirstTickIndex 4 give a view of
			// 20..60.
			ViewMin=ToScaledValue(ScaleMin)+FirstTickIndex*flStep;
			ViewMax=ToScaledValue(ScaleMax)-(TickCount-FirstTickIndex)*flStep;
			if (IsXAxisWithData()) {
				// An X data axis also scrolls the scale by the whole number of units the view
				// starts past ScaleMin.
				Scale.Scroll((int)(ViewMin-ScaleMin));
			}
		}

		internal void RecalculateTicks(int nDepth) {
			// Offsets come first because UpdateViewRange reads TickCount and FirstTickIndex.
			GetOffsets(nDepth);
			UpdateViewRange();
		}

		/// <summary>
		/// Fits current minimum and maximum values
		/// to the chosen axis format.
		/// </summary>
		public void AdjustScale() {
			// Auto-scaling is turned back on so ApplyAutoRange does not return early. The layout
			// is then redone for this axis's side, its interval and the legend.
			Style2|=AxisStyle.AutoScale;
			ApplyAutoRange();
			Scale.ApplyProperties(PendingFlags|SetPropFlag.eInterval|SetPropFlag.eLegendVal);
		}

		internal void UpdatePixelFactor(int nDepth)
		{
			// Example: 400 px over a view of 0..100 gives 4. An unset scale or an empty view uses
			// 1.0 instead of dividing by zero.
			PixelFactor=ScaleMin!=double.MaxValue && ViewMax!=ViewMin ? nDepth/(ViewMax-ViewMin) : 1.0;
		}

		internal bool IsXAxisWithData()
		{
			return !IsYAxis && UseXDataLabels;
		}

		internal bool IsInverted() {
			AxisBase pAxis;
			// Far axes are inverted, and the result flips again when the opposite axis is visible
			// and runs reversed.
			bool b=Position2==AxisPosition.Far;
			pAxis=IsYAxis ? Scale.OwnerChart.AxisX : Scale.OwnerChart.AxisY;
			if ((pAxis.Style2&AxisStyle.Hide)==0 && pAxis.ScaleMin>pAxis.ScaleMax)
				b=!b;
			return b;
		}

		/// <summary>
		/// Draws interlaced stripes, tick marks, grid lines and labels, walking major ticks (and
		/// minor ones in an extra pass) across the view. It then cuts the axis thickness from
		/// rcs[info.Level], records the side in dwFlags and paints the title. When b.m_bDetecting
		/// is set it fills label areas and returns LabelHit, AxisHit or Overlay flags from
		/// DetectCheck. It returns 0 at once for an invalid range or a zero step.
		/// </summary>
		internal BorderFlags PaintTicks(PaintMarkPainter b,IGraphicsEx g,Rectangle[] rcs,ref SetPropFlag dwFlags,BorderFlags dFlags) {
			double flHalf=0;
			Pen pen=null;
			int nCustomIndex=0;
			if (!HasValidRange() || Step2==0)
				return 0;
			BorderFlags res=0;
			int nCellSize,nTick,nDirection,nAngle,nTextAngle,nLastLabel,nLabel,xPos,yPos,nPixel,nSign,nOffsetX,nOffsetY,nTickLength;
			bool b3D,bHorz,bZeroStart,bShiftRight,bFixedWidth,bGrid,bTicks,bXData;
			Rectangle rcTemplate,rcLabel;
			Font font;
			string sLabel;
			Size szLabel,szCell;
			DT dtFormat,dtLeft,dtRight,dtTop,dtBottom;
			TickMark mkTick;
			double flMin,flMax,flStep,flValue,flLabelOffset,flStripeOffset,flLabelValue,flCustomOffset,flPrev,flShift,flMajorStep,flDataOffset;
			bool bNear,bLabels,bStagger,bStaggered,bFlat,bMajorNext,bNearEdge,bFarEdge;
			Point3D pt3D=new Point3D();
			Point ptProj,ptLabel;
			LabelList pLabels;
			int nDataOffset,nLabelOffset,nLabelCount;
			object tag=null;
			CellInfo info;
			Chart chart=Scale.OwnerChart;
			bool bScrollBar;
			SmoothFlags smooth=g.Smooth;
			g.CurrentObject=this;
			// The fixed-range mode is cleared on every paint.
			UseFixedRange=false;

			// Linear values of the view ends; every tick value below is in these units.
			flMin=FromScaledValue(ViewMin);
			flMax=FromScaledValue(ViewMax);
			font=MyFont;
			xPos=0;
			yPos=0;
			flLabelValue=0;
			sLabel=string.Empty;

			Stripe stripe;
			DateTime dtCurrent,dtStart;
			bool bMonths;
			bool bEndOfMonth=false;
			int nMonthStep=0;
			int nMonthIndex=0;

			// Stripes are built only for interlaced axes and never while b.m_bDetecting is set.
			if ((Style2&AxisStyle.Interlaced)!=0 && !b.m_bDetecting) {
				stripe=new Stripe();
				stripe.Color=AlternateColor;
				stripe.AxisIndex=AxisIndex;
				GraphicsUtil.SetDisplayInfoRecursive(stripe,Scale);
			} else
				stripe=null;

			// -1 for a reversed view, so that products with nDirection compare as if ascending.
			nDirection=flMin>flMax ? -1 : 1;
			// separation between major ticks
			flMajorStep=nDirection * ((LogBase2!=0 && Step2<=0) ? Math.Pow(LogBase2,Math.Floor(ViewMin)) : Math.Abs(Step2));
			bHorz=IsHorizontal();
			b3D=b.IsType(ChartType.Chart3D);
			ComputeCellInfo(g,b3D,bHorz,rcs,out info);

			int nScrollPos;
			// The scroll bar is painted first. In detect mode a hit on it ends painting with
			// Overlay.
			if (bScrollBar=HasScrollBar()) {
				nScrollPos=info.Right;
				PaintScrollBar(b,g,ref rcs[5],nScrollPos);
				if (b.m_bDetecting && b.DetectCheck()) {
					g.CurrentObject=null;
					return BorderFlags.Overlay;
				}
			} else
				StripePainter=null;

			bNear=info.Visible;
			// Labels get fixed-size cells only when the step is positive and NoWidthLimit is off.
			bFixedWidth=(Style2&AxisStyle.NoWidthLimit)==0 && Step2>0;
			bStaggered=(Style2&AxisStyle.Staggered)!=0;
			// When the range contains zero and BreakZero is set, ticks are walked out from zero in
			// both directions.
			bZeroStart=(Style2&AxisStyle.BreakZero)!=0 && nDirection*flMin<=0 && nDirection*flMax>=0;
			nOffsetX=nOffsetY=0;
			dtFormat=0;
			// Angles are in tenths of a degree.
			nAngle=nTextAngle=PaddingPixels*10;
			bFlat=bHorz && !b.m_b3DViewVal;

			int nAngle3D,xCenter,yCenter;
			Point3D ptCenter;
			// Labels follow the projected axis. The centre and the right edge of rcs[5] are
			// transformed, and the angle between them is taken with Y negated, since screen Y
			// grows downward.
			if (b.m_b3DViewVal && bHorz && (Style2&AxisStyle.Rotate3D)!=0) {
				// labels follow the angle of the axis in 3D
				ptCenter=new Point3D();
				bFlat=bHorz;
				xCenter=(rcs[5].Right+rcs[5].Left)/2;
				yCenter=(rcs[5].Bottom+rcs[5].Top)/2;
				ptCenter.x=xCenter;
				ptCenter.y=yCenter;
				ptCenter.z=0;
				b.m_px3D.Transform(ref ptCenter);
				pt3D.x=rcs[5].Right;
				pt3D.y=yCenter;
				pt3D.z=0;
				b.m_px3D.Transform(ref pt3D);
				nAngle3D=(int)(GraphicsUtil.RadiansToDegrees(Math.Atan2((double)ptCenter.y-(double)pt3D.y,(double)pt3D.x-(double)ptCenter.x))*10);
				nAngle+=nAngle3D;
				nTextAngle=nAngle;
			} else
				bStaggered=bStaggered && (!b.m_b3DViewVal || !bHorz);

			dtLeft=DT.Left;
			dtRight=DT.Right;
			dtTop=DT.Top;
			dtBottom=DT.Bottom;

			bool bUpper,bVertical;
			// Rotated text is centred vertically. Angles past 1800 on a horizontal axis swap left
			// and right alignment, and vertical text on a vertical axis is centred horizontally.
			if (nTextAngle!=0) {
				bUpper=nTextAngle<=1800;
				bVertical=nTextAngle==900 || nTextAngle==2700;
				bFlat=false;
				dtBottom=DT.VCenter;
				dtTop=DT.VCenter;
				if (!bUpper) {
					if (bHorz) {
						dtRight=DT.Left;
						dtLeft=DT.Right;
					}
				}
				if (bVertical && !bHorz)
					dtRight=DT.HCenter;
			}

			// The edge flags decide whether ticks within one pixel of the plot edges are still
			// drawn.
			bNearEdge=chart.AxesStyle==AxesStyle.None || b3D && chart.AxesStyle==AxesStyle.Math;
			if (bHorz) {
				dtFormat|=bNear ? dtBottom : dtTop;
				if (!bFlat) {
					// In 3D the alignment side depends on whether the z and x signs match,
					// reversed when there is no floor.
					bFlat=Scale.m_zSig==Scale.m_x3DSig;
					if (!Scale.m_bFloor)
						bFlat=!bFlat;
					if (bNear && bFlat || !bNear && !bFlat)
						dtFormat|=dtRight;
					else
						dtFormat|=dtLeft;
					dtFormat|=DT.SingleLine;
				} else
					dtFormat|=DT.HCenter;
				if (bNear) {
					if ((dwFlags&SetPropFlag.LPROP_MARGIN_BOTTOM)!=0)
						bNearEdge=true;
				} else if ((dwFlags&SetPropFlag.LPROP_MARGIN_TOP)!=0)
					bNearEdge=true;
				// yPos is the axis line position; nOffsetY shifts the labels away from it.
				yPos=info.Right;
				nOffsetY=info.Left;
			} else {
				if (nTextAngle!=0)
					dtFormat|=DT.VCenter|(bNear ? dtLeft : dtRight);
				else
					dtFormat|=DT.VCenter|dtRight;
				if (bNear) {
					if ((dwFlags&SetPropFlag.LPROP_MARGIN_LEFT)!=0)
						bNearEdge=true;
				} else if ((dwFlags&SetPropFlag.LPROP_MARGIN_RIGHT)!=0)
					bNearEdge=true;
				xPos=info.Right;
				nOffsetX=info.Left;
			}
			bFarEdge=bNearEdge || chart.AxesStyle==AxesStyle.Math;

			AxisFormat nFormat=DefaultFormat.FormatType;
			pLabels=BarMeasure(b.m_gx,false,out szLabel,out nLabelCount);
			// A fixed cell is as long as one major step in pixels, doubled when staggered.
			// Example: step 10 at factor 4 gives 40. Across the axis, the cell takes the chart
			// offset on the matching side.
			if (bFixedWidth) {
				nCellSize=CalcPixel(flMajorStep+flMin);
				if (bStaggered)
					nCellSize*=2;
				szCell=new Size();
				if (bHorz) {
					szCell.Width=nCellSize;
					szCell.Height=bNear ? chart.offsets.top : chart.offsets.bottom;
				} else {
					szCell.Height=nCellSize;
					szCell.Width=bNear ? chart.offsets.right : chart.offsets.left;
				}
				GraphicsUtil.RotateSize(ref szCell,PaddingPixels);
			} else
				szCell=szLabel;

			// Labels stay on one line when SingleLine is set, when there are no list labels or
			// when they are staggered. Otherwise fixed cells wrap words, and free labels are not
			// clipped.
			if ((Style2&AxisStyle.SingleLine)!=0 || nLabelCount==0 || bStaggered)
				dtFormat|=DT.SingleLine;
			else if (bFixedWidth)
				dtFormat|=DT.WordBreak;
			if (!bFixedWidth)
				dtFormat|=DT.NoClip;

			// On a vertical axis whose labels align right, labels are shifted right by one label
			// width on the side set by the z wall.
			bShiftRight=(dtFormat&DT.Right)!=0 && (!bHorz && (bNear && Scale.m_zWall!=0 || !bNear && Scale.m_zWall==0));
			nSign=bNear ? -1 : 1;

			// align text
			rcTemplate=new Rectangle(0,0,szCell.Width,szCell.Height);
			// Offsets the template so the label's bottom, middle or right edge sits on the anchor
			// point. Example: bottom alignment with a cell 20 high gives Y=-20.
			if ((dtFormat&dtBottom)==dtBottom && (dtFormat&DT.VCenter)==0 && (dtFormat&dtTop)==0)
				rcTemplate.Y=-szCell.Height;
			else if ((dtFormat&DT.VCenter)!=0)
				rcTemplate.Y=-szCell.Height/2+1;
			if ((dtFormat&DT.Right)!=0)
				rcTemplate.X=-szCell.Width;
			else if ((dtFormat&DT.HCenter)!=0)
				rcTemplate.X=-szCell.Width/2;

			DrawText drawText=DrawText.FromDT(b.IsTypeEx(ChartTypeEx.BlackAndWhite) ? Color.Black : TextColor,dtFormat,nAngle,nTextAngle);
			// With no positive minor step (a computed one is negative) or no minor tick mark, the
			// loop runs once for the major ticks. Otherwise it runs a minor pass and then a major
			// pass.
			bMajorNext=MinorStep2<=0 || MinorTickMark2==TickMark.None;
			// A category X axis puts its ticks half a unit off the points, so the last tick moves
			// in by that half unit.
			bXData=IsXAxisWithData() && !Scale.m_bUseXData;
			if (bXData) {
				flHalf=(Style2&AxisStyle.InverseScale)!=0 ? -0.5 : 0.5;
				flMax-=flHalf;
			}

			// the axis line
			if (!bScrollBar) {
				// The axis line is drawn only when dwFlags already carries the margin flag for
				// this side.
				if (bHorz) {
					if ((dwFlags&SetPropFlag.LPROP_MARGIN_BOTTOM)!=0 && bNear || (dwFlags&SetPropFlag.LPROP_MARGIN_TOP)!=0 && !bNear) {
						pen=b.CreateLinePen(AxisLine,ElementColor.Axis);
						b.m_px3D.DrawLine(g,pen,rcs[info.Level].Left,info.Right,info.Index,rcs[info.Level].Right,info.Right,info.Index);
						pen.Dispose();
					}
				} else if ((dwFlags&SetPropFlag.LPROP_MARGIN_LEFT)!=0 && bNear || (dwFlags&SetPropFlag.LPROP_MARGIN_RIGHT)!=0 && !bNear) {
					pen=b.CreateLinePen(AxisLine,ElementColor.Axis);
					b.m_px3D.DrawLine(g,pen,info.Right,rcs[info.Level].Top,info.Index,info.Right,rcs[info.Level].Bottom,info.Index);
					pen.Dispose();
				}
			}

			ptLabel=new Point(0,0);
			do
			{
				flCustomOffset=0;
				bool bDashed,bMajor;
				Line line;
				int nFirstLabel;
				double flCustom;
				if (bMajorNext) {
					flStep=flMajorStep;
					// Labels are drawn only on major ticks, and only when the text is not hidden
					// and the caller asked for labels.
					bLabels=(Style2&AxisStyle.HideText)==0 && (dFlags&BorderFlags.Labels)!=0;
					mkTick=MajorTickMark;
					bGrid=GridlinesEnabled;
					bMajor=true;
					bMajorNext=false;
					line=GridLine;
					nFirstLabel=FirstLabelIndex;
					// With custom steps the start is found by walking the cycle from ScaleMin
					// until it reaches the view. A zero step, or 1 on a category axis, then keeps
					// the snapping below from moving it.
					if (CustomSteps2!=null) {
						flCustom=ScaleMin;
						nCustomIndex=0;
						while (nDirection*flCustom<nDirection*flMin) {
							flCustom+=nDirection*CustomSteps2[nCustomIndex];
							nCustomIndex=(nCustomIndex+1)%CustomSteps2.Length;
						}
						flStep=bXData ? 1 : 0;
						flMin=flCustom;
					}
				} else {
					flStep=nDirection*Math.Abs(MinorStep2);
					bLabels=false;
					bMajor=false;
					mkTick=MinorTickMark2;
					bGrid=MinorGridlinesEnabled;
					bMajorNext=true;
					line=MinorGridLine;
					nFirstLabel=0;
					if (pen!=null)
						pen.Dispose();
				}
				// Each pass gets its own pen. Dashed 2D pens are drawn with smoothing off and
				// restored after each tick.
				pen=b.CreateLinePen(line,ElementColor.Axis);
				bDashed=!b3D && pen.DashStyle!=DashStyle.Solid;
				if (b.m_bDetecting)
					bGrid=false;
				// In overlay painting with NoGridOverlap, grid lines are suppressed and the caller
				// is told through the result flags.
				if ((dFlags&BorderFlags.Overlay)!=0 && (Style2&AxisStyle.NoGridOverlap)!=0) {
					res|=BorderFlags.AxisHit|BorderFlags.NoGrid;
					bGrid=false;
				}
				bTicks=mkTick!=TickMark.None;
				nLastLabel=-1;
				flLabelOffset=flDataOffset=0;
				// The difference between data and label offsets is reduced modulo the step.
				// Example: offsets 7 and 2 with step 2 give 5-floor(2.5)*2=1.
				if (bXData) {
					nDataOffset=chart.dataStore.DataOffset;
					nLabelOffset=chart.dataStore.LabelOffset;
					if (nDataOffset!=nLabelOffset && flStep!=0)
						flLabelOffset=flDataOffset=nDataOffset-nLabelOffset-Math.Floor((nDataOffset-nLabelOffset)/flStep)*flStep;
					flShift=flHalf;
				} else {
					nLabelOffset=nDataOffset=0;
					flShift=0;
				}
				nTickLength=info.Top;
				flStripeOffset=0;
				// Centered places labels half a step back, between ticks. With LongTick, major
				// ticks also grow by the label size, keeping the sign of info.Top.
				if ((Style2&AxisStyle.Centered)!=0) {
					if (bXData)
						flStripeOffset=flHalf;
					flLabelOffset-=flStep/2-flShift;
					if ((Style2&AxisStyle.LongTick)!=0) {
						if (bMajor) {
							nTickLength=info.Top+(bHorz ? szLabel.Height : szLabel.Width);
							if (info.Top<0)
								nTickLength=-nTickLength;
						}
					}
				}
				// 3D tick routines take a positive length.
				if (b3D)
					nTickLength=Math.Abs(nTickLength);
				flValue=bZeroStart ? 0 : flMin;

				GlobalAttributes attr=chart.Attributes;
				// A gallery extension may change the step, label offset, value, tag or text for
				// this pass.
				if (attr.m_pGalleryTypeEx!=null)
					attr.m_pGalleryTypeEx.GetAxisStep(attr.m_nGalleryIndex,this,g,bMajor,ref flStep,ref flLabelOffset,ref flLabelValue,ref tag,ref sLabel);

				if (LogBase2==0) {
					if (flStep!=0) {
						double flBase=bZeroStart ? 0 : ScaleMin-flShift;
						// Moves the start up to the next multiple of the step counted from the
						// base. Example: base 0, start 13 and step 5 give 15, or 14 with a data
						// offset of 1.
						flValue=flBase+Math.Ceiling((flValue-flBase+nDataOffset)/flStep)*flStep-nDataOffset;
					}
					// FirstLabelIndex shifts the first tick by that many steps; on a category axis
					// the shift is one step less.
					if (nFirstLabel!=0) {
						double flFirst=nFirstLabel;
						if (MinorStep2>0)
							flFirst*=MinorStep2;
						if (bXData)
							flValue+=flFirst-flStep;
						else
							flValue+=flFirst;
					}
				}

				// steps of whole months
				bMonths=(nFormat==AxisFormat.ShortDate || nFormat==AxisFormat.LongDate) && flStep!=0 && flStep/30==Math.Floor(flStep/30);
				if (bMonths) {
					flStep=flStep/30*31;
					nMonthStep=(int)(flStep/31);
					dtStart=GraphicsUtil.ToDateTime(ScaleMin);
					bEndOfMonth=dtStart.Day==DateTime.DaysInMonth(dtStart.Year,dtStart.Month);
				} else
					dtStart=new DateTime(2002,6,12);

				flPrev=flValue;
				// nTick counts ticks from the floored view start; its parity drives stripes and
				// staggering.
				nTick=(int)Math.Floor(flMin);
				while (true) {
					// Past the far end, ShowEnds adds one tick exactly at the end. Otherwise the
					// walk stops, unless it started at zero, in which case the step flips and the
					// walk restarts one step below zero.
					if (nDirection*flValue>nDirection*flMax) {
						if ((Style2&AxisStyle.ShowEnds)!=0 && flPrev!=flMax)
							flValue=flMax;
						else {
							if (!bZeroStart)
								break;
							flStep=flValue=-flStep;
						}
					}
					// Before the near end, the walk stops unless ShowEnds allows a single tick
					// exactly at the end.
					if (nDirection*flValue<nDirection*flMin) {
						if ((Style2&AxisStyle.ShowEnds)==0 || flPrev==flMin)
							break;
						flValue=flMin;
					}
					if (bMonths) {
						// In month mode the tick value is replaced by the computed calendar date.
						dtCurrent=dtStart.AddMonths(nMonthIndex);
						if (bEndOfMonth) {
							int nDays=DateTime.DaysInMonth(dtCurrent.Year,dtCurrent.Month);
							if (dtCurrent.Day<nDays)
								dtCurrent=dtCurrent.AddDays(nDays-dtCurrent.Day);
						}
						flValue=GraphicsUtil.ToOleDate(ref dtCurrent);
						nMonthIndex+=nMonthStep;
					}
					if (stripe!=null) {
						// Every other major tick, chosen by matching parity with the data offset,
						// fills the band from the previous step to this tick.
						if (bMajor && (nTick&1)==(nDataOffset&1)) {
							stripe.FromValue=flValue-flStep+flStripeOffset;
							stripe.ToValue=flValue+flStripeOffset;
							stripe.DrawStripe(b,g);
						}
					}

					// tick mark and grid line
					nPixel=CalcPixel(flValue+flStripeOffset);
					if (bDashed)
						g.Smooth=0;
					if (bHorz) {
						xPos=rcs[info.Level].Left+nPixel;
						// Ticks within one pixel of the plot edges are skipped unless the edge
						// flags allow them.
						if ((bTicks || bGrid) && (bFarEdge || xPos<rcs[info.Level].Right-1) && (bNearEdge || xPos>rcs[info.Level].Left+1)) {
							if (b3D)
								DrawHorizontalTick3D(b,g,pen,xPos,nTickLength,bGrid,info.Right,bNear);
							else {
								int yStart;
								// Inside and absent marks start one pixel inside the axis, other
								// marks start a tick length out. The line ends at info.Bottom for
								// a grid line, otherwise at the inner tick end or at the axis.
								if (mkTick==TickMark.None || mkTick==TickMark.Inside)
									yStart=yPos-nSign;
								else
									yStart=yPos+nTickLength;
								g.DrawLine(pen,xPos,yStart,xPos,bGrid ? info.Bottom : mkTick!=TickMark.Outside ? info.Right-info.Top-nSign : info.Right);
							}
						}
					} else {
						yPos=rcs[info.Level].Bottom-nPixel;
						if (bTicks || bGrid) {
							if (bFarEdge || yPos>rcs[info.Level].Top+1) {
								if (bNearEdge || yPos<rcs[info.Level].Bottom-1) {
									if (b3D)
										DrawVerticalTick3D(b,g,pen,yPos,nTickLength,bGrid,info.Right,bNear);
									else {
										int xStart;
										if (mkTick==TickMark.None || mkTick==TickMark.Inside)
											xStart=xPos+nSign;
										else
											xStart=xPos-nTickLength;
										g.DrawLine(pen,xStart,yPos,bGrid ? info.Bottom : mkTick!=TickMark.Outside ? info.Right+info.Top+nSign : info.Right,yPos);
									}
								}
							}
						}
					}
					if (bDashed)
						g.Smooth=smooth;

					// label
					flLabelValue=(flValue+nLabelOffset+flDataOffset)*LabelStep/UnitDivisor;
					sLabel=string.Empty;
					if (attr.m_pGalleryTypeEx!=null)
						attr.m_pGalleryTypeEx.GetAxisStep(attr.m_nGalleryIndex,this,g,bMajor,ref flStep,ref flLabelOffset,ref flLabelValue,ref tag,ref sLabel);

					double flOffset=flLabelOffset+flCustomOffset;
					// On log axes only some ticks carry labels, and IsLabelStep may enlarge the
					// step.
					if (bLabels && IsLabelStep(LogBase2,flValue,ref flStep)) {
						// Labels whose offset pushes them outside the view are skipped.
						if (flOffset==0 || !(nDirection*(flValue+flOffset)>nDirection*flMax) && !(nDirection*(flValue+flOffset)<nDirection*flMin)) {
							// Moves the anchor point when the label offset differs from the stripe
							// offset already applied to the tick.
							if (flOffset!=flStripeOffset) {
								nPixel=CalcPixel(flValue+flOffset);
								if (bHorz)
									xPos=rcs[info.Level].Left+nPixel;
								else
									yPos=rcs[info.Level].Bottom-nPixel;
							}
							if (b3D) {
								pt3D.x=xPos;
								pt3D.y=yPos;
								pt3D.z=info.Index;
								ptProj=b.m_px3D.Proyect(ref pt3D);
								ptLabel.X=ptProj.X;
								ptLabel.Y=ptProj.Y;
							} else {
								ptLabel.X=xPos;
								ptLabel.Y=yPos;
							}
							ptLabel.X-=nOffsetX;
							ptLabel.Y+=nOffsetY;
							// Alternate ticks move one label height or width further out.
							bStagger=bStaggered && (nTick&1)!=(nLabelOffset&1);
							if (bStagger) {
								if (bHorz)
									ptLabel.Y+=nSign*szLabel.Height;
								else
									ptLabel.X-=nSign*szLabel.Width;
							}
							if (bShiftRight)
								ptLabel.X+=szLabel.Width;
							LastLabelIndex=-1;
							if (sLabel==string.Empty) {
								// Label index is the distance from the scale start in LabelStep
								// units, plus 0.1 to absorb floating-point error. Example:
								// (20-0)/5+0.1 gives 4. Only the first tick mapping to an index
								// gets its text.
								nLabel=(int)Math.Floor(((nDirection>0 ? flValue-ScaleMin : flValue-ScaleMax)+flDataOffset)/LabelStep+0.1);
								if (nLabelCount!=0) {
									if (nLabel!=nLastLabel) {
										LastLabelIndex=nLastLabel=nLabel;
										sLabel=pLabels[nLabel];
									}
								} else
									sLabel=DefaultFormat.FormatNumber(flLabelValue);
							}
							rcLabel=new Rectangle(rcTemplate.Left+ptLabel.X,rcTemplate.Top+ptLabel.Y,rcTemplate.Width,rcTemplate.Height);
							// In detect mode the label area is filled instead of drawn, and the
							// walk ends at the first hit.
							if (b.m_bDetecting) {
								g.FillRectangle(Brushes.Black,rcLabel);
								if (b.DetectCheck()) {
									res|=BorderFlags.LabelHit;
									break;
								}
							} else {
								GetAxisLabelX(ref sLabel);
								// Fixed cells draw into the rectangle so they can wrap and clip;
								// free labels draw at the anchor point.
								if (bFixedWidth)
									drawText.DrawString(g,font,sLabel,ref rcLabel);
								else
									drawText.DrawString(g,font,sLabel,ptLabel);
							}
						}
					}

					if (bMajor && CustomSteps2!=null) {
						// The next custom step keeps the walk's sign; centred labels move back by
						// half of it.
						flStep=flStep<0 ? -CustomSteps2[nCustomIndex] : CustomSteps2[nCustomIndex];
						nCustomIndex=(nCustomIndex+1)%CustomSteps2.Length;
						if ((Style2&AxisStyle.Centered)!=0)
							flCustomOffset=-flStep/2;
					}
					flPrev=flValue;
					flValue+=flStep;
					nTick++;
				}
			} while (bMajorNext);

			// Only the pen of the last pass is still open here.
			pen.Dispose();
			drawText.Dispose();

			// reserve the space used by the axis
			if (bHorz) {
				// The axis thickness is cut from the plot rectangle on its side. A near horizontal
				// axis shortens it, a far one moves its top down, a near vertical axis moves its
				// left edge and a far one narrows it. The side's margin flag goes into dwFlags,
				// which the edge and axis-line checks of later axes read.
				int nHeight=GetAxisThickness(szLabel.Height,ref info,bHorz);
				if (bNear) {
					rcs[info.Level].Height-=nHeight;
					dwFlags|=SetPropFlag.LPROP_MARGIN_BOTTOM;
				} else {
					rcs[info.Level].Y+=nHeight;
					rcs[info.Level].Height-=nHeight;
					dwFlags|=SetPropFlag.LPROP_MARGIN_TOP;
				}
			} else {
				int nWidth=GetAxisThickness(szLabel.Width,ref info,bHorz);
				if (bNear) {
					rcs[info.Level].X+=nWidth;
					rcs[info.Level].Width-=nWidth;
					dwFlags|=SetPropFlag.LPROP_MARGIN_LEFT;
				} else {
					dwFlags|=SetPropFlag.LPROP_MARGIN_RIGHT;
					rcs[info.Level].Width-=nWidth;
				}
			}

			// Painted after the rectangle has shrunk, so the title strip sits next to the new
			// edge.
			PaintTitle(b,g,rcs,ref info);

			if (b.m_bDetecting && b.DetectCheck())
				res|=BorderFlags.AxisHit;
			g.CurrentObject=null;

			return res;
		}

		private bool HasScrollBar()
		{
			// Shown only on screen, only when the chart style bit tested here is set and only
			// while the view is trimmed.
			return !Scale.m_bPrint && ((int)Scale.OwnerChart.styleFlags&8)!=0 && TickCount!=0;
		}

		private void PaintScrollBar(PaintMarkPainter b,IGraphicsEx g,ref Rectangle rc,int nPos)
		{
			// The bar is TickSize thick and sits on one side of the axis position, chosen by
			// orientation and inversion.
			bool bInverted=IsInverted();
			Rectangle rcBar;
			if (IsHorizontal()) {
				if (!bInverted)
					rcBar=new Rectangle(rc.X,nPos-TickSize-1,rc.Width,TickSize);
				else
					rcBar=new Rectangle(rc.X,nPos+1,rc.Width,TickSize);
			} else if (!bInverted)
				rcBar=new Rectangle(nPos+1,rc.Y,TickSize,rc.Height);
			else
				rcBar=new Rectangle(nPos-TickSize-1,rc.Y,TickSize,rc.Height);

			if (StripePainter==null)
				StripePainter=new SliderTracker();
			Color clr=AxisLine==null ? Scale.GetElementColor(ElementColor.Axis,Color.Empty) : AxisLine.Color;
			// The thumb size is the view span over the scale span. Example: 40 out of 100 gives
			// 0.4. Its position comes from FirstTickIndex and TickCount.
			StripePainter.Setup(g,IsHorizontal(),!b.m_bDetecting,Scale.OwnerChart.InsideColor,clr,ref rcBar,(ViewMax-ViewMin)/(ScaleMax-ScaleMin),FirstTickIndex,TickCount);
		}

		private void DrawVerticalTick3D(PaintMarkPainter b,IGraphicsEx g,Pen pen,int yPos,int nLength,bool bGrid,int nAxisPos,bool bNear)
		{
			// Inverted axes draw the tick along z from the wall at the chart's x edge. Others draw
			// it along x from m_xWall at the front or back depth, chosen by the z sign.
			if (bGrid)
				Scale.ShowHorzLimit(b,g,pen,yPos,true);
			int x;
			if (IsInverted()) {
				x=Scale.m_x3DSig<0 ? Scale.m_rcChart.right : Scale.m_rcChart.left;
				b.m_px3D.DrawLine(g,pen,x,yPos,Scale.m_zWall,x,yPos,Scale.m_zWall+Scale.m_zSig*nLength);
				return;
			}
			int z=Scale.m_zSig>0 ? 0 : Scale.m_zMax;
			b.m_px3D.DrawLine(g,pen,Scale.m_xWall,yPos,z,Scale.m_xWall+Scale.m_x3DSig*nLength,yPos,z);
		}

		private void DrawHorizontalTick3D(PaintMarkPainter b,IGraphicsEx g,Pen pen,int xPos,int nLength,bool bGrid,int nAxisPos,bool bNear)
		{
			// With a floor, a far axis draws its tick along z at the chart top and a near axis
			// draws it downward from the chart bottom. Without a floor, only the grid line on the
			// wall is drawn.
			if (Scale.m_bFloor) {
				if (bGrid)
					Scale.ShowVertLimit(b,g,pen,xPos,true);
				if (Position2==AxisPosition.Far) {
					b.m_px3D.DrawLine(g,pen,xPos,Scale.m_rcChart.top-1,Scale.m_zWall,xPos,Scale.m_rcChart.top-1,Scale.m_zWall+Scale.m_zSig*nLength);
					return;
				}
				int z=Scale.m_zSig>0 ? 0 : Scale.m_zMax;
				b.m_px3D.DrawLine(g,pen,xPos,Scale.m_rcChart.bottom,z,xPos,Scale.m_rcChart.bottom+nLength,z);
				return;
			}
			if (bGrid)
				b.m_px3D.DrawLine(g,pen,xPos,Scale.m_rcChart.bottom,Scale.m_zWall,xPos,Scale.m_rcChart.top-1,Scale.m_zWall);
		}

		private static bool IsLabelStep(double flLogBase,double flValue,ref double flStep)
		{
			// Linear axes label every tick. On a log axis, once value plus step exceeds the next
			// power, the step is multiplied by the base and the tick is labelled. Example: base 10
			// and step 1 at value 10 give 11 > 10.1, so the step becomes 10. At value 2 the tick
			// is labelled only if it equals the step.
			if (flLogBase!=0) {
				if (flValue+flStep>flStep*flLogBase+flStep/flLogBase) {
					flStep=flStep*flLogBase;
					return true;
				}
				return flValue==flStep;
			}
			return true;
		}

		internal void PaintTitle(PaintMarkPainter b,IGraphicsEx g,Rectangle[] rcs,ref CellInfo info)
		{
			if (AxisTitle == null)
				return;

			// The title strip is info.Extent thick beside the plot rectangle. A visible-side
			// horizontal axis puts it below and the other side above; a vertical axis puts it left
			// or right. In detect mode it is only filled.
			Rectangle rect=rcs[info.Level];

			if (IsHorizontal()) {
				if (info.Visible) {
					rect.Y=rect.Bottom;
				} else {
					rect.Y -= info.Extent.Height;
				}
				rect.Height=info.Extent.Height;
			} else {
				if (info.Visible) {
					rect.X -= info.Extent.Width;
				} else {
					rect.X=rect.Right;
				}
				rect.Width=info.Extent.Width;
			}

			if (b.m_bDetecting) {
				g.FillRectangle(Brushes.Black,rect);
				return;
			}
			AxisTitle.DrawTitle(b,g,null,ref rect,false);
		}

		internal void ConfigureTitle() {
			// The title is undocked while its dock area is changed and docked again afterwards.
			// Positions other than Near and Far keep the current area.
			AxisTitle.FlagsValue&=~TitleFlag.Docked;
			switch (Position2) {
				case AxisPosition.Near:
					AxisTitle.DefaultDockArea=AxisTitle.DockAreaValue=IsHorizontal() ? DockArea.Bottom : DockArea.Left;
					break;
				case AxisPosition.Far:
					AxisTitle.DefaultDockArea=AxisTitle.DockAreaValue=IsHorizontal() ? DockArea.Top : DockArea.Right;
					break;
			}
			AxisTitle.FlagsValue|=TitleFlag.Docked;
		}

		/// <summary>
		/// Erases all axis labels.
		/// </summary>
		public void ClearLabels() {
			// Both label lists are dropped. An X data axis with a values legend also asks for the
			// label interval and notifies the legend.
			if (ValueLabels!=null) {
				ValueLabels.Clear();
				ValueLabels=null;
			}
			if (CustomLabels!=null) {
				CustomLabels.Clear();
				CustomLabels=null;
			}
			SetPropFlag dwTemp=SetPropFlag.eLegendVal;
			if (IsXAxisWithData() && Scale.OwnerChart.valuesLegend!=null) {
				dwTemp|=SetPropFlag.eLabelInterval;
				((IBarClient)Scale.OwnerChart.valuesLegend).BarEvent(BarEvent.GetInformation1,1);
			}
			Scale.ApplyProperties(dwTemp);
		}

		// ---- Properties ----

		/// <summary>
		/// Gets or sets the axis minimum value.
		/// </summary>
		[
		EldevexDescription("AxisBase.Min"),
		RefreshProperties(RefreshProperties.All),
		NotifyParentProperty(true),
		TypeConverter("SysaVo.ChartFX.Designer.MinMaxConverter,ChartFX.Designer")
		]
		public double Min {
			get {
				return DataMin;
			}
			set {
				// An unset marker restores auto-scaling and leaves ScaleMin as it was. Any other
				// value fixes the minimum and turns auto-scaling off for the whole axis.
				if (value!=double.MinValue && value!=double.MaxValue) {
					ScaleMin=DataMin=value;
					Style2&=~AxisStyle.AutoScale;
				} else {
					DataMin=double.MaxValue;
					Style2|=AxisStyle.AutoScale;
				}
				if (Scale.OwnerChart.IsInDesigner)
					Scale.OwnerChart.dataStore.RequestRefresh(AnchorSide.Range);
				// The opposite axis's margin flags are recomputed because its IsInverted reads
				// this axis's scale direction.
				AxisBase pAxis=IsYAxis ? Scale.OwnerChart.AxisX : Scale.OwnerChart.AxisY;
				pAxis.UpdateSetPropFlags(false);
				Scale.ApplyProperties(PendingFlags | pAxis.PendingFlags | SetPropFlag.eInterval | SetPropFlag.eLegendVal);
			}
		}

		/// <summary>
		/// Gets or sets the axis maximum value.
		/// </summary>
		[
		EldevexDescription("AxisBase.Max"),
		RefreshProperties(RefreshProperties.All),
		NotifyParentProperty(true),
		TypeConverter("SysaVo.ChartFX.Designer.MinMaxConverter,ChartFX.Designer")
		]
		public double Max {
			get {
				return DataMax;
			}
			set {
				// Overwritten by both branches below.
				DataMax=value;
				if (value!=double.MinValue && value!=double.MaxValue) {
					ScaleMax=DataMax=value;
					Style2&=~AxisStyle.AutoScale;
				} else {
					DataMax=double.MinValue;
					Style2|=AxisStyle.AutoScale;
				}
				if (Scale.OwnerChart.IsInDesigner)
					Scale.OwnerChart.dataStore.RequestRefresh(AnchorSide.Range);
				AxisBase pAxis=IsYAxis ? Scale.OwnerChart.AxisX : Scale.OwnerChart.AxisY;
				pAxis.UpdateSetPropFlags(false);
				Scale.ApplyProperties(PendingFlags | pAxis.PendingFlags | SetPropFlag.eInterval | SetPropFlag.eLegendVal);
			}
		}

		/// <summary>
		/// Gets or sets the number of digits right of the decimal point
		/// shown on the current axis labels.
		/// </summary>
		/// <remarks>
		/// This property is obsolete. Use
		///  <see cref="LabelsFormat.Decimals"/>
		///  instead.
		/// </remarks>
		[
		Obsolete("Use LabelsFormat.Decimals instead"),
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int Decimals {
			get {
				return DefaultFormat.Decimals;
			}
			set {
				DefaultFormat.Decimals=value;
			}
		}

		/// <summary>
		/// Gets or sets the current axis' text color.
		/// </summary>
		[
		EldevexDescription("AxisBase.TextColor"),
		NotifyParentProperty(true)
		]
		public Color TextColor {
			get {
				// Resolved through the scale's element colours together with the stored value.
				return Scale.GetElementColor(ElementColor.Text,TextColorValue);
			}
			set {
				TextColorValue=value;
				Scale.ApplyProperties(SetPropFlag.eLegendVal);
			}
		}

		/// <summary>
		/// Gets or sets whether gridlines are shown.
		/// </summary>
		[
		EldevexDescription("AxisBase.Gridlines"),
		DefaultValue(false),
		NotifyParentProperty(true)
		]
		public bool Gridlines {
			get {
				return GridlinesEnabled;
			}
			set {
				GridlinesEnabled=value;
				// Gridline changes also dirty the limit lines and the cached chart graphics.
				Scale.ApplyProperties(SetPropFlag.eLegendVal | SetPropFlag.eLimitLines | SetPropFlag.eDirtyChartgraphics);
			}
		}

		/// <summary>
		/// Gets a reference to the line properties for the current axis
		///  gridlines.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		EldevexDescription("AxisBase.Grid"),
		NotifyParentProperty(true)
		]
		public Line Grid {
			get {
				if (GridLine==null)
					GridLine=CreateLine();
				return GridLine;
			}
		}

		/// <summary>
		/// Gets or sets if axis is displayed or not.
		/// </summary>
		[
		EldevexDescription("AxisBase.Visible"),
		NotifyParentProperty(true),
		DefaultValue(true)
		]
		public bool Visible {
			get {
				return ((Style2&AxisStyle.Hide)!=0) ? false : true;
			}
			set {
				if (value==false)
					Style2|=AxisStyle.Hide;
				else
					Style2&=~AxisStyle.Hide;
				// Hiding an axis frees its margin, so this side is laid out again.
				Scale.ApplyProperties(PendingFlags | SetPropFlag.eLegendVal);
			}
		}

		/// <summary>
		/// Gets or sets the axis numeric format.
		/// </summary>
		/// <remarks>
		/// This property is obsolete. Use
		///  <see cref="LabelsFormat.Format"/>
		///  instead.
		/// </remarks>
		[
		Obsolete("Use LabelsFormat.Format instead"),
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public AxisFormat Format {
			get {
				return DefaultFormat.Format;
			}
			set {
				DefaultFormat.Format=value;
			}
		}

		/// <summary>
		/// Gets the label format properties.
		/// </summary>
		[
		NotifyParentProperty(true),
		Browsable(true),
		EldevexDescription("AxisBase.LabelsFormat"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public ValueFormat LabelsFormat
		{
			get
			{
				return this.DefaultFormat;
			}
		}

		/// <summary>
		/// Gets or sets the title for the current axis.
		/// </summary>
		[
		Browsable(true),
		EldevexDescription("AxisBase.Title"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)),
		NotifyParentProperty(true)
		]
		public Title Title
		{
			get
			{
				// Created on first access, attached to the scale, aligned near and docked on the
				// side that matches the axis position.
				if (AxisTitle==null)
				{
					AxisTitle = new Title();
					GraphicsUtil.SetDisplayInfoRecursive(AxisTitle,Scale);
					AxisTitle.DefaultLineAlignment=AxisTitle.LineAlignmentValue=StringAlignment.Near;
					ConfigureTitle();
				}
				return AxisTitle;
			}
			set
			{
				// A title assigned here is stored as given, without the setup the getter applies.
				AxisTitle=value;
				Scale.ApplyProperties(SetPropFlag.eLegendVal);
			}
		}

		/// <summary>
		/// Returns true to show the property Min in the designer.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public bool ShouldSerializeMin()
		{
			// Serialized only for a fixed, set minimum.
			return (((Style2&AxisStyle.AutoScale)==0) && (DataMin!=double.MaxValue));
		}

		/// <summary>
		/// Returns true to show the property Max in the designer.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public bool ShouldSerializeMax()
		{
			// Serialized only for a fixed, set maximum.
			return ((Style2&AxisStyle.AutoScale)==0) && (DataMax!=double.MinValue);
		}

		/// <summary>
		/// Returns true to show the property TextColor in the designer.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public bool ShouldSerializeTextColor()
		{
			return TextColorValue!=Color.Empty;
		}

		/// <summary>
		/// Gets or sets the axis alternate color.
		/// </summary>
		[
		EldevexDescription("AxisBase.AlternateColor"),
		NotifyParentProperty(true)
		]
		public Color AlternateColor
		{
			get
			{
				// Resolved through the scale's element colours; interlaced stripes use it.
				return Scale.GetElementColor(ElementColor.SecondaryGenericColor,AlternateColorValue);
			}
			set
			{
				AlternateColorValue=value;
				Scale.ApplyProperties(SetPropFlag.eLegendVal);
			}
		}

		/// <summary>
		/// Returns true to show the property AlternateColor in the designer.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public bool ShouldSerializeAlternateColor() {
			return AlternateColorValue!=Color.Empty;
		}

		/// <summary>
		/// Returns a string representation for this object.
		/// </summary>
		public override string ToString() {
			// Every axis reports the same fixed name.
			return "SysaVo.ChartFX.Axis";
		}
	}
}
