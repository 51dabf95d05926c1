// Stands in for the popup support of the shared Syncfusion assembly (Syncfusion.Windows.Forms
// PopupControlContainer, PopupManager, IPopupChild, PopupCloseType and the CloseUp event types): a
// panel that drops down from a control, as 011's DateTimePickerExt and DropDownBarItem use it. The
// drop-down is a WinForms ToolStripDropDown hosting the panel.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// Why a popup closed.
	/// </summary>
	public enum PopupCloseType
	{
		/// <summary>Closed by a choice made in it.</summary>
		Normal,
		/// <summary>Closed without a choice, as by the button that opened it.</summary>
		Canceled,
		/// <summary>Closed because the user went elsewhere.</summary>
		Deactivated,
		/// <summary>Closed because its window is being deactivated.</summary>
		Deactivating,
		/// <summary>Closed together with every other open popup.</summary>
		All
	}

	public class PopupClosedEventArgs : EventArgs
	{
		private PopupCloseType m_closeType;

		public PopupClosedEventArgs(PopupCloseType closeType)
		{
			m_closeType = closeType;
		}

		public PopupCloseType PopupCloseType
		{
			get { return m_closeType; }
		}
	}

	public delegate void PopupClosedEventHandler(object sender, PopupClosedEventArgs args);

	/// <summary>
	/// A popup that can be told to close.
	/// </summary>
	public interface IPopupChild
	{
		void HidePopup(PopupCloseType closeType);
	}

	/// <summary>
	/// Knows the popup that is open now.
	/// </summary>
	public sealed class PopupManager
	{
		#region Fields
		private static IPopupChild s_activeClient;
		private static IPopupChild s_parentClient;
		#endregion

		private PopupManager()
		{
		}

		/// <summary>
		/// The popup open now, or null.
		/// </summary>
		public static IPopupChild ActivePopupClient
		{
			get { return s_activeClient; }
		}

		/// <summary>
		/// Makes client the open popup. With hideActive the popup open before is closed as
		/// Deactivated; with keepActive it stays open under the new one and is the open popup again
		/// once the new one closes.
		/// </summary>
		public static void SetCurrentPopupClient(IPopupChild client, bool hideActive, bool keepActive)
		{
			IPopupChild previous = s_activeClient;
			s_activeClient = client;
			s_parentClient = null;
			if (previous == null || previous == client)
				return;
			if (keepActive)
				s_parentClient = previous;
			else if (hideActive)
				previous.HidePopup(PopupCloseType.Deactivated);
		}

		/// <summary>
		/// Called by a popup that has closed.
		/// </summary>
		internal static void ClearCurrentPopupClient(IPopupChild client)
		{
			if (s_activeClient != client)
				return;
			s_activeClient = s_parentClient;
			s_parentClient = null;
		}
	}

	/// <summary>
	/// A panel shown as a drop-down at a screen point. It closes on HidePopup or when the user
	/// clicks elsewhere, and raises CloseUp with the reason.
	/// </summary>
	public class PopupControlContainer : Panel, IPopupChild
	{
		#region Fields
		private ToolStripDropDown m_dropDown;
		private ToolStripControlHost m_host;
		private Control m_ctlParent;
		private PopupCloseType m_closeType;
		#endregion

		public event PopupClosedEventHandler CloseUp;

		/// <summary>
		/// The control the popup drops down from; the drop-down belongs to its window.
		/// </summary>
		public Control ParentControl
		{
			get { return m_ctlParent; }
			set { m_ctlParent = value; }
		}

		/// <summary>
		/// Shows the panel with its top left corner at the screen point.
		/// </summary>
		public void ShowPopup(Point screenLocation)
		{
			if (m_dropDown == null)
			{
				m_dropDown = new ToolStripDropDown();
				m_dropDown.Padding = Padding.Empty;
				m_host = new ToolStripControlHost(this);
				m_host.Margin = Padding.Empty;
				m_host.Padding = Padding.Empty;
				m_host.AutoSize = false;
				m_dropDown.Items.Add(m_host);
				m_dropDown.Closed += new ToolStripDropDownClosedEventHandler(DropDown_Closed);
			}
			// The panel fills the drop-down from its corner, wherever it stood in its form before.
			Location = Point.Empty;
			m_host.Size = Size;
			Visible = true;
			// A close the popup is not told about (a click elsewhere) counts as Deactivated.
			m_closeType = PopupCloseType.Deactivated;
			PopupManager.SetCurrentPopupClient(this, true, false);
			if (m_ctlParent != null)
				m_dropDown.Show(m_ctlParent, m_ctlParent.PointToClient(screenLocation));
			else
				m_dropDown.Show(screenLocation);
		}

		public void HidePopup(PopupCloseType closeType)
		{
			if (m_dropDown == null || !m_dropDown.Visible)
				return;
			m_closeType = closeType;
			m_dropDown.Close(ToolStripDropDownCloseReason.CloseCalled);
		}

		protected virtual void OnCloseUp(PopupClosedEventArgs args)
		{
			if (CloseUp != null)
				CloseUp(this, args);
		}

		private void DropDown_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			PopupManager.ClearCurrentPopupClient(this);
			OnCloseUp(new PopupClosedEventArgs(m_closeType));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && m_dropDown != null)
			{
				// The host is taken out first: disposing it would dispose this panel again.
				ToolStripDropDown dropDown = m_dropDown;
				m_dropDown = null;
				dropDown.Closed -= new ToolStripDropDownClosedEventHandler(DropDown_Closed);
				dropDown.Items.Remove(m_host);
				dropDown.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
