using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Text;

namespace SysaVo.ChartFX.Base
{
	#region DrawText
	/// <summary>
	/// Draws text with an alignment and an angle. The angles are in tenths of a degree counted
	/// counter-clockwise, as the axes and titles give them (900 reads upwards). A default
	/// DrawText is empty until one of the constructors or FromDT made it.
	/// </summary>
	public struct DrawText : IDisposable
	{
		private Brush m_brush;
		private StringFormat m_format;
		private int m_nAngle;
		private int m_nTextAngle;
		private bool m_bRectRotated;

		public DrawText(Color clr, StringAlignment horizontal, StringAlignment vertical)
			: this(clr, horizontal, vertical, 0, 0, 0, false)
		{
		}

		/// <summary>
		/// bRectRotated says that a rectangle handed to DrawString was already turned to the text
		/// direction (as GraphicsUtil.RotateRectangle does), so it is used as it is.
		/// </summary>
		public DrawText(Color clr, StringAlignment horizontal, StringAlignment vertical, DT flags, int nAngle, int nTextAngle, bool bRectRotated)
		{
			m_brush = new SolidBrush(clr);
			m_format = new StringFormat();
			m_format.Alignment = horizontal;
			m_format.LineAlignment = vertical;
			ApplyFlags(m_format, flags);
			m_nAngle = nAngle;
			m_nTextAngle = nTextAngle;
			m_bRectRotated = bRectRotated;
		}

		/// <summary>
		/// Builds the text drawer from DT flags: Left/HCenter/Right pick the horizontal alignment
		/// and Top/VCenter/Bottom the vertical one.
		/// </summary>
		public static DrawText FromDT(Color clr, DT flags)
		{
			return FromDT(clr, flags, 0, 0);
		}

		public static DrawText FromDT(Color clr, DT flags, int nAngle, int nTextAngle)
		{
			StringAlignment h = StringAlignment.Near;
			StringAlignment v = StringAlignment.Near;
			if ((flags & DT.Right) != 0)
				h = StringAlignment.Far;
			else if ((flags & DT.HCenter) != 0)
				h = StringAlignment.Center;
			if ((flags & DT.Bottom) != 0)
				v = StringAlignment.Far;
			else if ((flags & DT.VCenter) != 0)
				v = StringAlignment.Center;
			return new DrawText(clr, h, v, flags, nAngle, nTextAngle, false);
		}

		private static void ApplyFlags(StringFormat format, DT flags)
		{
			StringFormatFlags ff = 0;
			if ((flags & DT.SingleLine) != 0)
				ff |= StringFormatFlags.NoWrap;
			if ((flags & DT.NoClip) != 0)
				ff |= StringFormatFlags.NoClip;
			format.FormatFlags = ff;
			format.HotkeyPrefix = (flags & DT.NoPrefix) != 0 ? HotkeyPrefix.None : HotkeyPrefix.Show;
			if ((flags & DT.SingleLine) != 0 && (flags & DT.WordBreak) == 0)
				format.Trimming = StringTrimming.None;
		}

		public bool IsEmpty
		{
			get
			{
				return m_format == null;
			}
		}

		/// <summary>
		/// Draws s inside rc with the alignment; a turned text is rotated about the centre of rc.
		/// </summary>
		public void DrawString(IGraphicsEx g, Font font, string s, ref Rectangle rc)
		{
			int nAngle = m_nTextAngle % 3600;
			if (nAngle == 0)
			{
				g.DrawString(s, font, m_brush, (RectangleF)rc, m_format);
				return;
			}
			Graphics gr = g.Graphics;
			GraphicsState state = gr.Save();
			float cx = rc.X + rc.Width / 2f;
			float cy = rc.Y + rc.Height / 2f;
			gr.TranslateTransform(cx, cy);
			gr.RotateTransform(-nAngle / 10f);
			Rectangle r = rc;
			// A rectangle given in screen form is turned to the text direction first.
			if (!m_bRectRotated && (nAngle == 900 || nAngle == 2700 || nAngle == -900 || nAngle == -2700))
				GraphicsUtil.RotateRectangle(ref r);
			RectangleF layout = new RectangleF(r.X - cx, r.Y - cy, r.Width, r.Height);
			g.DrawString(s, font, m_brush, layout, m_format);
			gr.Restore(state);
		}

		/// <summary>
		/// Draws s anchored at pt: the alignment says which side of the text lies on pt, and a
		/// turned text is rotated about pt.
		/// </summary>
		public void DrawString(IGraphicsEx g, Font font, string s, Point pt)
		{
			int nAngle = m_nTextAngle % 3600;
			if (nAngle == 0)
			{
				g.DrawString(s, font, m_brush, pt.X, pt.Y, m_format);
				return;
			}
			Graphics gr = g.Graphics;
			GraphicsState state = gr.Save();
			gr.TranslateTransform(pt.X, pt.Y);
			gr.RotateTransform(-nAngle / 10f);
			g.DrawString(s, font, m_brush, 0f, 0f, m_format);
			gr.Restore(state);
		}

		public void Dispose()
		{
			if (m_brush != null)
			{
				m_brush.Dispose();
				m_brush = null;
			}
			if (m_format != null)
			{
				m_format.Dispose();
				m_format = null;
			}
		}
	}
	#endregion

	#region PercLabelInfo
	/// <summary>
	/// What a percentage label needs: the point labels, their count, the format, a reusable
	/// builder and the measured size of a full label.
	/// </summary>
	public struct PercLabelInfo
	{
		public ILabelList m_pLabel;
		public int m_nLabelCount;
		public string m_sFormat;
		public StringBuilder m_sb;
		public Size m_szSizeLabel;
	}
	#endregion
}
