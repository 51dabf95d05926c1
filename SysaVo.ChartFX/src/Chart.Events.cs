using System;
using System.Windows.Forms;

using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	public partial class Chart
	{
		#region Events
		/// <summary>Asks for the text of an axis label, for axes with the Notify style.</summary>
		public event AxisLabelEventHandler GetAxisLabel;
		/// <summary>Asks for the text of a point label, for axes with the Notify style.</summary>
		public event PointLabelEventHandler GetPointLabel;
		/// <summary>The user scrolled an axis.</summary>
		public event AxisEventHandler UserScroll;
		/// <summary>Asks for the tool tip of the element under the mouse.</summary>
		public event GetTipEventHandler GetTip;
		/// <summary>A marker is about to be painted.</summary>
		public event PaintMarkerEventHandler PrePaintMarker;
		/// <summary>A marker was painted.</summary>
		public event PaintMarkerEventHandler PaintMarker;
		/// <summary>The user is changing a value; a handler can refuse the change.</summary>
		public event PointLabelEventHandler DataChangedByUser;
		/// <summary>The user changed the chart through its menus or bars.</summary>
		public event ChangedByUserEventHandler ChangedByUser;
		/// <summary>The user chose one of the application's own commands.</summary>
		public event CommandUIEventHandler UserCommand;
		/// <summary>The user chose one of the chart's commands; a handler can take it over.</summary>
		public event CommandUIEventHandler InternalCommand;
		/// <summary>The user clicked an element with a URL.</summary>
		public event ProcessURLEventHandler ProcessURL;

		internal void OnGetAxisLabel(AxisLabelEventArgs e)
		{
			if (GetAxisLabel != null)
				GetAxisLabel(this, e);
		}

		internal void OnGetPointLabel(PointLabelEventArgs e)
		{
			if (GetPointLabel != null)
				GetPointLabel(this, e);
		}

		internal void OnUserScroll(AxisEventArgs e)
		{
			if (UserScroll != null)
				UserScroll(this, e);
		}

		internal void OnGetTip(GetTipEventArgs e)
		{
			if (GetTip != null)
				GetTip(this, e);
		}

		internal void OnPrePaintMarker(PaintMarkerEventArgs e)
		{
			if (PrePaintMarker != null)
				PrePaintMarker(this, e);
		}

		internal void OnPaintMarker(PaintMarkerEventArgs e)
		{
			if (PaintMarker != null)
				PaintMarker(this, e);
		}

		internal void OnDataChangedByUser(PointLabelEventArgs e)
		{
			if (DataChangedByUser != null)
				DataChangedByUser(this, e);
		}

		internal void OnChangedByUser(ChangedByUserEventArgs e)
		{
			if (ChangedByUser != null)
				ChangedByUser(this, e);
		}

		internal void OnUserCommand(CommandUIEventArgs e)
		{
			if (UserCommand != null)
				UserCommand(this, e);
		}

		internal void OnInternalCommand(CommandUIEventArgs e)
		{
			if (InternalCommand != null)
				InternalCommand(this, e);
		}

		internal void OnProcessURL(string sURL, string sFrame)
		{
			if (ProcessURL != null)
				ProcessURL(sURL, sFrame);
		}

		// The plot surface passes its mouse events on as the chart's own, with the element hit.
		internal void OnMouseDown(MouseEventArgsX e)
		{
			base.OnMouseDown(e);
		}

		internal void OnMouseUp(MouseEventArgsX e)
		{
			base.OnMouseUp(e);
		}

		internal void OnMouseMove(MouseEventArgsX e)
		{
			base.OnMouseMove(e);
		}

		internal void OnDoubleClick(MouseEventArgsX e)
		{
			base.OnDoubleClick(e);
		}

		internal new void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
		}

		internal new void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
		}
		#endregion
	}
}
