using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace JalveVex.Win.Widgets
{
	/// <summary>
	/// Base of every instrument: paints the bevel around the control and hands the rest of the
	/// painting to Draw, which the instruments override to fill WorkRectangle.
	/// </summary>
	public abstract class InstrumentationControl : Control
	{
		#region private fields
		Bevel bevel = new Bevel(BevelStyle.Raised, false, false);
		#endregion

		public InstrumentationControl() : base()
		{
			// Painted in one pass into a back buffer, and again whenever the size changes, because
			// every instrument scales its drawing to WorkRectangle.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
				| ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
		}

		#region Paint
		protected override void OnPaint(PaintEventArgs e)
		{
			Draw(e.Graphics, ClientRectangle);
			base.OnPaint(e);
		}

		/// <summary>
		/// Draws the bevel on the rim of r, outside WorkRectangle, so an override may call it
		/// before or after filling the work area, or twice, without covering its own drawing.
		/// </summary>
		protected virtual void Draw(Graphics g, Rectangle r)
		{
			// Bevel.Draw reaches r.Right and r.Bottom, so the rectangle is one pixel smaller to
			// keep the far edges on the control.
			bevel.Draw(g, new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1));
		}
		#endregion

		#region public members
		/// <summary>
		/// The client area less the bevel's margin on each side: the part an instrument draws in.
		/// </summary>
		[Browsable(false)]
		public Rectangle WorkRectangle
		{
			get
			{
				Rectangle r = ClientRectangle;
				int iMargin = bevel.GetMargin();
				r.Inflate(-iMargin, -iMargin);
				return r;
			}
		}

		/// <summary>
		/// Bevel's own setters do not repaint; a change made through them shows at the next paint.
		/// </summary>
		[Category("Appearance"), Description("Bevel drawn around the control")]
		public Bevel Bevel
		{
			get
			{
				return bevel;
			}
		}
		#endregion
	}
}
