/*
 * Provides an off-screen drawing surface. CreateGraphics allocates a bitmap of the requested size
 * and a Graphics that draws onto it, GetBitmap hands that bitmap out, and Dispose frees whichever
 * of the two the provider still holds.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace SysaVo.ChartFX.Base
{
	internal abstract class GraphicsProvider
	{
		public abstract Graphics CreateGraphics(Graphics reference, int width, int height);

		public abstract void GetBitmap(out Bitmap bitmap, bool detach);

		public abstract void Dispose();
	}

	internal sealed class BitmapGraphicsProvider : GraphicsProvider
	{
		private Bitmap m_bitmap;
		private Graphics m_graphics;

		public override Graphics CreateGraphics(Graphics reference, int width, int height)
		{
			m_bitmap = new Bitmap(width, height);
			m_graphics = Graphics.FromImage(m_bitmap);
			return m_graphics;
		}

		/// <summary>
		/// With detach set, the field is cleared, so the caller owns the bitmap and Dispose will
		/// not free it. Without detach, the provider still disposes the bitmap later.
		/// </summary>
		public override void GetBitmap(out Bitmap bitmap, bool detach)
		{
			bitmap = m_bitmap;
			if (detach)
				m_bitmap = null;
		}

		public override void Dispose()
		{
			if (m_graphics != null)
			{
				m_graphics.Dispose();
				m_graphics = null;
			}
			if (m_bitmap != null)
			{
				m_bitmap.Dispose();
				m_bitmap = null;
			}
		}
	}
}
