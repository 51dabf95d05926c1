using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace JalveVex.Win.Widgets
{
	/// <summary>
	/// A column of LEDs lit from the bottom up in proportion to Value. The colour runs from
	/// StartColor at the bottom through MiddleColor halfway to EndColor at the top; unlit LEDs show
	/// the same colours dimmed. Smooth fills the column without gaps instead.
	/// </summary>
	[DefaultProperty("Value")]
	[ToolboxBitmap(typeof(LevelBar))]
	public class LevelBar : ValuePresenter
	{
		#region protected methods
		/// <summary>
		/// The column inside WorkRectangle, 3 pixels in from each side, with a line for the
		/// caption kept free below it when there is one.
		/// </summary>
		Rectangle BarRectangle
		{
			get
			{
				Rectangle r = WorkRectangle;
				r.Inflate(-3,-3);
				if(Text != "")
					r.Height -= Font.Height + 2;
				return r;
			}
		}
		/// <summary>
		/// Colour at height t of the column, 0 at the bottom and 1 at the top.
		/// </summary>
		Color ColorAt(float t)
		{
			if(t < 0.5f)
				return Blend(startColor,middleColor,t*2);
			return Blend(middleColor,endColor,(t - 0.5f)*2);
		}
		static Color Blend(Color c1,Color c2,float t)
		{
			if(t < 0) t = 0;
			if(t > 1) t = 1;
			return Color.FromArgb((int)(c1.R + (c2.R - c1.R)*t),(int)(c1.G + (c2.G - c1.G)*t),(int)(c1.B + (c2.B - c1.B)*t));
		}
		static Color Dim(Color c)
		{
			return Color.FromArgb(c.R/4,c.G/4,c.B/4);
		}

		#region Paint
		/// <summary>
		/// With Minimum 0, Maximum 100, Value 50 and a 100 pixel column, the bottom 50 pixels are
		/// lit. In LED mode an LED lights once the level covers at least half of it.
		/// </summary>
		protected override void Draw(Graphics g, Rectangle r)
		{
			base.Draw (g, r);
			Rectangle wr = WorkRectangle;
			using(Brush backBrush = new SolidBrush(BackColor))
			{
				g.FillRectangle(backBrush,wr);
			}
			Rectangle bar = BarRectangle;
			g.FillRectangle(Brushes.Black,bar);
			float fv = ((float)Value - (float)Minimum)/((float)Maximum - (float)Minimum);
			int level = (int)(fv*bar.Height);
			if(smooth)
			{
				if(level > 0)
				{
					Rectangle lit = new Rectangle(bar.X,bar.Bottom - level,bar.Width,level);
					int half = bar.Height/2;
					// Two gradients, bottom half and top half, each one pixel larger on every side
					// so the tiled gradient does not wrap at the edges; only the lit part shows.
					Rectangle lower = new Rectangle(bar.X,bar.Bottom - half,bar.Width,half);
					Rectangle upper = new Rectangle(bar.X,bar.Y,bar.Width,bar.Height - half);
					FillGradient(g,lower,middleColor,startColor,lit);
					FillGradient(g,upper,endColor,middleColor,lit);
				}
			}
			else
			{
				// LEDs LedHeight pixels high with a one pixel gap, stacked from the bottom; the
				// topmost is cut at the top of the column.
				for(int y = 0;y < bar.Height;y += ledHeight + 1)
				{
					int h = ledHeight;
					if(y + h > bar.Height)
						h = bar.Height - y;
					Rectangle led = new Rectangle(bar.X,bar.Bottom - y - h,bar.Width,h);
					Color c = ColorAt((y + h/2f)/bar.Height);
					if(y + h/2f > level)
						c = Dim(c);
					using(Brush b = new SolidBrush(c))
					{
						g.FillRectangle(b,led);
					}
				}
			}
			if(Text != "")
			{
				SizeF sz = g.MeasureString(Text,Font);
				using(Brush textBrush = new SolidBrush(ForeColor))
				{
					g.DrawString(Text,Font,textBrush,(wr.Left + wr.Right - sz.Width)/2,bar.Bottom + 2);
				}
			}
			g.Flush();
		}
		void FillGradient(Graphics g,Rectangle part,Color top,Color bottom,Rectangle lit)
		{
			Rectangle show = Rectangle.Intersect(part,lit);
			if(show.Height <= 0 || show.Width <= 0)
				return;
			Rectangle brushR = part;
			brushR.Inflate(1,1);
			using(Brush b = new LinearGradientBrush(brushR,top,bottom,LinearGradientMode.Vertical))
			{
				g.FillRectangle(b,show);
			}
		}
		#endregion
		protected override void OnTextChanged(EventArgs e)
		{
			Invalidate();
			base.OnTextChanged (e);
		}
		#endregion //protected methods

		#region public members
		int ledHeight = 4;
		[DefaultValue(4)]
		[Category("Appearance")]
		[Description("Height of one LED in pixels")]
		public int LedHeight
		{
			get{
				return ledHeight;
			}
			set
			{
				if(ledHeight != value)
				{
					ledHeight = value;
					Invalidate();
				}
			}
		}
		bool smooth = false;
		[DefaultValue(false)]
		[Category("Appearance")]
		[Description("Smooth indicator visualization style")]
		public bool Smooth
		{
			get{
				return smooth;
			}
			set
			{
				smooth = value;
				Invalidate();
			}
		}
		Color startColor = Color.Lime;
		[Category("Appearance")]
		[Description("Colour at the bottom of the column")]
		public Color StartColor
		{
			get{
				return startColor;
			}
			set
			{
				startColor = value;
				Invalidate();
			}
		}
		Color middleColor = Color.Yellow;
		[Category("Appearance")]
		[Description("Colour halfway up the column")]
		public Color MiddleColor
		{
			get{
				return middleColor;
			}
			set
			{
				middleColor = value;
				Invalidate();
			}
		}
		Color endColor = Color.Red;
		[Category("Appearance")]
		[Description("Colour at the top of the column")]
		public Color EndColor
		{
			get{
				return endColor;
			}
			set
			{
				endColor = value;
				Invalidate();
			}
		}
		#endregion public members
	}
}
