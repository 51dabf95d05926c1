/*
 * Lays out bars as child controls of a host ContainerControl: the host's Controls collection is
 * the bar list and its DisplayRectangle is the area to fill. Add gives the bar the client's
 * display info, disables it in design mode, inserts it at its visible index and hands it the
 * frame. PostAdd then runs a full layout pass.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	//-----------------------------------------------------------------//
	internal sealed class ContainerFrame : FrameBase
	{
		internal ContainerControl HostContainer;

		public ContainerFrame(IFrameClient frameClient) : base(frameClient)
		{
			HostContainer = frameClient as ContainerControl;
		}

		protected override IEnumerable Bars
		{
			get
			{
				return HostContainer.Controls;
			}
		}

		protected override Rectangle ClientRectangle
		{
			get
			{
				return HostContainer.DisplayRectangle;
			}
		}

		public override void Add(IBar bar, bool bKnown, bool bDesignMode)
		{
			Control.ControlCollection controls;
			Control control;
			int index;

			controls = HostContainer.Controls;
			GraphicsUtil.SetDisplayInfoRecursive(bar, Client.DisplayInfo);
			control = bar as Control;
			if (bDesignMode)
				control.Enabled = false;
			// The index is read before the add; -1 leaves the control at the end of the
			// collection.
			index = GetVisibleIndex(bar);
			controls.Add(control);
			if (index != -1)
				controls.SetChildIndex(control, index);
			bar.AddToFrame(this, bKnown);
		}

		public override void PostAdd(IBar bar)
		{
			RecalcLayout(null, 0);
		}

		public void PaintToGraphics(Graphics graphics, ref Rectangle rect)
		{
			PaintFrame(new GraphicsEx(graphics), ref rect, PaintBar.All);
		}

		public void ClearChildren()
		{
			HostContainer.Controls.Clear();
		}

		public void BroadcastBarEvent(bool designMode)
		{
			IBar bar;

			// Non-bar controls in the host are skipped.
			foreach (object item in Bars) {
				bar = item as IBar;
				if (bar != null)
					bar.BarEvent(BarEvent.DesignModeChanged, designMode);
			}
		}
	}
}
