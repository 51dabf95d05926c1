/*
 * Editable horizontal slider on ValuePresenter. A 5-pixel track near the bottom of the work area
 * is filled with a gradient up to Value and with black beyond it. A thumb is drawn on the track,
 * either by code or from a bitmap, and optional ticks and numbers sit above it. PointToValue maps
 * a pointer position along the track back into the value range. Drawing objects are cached lazily
 * and released by DisposeGraphics when size, colors or background change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace JalveVex.Win.Widgets
{
	/// <summary>
	/// Summary description for Slider.
	/// </summary>
	[DefaultEvent("ValueChanged")]
	[DefaultProperty("Value")]
	[ToolboxBitmap(typeof(Slider))]
	public class Slider : ValuePresenter
	{
		public Slider()
		{
			// Marks the control as selectable so it can receive focus.
			SetStyle(ControlStyles.Selectable,true);
		}
		protected override bool Editable
		{
			get
			{
				return true;
			}
		}

		void DisposeGraphics()
		{
			if(activeBrush != null)
			{
				activeBrush.Dispose();
				activeBrush = null;
			}
			if(tickPen != null)
			{
				tickPen.Dispose();
				tickPen = null;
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

		#region protected methods
		/// <summary>
		/// Track inset 10 pixels on each side, 5 pixels tall, ending 10 pixels above the bottom of
		/// the work area. Ticks, numbers and the thumb are all positioned relative to it.
		/// </summary>
		Rectangle TrackRectangle
		{
			get
			{
				Rectangle r0 = WorkRectangle;
				return new Rectangle(r0.X+10,r0.Bottom - 15,r0.Width-20,5);
			}
		}

		/// <summary>
		/// Without an image, the thumb is a 10x20 gradient box centered on p. It is light on the
		/// top and left edges and dark on the bottom and right, with an inner marker that is lime
		/// while the mouse is captured and green otherwise. An image is drawn at its own size,
		/// centered on p.
		/// </summary>
		void DrawSlider(Graphics g,Point p)
		{
			if(sliderImage == null)
			{
				Rectangle r = new Rectangle(p.X-5,p.Y-10,10,20);
				Point sp = r.Location;
				Point ep = r.Location+r.Size;
				Pen lightp = SystemPens.ControlLightLight;
				Pen darkp = SystemPens.ControlDark;
				Rectangle gr = r;
				Brush bb = new LinearGradientBrush(gr,Color.White,Color.Gray,LinearGradientMode.Horizontal);
				g.FillRectangle(bb,r);
				g.DrawLine(lightp,sp.X,sp.Y,sp.X,ep.Y);
				g.DrawLine(lightp,sp.X,sp.Y,ep.X,sp.Y);
			
				g.DrawLine(darkp,sp.X,ep.Y,ep.X,ep.Y);
				g.DrawLine(darkp,ep.X,sp.Y,ep.X,ep.Y);
				Brush slb;
				if(Capture == true)
					slb = Brushes.Lime;
				else
					slb = Brushes.Green;
				Rectangle sr = new Rectangle(p.X-2,p.Y-5,5,10);
				g.FillRectangle(slb,sr);
			}
			else
			{
			
				Rectangle sr = new Rectangle(p.X-sliderImage.Width/2,
					p.Y-sliderImage.Height/2,
					sliderImage.Width,
					sliderImage.Height);
				g.DrawImage(sliderImage,sr);
			}
		}
		/// <summary>
		/// Positions outside the track clamp to the range ends; inside, x is scaled linearly and
		/// truncated. With track X 10, width 150, range 0..100 and p.X 85: (85-10)/150 = 0.5, which
		/// gives 50.
		/// </summary>
		protected override int PointToValue(Point p)
		{
			Rectangle r = TrackRectangle;
			if(p.X <= r.Left)
				return Minimum;
			if(p.X >= r.Right)
				return Maximum;
			float v = ((float)(p.X - r.X) / (float)r.Width);
			return (int) ((v * (Maximum-Minimum)))+Minimum;
		}
		
		#region Paint
		protected override void Draw(Graphics g, Rectangle r)
		{
			base.Draw (g, r);
			if(tickPen == null)
				tickPen = new Pen(ForeColor);
			if(backBrush == null)
			{
				if(BackgroundImage == null)
					backBrush = new SolidBrush(BackColor);
				else
					backBrush = new TextureBrush(BackgroundImage);
			}
			if(textBrush == null)
				textBrush = new SolidBrush(ForeColor);

			Rectangle r1 = TrackRectangle;
			if(activeBrush == null)
			{
				Rectangle brushR = r1;
				brushR.Inflate(1,1);
				activeBrush = new LinearGradientBrush
					(brushR,startColor,endColor,LinearGradientMode.Horizontal);
			}
			g.FillRectangle(backBrush,WorkRectangle);
			// The outline is grown by one pixel up and left, so its one-pixel pen surrounds the
			// filled track.
			Rectangle r2 = r1;
			r2.X-=1;
			r2.Y-=1;
			r2.Width+=1;
			r2.Height+=1;
			g.DrawRectangle(tickPen,r2);
			float v = ((Value- Minimum)/((float)Maximum - (float)Minimum));
			// The pixel offset of Value along the track. It splits the gradient part from the
			// black part and sets where the thumb is centered.
			int X = (int) (v * r1.Width);
			Point p = new Point(r1.X+X,r1.Y+r1.Height/2);
			g.FillRectangle(activeBrush,r1.X,r1.Y,X,r1.Height);
			g.FillRectangle(Brushes.Black,r1.X+X,r1.Y,r1.Width-X,r1.Height);
			// The thumb is painted after the fill so it lies on top of the track.
			DrawSlider(g,p);
			if(showTicks == true)
			{
				for(int q = Minimum;q <=Maximum;q +=smallTickFrequency)
				{
					v = ((q - Minimum)/((float)Maximum - (float)Minimum));											 
					int sx = r1.X + (int) (v * r1.Width);
					int th = 3;
					// Large ticks are 7 pixels tall and small ones 3, rising from 10 pixels above
					// the track.
					if(q%largeTickFrequency == 0)
						th = 7;
					// Numbers appear only at large ticks, centered about 30 pixels above the
					// track; there is no separate number frequency here.
					if(showNumbers && (q%largeTickFrequency == 0))
					{
						float tx = sx;
						float ty = r1.Top-30;
						string s = q.ToString();
						SizeF sz = g.MeasureString(s,Font);
						tx -= sz.Width/2;
						ty -= sz.Height/2;
						g.DrawString(s,Font,textBrush,new Point((int)tx,(int)ty));
					}
					g.DrawLine(tickPen,sx,r1.Top-10,sx,r1.Top-10-th);
				}
			}
		}
		#endregion
		#region Dispose Graphics On Changing
		/// <summary>
		/// Both the track and the gradient brush bounds follow the control's size, so the cached
		/// objects are released after a resize.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			DisposeGraphics();			
		}
		protected override Size DefaultSize
		{
			get
			{
				return new Size(192,64);
			}
		}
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

		protected override void OnTextChanged(EventArgs e)
		{
			Invalidate();
			base.OnTextChanged (e);
		}
		#endregion
		#endregion //protected methods
		#region public members
		Color startColor = Color.Yellow;
		[Category("Appearance")]
		[Description("Start gradient color")]
		public Color StartColor
		{
			get{
				return startColor;
			}
			set
			{
				// The cached gradient holds the old color, so it is released before repainting.
				startColor = value;
				DisposeGraphics();
				Invalidate();
			}
		}
		/// <summary>
		/// StartColor is written by the designer only when it differs from Yellow.
		/// </summary>
		public bool ShouldSerializeStartColor()
		{
			return startColor != Color.Yellow;
		}
		Color endColor = Color.Red;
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
		public bool ShouldSerializeEndColor()
		{
			// EndColor is written by the designer only when it differs from Red.
			return endColor != Color.Red;
		}
		bool showTicks = true;
		[DefaultValue(true)]
		[Category("Appearance")]
		[Description("Indicate if the control paints dial ticks")]
		public bool ShowTicks
		{
			get{
				return showTicks;
			}
			set
			{
				if(showTicks != value)
				{
					showTicks = value;
					Invalidate();
				}
			}
		}
		bool showNumbers = true;
		[Category("Appearance")]
		[Description("Indicate if the control paints dial numbers")]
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
		int smallTickFrequency = 5;
		[Category("Appearance")]
		[Description("Define frequency of small ticks")]
		[DefaultValue(5)]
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
		int largeTickFrequency = 20;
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
		Bitmap sliderImage;
		[Category("Appearance")]
		[Description("Shape of the slider")]
		public Bitmap SliderImage
		{
			get{
				return sliderImage;
			}
			set
			{
				if(sliderImage != value)
				{
					sliderImage = value;
					// Makes every pixel matching the bottom-right corner's color transparent. This
					// changes the assigned bitmap itself.
					if(sliderImage != null)
						sliderImage.MakeTransparent
							(sliderImage.GetPixel
							(sliderImage.Width-1,sliderImage.Height-1));

					Invalidate();
				}
			}
		}
		#endregion public members
		/// <summary>
		/// Hidden from the designer and editor. Draw never paints the text.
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
		#region private fields
		/// <summary>
		/// Cached drawing objects; null means Draw must recreate them.
		/// </summary>
		Brush activeBrush;
		Pen tickPen;
		Brush backBrush;
		Brush textBrush;
		#endregion private fields
		
	}
}
