// Stands in for the layout managers of the shared Syncfusion assembly (Syncfusion.Windows.Forms
// LayoutManager, FlowLayout, FlowLayoutMode, FlowAlignment) as 011's XPTaskBar uses them: boxes
// stacked top-down, each as wide as the container.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
	public enum FlowLayoutMode
	{
		/// <summary>Children are placed one under another.</summary>
		TopDown
	}

	public enum FlowAlignment
	{
		/// <summary>Children are stretched across the width.</summary>
		Fill
	}

	/// <summary>
	/// Lays out the children of a container; with AutoLayout on, whenever the container lays out.
	/// </summary>
	public abstract class LayoutManager : Component
	{
		#region Fields
		private Control m_ctlContainer;
		private bool m_bAutoLayout = true;
		#endregion

		protected LayoutManager(Control container)
		{
			m_ctlContainer = container;
			m_ctlContainer.Layout += new LayoutEventHandler(Container_Layout);
		}

		protected Control Container
		{
			get { return m_ctlContainer; }
		}

		public bool AutoLayout
		{
			get { return m_bAutoLayout; }
			set { m_bAutoLayout = value; }
		}

		public abstract void LayoutContainer();

		private void Container_Layout(object sender, LayoutEventArgs e)
		{
			if (m_bAutoLayout)
				LayoutContainer();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && m_ctlContainer != null)
			{
				m_ctlContainer.Layout -= new LayoutEventHandler(Container_Layout);
				m_ctlContainer = null;
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// Places the children of the container one under another, HGap in from the sides
	/// and VGap apart, each stretched to the width. The bounds are the container's display
	/// rectangle unless CustomLayoutBounds is set.
	/// </summary>
	public class FlowLayout : LayoutManager
	{
		#region Fields
		private int m_iHGap;
		private int m_iVGap;
		private Rectangle m_rcCustomLayoutBounds = Rectangle.Empty;
		#endregion

		/// <summary>
		/// Top-down with full width is the only mode and alignment there is.
		/// </summary>
		public FlowLayout(Control container, FlowLayoutMode mode, FlowAlignment alignment, int hGap, int vGap) : base(container)
		{
			m_iHGap = hGap;
			m_iVGap = vGap;
		}

		public int HGap
		{
			get { return m_iHGap; }
			set { m_iHGap = value; }
		}

		public int VGap
		{
			get { return m_iVGap; }
			set { m_iVGap = value; }
		}

		public Rectangle CustomLayoutBounds
		{
			get { return m_rcCustomLayoutBounds; }
			set { m_rcCustomLayoutBounds = value; }
		}

		public override void LayoutContainer()
		{
			Rectangle bounds = m_rcCustomLayoutBounds.IsEmpty ? Container.DisplayRectangle : m_rcCustomLayoutBounds;
			int iY = bounds.Y + m_iVGap;
			foreach (Control child in Container.Controls)
			{
				child.SetBounds(bounds.X + m_iHGap, iY, bounds.Width - 2 * m_iHGap, child.Height);
				iY += child.Height + m_iVGap;
			}
		}
	}
}
