/*
 * Draws a single-series pie slice by slice through the shared paint helper, and hit-tests a point
 * against the same geometry. AdjustChartPosition reserves room for point labels and squares the
 * rectangle. It then calls PiePaintSeparated, which shrinks the rectangle for exploded slices and
 * flattens it for 3D, giving the center, radii and arc height that Paint and HitTest both use.
 * Paint starts at the slice under the 3D Y rotation and draws forward until a slice would end
 * between 90 and 270 degrees, then restarts from that slice and draws the rest backward with
 * negative sweeps. Options are persisted by Serialize, and the property setters ask the display
 * info given to SetDisplayInfo for a repaint.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;

using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Design;

namespace SysaVo.ChartFX.GalleryObj
{
	/// <summary>
	///	This class implements Pie Charts for 2D and 3D Z-buffered charts.
	/// </summary>
	[DesignerSerializer("SysaVo.ChartFX.Designer.GalleryObjSerializer,ChartFX.Designer",
		typeof(CodeDomSerializer))]
	public sealed class Pie : IGalleryType, IGalleryTypeDetect, IRequiresDisplayInfo, IPersistable
	{
		void	IGalleryType.Reset()
		{
		}

		/// <summary>
		/// A pie consumes exactly one series per paint call.
		/// </summary>
		int		IGalleryType.GetNumSeries(int nSeries)
		{
			return 1;
		}

		GalleryProp	IGalleryType.GetProperties(int nSeries)
		{
			return GalleryProp.ProhibitMulti | GalleryProp.RequireSorted | GalleryProp.Size | GalleryProp.Compound | GalleryProp.UpdateMulti;
		}

		/// <summary>
		/// The only attribute acted on is SwitchToDefault, which resets every option; all queries
		/// answer null.
		/// </summary>
		object	IGalleryType.GetAttr(int nSeries, GalleryAttribute nAttr, int idxValue, PaintMarkBase paintMark)
		{
			switch (nAttr)
			{
				case GalleryAttribute.SwitchToDefault:
					SwitchToDefault();
					break;
			}
			return null;
		}

		/// <summary>
		/// The same method loads and saves; dataHandler decides the direction, and each call passes
		/// the default used when a value is absent.
		/// </summary>
		void	IPersistable.Serialize(bool bSaveAndClear, IPersistBase dataHandler)
		{
			// Legacy data stores the four options as separate named booleans, so each one is moved
			// into or out of its bit in turn; current data stores the whole bit set as one Flags
			// value.
			if ((dataHandler.Flags & PersFlags.Legacy) != 0)
			{	//legacy pies (V2.X)
				uint nFlags = (uint)m_nFlags;

                nFlags = GraphicsUtil.SerializeFlag(dataHandler, "Square", nFlags, (uint)PieOptions.Square2, true, true);
                nFlags = GraphicsUtil.SerializeFlag(dataHandler, "Shadows", nFlags, (uint)PieOptions.Shadows2, false, true);
                nFlags = GraphicsUtil.SerializeFlag(dataHandler, "LabelsInside", nFlags, (uint)PieOptions.LabelsInside2, true, true);
                nFlags = GraphicsUtil.SerializeFlag(dataHandler, "ShowLines", nFlags, (uint)PieOptions.ShowLines2, true, true);
                m_nFlags = (PieOptions) nFlags;
			}
			else
				m_nFlags = (PieOptions) dataHandler.Serialize("Flags", m_nFlags, PieOptions.Default);

			// The serializer defaults are 30 for MinPercentage and 10 for SliceSeparation, and
			// these are the values applied when a key is absent.
			dataHandler.Serialize	("MinPercentage", ref m_nMinPercentage, 30);
			dataHandler.Serialize	("SliceSeparation", ref m_shortSliceSeparation, (short)10);
			m_enumExplodingMode = (ExplodingMode) dataHandler.Serialize("ExplodingMode", m_enumExplodingMode, ExplodingMode.None);
		}

		//____________________________________________
		void	SwitchToDefault()
		{
			// Called by the constructor and by GetAttr, so a new pie and a reset pie start from
			// the same values.
			m_nMinPercentage = 30;
			m_nFlags = PieOptions.Default;
			m_enumExplodingMode = ExplodingMode.None;
			m_shortSliceSeparation = 20;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public Pie()
		{
			SwitchToDefault();
		}

		/// <summary>
		/// Gap in pixels between the pie and its labels, also used as the length of each half of a
		/// label's connector line.
		/// </summary>
		private const	int		MIN_PIE_BORDER_DISTANCE = 10;
		private int				m_nMinPercentage;
		private PieOptions		m_nFlags;
		private ExplodingMode	m_enumExplodingMode;
		private short			m_shortSliceSeparation;
		private IDisplayInfo	m_iDisplayInfo = null;

		//____________________________________________
		private enum PieOptions
		{
			/// <summary>
			/// Bit flags combined in m_nFlags; Default is 1+4+8 = 13, that is Square, LabelsInside
			/// and ShowLines set and Shadows clear.
			/// </summary>
			Square2			= 1,
			Shadows2		= 2,
			LabelsInside2	= 4,
			ShowLines2		= 8,
			Default			= Square2+LabelsInside2+ShowLines2
		}

		//____________________________________________
		private void		PiePaintSeparated(PaintMarkBase paintMark, ref Rectangle rcPie, out int nArcH, ref int pcx, ref int pcy, ref int prx, ref int pry)
		{
			// nMaxSliceSep becomes the largest separation any slice can get. The radii are shrunk
			// by that percentage, so an exploded slice still fits the original rectangle.
			int		nMaxSliceSep;
			int		nRxDecr=0;
			int		nRyDecr=0;

			if(paintMark.m_attributesThis.m_nSeparateSlice != 0 || paintMark.IsMulti(MultiFlag.ExplodedSlice) || m_enumExplodingMode != ExplodingMode.None)
			{
				// With per-point exploded slices, every point is visited through BeginLoop/EndLoop
				// to read its own separation, starting from SliceSeparation when an exploding mode
				// is set.
				if(paintMark.IsMulti(MultiFlag.ExplodedSlice))
				{
					nMaxSliceSep = m_enumExplodingMode == ExplodingMode.None ? 0 : SliceSeparation;
					for(uint idxV=0; idxV<paintMark.m_data.Points; idxV++)
					{
						paintMark.BeginLoop();

						int	nSliceSep = paintMark.m_attributesThis.m_nSeparateSlice;
						if(nSliceSep>nMaxSliceSep)
							nMaxSliceSep = nSliceSep;

						paintMark.EndLoop(0, 1);
					}
					// After the scan the helper's previous series and value markers are set to -1.
					paintMark.m_nOldSer = paintMark.m_nOldVal = -1;
				}
				else
					nMaxSliceSep = paintMark.m_attributesThis.m_nSeparateSlice != 0 ? paintMark.m_attributesThis.m_nSeparateSlice : (m_enumExplodingMode == ExplodingMode.None ? 0 : (int)SliceSeparation);

				if(nMaxSliceSep != 0)
				{
					int nWidthM = rcPie.Width/2;
					int nHeightM = rcPie.Height/2;

					// Example: width 200 and separation 20 give nWidthM 100 and nRxDecr 100 -
					// 10000/120 = 17, so the radius becomes 83 and an exploded offset of 83*20/100
					// = 16 still ends within the old radius of 100.
					nRxDecr = nWidthM - 100 * nWidthM / (100+nMaxSliceSep);
					nRyDecr = nHeightM - 100 * nHeightM / (100+nMaxSliceSep);

					rcPie.Inflate(-nRxDecr, -nRyDecr);
				}
			}

			nArcH = 0;
			// In 3D the tilt angle is folded into 0..85: 300 becomes 60, 120 becomes 60, exactly
			// 90 becomes 85, and 180 becomes 0. The pie's height is reduced in proportion to the
			// tilt, part of it kept as nArcH for the slice sides, and the ellipse is re-centred
			// vertically.
			if(paintMark.IsType(ChartType.Chart3D))
			{
				int		nAngleX = paintMark.m_px3D.Show3DView ? paintMark.m_px3D.AngleX : 40;

				if(nAngleX > 180)
					nAngleX = 360 - nAngleX;
				if(nAngleX >= 90)
					nAngleX = 180 - nAngleX;
				if(nAngleX >= 90)
					nAngleX = 85;

				int nTotalHeight = GraphicsUtil.MulDiv(rcPie.Height, nAngleX, 90);

				nArcH = GraphicsUtil.MulDiv(rcPie.Height/3, nAngleX, 90);
				rcPie.Height -= nTotalHeight;
				rcPie.Y += (nTotalHeight-nArcH)/2;
			}

			// Radii and center are recomputed from the final rectangle, overwriting what
			// GetSquareCenter returned.
			prx = rcPie.Width/2;
			pry = rcPie.Height/2;
			pcx = (rcPie.Left+rcPie.Right)/2;
			pcy = (rcPie.Top+rcPie.Bottom)/2;
		}

		//____________________________________________
		private Rectangle	AdjustChartPosition(PaintMarkBase paintMark, out PercLabelInfo plabelInfo, out int pcx, out int pcy, out int prx, out int pry, out Rectangle rcLabels, out bool bDecrFromLabel, out int pnArcH)
		{
			// The out values are shared by Paint and HitTest, so both must keep calling this
			// method for clicks to match drawn slices.
			Rectangle	rcPie = paintMark.m_rcChart;

			plabelInfo = paintMark.InitPercentageLabel();
			bDecrFromLabel = false;
			rcLabels = rcPie;
			// Each side gives up one label size plus the border gap. If that would leave less than
			// MinPercentage of the dimension, the margin is cut so exactly that share remains, and
			// bDecrFromLabel tells Paint to clip labels to rcLabels.
			if(paintMark.IsType(ChartType.PointLabels))
			{
				int		nDecrX=plabelInfo.m_szSizeLabel.Width + MIN_PIE_BORDER_DISTANCE;
				int		nDecrY=plabelInfo.m_szSizeLabel.Height + MIN_PIE_BORDER_DISTANCE;

				//Calculate extra space for the labels
				int		nOldWidth=rcPie.Width * m_nMinPercentage / 100;
				// Example: width 400 and MinPercentage 30 give nOldWidth 120. A 150-pixel label
				// asks for 160 per side, leaving 80, so nDecrX becomes (400-120)/2 = 140 and the
				// pie keeps 120.
				if(rcPie.Width - nDecrX * 2 < nOldWidth)
				{	//This pie can produce "big labels" in horizontal axis respect to vertical axis.
					nDecrX = (rcPie.Width - nOldWidth) / 2;
					rcLabels = rcPie;
					bDecrFromLabel = true;
				}
				rcPie.Width -= nDecrX * 2;
				rcPie.X += nDecrX;

				int		nOldHeight=rcPie.Height * m_nMinPercentage / 100;
				if(rcPie.Height - nDecrY * 2 < nOldHeight)
				{	//This pie can produce "big labels" in vertical axis respect to horizontal axis.
					nDecrY = (rcPie.Height - nOldHeight) / 2;
					rcLabels = rcPie;
					bDecrFromLabel = true;
				}
				rcPie.Height -= nDecrY * 2;
				rcPie.Y += nDecrY;
			}

			// The Square option decides whether GetSquareCenter forces equal radii; the separation
			// and 3D steps then work on its result.
			GraphicsUtil.GetSquareCenter(ref rcPie, paintMark.IsType(ChartType.Chart3D), out pcx, out pcy, out prx, out pry, (m_nFlags & PieOptions.Square2) != 0);
			PiePaintSeparated(paintMark, ref rcPie, out pnArcH, ref pcx, ref pcy, ref prx, ref pry);

			return	rcPie;
		}

		//____________________________________________
		private int		GetSliceSeparated(int nOldSeparated, int nCurValue, int nPoints)
		{
			// A slice's own nonzero separation always wins. Otherwise All explodes every slice,
			// First only index 0, and Last only index nPoints-1; any other case returns 0.
			if(nOldSeparated == 0)
			{
				switch(m_enumExplodingMode)
				{
					case ExplodingMode.All:
						return SliceSeparation;
					case ExplodingMode.First:
						if(nCurValue == 0)
							return SliceSeparation;
						break;
					case ExplodingMode.Last:
						if(nCurValue == nPoints-1)
							return SliceSeparation;
						break;
				}
			}
			return	nOldSeparated;
		}

		//____________________________________________
		void	IGalleryType.Paint(int nSeries, PaintMarkBase paintMark, out int nSeriesJump, out int nExtraSeries)
		{
			double		lAngle, lSlice, lAngle2, lMapAngle2;
			double		nMapStart, nMapSweep;
			int		rx, ry, nArcH, cx, cy;
			int		l0, emx1, emy1, emx2, emy2;
			Rectangle	rcChart, rcSlice, rcGlobal;
			Rectangle	rcLabels, rcAux;
			PercLabelInfo	percLabelInfo;
			int		nValues;
			Flag3D	bShow3D = 0;
			bool	bCalcLabelBefore, bDecrFromLabel;

			nSeriesJump = 1;
			nExtraSeries = 0;

			// Passed to PieSlice as bCalcLabelBefore; true whenever any slice may be exploded.
			bCalcLabelBefore = paintMark.m_attributesThis.m_nSeparateSlice != 0 || paintMark.IsMulti(MultiFlag.ExplodedSlice) || m_enumExplodingMode != ExplodingMode.None;

			paintMark.IsType(ChartType.Chart3D);
			rcChart = AdjustChartPosition(paintMark, out percLabelInfo, out cx, out cy, out rx, out ry, out rcLabels, out bDecrFromLabel, out nArcH);
			// A zero radius means the rectangle left no room, so nothing is drawn.
			if(rx == 0 || ry == 0)
				return;

			IData data = paintMark.m_data;
			nValues = data.Points;

			int		nOffsetShade = 1;
			double	nLastAngle=-90.0;
			int 	n3DStartPie = 0;
			// With a Y rotation, nAngleY starts as that rotation's share of the series total, and
			// absolute values are added until the running sum passes the total. The slice that
			// crosses becomes the first painted, and nLastAngle becomes its start angle. Example:
			// total 100, rotation 90 gives a start of 25; values 40, 30, 30 reach 65, 95, then
			// 125, so slice 2 starts at -90 + 95/100*360 = 252 degrees.
			if(paintMark.m_px3D.AngleY != 0)
			{
				paintMark.m_nCurVal = 0;
				paintMark.BeginLoop();
				double	nAngleY = (paintMark.m_px3D.AngleY * paintMark.m_dTotalSeries / 360.0);
				for(int loop=0; loop<nValues; loop++)
				{
					double	val = Math.Abs(data.NoHiddenValue(paintMark.m_nCurSer, loop));
					nAngleY += val;
					if(nAngleY > paintMark.m_dTotalSeries)
					{
						nLastAngle = -90 + (nAngleY-val)/paintMark.m_dTotalSeries*360;
						n3DStartPie = loop;
						break;
					}
				}
			}

			double	r3DAngleY = nLastAngle;
			int		nPrevLeftY = 0;
			int		nPrevRightY = 0;
			// For the Area gallery an inner rectangle inset by half the radii is passed to
			// PieSlice with Flag3D.Plane; HitTest rejects the same inner ring.
			if(paintMark.m_attributesThis.m_nGallery == Gallery.Area)
			{
				rcGlobal = rcChart;
				rcGlobal.Inflate(-(rx/2), -(ry/2));
				bShow3D |= Flag3D.Plane;
			}
			else
				rcGlobal = Rectangle.Empty;

			Rectangle	rcLabelSmall = Rectangle.Empty;
			Region		rclBackup, rclClip;
			// When label margins were squeezed, drawing is clipped to rcLabels until the loop
			// ends, and the previous clip is restored after it.
			if(bDecrFromLabel)
			{
				rclClip = new Region(rcLabels);
				rclBackup = paintMark.m_gx.Graphics.Clip;
				paintMark.m_gx.Graphics.Clip = rclClip;
			}
			else
			{
				rclBackup = null;
				rclClip = null;
			}

			int idxV= n3DStartPie;
			// idxV steps by nValues+nOffsetShade modulo nValues, so it moves to the next index
			// while nOffsetShade is 1 and to the previous index once it is -1.
			for(int loop=0; loop<nValues; loop++, idxV+=nValues+nOffsetShade)
			{
				idxV %= nValues;
				paintMark.m_nCurVal = idxV;
				paintMark.BeginLoop();

				if(paintMark.m_dAcumMax > paintMark.m_dTotalSeries)	//Stacked chart case
					paintMark.m_dAcumMax -= paintMark.m_dTotalSeries;

				double	percentage = paintMark.m_dMarkerValue / paintMark.m_dTotalSeries;

				// Zero and negative shares are skipped, and nLastAngle does not advance for them.
				if(percentage>0.0)	//Only paint slices above 0%
				{
					// lSlice carries the direction sign; lAngle is the slice's end and lAngle2 its
					// middle, used for explosion and labels.
					lSlice = nOffsetShade * (percentage * 360.0);
					lAngle = nLastAngle + lSlice;
					lAngle2 = nLastAngle + lSlice/2;
					GraphicsUtil.NormalizeDegrees(ref lAngle);
					GraphicsUtil.NormalizeDegrees(ref lAngle2);
					// The first slice whose end falls between 90 and 270 is not drawn here. The
					// walk restarts from the start angle going backward, with the accumulator
					// cleared. loop-- undoes the count for the skipped slice, and continue's step
					// moves idxV to the index before n3DStartPie.
					if(nOffsetShade > 0 && lAngle > 90.0 && lAngle < 270.0)
					{
						nOffsetShade = -1;
						idxV = n3DStartPie;
						nLastAngle = r3DAngleY;
						paintMark.m_dAcumMax = 0.0;
						loop--;
						continue;
					}
					// Separation is a percentage of rx. Example: rx 100, ry 50 and separation 20
					// move the slice 20 pixels along its middle angle horizontally and up to 10
					// vertically.
					int	nSeriesShadow = GetSliceSeparated(paintMark.m_attributesThis.m_nSeparateSlice, idxV, data.Points);

					paintMark.SelectObjects();
					rcSlice = rcChart;
					rcAux = rcGlobal;

					int	nSliceDecr=0, nDx=0, nDy=0;
					if(nSeriesShadow != 0)
					{
						nSliceDecr = rx*nSeriesShadow/100;
						GraphicsUtil.GetPointOnCircle(lAngle2, nSliceDecr, nSliceDecr*ry/rx, 0, 0, out nDx, out nDy);
						rcSlice.Offset(nDx, nDy);
						rcAux.Offset(nDx, nDy);
					}

					if(paintMark.IsType(ChartType.Shadows))
						bShow3D |= Flag3D.Shadow;
					else
						bShow3D &= ~Flag3D.Shadow;

					paintMark.m_px3D.SelectMarker(paintMark.m_gx, paintMark.m_nCurSer, idxV);
					// On an ellipse the start and sweep are remapped. The sweep is then corrected
					// by 360 so its sign matches lSlice, and a full 360 slice keeps a 360 sweep.
					if(rx != ry)
					{
						int		w, h;
						
						//When pie is mapped in a "oval chart" it's necessary to do some adittional
						//calculations to maintain the distance beetween rotated points and original points.
						nMapStart = GraphicsUtil.GetAngleFromPoint(nLastAngle, rx, ry, out w, out h);
						if(lSlice==360)
							nMapSweep = 360.0;
						else
							nMapSweep = GraphicsUtil.GetAngleFromPoint(nLastAngle + lSlice, rx, ry, out w, out h) - nMapStart;	//For negative value handling too

						if(lSlice < 0 && nMapSweep > 0)
							nMapSweep -= 360;
						if(lSlice > 0 && nMapSweep < 0)
							nMapSweep += 360;

						lMapAngle2 = GraphicsUtil.GetAngleFromPoint(lAngle2, rx, ry, out w, out h);
					}
					else
					{
						nMapSweep = lSlice;
						nMapStart = nLastAngle;
						lMapAngle2 = lAngle2;
					}

					// Cylinder-style sides are only requested for Solid and GradFill schemes with
					// the Shadows option set.
					bool	bCylinder3D = false;
					if(paintMark.m_attributesThis.m_nScheme==Scheme.Solid || paintMark.m_attributesThis.m_nScheme==Scheme.GradFill)
						bCylinder3D = (m_nFlags & PieOptions.Shadows2) != 0;
					paintMark.m_px3D.PieSlice(paintMark.m_gx, ref rcSlice, nMapStart, nMapSweep, 
											 paintMark.m_brushFill, paintMark.m_penBorder, 
											 bShow3D, nArcH, ref rcAux, bCalcLabelBefore, bCylinder3D);

					if(paintMark.IsType(ChartType.PointLabels))
					{
						string	strLabel = paintMark.GetPercentageLabel(percLabelInfo, percentage);
						if(paintMark.m_attributesThis.m_axis.GetPointLabel(ref strLabel, paintMark.m_nCurSer, paintMark.m_nCurVal))
						{
							bool	bLabelCentered = false;
							bool	bShowLines = (m_nFlags & PieOptions.ShowLines2) != 0;
							Size	szStr = paintMark.m_gx.MeasureString(strLabel, paintMark.m_fontLabels).ToSize();
							Pen		penAux = new Pen(paintMark.m_attributesThis.m_clrLabel);
							StringAlignment	strAlign, lineAlign;

							// Inside labels are tried only for full pies with LabelsInside set.
							// Each branch below handles one combination of the start and end
							// quadrants and solves, from the edge tangents and the text size, for
							// the label's top-left offset from the center.
							if(rcGlobal.IsEmpty && (m_nFlags & PieOptions.LabelsInside2) != 0)
							{	//Calculate the position of a label painted inside its slice
								double	angle1 = nMapStart;
								double	angle2 = nMapStart+nMapSweep;
								double	dLabelX, dLabelY;
								GraphicsUtil.NormalizeDegrees(ref angle1);
								GraphicsUtil.NormalizeDegrees(ref angle2);
								if(lSlice<0)	//Swap angles when sweep is less than 0.
									GraphicsUtil.SwapDoubles(ref angle1, ref angle2);

								double	tanA1 = Math.Tan(GraphicsUtil.DegreesToRadians(angle1));
								double	tanA2 = Math.Tan(GraphicsUtil.DegreesToRadians(angle2));

								if(angle1>=270 && angle2>=270)
								{
									dLabelY = (szStr.Width*tanA1*tanA2 - szStr.Height*tanA1)/(tanA1 - tanA2);
									dLabelX = dLabelY/tanA1;
								}
								else if(angle1>=270 && angle2<=90)
								{
									dLabelX = szStr.Height / (tanA2 - tanA1);
									dLabelY = dLabelX * tanA1;
								}
								else if(angle1>=270)
								{
									dLabelX = dLabelY = 0;
								}
								else if(angle1<=90 && angle2<=90)
								{
									dLabelX = (szStr.Width*tanA1 + szStr.Height) / (tanA2 - tanA1);
									dLabelY = dLabelX * tanA2 - szStr.Height;
								}
								else if(angle1<=90 && angle2<=180)
								{
									dLabelX = -(szStr.Width*tanA1)/(tanA1 - tanA2);
									dLabelY = dLabelX * tanA2;
								}
								else if(angle1<=90)
								{
									dLabelX = -szStr.Width;
									dLabelY = 0;
								}
								else if(angle1<=180 && angle2<=180)
								{
									dLabelX = (szStr.Height - szStr.Width*tanA1) / (tanA1 - tanA2);
									dLabelY = dLabelX * tanA2;
								}
								else if(angle1<=180 && angle2<=270)
								{
									dLabelY = -(szStr.Height*tanA2)/(tanA2 - tanA1);
									dLabelX = dLabelY/tanA2 - szStr.Width;
								}
								else if(angle1<=180)
								{
									dLabelX = -szStr.Width;
									dLabelY = -szStr.Height;
								}
								else if(angle2<=180)
								{
									dLabelX = 0;
									dLabelY = -szStr.Height;
								}
								else
								{
									dLabelY = -((szStr.Width*tanA1 + szStr.Height)*tanA2) / (tanA2 - tanA1);
									dLabelX = (dLabelY + szStr.Height)/tanA1;
								}

								// The offset is applied from the exploded center, then clamped to
								// the slice's ellipse; only a successful clamp keeps the label
								// inside.
								rcLabels.X = (int)dLabelX + cx + nDx;
								rcLabels.Y = (int)dLabelY + cy + nDy;
								rcLabels.Size = szStr;

								if(GraphicsUtil.ClampRectangleToEllipse(ref rcLabels, ref rcSlice, GraphicsUtil.DegreesToRadians(lMapAngle2)))
									bLabelCentered = true;
							}

							if(bLabelCentered)
							{	//Draw Labels inside the slice
								strAlign = StringAlignment.Near;
								lineAlign = StringAlignment.Near;
								emx1 = rcLabels.X;
								emy1 = rcLabels.Y;
							}
							else if(bShowLines)
							{
								int		rx2, ry2;
								int		nLabelSep;
								int		nCenter;
								int		nLabelEdge;

								// Outside labels with lines sit one gap beyond the chart's left or
								// right edge. They are stacked below the previous label on that
								// side, with nPrevLeftY or nPrevRightY as the lowest allowed top.
								l0 = paintMark.XScrToPrn(MIN_PIE_BORDER_DISTANCE);
								nLabelSep = ry * l0 / rx;
								nCenter = (lAngle2 > 180 ? 1 : -1);
								lineAlign = StringAlignment.Center;

								if(lAngle2 > 90 && lAngle2 < 270)
								{
									strAlign = StringAlignment.Far;
									emx1 = rcChart.Left - l0;
									emy1 = nPrevLeftY;
									nLabelEdge = rcChart.Left;
								}
								else
								{
									strAlign = StringAlignment.Near;
									emx1 = rcChart.Right + l0;
									emy1 = nPrevRightY;
									nLabelEdge = rcChart.Right;
								}

								// The connector runs from a point one gap inside the rim to one
								// gap outside it, both along the middle angle and offset by the
								// explosion.
								GraphicsUtil.GetPointOnCircle(lAngle2, rx - l0, ry - nLabelSep, cx + nDx, cy + nDy, out emx2, out emy2);
								GraphicsUtil.GetPointOnCircle(lAngle2, rx + l0, ry + nLabelSep, cx + nDx, cy + nDy, out rx2, out ry2);

								//Try to paint at previous height
								if(ry2 >= emy1)
								{
									// If the outer point is not above the lowest allowed top, the
									// label is placed at its height and two straight segments
									// connect it.
									emy1 = ry2;
									paintMark.m_gx.DrawLine(penAux, emx2, emy2, rx2, ry2);
									paintMark.m_gx.DrawLine(penAux, rx2, ry2, emx1, emy1);
								}
								else
								{
									//Now here start the hard part... Finding the correct connector line
									int		emx, emy, emxF, emyF;

									GraphicsUtil.GetPointOnCircle(lAngle2, rx + 2, ry + 2, cx, cy, out emx, out emy);
									// Otherwise nCenter flips the comparison for each half. Either
									// the line bends where its radial direction meets the label's
									// row, limited to the chart edge, or it leaves the rim and
									// runs across to the pushed-down label.
									if(nCenter*emy1 < nCenter*emy)
									{	//Normal Line
										if(ry2 != cy)
										{
											emxF = (emy1-cy) * (rx2-cx)/(ry2-cy) + cx;
											emyF = emy1;
										}
										else
										{
											emyF = (emx1-cx) * (ry2-cy)/(rx2-cx) + cy;
											emxF = emx1;
										}

										//Check for left-right section boundaries
										if((lAngle2 > 90 && lAngle2 < 270 && emxF < nLabelEdge) ||
										   ((lAngle2 <= 90 || lAngle2 >= 270) && emxF > nLabelEdge))
										{
											emxF = nLabelEdge;
											emyF = (emxF - cx) * (ry2-cy)/(rx2-cx) + cy;
										}
										paintMark.m_gx.DrawLine(penAux, emx2, emy2,	emxF, emyF);
										paintMark.m_gx.DrawLine(penAux, emxF, emyF,	emx1, emy1);
									}
									else	//Simple and Long Line
									{
										paintMark.m_gx.DrawLine(penAux, emx2, emy2, emx, emy);
										if(emy1 - emy > szStr.Height/3)
										{	//Big change... must draw two lines
											paintMark.m_gx.DrawLine(penAux, emx, emy, nLabelEdge, emy);
											paintMark.m_gx.DrawLine(penAux, nLabelEdge, emy, emx1, emy1);
										}
										else
										{	//First Line has sufficient height... only draw one line
											paintMark.m_gx.DrawLine(penAux, emx, emy, emx1, emy);
										}
									}
								}

								//Calcule minimum previous height value. (To avoid duplicates)
								if(lAngle2 > 90 && lAngle2 < 270)
									nPrevLeftY = emy1 + szStr.Height;
								else
									nPrevRightY = emy1 + szStr.Height;
							}
							else
							{	//Normal
								// Plain labels are anchored at the rim at the middle angle and
								// extended away from the center horizontally and vertically.
								GraphicsUtil.GetPointOnCircle(lAngle2, rx, ry, cx + nDx, cy + nDy, out emx1, out emy1);
								rcLabels.Size = szStr;
								if(lAngle2 > 90 && lAngle2 < 270)
								{
									strAlign = StringAlignment.Far;
									rcLabels.X = emx1 - szStr.Width;
								}
								else
								{
									strAlign = StringAlignment.Near;
									rcLabels.X = emx1;
								}
								if(lAngle2 > 180.0)
								{
									lineAlign = StringAlignment.Far;
									rcLabels.Y = emy1 - szStr.Height;
								}
								else
								{
									lineAlign = StringAlignment.Near;
									rcLabels.Y = emy1;
								}

								//Check for gap-collisions
								rcAux = Rectangle.Intersect(rcLabelSmall, rcLabels);
								if(!rcAux.IsEmpty)
								{
									// On overlap with the previous plain label, the label is
									// pushed right past it when the vertical overlap is the larger
									// one relative to that label's shape, and otherwise pushed
									// down below it.
									if( (rcLabelSmall.Bottom - rcLabels.Top) * rcLabelSmall.Width >
										(rcLabelSmall.Right - rcLabels.Left) * rcLabelSmall.Height )
									{
										emx1 += rcLabelSmall.Right - rcLabels.Left + 1;
										rcLabels.X = rcLabelSmall.Right + 1;
										rcLabels.Width = rcLabels.Left + szStr.Width - rcLabels.X;
									}
									else
									{
										emy1 += rcLabelSmall.Bottom - rcLabels.Top + 1;
										rcLabels.Y = rcLabelSmall.Bottom + 1;
										rcLabels.Height = rcLabels.Top + szStr.Height - rcLabels.Y;
									}
								}
								rcLabelSmall = rcLabels;
							}

							penAux.Dispose();
							DrawText	dtLabel = new DrawText(paintMark.m_attributesThis.m_clrLabel, strAlign, lineAlign);
							dtLabel.DrawString(paintMark.m_gx, paintMark.m_fontLabels, strLabel, new Point(emx1, emy1));
						}
					}

					// The running start angle advances only for painted slices, so the next slice
					// begins where this one ended in either direction.
					nLastAngle += lSlice;

					paintMark.EndLoop(0, 0);
				}
			}
			if(rclClip!=null)
			{
				paintMark.m_gx.Graphics.Clip = rclBackup;
				rclClip.Dispose();
			}
			// After the loop the helper's value count is reduced by nValues-1, and the current
			// value, which the walk left at an arbitrary index, is set back to m_nLastVal.
			paintMark.m_nValues -= nValues-1;
			paintMark.m_nCurVal = paintMark.m_nLastVal;
		}

		bool	IGalleryTypeDetect.HitTest(int nGallery, PaintMarkBase paintMark, int x, int y)
		{
			bool	bShow3D = paintMark.IsType(ChartType.Chart3D);
			bool	bDecrLabel;
			int		rx, ry, nArcH, cx, cy, dx, dy, radius;
			int		nAngle;
			double	nValue;
			Rectangle	labels;
			PercLabelInfo	percLabelInfo;

			AdjustChartPosition(paintMark, out percLabelInfo, out cx, out cy, out rx, out ry, out labels, out bDecrLabel, out nArcH);
			if(ry == 0 || rx == 0)
				return false;

			if(paintMark.m_dTotalSeries == 0)
				return false;

			// dy is flipped so the angle is measured upward; dividing by the radii makes the
			// ellipse test behave like a circle, and the angle is then moved into 0..2π.
			dy = cy-y;
			dx = x-cx;

			radius = (int)Math.Sqrt((double)(dx*dx) + (double)(dy*dy));
			
			double	nMapAngle;
			double	angle = Math.Atan2((double)dy/ry, (double)dx/rx);
			double	mapedAngle = GraphicsUtil.RadiansToDegrees(angle);
			if(angle < 0.0)
				angle += 2 * Math.PI;

			IData	data = paintMark.m_data;
			// The first slice starts at 90 minus the Y rotation in this upward frame, and each
			// slice subtracts its share of 2π from the running boundary.
			nMapAngle = (90 - paintMark.m_px3D.AngleY);
			GraphicsUtil.NormalizeDegrees(ref nMapAngle);
			nMapAngle = GraphicsUtil.DegreesToRadians(nMapAngle);

			// When the point lies past the start boundary, the walk subtracts slices until the
			// boundary goes negative, steps back one, and adds 2π. This wraps the boundary so the
			// main loop continues from the slice that crosses zero.
			if(angle > nMapAngle)
			{
				for(nAngle = 0; nMapAngle >=0.0; nAngle++)
					nMapAngle -= Math.Abs(data.NoHiddenValue(paintMark.m_nCurSer, nAngle)/paintMark.m_dTotalSeries * 2 * Math.PI);
				nAngle--;
				nMapAngle += Math.Abs(data.NoHiddenValue(paintMark.m_nCurSer, nAngle)/paintMark.m_dTotalSeries * 2 * Math.PI);
				nMapAngle += 2 * Math.PI;
			}
			else
				nAngle = 0;
			
			// The first slice whose lower boundary drops below the point's angle is the candidate;
			// a miss on radius then fails the whole test.
			for( ; nAngle < data.Points; nAngle++)
			{
				nValue = data.NoHiddenValue(paintMark.m_nCurSer, nAngle);
				nMapAngle -= Math.Abs(nValue/paintMark.m_dTotalSeries * 2 * Math.PI);
				if(nMapAngle < angle)
				{
					int		nSliceSep;
					int		nWidthDecr = 0, nHeightDecr = 0;
					int		nOuterRadius, nInnerRadius;

					paintMark.SelectPoint(paintMark.m_nCurSer, nAngle);

					// The outer limit grows by the same separation Paint uses, and the inner limit
					// is the explosion offset plus half the radii for the Area gallery. The
					// distance compared is the straight pixel distance from the center.
					nSliceSep = GetSliceSeparated(paintMark.m_attributesThis.m_nSeparateSlice, nAngle, data.Points);
					if(nSliceSep != 0)
					{
						nWidthDecr = nSliceSep * rx / 100;
						nHeightDecr = nSliceSep * ry / 100;
					}
					GraphicsUtil.GetPointOnCircle(mapedAngle, rx + nWidthDecr, ry + nHeightDecr, 0, 0, out dx, out dy);
					nOuterRadius = (int)Math.Sqrt(dx*dx + dy*dy);

					if(nGallery == (int)Gallery.Area)
					{
						nWidthDecr += rx / 2;
						nHeightDecr += ry / 2;
					}

					if(nWidthDecr != 0 || nHeightDecr != 0)
					{
						GraphicsUtil.GetPointOnCircle(mapedAngle, nWidthDecr, nHeightDecr, 0, 0, out dx, out dy);
						nInnerRadius = (int)Math.Sqrt(dx*dx + dy*dy);
					}
					else
						nInnerRadius = 0;

					if(radius > nOuterRadius || radius < nInnerRadius)
						return false;
					paintMark.m_nCurVal = nAngle;
					return true;
				}
			}

			return false;
		}

		void	IRequiresDisplayInfo.SetDisplayInfo(IDisplayInfo iDisplayInfo)
		{
			m_iDisplayInfo = iDisplayInfo;
		}

		private void	ChangeFlags(PieOptions nFlags, bool bEnable)
		{
			// Sets or clears the given bits, then repaints if display info was supplied.
			if(bEnable)
				m_nFlags |= nFlags;
			else
				m_nFlags &= ~(nFlags);
			if(m_iDisplayInfo != null)
				m_iDisplayInfo.Repaint();
		}

		/// <summary>
		/// Specifies the minimum percentage (relative to the smallest dimension of the drawing area) it's acceptable for a pie chart.
		/// </summary>
		[
		NotifyParentProperty(true),
		DefaultValue(30), EldevexDescription("Pie.MinPercentage")
		]
		public int				MinPercentage
		{
			get {
				return m_nMinPercentage;
			}
			set {
				// Clamped to 0..100, so 150 stores 100 and -5 stores 0.
				m_nMinPercentage = Math.Max(Math.Min(value, 100), 0);
			}
		}

		/// <summary>
		/// Specifies if the pie has to keep its original (square) size.
		/// </summary>
		[
		NotifyParentProperty(true),
		DefaultValue(true), EldevexDescription("Pie.Square")
		]
		public bool				Square
		{
			get { return ((m_nFlags & PieOptions.Square2) != 0); }
			set { ChangeFlags(PieOptions.Square2, value); }
		}

		/// <summary>
		/// Specifies if the pies will have shadows.
		/// </summary>
		[
		NotifyParentProperty(true),
		DefaultValue(false), EldevexDescription("Pie.Shadows")
		]
		public bool				Shadows
		{
			get { return ((m_nFlags & PieOptions.Shadows2) != 0); }
			set { ChangeFlags(PieOptions.Shadows2, value); }
		}

		/// <summary>
		/// Specifies if the slices labels will be painted inside their respective slices instead of connecting them with a line.
		/// </summary>
		[
		NotifyParentProperty(true),
		DefaultValue(true), EldevexDescription("Pie.LabelsInside")
		]
		public bool				LabelsInside
		{
			get { return ((m_nFlags & PieOptions.LabelsInside2) != 0); }
			set { ChangeFlags(PieOptions.LabelsInside2, value); }
		}

		/// <summary>
		/// Specifies if the slices labels will be connected with their respective slices using a line.
		/// </summary>
		[
		NotifyParentProperty(true),
		DefaultValue(true), EldevexDescription("Pie.ShowLines")
		]
		public bool				ShowLines
		{
			get { return ((m_nFlags & PieOptions.ShowLines2) != 0); }
			set { ChangeFlags(PieOptions.ShowLines2, value); }
		}

		/// <summary>
		/// Specifies the mode to explode pies.
		/// </summary>
		[
		NotifyParentProperty(true),
		DefaultValue(ExplodingMode.None), EldevexDescription("Pie.ExplodingMode")
		]
		public ExplodingMode	ExplodingMode
		{
			get {
				return m_enumExplodingMode;
			}
			set {
				// Stored without range checks; a repaint follows only after SetDisplayInfo has
				// run.
				m_enumExplodingMode = value;
				if(m_iDisplayInfo != null)
					m_iDisplayInfo.Repaint();
			}
		}

		/// <summary>
		/// Specifies the separation of slices in pies and exploded pies.
		/// </summary>
		[
		NotifyParentProperty(true),
		DefaultValue((short)20), EldevexDescription("Pie.SliceSeparation")
		]
		public short	SliceSeparation
		{
			get {
				return m_shortSliceSeparation;
			}
			set {
				m_shortSliceSeparation = value;
				if(m_iDisplayInfo != null)
					m_iDisplayInfo.Repaint();
			}
		}
	}
}
