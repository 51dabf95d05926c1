using System;
using System.Collections;
using System.Drawing;
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	public sealed partial class LabelList
	{
		public LabelList()
		{
			// Nothing is measured yet: the first GetTextExtent measures and keeps the font.
			ExtentsDirty = true;
		}

		/// <summary>
		/// Measures every label with font and keeps the largest width and height with the labels
		/// that have them. Without a surface to measure on, the screen's is used.
		/// </summary>
		internal void MeasureExtents(IGraphicsEx gx, Font font)
		{
			IGraphicsEx g = (gx != null) ? gx : GraphicsUtil.GetControlGraphics(null);

			ArrayList list = InnerList;
			MaxExtent = Size.Empty;
			WidestLabelIndex = TallestLabelIndex = 0;
			for (int i = 0; i < list.Count; i++)
			{
				string s = list[i] as string;
				if (s == null || s.Length == 0)
					continue;
				Size size = g.MeasureString(s, font).ToSize();
				if (size.Width > MaxExtent.Width)
				{
					MaxExtent.Width = size.Width;
					WidestLabelIndex = i;
				}
				if (size.Height > MaxExtent.Height)
				{
					MaxExtent.Height = size.Height;
					TallestLabelIndex = i;
				}
			}

			if (gx == null)
				g.Dispose();
		}
	}
}
