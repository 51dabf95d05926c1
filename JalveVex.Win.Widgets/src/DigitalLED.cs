using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace JalveVex.Win.Widgets
{
	/// <summary>
	/// Shows Text as seven-segment digits, right-aligned in WorkRectangle. Digits, '-' and 'E'
	/// light their segments, '.' and ',' light the point after the previous digit, anything else
	/// is a blank digit. Lit segments take Digits.ActiveColor, unlit ones Digits.InactiveColor.
	/// </summary>
	[DefaultProperty("Text")]
	[ToolboxBitmap(typeof(DigitalLED))]
	public class DigitalLED : InstrumentationControl
	{
		#region constants
		/// <summary>
		/// Segment bits: a top, b upper right, c lower right, d bottom, e lower left, f upper left,
		/// g middle.
		/// </summary>
		const int SegA = 1, SegB = 2, SegC = 4, SegD = 8, SegE = 16, SegF = 32, SegG = 64;
		static readonly int[] DigitSegments = {0x3F, 0x06, 0x5B, 0x4F, 0x66, 0x6D, 0x7D, 0x07, 0x7F, 0x6F};
		const int MinusSegments = SegG;
		const int ESegments = SegA | SegD | SegE | SegF | SegG;
		#endregion

		LEDDigits digits;

		public DigitalLED()
		{
			digits = new LEDDigits(this);
		}

		/// <summary>
		/// The segments of c, or -1 when c is a decimal point.
		/// </summary>
		static int SegmentsOf(char c)
		{
			if(c >= '0' && c <= '9')
				return DigitSegments[c - '0'];
			if(c == '-')
				return MinusSegments;
			if(c == 'E' || c == 'e')
				return ESegments;
			if(c == '.' || c == ',')
				return -1;
			return 0;
		}

		#region Paint
		/// <summary>
		/// Every digit cell is as high as the work area less a margin and a little over half as
		/// wide, narrower when the text would not fit; e.g. "12.5" in a 120 by 48 area gives three
		/// cells of 24 by 40 with the point lit after the 2.
		/// </summary>
		protected override void Draw(Graphics g, Rectangle r)
		{
			base.Draw(g, r);
			Rectangle wr = WorkRectangle;
			using(Brush backBrush = new SolidBrush(BackColor))
			{
				g.FillRectangle(backBrush,wr);
			}
			string text = Text;
			int iCells = 0;
			foreach(char c in text)
			{
				if(SegmentsOf(c) != -1)
					iCells++;
			}
			if(iCells == 0)
				iCells = 1;
			int iMargin = Math.Max(2,wr.Height/10);
			float cellH = wr.Height - 2*iMargin;
			float cellW = cellH*0.6f;
			if(cellW*iCells > wr.Width - 2*iMargin)
				cellW = (float)(wr.Width - 2*iMargin)/iCells;
			if(cellW <= 0 || cellH <= 0)
				return;

			int[] cellSegments = new int[iCells];
			bool[] cellPoint = new bool[iCells];
			int iCell = -1;
			foreach(char c in text)
			{
				int s = SegmentsOf(c);
				if(s == -1)
				{
					if(iCell >= 0)
						cellPoint[iCell] = true;
				}
				else
					cellSegments[++iCell] = s;
			}

			SmoothingMode oldMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using(Brush onBrush = new SolidBrush(digits.ActiveColor), offBrush = new SolidBrush(digits.InactiveColor))
			{
				float x = wr.Right - iMargin - cellW*iCells;
				for(int i = 0;i < iCells;i++)
				{
					DrawDigit(g,new RectangleF(x + i*cellW,wr.Top + iMargin,cellW,cellH),cellSegments[i],cellPoint[i],onBrush,offBrush);
				}
			}
			g.SmoothingMode = oldMode;
			g.Flush();
		}
		/// <summary>
		/// Draws one digit in cell: segments a pointed hexagon each, the point at the lower right.
		/// </summary>
		void DrawDigit(Graphics g,RectangleF cell,int segments,bool point,Brush onBrush,Brush offBrush)
		{
			float t = cell.Width/6f;
			float left = cell.Left + t*0.75f;
			float right = cell.Right - t*1.5f;
			float top = cell.Top + t/2;
			float bottom = cell.Bottom - t/2;
			float middle = (top + bottom)/2;
			g.FillPolygon((segments & SegA) != 0 ? onBrush : offBrush,Horizontal(left,right,top,t));
			g.FillPolygon((segments & SegB) != 0 ? onBrush : offBrush,Vertical(right,top,middle,t));
			g.FillPolygon((segments & SegC) != 0 ? onBrush : offBrush,Vertical(right,middle,bottom,t));
			g.FillPolygon((segments & SegD) != 0 ? onBrush : offBrush,Horizontal(left,right,bottom,t));
			g.FillPolygon((segments & SegE) != 0 ? onBrush : offBrush,Vertical(left,middle,bottom,t));
			g.FillPolygon((segments & SegF) != 0 ? onBrush : offBrush,Vertical(left,top,middle,t));
			g.FillPolygon((segments & SegG) != 0 ? onBrush : offBrush,Horizontal(left,right,middle,t));
			g.FillEllipse(point ? onBrush : offBrush,right + t*0.5f,bottom - t/2,t,t);
		}
		/// <summary>
		/// A segment along y from x1 to x2, t thick, its pointed ends a little short of the corners.
		/// </summary>
		static PointF[] Horizontal(float x1,float x2,float y,float t)
		{
			float h = t/2;
			x1 += h/2;
			x2 -= h/2;
			return new PointF[] {new PointF(x1,y),new PointF(x1 + h,y - h),new PointF(x2 - h,y - h),
				new PointF(x2,y),new PointF(x2 - h,y + h),new PointF(x1 + h,y + h)};
		}
		static PointF[] Vertical(float x,float y1,float y2,float t)
		{
			float h = t/2;
			y1 += h/2;
			y2 -= h/2;
			return new PointF[] {new PointF(x,y1),new PointF(x + h,y1 + h),new PointF(x + h,y2 - h),
				new PointF(x,y2),new PointF(x - h,y2 - h),new PointF(x - h,y1 + h)};
		}
		#endregion

		protected override void OnTextChanged(EventArgs e)
		{
			Invalidate();
			base.OnTextChanged(e);
		}

		#region public members
		[Category("Appearance")]
		[Description("Colours of the segments")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public LEDDigits Digits
		{
			get
			{
				return digits;
			}
		}
		#endregion
	}

	/// <summary>
	/// Segment colours of a DigitalLED; setting one repaints the owner.
	/// </summary>
	public class LEDDigits
	{
		Control owner;
		Color activeColor = Color.Lime;
		Color inactiveColor = Color.FromArgb(0,48,0);

		internal LEDDigits(Control owner)
		{
			this.owner = owner;
		}

		[NotifyParentProperty(true), Description("Colour of lit segments")]
		public Color ActiveColor
		{
			get
			{
				return activeColor;
			}
			set
			{
				activeColor = value;
				owner.Invalidate();
			}
		}
		[NotifyParentProperty(true), Description("Colour of unlit segments")]
		public Color InactiveColor
		{
			get
			{
				return inactiveColor;
			}
			set
			{
				inactiveColor = value;
				owner.Invalidate();
			}
		}
	}
}
