using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// The side of its host that a docked control takes.
	/// </summary>
	public enum DockingStyle
	{
		Left,
		Right,
		Top,
		Bottom
	}

	/// <summary>
	/// Docks controls to an edge of the host form, each with a splitter so the user can size it,
	/// and shows or hides them.
	/// </summary>
	public class DockingManager : Component
	{
		private Hashtable m_Splitters = new Hashtable();

		public DockingManager(IContainer container)
		{
			if (container != null)
				container.Add(this);
		}

		/// <summary>
		/// Docks ctrl at the given side of parent, size pixels wide (or high), with a splitter
		/// inside it.
		/// </summary>
		public void DockControl(Control ctrl, Control parent, DockingStyle style, int size)
		{
			Splitter pSplitter = (Splitter)m_Splitters[ctrl];
			if (pSplitter == null)
			{
				pSplitter = new Splitter();
				m_Splitters[ctrl] = pSplitter;
			}
			switch (style)
			{
				case DockingStyle.Left:
					ctrl.Dock = DockStyle.Left;
					ctrl.Width = size;
					break;
				case DockingStyle.Right:
					ctrl.Dock = DockStyle.Right;
					ctrl.Width = size;
					break;
				case DockingStyle.Top:
					ctrl.Dock = DockStyle.Top;
					ctrl.Height = size;
					break;
				default:
					ctrl.Dock = DockStyle.Bottom;
					ctrl.Height = size;
					break;
			}
			pSplitter.Dock = ctrl.Dock;
			if (ctrl.Parent != parent)
				parent.Controls.Add(ctrl);
			if (pSplitter.Parent != parent)
				parent.Controls.Add(pSplitter);
			// docking works from the back of the z-order: bars already docked keep their edge, the
			// control comes next, then its splitter, and a filling control (the MDI client) last
			ctrl.BringToFront();
			pSplitter.BringToFront();
			ArrayList Fill = new ArrayList();
			foreach (Control child in parent.Controls)
				if (child.Dock == DockStyle.Fill)
					Fill.Add(child);
			foreach (Control child in Fill)
				child.BringToFront();
			SetDockVisibility(ctrl, true);
		}

		public void SetDockVisibility(Control ctrl, bool bVisible)
		{
			ctrl.Visible = bVisible;
			Splitter pSplitter = (Splitter)m_Splitters[ctrl];
			if (pSplitter != null)
				pSplitter.Visible = bVisible;
		}

	}
}
