using Syncfusion.Documentation;
using Syncfusion.Windows.Forms;
using Syncfusion.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Security.Permissions;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Provides drawing support for <see cref="XPTaskBarBox"/>.
	/// </summary>
	[DocumentationExclude]
	public class ThemedXPTaskBarBoxDrawing : ThemedControlDrawing
	{
		private XPTaskBarBox taskBarBox = null;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ThemedXPTaskBarBoxDrawing"/> class.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="classList">The class list.</param>
		public ThemedXPTaskBarBoxDrawing(XPTaskBarBox control, string classList) : base(control, classList)
		{
			this.taskBarBox = control;
		}

		/// <summary>
		/// Draws the header.
		/// </summary>
		/// <param name="g">The graphics.</param>
		/// <param name="rect">The rect.</param>
		public void DrawHeader(Graphics g, Rectangle rect)
		{
			this.DrawThemeBackground(g, 8, 0, rect);
		}

		/// <summary>
		/// Draws the items BG.
		/// </summary>
		/// <param name="g">The graphics.</param>
		/// <param name="rect">The rect.</param>
		public void DrawItemsBG(Graphics g, Rectangle rect)
		{
			this.DrawThemeBackground(g, 5, 0, rect);
		}

		/// <summary>
		/// Draws the button.
		/// </summary>
		/// <param name="g">The graphics.</param>
		/// <param name="rect">The rect.</param>
		/// <param name="expand">if set to <c>true</c> [expand].</param>
		public void DrawButton(Graphics g, Rectangle rect, bool expand)
		{
			int state = 1;
			if(taskBarBox.HeaderHit)
				state = 2;
			if(Control.MouseButtons == MouseButtons.Left)
				state = 3;
			this.DrawThemeBackground(g, expand?7:6, state, rect);
		}

		/// <summary>
		/// Gets the size of the header button.
		/// </summary>
		/// <returns></returns>
		public Size GetHeaderButtonSize()
		{
			// Creates a short-lived Graphics for the theme size query and disposes it before
			// returning.
			Graphics g = this.Control.CreateGraphics();
			Size size = this.GetPartSize(g, 7, 1, THEMESIZE.TS_DRAW);
			g.Dispose();
			return size;
		}

		/// <summary>
		/// Gets the bar text extent.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="boundingRect">The bounding rect.</param>
		/// <param name="forheader">if set to <c>true</c> [forheader].</param>
		/// <returns></returns>
		public Rectangle GetBarTextExtent(string text, Rectangle boundingRect, bool forheader)
		{
			Graphics g = this.Control.CreateGraphics();
			// The rectangle is measured with word wrap inside the given bounds, using the header
			// or body part.
			Rectangle rect = this.GetTextExtent(g, forheader?8:5, 0, text, boundingRect, 0x410u); // DT_CALCRECT | DT_WORDBREAK
			g.Dispose();
			return rect;
		}

		/// <summary>
		/// Draws the bar text.
		/// </summary>
		/// <param name="g">The graphics.</param>
		/// <param name="text">The text.</param>
		/// <param name="boundingRect">The bounding rect.</param>
		/// <param name="forheader">if set to <c>true</c> [forheader].</param>
		/// <param name="hot">if set to <c>true</c> [hot].</param>
		public void DrawBarText(Graphics g, string text, Rectangle boundingRect, bool forheader, bool hot)
		{
			this.DrawThemeText(g, forheader?8:5, 0, text, boundingRect, 0x10u, 0u); // DT_WORDBREAK
		}

		/// <summary>
		/// Gets the color of the text theme.
		/// </summary>
		/// <param name="header">if set to <c>true</c> [header].</param>
		/// <param name="hot">if set to <c>true</c> [hot].</param>
		/// <returns></returns>
		public Color GetTextThemeColor(bool header, bool hot)
		{
			int iPartID = header?8:5;
			int iStateID = 0;
			// Receives a COLORREF; it is converted to RGB and rebuilt as an opaque Color below.
			ulong color = 0;
			NativeMethods.GetThemeColor(this.HTheme, iPartID, iStateID, 0xedb, ref color);
			int nColor = NativeMethods.COLORREFToRGB((int)color);
			return Color.FromArgb(NativeMethods.GetRValue(nColor), NativeMethods.GetGValue(nColor), NativeMethods.GetBValue(nColor));
		}
	}
}
