// Stand-in for JalveVex.Windows.Forms.Magnetic.Text3D, part of an outside control library that is
// not available. Written from its one caller (006 BinaryRadioControl): the constructor
// Text3D(bool, bool, Color, Color) handed to RadioButton.Text3D.
using System;
using System.Drawing;

namespace JalveVex.Windows.Forms.Magnetic
{
	/// <summary>
	/// How a RadioButton draws its text in relief: a shadow copy and a highlight copy laid one
	/// pixel (two when deep) to either side of the text. Raised puts the highlight above-left and
	/// the shadow below-right; otherwise the text looks engraved, shadow above-left.
	/// </summary>
	public class Text3D
	{
		bool m_bRaised;
		bool m_bDeep;
		Color m_clrShadow;
		Color m_clrHighlight;

		public Text3D(bool raised, bool deep, Color shadowColor, Color highlightColor)
		{
			m_bRaised = raised;
			m_bDeep = deep;
			m_clrShadow = shadowColor;
			m_clrHighlight = highlightColor;
		}

		/// <summary>
		/// Draws text in rect: the two relief copies first, then the text itself in textColor on top.
		/// </summary>
		public void DrawText(Graphics g, string text, Font font, Color textColor, RectangleF rect, StringFormat format)
		{
			float fOffset = m_bDeep ? 2f : 1f;
			Color clrAboveLeft = m_bRaised ? m_clrHighlight : m_clrShadow;
			Color clrBelowRight = m_bRaised ? m_clrShadow : m_clrHighlight;
			using (Brush b = new SolidBrush(clrAboveLeft))
			{
				g.DrawString(text, font, b, new RectangleF(rect.X - fOffset, rect.Y - fOffset, rect.Width, rect.Height), format);
			}
			using (Brush b = new SolidBrush(clrBelowRight))
			{
				g.DrawString(text, font, b, new RectangleF(rect.X + fOffset, rect.Y + fOffset, rect.Width, rect.Height), format);
			}
			using (Brush b = new SolidBrush(textColor))
			{
				g.DrawString(text, font, b, rect, format);
			}
		}
	}
}
