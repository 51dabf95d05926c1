using System;
using System.Drawing;
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	internal sealed partial class PaintMarkPainter
	{
		/// <summary>
		/// The shapes the automatic marker walks through, one per series.
		/// </summary>
		private static readonly MarkerShape[] s_autoShapes = new MarkerShape[]
			{
				MarkerShape.Square, MarkerShape.Ellipse, MarkerShape.Triangle, MarkerShape.Diamond, MarkerShape.InvDiamond
			};

		/// <summary>
		/// The shape drawn for a series: the automatic shape (Auto, or the chart's default
		/// Conical, which has no figure of its own) gives each series the next shape of the list.
		/// </summary>
		private static MarkerShape GetMarkerShape(int nSeries, MarkerShape nShape)
		{
			if (nShape != MarkerShape.Auto && nShape != MarkerShape.Conical)
				return nShape;
			return s_autoShapes[Math.Abs(nSeries) % s_autoShapes.Length];
		}

		/// <summary>
		/// Adds where the segment rcLine (left,top to right,bottom) crosses the horizontal clip
		/// edge y, when that point lies inside rectOut. At most two crossings are kept; the third
		/// slot belongs to the end point.
		/// </summary>
		private static void ClipAtY(ref RECT rcLine, ref RECT rectOut, ref IntPoint[] points, ref int nPoints, int y)
		{
			if (nPoints >= 2 || rcLine.top == rcLine.bottom)
				return;
			int x = rcLine.left + (int)Math.Round((double)(y - rcLine.top) * (rcLine.right - rcLine.left) / (rcLine.bottom - rcLine.top));
			if (x < rectOut.left || x >= rectOut.right || y < rectOut.top || y >= rectOut.bottom)
				return;
			points[nPoints].X = x;
			points[nPoints].Y = y;
			nPoints++;
		}

		/// <summary>
		/// Adds where the segment rcLine crosses the vertical clip edge x, when that point lies
		/// inside rectOut.
		/// </summary>
		private static void ClipAtX(ref RECT rcLine, ref RECT rectOut, ref IntPoint[] points, ref int nPoints, int x)
		{
			if (nPoints >= 2 || rcLine.left == rcLine.right)
				return;
			int y = rcLine.top + (int)Math.Round((double)(x - rcLine.left) * (rcLine.bottom - rcLine.top) / (rcLine.right - rcLine.left));
			if (x < rectOut.left || x >= rectOut.right || y < rectOut.top || y >= rectOut.bottom)
				return;
			points[nPoints].X = x;
			points[nPoints].Y = y;
			nPoints++;
		}
	}
}
