using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace JalveVex.Win.Widgets
{
	/// <summary>
	/// A round knob turned with the mouse or the arrow keys. The scale runs clockwise over
	/// TotalAngle degrees, centred on twelve o'clock, around a knob of DialRadius.
	/// </summary>
	[DefaultEvent("ValueChanged")]
	[DefaultProperty("Value")]
	[ToolboxBitmap(typeof(Dial))]
	public class Dial : ValuePresenter
	{
		/// <summary>
		/// Selectable lets the dial take focus, so the arrow keys reach it.
		/// </summary>
		public Dial()
		{
			SetStyle(ControlStyles.Selectable, true);
		}
		protected override bool Editable
		{
			get
			{
				return true;
			}
		}

		#region protected methods
		Point Center
		{
			get
			{
				Rectangle r = WorkRectangle;
				return new Point((r.Left + r.Right)/2,(r.Top + r.Bottom)/2);
			}
		}
		/// <summary>
		/// Angle in degrees clockwise from twelve o'clock; with TotalAngle 250, Minimum sits at
		/// -125 and Maximum at 125.
		/// </summary>
		float ValueToAngle(int v)
		{
			float fv = (v - Minimum)/((float)Maximum - (float)Minimum);
			return fv*totalAngle - totalAngle/2f;
		}
		PointF PointAt(Point c, float angle, float radius)
		{
			double x = c.X + Math.Sin(angle/180f*Math.PI)*radius;
			double y = c.Y - Math.Cos(angle/180f*Math.PI)*radius;
			return new PointF((float)x,(float)y);
		}
		/// <summary>
		/// Turns the direction from the centre to p into a value, rounded to the nearest whole
		/// one. Directions in the gap below the scale go to the nearer end: left of straight down
		/// gives Minimum, right of it Maximum.
		/// </summary>
		protected override int PointToValue(Point p)
		{
			Point c = Center;
			double angle = Math.Atan2(p.X - c.X, c.Y - p.Y)*180/Math.PI;
			if(angle <= -totalAngle/2.0)
				return Minimum;
			if(angle >= totalAngle/2.0)
				return Maximum;
			double fv = (angle + totalAngle/2.0)/totalAngle;
			return (int)Math.Round(fv*(Maximum - Minimum)) + Minimum;
		}

		#region Paint
		protected override void Draw(Graphics g, Rectangle r)
		{
			base.Draw (g, r);
			Rectangle wr = WorkRectangle;
			using(Brush backBrush = new SolidBrush(BackColor))
			{
				g.FillRectangle(backBrush,wr);
			}
			// While the mouse turns the dial the pointer shows lime, as the slider's grip does.
			using(Pen tickPen = new Pen(ForeColor), pointerPen = new Pen(Capture ? Color.Lime : Color.Red,3f))
			using(Brush textBrush = new SolidBrush(ForeColor))
			{
				Point c = Center;
				SmoothingMode oldMode = g.SmoothingMode;
				g.SmoothingMode = SmoothingMode.AntiAlias;
				if(showTicks == true)
				{
					// Ticks start 3 pixels outside the knob: 3 long, 7 on large ticks, with the
					// numbers one font height beyond the long ones. As on the slider, the large-tick
					// test uses the raw value q.
					int startLine = dialRadius + 3;
					for(int q = Minimum;q <= Maximum;q += smallTickFrequency)
					{
						float a = ValueToAngle(q);
						int th = 3;
						if(q%largeTickFrequency == 0)
							th = 7;
						g.DrawLine(tickPen,PointAt(c,a,startLine),PointAt(c,a,startLine + th));
						if(showNumbers && (q%largeTickFrequency == 0))
						{
							string s = q.ToString();
							SizeF sz = g.MeasureString(s,Font);
							PointF tp = PointAt(c,a,startLine + 7 + Font.Height*0.75f);
							g.DrawString(s,Font,textBrush,tp.X - sz.Width/2,tp.Y - sz.Height/2);
						}
					}
				}
				// The knob: lit from the top left like the slider's thumb, with a dark rim.
				Rectangle knob = new Rectangle(c.X - dialRadius,c.Y - dialRadius,2*dialRadius,2*dialRadius);
				if(dialRadius > 0)
				{
					using(Brush knobBrush = new LinearGradientBrush(knob,Color.White,Color.Gray,LinearGradientMode.ForwardDiagonal))
					{
						g.FillEllipse(knobBrush,knob);
					}
					g.DrawEllipse(SystemPens.ControlDark,knob);
				}
				float angle = ValueToAngle(Value);
				g.DrawLine(pointerPen,PointAt(c,angle,pointerRadius/4f),PointAt(c,angle,pointerRadius));
				g.SmoothingMode = oldMode;
				if(Text != "")
				{
					// The caption sits centred at the foot of the work area, in the gap below the scale.
					SizeF sz = g.MeasureString(Text,Font);
					g.DrawString(Text,Font,textBrush,c.X - sz.Width/2,wr.Bottom - sz.Height - 2);
				}
			}
			g.Flush();
		}
		#endregion
		protected override void OnTextChanged(EventArgs e)
		{
			Invalidate();
			base.OnTextChanged (e);
		}
		#endregion //protected methods

		#region public members
		int totalAngle = 270;
		[DefaultValue(270)]
		[Category("Appearance")]
		[Description("Angle in degrees that the scale covers")]
		public int TotalAngle
		{
			get{
				return totalAngle;
			}
			set
			{
				if(totalAngle != value)
				{
					totalAngle = value;
					Invalidate();
				}
			}
		}
		int dialRadius = 30;
		[DefaultValue(30)]
		[Category("Appearance")]
		[Description("Radius of the knob in pixels")]
		public int DialRadius
		{
			get{
				return dialRadius;
			}
			set
			{
				if(dialRadius != value)
				{
					dialRadius = value;
					Invalidate();
				}
			}
		}
		int pointerRadius = 21;
		[DefaultValue(21)]
		[Category("Appearance")]
		[Description("Length of the pointer in pixels")]
		public int PointerRadius
		{
			get{
				return pointerRadius;
			}
			set
			{
				if(pointerRadius != value)
				{
					pointerRadius = value;
					Invalidate();
				}
			}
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
		[DefaultValue(true)]
		[Category("Appearance")]
		[Description("Indicate if the control paints dial numbers")]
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
		#endregion public members
	}
}
