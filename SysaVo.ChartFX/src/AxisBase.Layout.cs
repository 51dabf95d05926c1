using System;
using System.Drawing;
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	public abstract partial class AxisBase
	{
		/// <summary>
		/// Room kept around the plot on top of what the axes and titles need, per side; a zero
		/// side takes the suggested margin (ScaleInfo.ComputeMargin).
		/// </summary>
		internal RECT Margin;

		#region Layout of the axis cell
		/// <summary>
		/// Places the axis in its border slot of rcs (ComputeBorderRegion: 0 left, 1 top, 2 right,
		/// 3 bottom): near axes go below or left of the plot, far ones above or right. The axis
		/// line sits on the plot edge, moved outward by the room the axes already painted on that
		/// side have taken from the slot (PaintTicks trims the slot after each axis). The cell
		/// tells where the line is (Right), where the gridlines end (Bottom), how long the ticks
		/// are and how far the label anchors sit from the line (Top and Left, signed outward), the
		/// depth of the line in 3D (Index), the side (Visible is the near side), the title size,
		/// and what the thickness must take back (Tag).
		/// </summary>
		internal void ComputeCellInfo(IGraphicsEx g, bool b3D, bool bHorz, Rectangle[] rcs, out CellInfo info)
		{
			bool bNear = !IsInverted();
			Rectangle[] rcsOriginal = Scale.GetChartRects();
			RECT rcChart = Scale.m_rcChart;
			int nTick = Scale.ScreenToPrinterX(TickSize / 2);
			int nGap = Scale.ScreenToPrinterX(2);
			bool bOutsideTicks = MajorTickMark == TickMark.Outside;

			info = new CellInfo();
			info.Visible = bNear;
			info.Tag = 0;
			info.Index = b3D ? (Scale.m_zSig > 0 ? 0 : Scale.m_zMax) : 0;
			if (bHorz)
			{
				info.Level = bNear ? 3 : 1;
				if (bNear)
				{
					info.Right = rcs[3].Top + (rcsOriginal[3].Bottom - rcs[3].Bottom);
					info.Bottom = rcChart.top;
				}
				else
				{
					info.Right = rcs[1].Bottom - (rcs[1].Top - rcsOriginal[1].Top);
					info.Bottom = rcChart.bottom;
				}
			}
			else
			{
				info.Level = bNear ? 0 : 2;
				if (bNear)
				{
					info.Right = rcs[0].Right - (rcs[0].Left - rcsOriginal[0].Left);
					info.Bottom = rcChart.right;
				}
				else
				{
					info.Right = rcs[2].Left + (rcsOriginal[2].Right - rcs[2].Right);
					info.Bottom = rcChart.left;
				}
			}

			int nOutward = bNear ? 1 : -1;
			info.Top = nOutward * nTick;
			info.Left = nOutward * ((bOutsideTicks ? nTick : 0) + nGap);
			if (bHorz)
			{
				// PaintTicks anchors the labels of a bottom axis at their lower edge and those of
				// a top axis at their upper edge, so the anchor moves one label height further out;
				// Tag gives that height back to the thickness, which counts the labels once.
				Size szLabel;
				int nCount;
				BarMeasure(g, false, out szLabel, out nCount);
				info.Left += nOutward * szLabel.Height;
				info.Tag = -szLabel.Height;
			}

			info.Extent = Size.Empty;
			if (AxisTitle != null && (AxisTitle.FlagsValue & TitleFlag.Hidden) == 0
				&& AxisTitle.TextValue != null && AxisTitle.TextValue.Length != 0)
				info.Extent = AxisTitle.MeasureTitle(g, true);
		}

		/// <summary>
		/// The list the labels come from and the size of the largest label: the widest and the
		/// tallest label of the list, or of the numbers at both ends of the scale when the axis
		/// shows numbers.
		/// </summary>
		private LabelList MeasureLabelList(IGraphicsEx gr, bool bHorz, out Size sz, out int nCount)
		{
			LabelList pList = GetLabelList(out nCount);
			if (nCount != 0)
			{
				bool bFresh;
				sz = pList.GetTextExtent(gr, MyFont, true, out bFresh);
			}
			else
				sz = MeasureLabels(gr, MyFont, false);
			return pList;
		}
		#endregion
	}
}
