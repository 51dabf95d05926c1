using System.Drawing;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX;

namespace SysaVo.ChartFX.GalleryObj
{
	public sealed partial class Area
	{
		/// <summary>
		/// Each point after the first closes one slab of the area: from the previous point to this
		/// one along the top, and along the base under them (the zero line, or the top of the
		/// series stacked below). A hidden point breaks the area; the slab after it starts fresh.
		/// </summary>
		void IGalleryType.Paint(int nIndex, PaintMarkBase pmb, out int xOfs, out int yOfs)
		{
			int x = pmb.m_xyIndex;
			int y = pmb.m_xyValue;
			int yBase = pmb.m_xyZero;

			if (pmb.m_nCurVal != pmb.m_nFirstVal && pmb.m_bPaint && pmb.m_nOldHidden == 0)
			{
				Face f = Face.Front | Face.Back | Face.Top | Face.Bottom;
				if (pmb.m_nCurVal - pmb.m_xyIncre == pmb.m_nFirstVal)
					f |= Face.Left;
				if (pmb.m_nCurVal == pmb.m_nLastVal)
					f |= Face.Right;
				if (!pmb.m_bDetecting)
					f = (Face)((int)f | (int)pmb.m_attributesThis.m_nBorderEffect);
				Clip(pmb, prevX, prevY, x, y, prevY2, yBase, f);
			}

			prevX = prevX2 = x;
			prevY = y;
			prevY2 = yBase;
			prevValue = pmb.m_dValue;

			xOfs = 0;
			yOfs = 1;
		}
	}
}
