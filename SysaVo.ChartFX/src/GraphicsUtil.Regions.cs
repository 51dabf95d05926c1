using System;
using System.Drawing;
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	internal partial class GraphicsUtil
	{
		/// <summary>
		/// Splits the room between outer and inner into the strips around inner: 0 left, 1 top,
		/// 2 right and 3 bottom, each as long as the side of inner it lies against, so positions
		/// along a strip count from the edge of inner. nArea is kept free at the bottom of outer
		/// (a status line). Items 4 and 5 are inner itself: the axes trim strips, the titles and
		/// the scroll bars lay out against inner.
		/// </summary>
		static internal Rectangle[] ComputeBorderRegion(ref RECT outer, ref RECT inner, int nArea)
		{
			Rectangle[] rects = new Rectangle[6];
			int nBottom = Math.Max(outer.bottom - nArea, inner.bottom);

			rects[0] = Rectangle.FromLTRB(outer.left, inner.top, Math.Max(inner.left, outer.left), inner.bottom);
			rects[1] = Rectangle.FromLTRB(inner.left, outer.top, inner.right, Math.Max(inner.top, outer.top));
			rects[2] = Rectangle.FromLTRB(inner.right, inner.top, Math.Max(outer.right, inner.right), inner.bottom);
			rects[3] = Rectangle.FromLTRB(inner.left, inner.bottom, inner.right, nBottom);
			rects[4] = (Rectangle)inner;
			rects[5] = (Rectangle)inner;
			return rects;
		}
	}
}
