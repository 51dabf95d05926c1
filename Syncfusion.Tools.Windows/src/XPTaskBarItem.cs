using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Summary description for TaskBarItemClickArgs.
	/// </summary>
	public class XPTaskBarItemClickArgs : System.EventArgs
	{
		private XPTaskBarItem item;
		/// <summary>
		/// Gets the XP task bar item.
		/// </summary>
		/// <value>The XP task bar item.</value>
		public XPTaskBarItem XPTaskBarItem
		{
			get{return item;}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XPTaskBarItemClickArgs"/> class.
		/// </summary>
		/// <param name="item">The item.</param>
		public XPTaskBarItemClickArgs(XPTaskBarItem item)
		{
			this.item = item;
		}
	}

	/// <summary>
	/// Event args for item.
	/// </summary>
	public class ProvideBrushEventArgs : System.EventArgs
	{
		/// <summary>
		/// Left null by the constructor; a handler that wants to supply a brush sets it.
		/// </summary>
		private Brush brush;
		private Rectangle itemBounds;
		private GraphicsPath path;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProvideBrushEventArgs"/> class.
		/// </summary>
		/// <param name="bounds">The bounds.</param>
		/// <param name="path">The path.</param>
		public ProvideBrushEventArgs(Rectangle bounds, GraphicsPath path)
		{
			itemBounds = bounds;
			this.path = path;
		}

		/// <summary>
		/// Gets the bounds.
		/// </summary>
		/// <value>The bounds.</value>
		public Rectangle Bounds
		{
			get{return itemBounds;}
		}

		/// <summary>
		/// Gets the path.
		/// </summary>
		/// <value>The path.</value>
		public GraphicsPath Path
		{
			get{return path;}
		}

		/// <summary>
		/// Gets the brush.
		/// </summary>
		/// <value>The brush.</value>
		public Brush Brush
		{
			get{return brush;}
			set{ brush = value;}
		}
	}
}
