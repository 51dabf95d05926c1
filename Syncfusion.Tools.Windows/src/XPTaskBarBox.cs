using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A box of an XPTaskBar: a header showing Text, with the box's child controls stacked under
	/// it. The task bar sizes it to GetPreferredHeight after Layout. A click on the header collapses
	/// the box to its header or expands it again.
	/// </summary>
	[ToolboxItem(false)]
	public class XPTaskBarBox : Control
	{
		#region Fields
		private bool m_bNeedLayout = true;
		private bool m_bHeaderHit = false;
		private int m_iPreferredHeight;
		private bool m_bCollapsed = false;
		#endregion

		public XPTaskBarBox()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		#region Properties
		private int HeaderHeight
		{
			get { return Font.Height + 8; }
		}

		/// <summary>
		/// Whether the mouse is over the header.
		/// </summary>
		[Browsable(false)]
		public bool HeaderHit
		{
			get { return m_bHeaderHit; }
		}

		/// <summary>
		/// Whether the children must be placed again before the box is drawn.
		/// </summary>
		[Browsable(false)]
		public bool NeedLayout
		{
			get { return m_bNeedLayout; }
		}

		/// <summary>
		/// Whether only the header shows. The task bar lays out again at its next paint.
		/// </summary>
		[DefaultValue(false)]
		public bool Collapsed
		{
			get { return m_bCollapsed; }
			set
			{
				m_bCollapsed = value;
				SetNeedLayout(true);
				if (Parent != null)
					Parent.Invalidate();
			}
		}
		#endregion

		#region Layout
		public void SetNeedLayout(bool needLayout)
		{
			m_bNeedLayout = needLayout;
			if (needLayout)
				Invalidate();
		}

		/// <summary>
		/// Places the children under the header, each as wide as the box, and takes the height
		/// they need as the preferred height.
		/// </summary>
		public new void Layout(Graphics g)
		{
			int iY = HeaderHeight;
			foreach (Control child in Controls)
			{
				child.SetBounds(0, iY, Width, child.Height);
				child.Visible = !m_bCollapsed;
				iY += child.Height;
			}
			m_iPreferredHeight = m_bCollapsed ? HeaderHeight : iY;
			m_bNeedLayout = false;
		}

		public int GetPreferredHeight()
		{
			return m_iPreferredHeight;
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			SetNeedLayout(true);
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			SetNeedLayout(true);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}
		#endregion

		#region Header
		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle rcHeader = new Rectangle(0, 0, Width, HeaderHeight);
			using (Brush brush = new SolidBrush(SystemColors.ActiveCaption))
				e.Graphics.FillRectangle(brush, rcHeader);
			TextRenderer.DrawText(e.Graphics, Text, Font, rcHeader, m_bHeaderHit ? SystemColors.HotTrack : SystemColors.ActiveCaptionText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
			// The header button: down to expand a collapsed box, up to collapse an open one.
			ControlPaint.DrawScrollButton(e.Graphics, new Rectangle(Width - HeaderHeight + 2, 2, HeaderHeight - 4, HeaderHeight - 4), m_bCollapsed ? ScrollButton.Down : ScrollButton.Up, ButtonState.Flat);
			base.OnPaint(e);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (e.Button == MouseButtons.Left && e.Y < HeaderHeight)
				Collapsed = !m_bCollapsed;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			SetHeaderHit(e.Y < HeaderHeight);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			SetHeaderHit(false);
		}

		private void SetHeaderHit(bool headerHit)
		{
			if (m_bHeaderHit == headerHit)
				return;
			m_bHeaderHit = headerHit;
			Invalidate(new Rectangle(0, 0, Width, HeaderHeight));
		}
		#endregion
	}

	/// <summary>
	/// An item of an XPTaskBarBox, as reported by XPTaskBarItemClickArgs.
	/// </summary>
	public class XPTaskBarItem
	{
	}
}
