/*
 * Two value displays built on ValuePresenter: a horizontal bar filled with a gradient, either
 * solid or in blocks, and a half-dial with ticks, numbers and a pointer. Each overrides Draw,
 * turns Value into a fraction of the Minimum..Maximum range and paints inside WorkRectangle. Pens
 * and brushes are created lazily on the first Draw and cached in fields. DisposeGraphics disposes
 * them and clears the fields when a size or color they depend on changes, so the next paint
 * rebuilds them from current settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace JalveVex.Win.Widgets
{
	/// <summary>
	/// Summary description for ProgressBar.
	/// </summary>
	[DefaultProperty("Value")]
	[ToolboxBitmap(typeof(ProgressBar))]
	public class ProgressBar : ValuePresenter
	{
		public ProgressBar()
		{
		}
		/// <summary>
		/// Cached gradient whose bounds are taken from WorkRectangle when it is created, which is
		/// why OnResize and both color setters discard it.
		/// </summary>
		Brush activeBrush;
		void DisposeGraphics()
		{
			if(activeBrush != null)
			{
				activeBrush.Dispose();
				activeBrush = null;
			}
		}

		protected override void Draw(Graphics g, Rectangle r)
		{
			base.Draw (g, r);
			Rectangle wr = WorkRectangle;
			// Fraction of the range reached; with Minimum 0, Maximum 100, Value 25 and a 120-pixel
			// work width, fv is 0.25 and pos is 30.
			float fv = ((float)Value - (float)Minimum) / ((float)Maximum - (float)Minimum);
			int pos =(int)(fv * wr.Width);
			g.FillRectangle(Brushes.Black, wr);
			if(activeBrush == null)
			{
				Rectangle relAct = WorkRectangle;
				// The brush rectangle is one pixel larger on every side than the work area, so the
				// gradient's end colors sit just outside the filled region.
				relAct.Inflate(1,1);
				activeBrush = new LinearGradientBrush
					(relAct,StartColor,EndColor,LinearGradientMode.Horizontal);
			}
			if(smooth)
			{
				// At Minimum pos is zero, so nothing is filled.
				if(Value>Minimum)
				{
					Rectangle r1 = wr;
					r1.Width = pos;
					g.FillRectangle
						(activeBrush,r1);
				}
			}
			else
			{
				// Block mode: each block is barH wide with a one-pixel gap, so blocks start every
				// barH+1 pixels. A block is drawn once at least half of its step lies within pos.
				// With height 12 (barH 11, half step 6) and pos 30, blocks start at 0, 12 and 24
				// (24+6 <= 30); the block at 36 is skipped.
				int barH = wr.Height-1;
				int pos1 = 0;
				while(pos1 + (barH+1)/2 <= pos)
				{
					int h = pos1+barH;
					// Trims a block that would pass the right edge of the work area.
					if(h > wr.Width)
						h = wr.Width;
					Rectangle sr = new Rectangle(wr.Left + pos1,wr.Top,h - pos1,wr.Height);
					g.FillRectangle(activeBrush,sr);
					pos1+=barH+1;
				}
			}
			g.Flush();
		}
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// The cached gradient was sized for the old bounds.
			DisposeGraphics();
		}
		protected override Size DefaultSize
		{
			get
			{
				return new Size(128,16);
			}
		}
		bool smooth = false;
		[Category("Appearance")]
		[Description("Smooth indicator visualization style")]
		public bool Smooth
		{
			get{
				return smooth;
			}
			set
			{
				// Only the painting style changes, so the cached brush is kept.
				smooth = value;
				Invalidate();
			}
		}
		Color startColor = Color.DarkBlue;
		[Category("Appearance")]
		[Description("Start gradient color")]
		public Color StartColor
		{
			get{
				return startColor;
			}
			set
			{
				startColor = value;
				// The gradient bakes in both colors, so it is dropped and rebuilt on the next
				// Draw.
				DisposeGraphics();
				Invalidate();
			}
		}
		/// <summary>
		/// Designer convention: StartColor is written only when it differs from DarkBlue, the
		/// field's initial value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeStartColor()
		{
			return startColor != Color.DarkBlue;
		}
		Color endColor = Color.LightBlue;
		[Category("Appearance")]
		[Description("End gradient color")]
		public Color EndColor
		{
			get{
				return endColor;
			}
			set
			{
				endColor = value;
				DisposeGraphics();
				Invalidate();
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeEndColor()
		{
			return endColor != Color.LightBlue;
		}
		/// <summary>
		/// Overridden only to hide the property from the designer and editor; behavior is the
		/// base's.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}
		#region hidden properties

		/// <summary>
		/// These overrides only hide the inherited properties; none of them is read by
		/// ProgressBar.Draw.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
			}
		}
		#endregion
	}
}
namespace JalveVex.Win.Widgets
{
	/// <summary>
	/// Summary description for Meter.
	/// </summary>
	[ToolboxBitmap(typeof(Meter))]
	public class Meter : ValuePresenter
	{
		/// <summary>
		/// Disposes all five cached drawing objects. It runs when a color, the background or the
		/// pointer color changes, and Draw recreates whichever are null.
		/// </summary>
		private void DisposeGraphics()
		{
			if(tickPen != null)
			{
				tickPen.Dispose();
				tickPen = null;
			}
			if(pointerPen != null)
			{
				pointerPen.Dispose();
				pointerPen  = null;
			}
			if(dangerPen != null)
			{
				dangerPen.Dispose();
				dangerPen  = null;
			}
			if(backBrush != null)
			{
				backBrush.Dispose();
				backBrush = null;
			}
			if(textBrush != null)
			{
				textBrush.Dispose();
				textBrush = null;
			}
		}

		/// <summary>
		/// Sweep of the scale in degrees, split evenly on both sides of vertical: from 65 degrees
		/// left to 65 degrees right.
		/// </summary>
		const int totalAngle = 130;


		int smallTickFrequency = 5;
		int largeTickFrequency = 20;
		int numberFrequency = 25;
		bool showNumbers = true;

		public Meter()
		{
		}
		Color pointerColor = Color.Red;
		Color dangerColor = Color.Red;
		int dangerValue = 70;
		Pen tickPen, pointerPen, dangerPen;
		Brush backBrush;
		Brush textBrush;
		/// <summary>
		/// Pivot of the dial: bottom middle of the work area, so the scale is drawn as an upper
		/// arc.
		/// </summary>
		Point Center
		{
			get
			{
				Rectangle r = WorkRectangle;
				return new Point((r.Left + r.Right)/2,r.Bottom);
			}
		}
		/// <summary>
		/// Largest half-circle that fits: half the width when the area is at least half as tall as
		/// it is wide, otherwise the height. For a 160x70 area, 70 &lt; 80 gives 70.
		/// </summary>
		int Radius
		{
			get
			{
				Rectangle r = WorkRectangle;
				if(r.Height >= ( r.Width / 2))
					return r.Width/2;
				return r.Height;
			}
		}
		/// <summary>
		/// Angle 0 points 65 degrees left of vertical and 130 points 65 degrees right. Both terms
		/// are subtracted from p because screen y grows downward. For example, angle 65 gives ang
		/// 0, so the line points straight up.
		/// </summary>
		private void DrawPointer(Graphics g,Point p, float angle, float rad)
		{
			float ang = 65 - angle ;
			double x = p.X -  Math.Sin((ang/180) * Math.PI)*rad;
			double y = p.Y -  Math.Cos((ang/180) * Math.PI)*rad;
			
			Point np = new Point((int)x,(int)y);
			g.DrawLine(pointerPen,p,np);
		}
		protected override void Draw(Graphics g, Rectangle r)
		{
			base.Draw (g, r);
			Rectangle r0 = WorkRectangle;
			if(tickPen == null)
				tickPen = new Pen(ForeColor);
			if(pointerPen == null)
				pointerPen = new Pen(pointerColor);
			if(dangerPen == null)
				dangerPen = new Pen(dangerColor);
			if(backBrush == null)
			{
				// A background image is tiled through a texture brush instead of filling with
				// BackColor.
				if(BackgroundImage == null)
					backBrush = new SolidBrush(BackColor);
				else
					backBrush = new TextureBrush(BackgroundImage);
			}
			if(textBrush == null)
				textBrush = new SolidBrush(ForeColor);

			g.FillRectangle(backBrush,r0);
			Point c = Center;
			// Scale proportions: the dial uses 80% of Radius and the pointer 80% of that. Ticks
			// start at 70% and run 3 pixels (short) or 9 pixels (long).
			int radius = (int)(Radius * 0.8f);
			// With range 0..100 and Value 50, fv is 0.5 and ang is 65, so the pointer stands
			// vertical.
			float fv = (Value - Minimum)/((float)Maximum - (float)Minimum);
			float ang = fv*totalAngle;
			if(Text != "")
				g.DrawString(Text,Font,textBrush,new Point((int)(c.X-g.MeasureString(Text,Font).Width/2),c.Y - 15 - Font.Height/2));
			DrawPointer(g,c,ang,radius*0.8f);
			int startLine = (int)(radius*0.7f);
			int endShortLine = startLine + 3;
			int endLongLine = endShortLine + 6;
			// Ticks step by SmallTickFrequency from Minimum up to and including Maximum. Long
			// ticks and numbers are chosen by the tick value modulo their frequency, so they fall
			// on multiples of that frequency and not on offsets from Minimum. With defaults and
			// Minimum 0, long ticks fall at 0, 20, 40 and numbers at 0, 25, 50.
			for(int v = Minimum;v <=Maximum;v+= smallTickFrequency)
			{
				fv = (v - Minimum)/((float)Maximum - (float)Minimum);
				ang = fv*totalAngle;
				float a = 65 - ang;
				double sx = c.X -  Math.Sin((a/180) * Math.PI)*startLine;
				double sy = c.Y -  Math.Cos((a/180) * Math.PI)*startLine;
				// ex is the distance from the pivot at which the tick ends, not a coordinate.
				double ex = endShortLine;
				if((v % largeTickFrequency) == 0)
					ex = endLongLine;
				if(showNumbers && (v % numberFrequency == 0))
				{
					// A number is placed one font height beyond the end of a long tick, then
					// centered on that point using its measured size.
					int t = endLongLine + Font.Height;
					double tx = c.X -  Math.Sin((a/180) * Math.PI)*t;
					double ty = c.Y -  Math.Cos((a/180) * Math.PI)*t;
					string s = v.ToString();
					SizeF sz = g.MeasureString(s,Font);
					tx -= sz.Width/2;
					ty -= sz.Height/2;
					g.DrawString(s,Font,textBrush,new Point((int)tx,(int)ty));
				}
				double ax = c.X -  Math.Sin((a/180) * Math.PI)*ex;
				double ay = c.Y -  Math.Cos((a/180) * Math.PI)*ex;
				PointF s1 = new PointF((float)sx,(float)sy);
				PointF e1 = new PointF((float)ax,(float)ay);
				// Ticks at or above DangerValue use the danger pen; the pointer's current Value
				// plays no part.
				if(v < dangerValue)
					g.DrawLine(tickPen,s1,e1);
				else
					g.DrawLine(dangerPen,s1,e1);
				g.DrawString(Text,Font,textBrush,new Point((int)(c.X-g.MeasureString(Text,Font).Width/2),c.Y + endLongLine + Font.Height/2));
			}
			g.Flush();
		}
		#region On Changed
		/// <summary>
		/// The cached pens and brushes hold the previous colors, so they are dropped before the
		/// base handler runs.
		/// </summary>
		protected override void OnForeColorChanged(EventArgs e)
		{
			DisposeGraphics();
			base.OnForeColorChanged (e);
		}
		protected override void OnBackColorChanged(EventArgs e)
		{
			DisposeGraphics();
			base.OnBackColorChanged (e);
		}
		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			DisposeGraphics();
			base.OnBackgroundImageChanged (e);
		}

		/// <summary>
		/// The caption is painted on the dial, so any text change repaints.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			Invalidate();
			base.OnTextChanged (e);
		}
		#endregion
		protected override Size DefaultSize
		{
			get
			{
				return new Size(168,96);
			}
		}
		[Category("Appearance")]
		[Description("Indicate if the control paints scale numbers")]
		[DefaultValue(true)]
		public bool ShowNumbers
		{
			get{
				return showNumbers;
			}
			set
			{
				if(showNumbers != value)
				{
					showNumbers = value;
					Invalidate();
				}
			}
		}
		[DefaultValue(20)]
		[Category("Appearance")]
		[Description("Define frequency of large ticks")]
		public int LargeTickFrequency
		{
			get{
				return largeTickFrequency;
			}
			set
			{
				if(largeTickFrequency != value)
				{
					largeTickFrequency = value;
					Invalidate();
				}
			}
		}
		[DefaultValue(5)]
		[Category("Appearance")]
		[Description("Define frequency of small ticks")]
		public int SmallTickFrequency
		{
			get{
				return smallTickFrequency;
			}
			set
			{
				if(smallTickFrequency != value)
				{
					smallTickFrequency = value;
					Invalidate();
				}
			}
		}
		[DefaultValue(25)]
		[Category("Appearance")]
		[Description("Define frequency of numbers")]
		public int NumberFrequency
		{
			get{
				return numberFrequency;
			}
			set
			{
				if(numberFrequency != value)
				{
					numberFrequency = value;
					Invalidate();
				}
			}
		}
		[Category("Appearance")]
		[Description("Color of the  pointer")]
		public Color PointerColor
		{
			get{
				return pointerColor;
			}
			set
			{
				if(pointerColor != value)
				{
					pointerColor = value;
					DisposeGraphics();
					Invalidate();
				}
			}
		}
		/// <summary>
		/// PointerColor is written by the designer only when it differs from Red.
		/// </summary>
		public bool ShouldSerializePointerColor()
		{
			return pointerColor != Color.Red;
		}
		/// <summary>
		/// Compared against tick values in the scale's units, not against pixels or angles.
		/// </summary>
		[Category("Behavior")]
		[Description("Danger Value")]
		[DefaultValue(70)]
		public int DangerValue
		{
			get{
				return dangerValue;
			}
			set{
				if(dangerValue != value)
				{
					dangerValue = value;
					Invalidate();
				}
			}
		}
	}
}
