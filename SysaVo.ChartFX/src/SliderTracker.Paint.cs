using System;
using System.Drawing;
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	internal partial class SliderTracker
	{
		/// <summary>
		/// Places the thumb in the track r and paints both. bHorizontal (kept in isVertical, see
		/// UpdateValueFromMouse) runs the track along x with value 0 at the left; otherwise it runs
		/// along y with value 0 at the bottom. The thumb covers dRatio of the track, at least the
		/// track's thickness, and moves over length - 3 - thumbSize pixels for 0..nMax.
		/// </summary>
		internal void Setup(IGraphicsEx gx, bool bHorizontal, bool bPaint, Color clrBack, Color clrFore,
			ref Rectangle r, double dRatio, int nValue, int nMax)
		{
			isVertical = bHorizontal;
			trackBox = r;
			maxValue = Math.Max(nMax, 0);
			Value = GraphicsUtil.Clamp(nValue, 0, maxValue);

			int nLength = bHorizontal ? r.Width : r.Height;
			int nThickness = bHorizontal ? r.Height : r.Width;
			int nInside = nLength - 3;

			thumbSize = (int)(nInside * Math.Min(Math.Max(dRatio, 0.0), 1.0));
			thumbSize = Math.Max(thumbSize, nThickness);
			// One pixel of travel is always left, so UpdateValueFromMouse never divides by zero.
			thumbSize = GraphicsUtil.Clamp(thumbSize, 0, nInside - 1);

			int nTravel = nInside - thumbSize;
			int nOffset = (maxValue > 0) ? (int)((long)Value * nTravel / maxValue) : 0;

			if (bHorizontal)
				thumbBox = new Rectangle(r.Left + 1 + nOffset, r.Top + 1, thumbSize, r.Height - 2);
			else
				thumbBox = new Rectangle(r.Left + 1, r.Bottom - 2 - thumbSize - nOffset, r.Width - 2, thumbSize);

			if (!bPaint)
				return;

			Brush brBack = new SolidBrush(clrBack);
			Brush brFore = new SolidBrush(clrFore);
			Pen pnFrame = new Pen(clrFore);

			gx.FillRectangle(brBack, r);
			gx.DrawRectangle(pnFrame, r.X, r.Y, r.Width - 1, r.Height - 1);
			gx.FillRectangle(brFore, thumbBox);

			pnFrame.Dispose();
			brFore.Dispose();
			brBack.Dispose();
		}

		/// <summary>
		/// Starts a drag of the thumb: later moves are measured from this point and this value.
		/// </summary>
		internal void OnMouseDown(int x, int y)
		{
			startPoint = new Point(x, y);
			startValue = Value;
		}
	}
}
