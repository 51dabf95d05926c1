/*
 * Paints a vertical thermometer gauge: a bulb and a column filled in the pointer colour up to the
 * fraction of the range that the value covers, a tick scale on both sides with optional numbers,
 * and the control text turned to read upward. Pens and brushes are created lazily in Draw and
 * cached in fields. Changes to fore colour, back colour, background image or pointer colour
 * dispose them, so the next paint rebuilds them from current settings. Each property setter
 * invalidates only when its value actually changes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace JalveVex.Win.Widgets
{
	/// <summary>
	/// Da Thermometer
	/// </summary>
	[DefaultProperty("Value")]
	[ToolboxBitmap(typeof(Thermometer))]
	public class Thermometer : ValuePresenter
	{
		#region costants

		/// <summary>
		/// Half-width of the filled column around rightX.
		/// </summary>
		private const int r1 = 1;

		/// <summary>
		/// Radius of the filled bulb at the foot of the column.
		/// </summary>
		private const int r2 = 5;

		#endregion

		#region Graphics deletion
		// these graphics can become invalid when some stuff is changed
		// we set null this way they will be recalculated later

		private void DisposeGraphics()
		{
			// Each cached object is nulled after disposal because Draw tests for null to decide
			// whether to rebuild it.
			if (tickPen != null) {
				tickPen.Dispose();
				tickPen = null;
			}

			if (pointerBrush != null) {
				pointerBrush.Dispose();
				pointerBrush = null;
			}

			if (backBrush != null) {
				backBrush.Dispose();
				backBrush = null;
			}

			if (textBrush != null) {
				textBrush.Dispose();
				textBrush = null;
			}

		}
		#endregion

		#region vars

		/// <summary>
		/// Cached drawing objects; null means Draw creates them again on the next paint.
		/// </summary>
		private Pen tickPen;

		private Brush pointerBrush;

		private Brush backBrush;

		private Brush textBrush;

		/// <summary>
		/// These initial values match the DefaultValue attributes on the properties below.
		/// </summary>
		private int smallTickFrequency = 2;

		private int largeTickFrequency = 10;

		private int numberFrequency = 20;

		private bool showNumbers = true;

		private Color pointerColor = Color.Red;

		#endregion


		#region constructors

		public Thermometer()
		{
		}

		#endregion



		protected override void Draw(Graphics g, Rectangle r)
		{
			Rectangle w = WorkRectangle;

			base.Draw(g, r);

			if (tickPen == null) {
				tickPen = new Pen(ForeColor);
			}

			if (pointerBrush == null) {
				pointerBrush = new SolidBrush(pointerColor);
			}

			if (backBrush == null) {
				// A background image is tiled through a texture brush instead of using the plain
				// back colour.
				if (BackgroundImage == null) {
					backBrush = new SolidBrush(BackColor);
				} else {
					backBrush = new TextureBrush(BackgroundImage);
				}
			}
			if (textBrush == null) {
				textBrush = new SolidBrush(ForeColor);
			}

			// cover the background
			g.FillRectangle(backBrush, w);


			// get the main coordinate extents

			int topY = w.Y + 3 + 1 + 3;
			// The bottom and right margins leave room for the bulb below the scale and for the
			// rotated text, one font height wide, to the right.
			int bottomY = w.Bottom - 3 - 14 - 2 - 4;
			int rightX = w.Right - 14 - 5 - 4 - Font.Height;
			// The bulb centre sits 10 pixels below the scale bottom, so the bulb (radius 5) begins
			// 5 pixels below it.
			int centreY = bottomY + 3 + 2 + 5;

			// Fraction of the range covered by Value; the float denominator forces float division.
			// Example: Value 50, Minimum 0 and Maximum 100 give 0.5, and on a 150-pixel scale that
			// gives height 75.
			float q = (Value - Minimum) / ((float)Maximum - (float)Minimum);

			int height = (int)(q * (bottomY - topY));

			base.Draw(g, r);

			// box around small pointer
			g.DrawArc(tickPen, new Rectangle(
				rightX - r1 - 3,
				topY - r1 - 3, 2 * (r1 + 3), 2 * (r1 + 3)), 180, 180);

			// part of box inside
			g.DrawLine(tickPen, rightX - r1 - 3, topY, rightX - r1 - 3, bottomY + 3);
			g.DrawLine(tickPen, rightX + r1 + 3, topY, rightX + r1 + 3, bottomY + 3);

			// draw circle and block pointer
			g.FillEllipse(pointerBrush, new Rectangle(rightX - r2, centreY - r2, 2 * r2, 2 * r2));
			// The column starts height pixels above bottomY and extends 2·r2−r1−1 pixels past it
			// into the bulb, so the column and bulb join.
			g.FillRectangle(pointerBrush, new Rectangle(rightX - r1, bottomY - height, 2 * r1 + 1, height + 2 * r2 - r1 - 1));

			// circle around circle pointer
			g.DrawArc(tickPen, new Rectangle(rightX - r2 - 3, centreY - r2 - 3, 2 * (r2 + 3), 2 * (r2 + 3)), -300 / 5, 300);


			// Ticks start at Minimum and step by SmallTickFrequency up to and including Maximum.
			for (int i = Minimum; i <= Maximum; i += SmallTickFrequency) {

				q = (i - Minimum) / ((float)Maximum - (float)Minimum);
				// Minimum maps to bottomY and Maximum maps to topY.
				int h = bottomY - (int)(q * (bottomY - topY));
				int length = 3;

				// Large ticks and numbers test the value itself, not its offset from Minimum: with
				// Minimum 0 and the defaults, 0, 10, 20… are long and 0, 20, 40… get numbers.
				if (i % largeTickFrequency == 0) {
					length = 7;
				}
				if (showNumbers) {
					if (i %  numberFrequency == 0) {
						// draw the number
						// vertically centered on the tick
						float x = rightX - 2 - 5 - 5;
						float y = h + 2;

						string s = i.ToString();

						SizeF sizeF = g.MeasureString(s, Font);

						// Right-aligns the number so it ends 12 pixels left of the column centre,
						// and centres it vertically on the tick.
						x -= sizeF.Width;
						y -= sizeF.Height / 2;

						g.DrawString(s, Font, textBrush, new Point((int)x, (int)y));
					}
				}
				// Each tick is drawn on both sides of the column, starting 7 pixels from its
				// centre.
				g.DrawLine(tickPen, rightX - 2 - 5, h, rightX - 2 - 5 - length, h);
				g.DrawLine(tickPen, rightX + 2 + 5, h, rightX + 2 + 5 + length, h);
			}

			if (Text != "") {

				float textY = rightX + 2 + 5 + 5 + 2;
				float textX = ((w.Bottom - w.Top) / 2);

				SizeF size = g.MeasureString(Text, Font);

				textY += size.Height / 2;
				textX += size.Width / 2;

				// The container keeps the rotation from affecting later drawing on this Graphics.
				GraphicsContainer c = g.BeginContainer();

				g.RotateTransform(-90);

				// Under a −90° rotation a point (x, y) lands at device (y, −x), so (−textX, textY)
				// is drawn at device (textY, textX): textY becomes the horizontal position right
				// of the scale and textX the vertical one.
				g.DrawString(Text, Font, textBrush, new Point((int)-textX, (int)textY));

				g.EndContainer(c);
			}
			g.Flush();
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			// The tick pen and text brush were built from the old fore colour; disposing them
			// makes Draw rebuild them.
			DisposeGraphics();
			base.OnForeColorChanged(e);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			DisposeGraphics();
			base.OnBackColorChanged(e);
		}

		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			DisposeGraphics();
			base.OnBackgroundImageChanged(e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			// Text is painted in Draw, so a change needs a repaint.
			Invalidate();
			base.OnTextChanged(e);
		}


		protected override System.Drawing.Size DefaultSize
		{
			get
			{
				return new Size(80, 184);
			}
		}

		#region Properties
		[Category("Appearance"), Description("Indicate if the control paints scale numbers"), DefaultValue(true)]
		public bool ShowNumbers
		{
			get { return showNumbers; }
			set
			{
				if (showNumbers != value) {
					showNumbers = value;
					Invalidate();
				}
			}
		}

		[Category("Appearance"), Description("Define frequency of large ticks"), DefaultValue(10)]
		public int LargeTickFrequency
		{
			get { return largeTickFrequency; }
			set
			{
				if (largeTickFrequency != value) {
					largeTickFrequency = value;
					Invalidate();
				}
			}
		}

		[Category("Appearance"), Description("Define frequency of small ticks"), DefaultValue(2)]
		public int SmallTickFrequency
		{
			get { return smallTickFrequency; }
			set
			{
				if (smallTickFrequency != value) {
					smallTickFrequency = value;
					Invalidate();
				}
			}
		}

		[Category("Appearance"), Description("Define frequency of numbers"), DefaultValue(20)]
		public int NumberFrequency
		{
			get { return numberFrequency; }
			set
			{
				if (numberFrequency != value) {
					numberFrequency = value;
					Invalidate();
				}
			}
		}

		[Category("Appearance"), Description("Color of the  pointer")]
		public Color PointerColor
		{
			get { return pointerColor; }
			set
			{
				if (pointerColor != value) {
					pointerColor = value;
					// The pointer brush holds the old colour, so the cached graphics are dropped
					// before repainting.
					DisposeGraphics();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Designer serialization hook: the colour is written only when it differs from red, the
		/// field's initial value.
		/// </summary>
		public bool ShouldSerializePointerColor()
		{
			return pointerColor != Color.Red;
		}
		#endregion
	}
}
