// Stand-in for JalveVex.Windows.Forms.Magnetic.RadioButton, part of an outside control library
// that is not available. Written from its one caller (006 BinaryRadioControl): a
// System.Windows.Forms.RadioButton whose text is drawn in relief as its Text3D property says.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JalveVex.Windows.Forms.Magnetic
{
	public class RadioButton : System.Windows.Forms.RadioButton
	{
		const int GlyphSize = 13;

		Text3D m_Text3D;

		public RadioButton()
		{
		}

		/// <summary>
		/// Relief of the text; null draws it flat.
		/// </summary>
		public Text3D Text3D
		{
			get
			{
				return m_Text3D;
			}
			set
			{
				m_Text3D = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Paints the round check mark on the left, centred in height, and the text after it;
		/// the background is already painted by then.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle rGlyph = new Rectangle(0, (Height - GlyphSize) / 2, GlyphSize, GlyphSize);
			ButtonState state = Checked ? ButtonState.Checked : ButtonState.Normal;
			if (!Enabled)
				state |= ButtonState.Inactive;
			ControlPaint.DrawRadioButton(g, rGlyph, state);

			RectangleF rText = new RectangleF(GlyphSize + 4, 0, Width - GlyphSize - 4, Height);
			using (StringFormat format = new StringFormat())
			{
				format.LineAlignment = StringAlignment.Center;
				format.Trimming = StringTrimming.EllipsisCharacter;
				Color clrText = Enabled ? ForeColor : SystemColors.GrayText;
				if (m_Text3D != null)
					m_Text3D.DrawText(g, Text, Font, clrText, rText, format);
				else
					using (Brush b = new SolidBrush(clrText))
						g.DrawString(Text, Font, b, rText, format);
			}
			if (Focused && ShowFocusCues)
				ControlPaint.DrawFocusRectangle(g, Rectangle.Round(rText));
		}
	}
}
