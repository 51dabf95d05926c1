using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// The dialog a BarManager shows while the user customizes: its categories and, if the manager
	/// shows them, the items of the chosen category, plus the application's CustomizationPanel.
	/// Closing it by the user only hides it, ending the customization.
	/// </summary>
	public class BarCustomizationDialog : Form, IAmACustomizationForm
	{
		#region Fields
		private BarManager m_manager;
		private IDesignerHost m_designerHost;
		private CustomizationPanel m_customizationPanel;
		private ListBox m_lbCategories;
		private ListBox m_lbItems;
		private Button m_btnClose;
		#endregion

		public BarCustomizationDialog(BarManager manager)
		{
			m_manager = manager;
			InitializeComponent();
		}

		/// <summary>
		/// The designer host while customizing in the designer; null at run time.
		/// </summary>
		[Browsable(false)]
		public IDesignerHost DesignerHost
		{
			get { return m_designerHost; }
			set { m_designerHost = value; }
		}

		/// <summary>
		/// Shows panel at the bottom of the dialog, in place of the one shown before.
		/// </summary>
		public void SetCustomizationPanel(CustomizationPanel panel)
		{
			if (m_customizationPanel != null)
				Controls.Remove(m_customizationPanel);
			m_customizationPanel = panel;
			if (panel != null)
			{
				panel.Dock = DockStyle.Bottom;
				Controls.Add(panel);
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lbCategories = new System.Windows.Forms.ListBox();
			this.m_lbItems = new System.Windows.Forms.ListBox();
			this.m_btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_lbCategories
			// 
			this.m_lbCategories.Location = new System.Drawing.Point(8, 8);
			this.m_lbCategories.Name = "m_lbCategories";
			this.m_lbCategories.Size = new System.Drawing.Size(150, 212);
			this.m_lbCategories.TabIndex = 0;
			this.m_lbCategories.SelectedIndexChanged += new System.EventHandler(this.m_lbCategories_SelectedIndexChanged);
			// 
			// m_lbItems
			// 
			this.m_lbItems.Location = new System.Drawing.Point(166, 8);
			this.m_lbItems.Name = "m_lbItems";
			this.m_lbItems.Size = new System.Drawing.Size(210, 212);
			this.m_lbItems.TabIndex = 1;
			// 
			// m_btnClose
			// 
			this.m_btnClose.Location = new System.Drawing.Point(301, 228);
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.TabIndex = 2;
			this.m_btnClose.Text = "Close";
			this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
			// 
			// BarCustomizationDialog
			// 
			this.ClientSize = new System.Drawing.Size(384, 260);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.m_lbCategories,
				this.m_lbItems,
				this.m_btnClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "BarCustomizationDialog";
			this.ShowInTaskbar = false;
			this.Text = "Customize";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Fills the category list each time the dialog is shown; categories the manager ignores
		/// in the dialog are left out.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!Visible)
				return;
			m_lbCategories.Items.Clear();
			m_lbItems.Items.Clear();
			for (int i = 0; i < m_manager.Categories.Count; i++)
			{
				if (!m_manager.CategoriesToIgnoreInCustDialog.Contains(i))
					m_lbCategories.Items.Add(new CategoryEntry(i, (string)m_manager.Categories[i]));
			}
		}

		/// <summary>
		/// A close by the user (or by BarManager.Customize(false)) hides the dialog for the next
		/// customization; any other close, such as the owner closing, lets it go.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (e.CloseReason == CloseReason.UserClosing || e.CloseReason == CloseReason.None)
			{
				e.Cancel = true;
				Hide();
			}
			m_manager.OnCustomizationDone(EventArgs.Empty);
		}

		private void m_lbCategories_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_lbItems.Items.Clear();
			CategoryEntry entry = m_lbCategories.SelectedItem as CategoryEntry;
			if (entry == null || !m_manager.ShowItemsInCustomizationDialog)
				return;
			foreach (BarItem item in m_manager.GetItemsInCategory(entry.Index))
				m_lbItems.Items.Add(item.Text);
		}

		private void m_btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// A category as listed: its index and its name.
		/// </summary>
		private class CategoryEntry
		{
			public int Index;
			private string m_strName;

			public CategoryEntry(int index, string name)
			{
				Index = index;
				m_strName = name;
			}

			public override string ToString()
			{
				return m_strName;
			}
		}
	}

	/// <summary>
	/// A panel of the application's own that the customization dialog shows.
	/// </summary>
	[ToolboxItem(false)]
	public class CustomizationPanel : Panel
	{
	}

	/// <summary>
	/// Puts items into and takes them out of a bar or parent item, as customization moves them.
	/// A change to record is handed to the main frame, which records it and applies it to every
	/// form of the type; one not recorded (such as one replayed from the record) is made here.
	/// </summary>
	public class CustomizationDndHelper
	{
		private IBarItemContainer m_parentItem;

		public CustomizationDndHelper(IBarItemContainer parentItem)
		{
			m_parentItem = parentItem;
		}

		/// <summary>
		/// The bar or parent item changed.
		/// </summary>
		public IBarItemContainer ParentItem
		{
			get { return m_parentItem; }
			set { m_parentItem = value; }
		}

		/// <summary>
		/// Puts sourceItem before or after adjacentItem, or at the end when adjacentItem is not in
		/// the container.
		/// </summary>
		public void InsertItem(BarItem adjacentItem, BarItem sourceItem, bool before, bool record)
		{
			MainFrameBarManager mainManager = GetMainManager(sourceItem);
			if (record && mainManager != null)
			{
				mainManager.RecordInsert(sourceItem, adjacentItem, m_parentItem, before);
				return;
			}
			int iIndex = (adjacentItem == null) ? -1 : m_parentItem.Items.IndexOf(adjacentItem);
			if (iIndex < 0)
				m_parentItem.Items.Add(sourceItem);
			else
				m_parentItem.Items.Insert(before ? iIndex : iIndex + 1, sourceItem);
		}

		public void RemoveItem(BarItem sourceItem, bool record)
		{
			MainFrameBarManager mainManager = GetMainManager(sourceItem);
			if (record && mainManager != null)
			{
				mainManager.RecordRemove(sourceItem, m_parentItem);
				return;
			}
			// A bar rebuilds its separator indices once the item is gone.
			if (m_parentItem is Bar)
			{
				((Bar)m_parentItem).RemoveItem(sourceItem);
				return;
			}
			m_parentItem.RemoveGroupAt(sourceItem);
			m_parentItem.Items.Remove(sourceItem);
		}

		private static MainFrameBarManager GetMainManager(BarItem item)
		{
			return (item.Manager == null) ? null : item.Manager.MainFrameBarManager;
		}
	}

	/// <summary>
	/// A menu the user made while customizing.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(false)]
	public class CustomParentMenuItem : ParentBarItem
	{
	}

	/// <summary>
	/// The item of the "new menu" category that the user drags onto a bar to make a menu.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(false)]
	public class NewMenuItem : BarItem
	{
	}

	/// <summary>
	/// A customization recorded by the main frame: what was done (updateType, updateData) with
	/// which item (source), next to which (adjacentItem), in which bar or parent item
	/// (destination, a BarID or BarItemID).
	/// </summary>
	[Serializable]
	public class BarUpdateInfo
	{
		public BarItemID source;
		public BarItemID adjacentItem;
		public object destination;
		public UpdateType updateType;
		public object updateData;

		public BarUpdateInfo(BarItemID source, BarItemID adjacentItem, object destination, UpdateType updateType, object updateData)
		{
			this.source = source;
			this.adjacentItem = adjacentItem;
			this.destination = destination;
			this.updateType = updateType;
			this.updateData = updateData;
		}
	}

	/// <summary>
	/// Subclasses the main frame's window while the user customizes; when Active, the frame keeps
	/// its active caption while the customization dialog has the focus.
	/// </summary>
	public class MainFormWndSubclass : Syncfusion.Windows.Forms.NativeWindowSubclass
	{
		private const int WM_NCACTIVATE = 0x0086;
		private bool m_bActive = false;

		public bool Active
		{
			get { return m_bActive; }
			set { m_bActive = value; }
		}

		/// <summary>
		/// Subclasses form's window (in place of any window subclassed before) until it is
		/// destroyed.
		/// </summary>
		public void AssignHandleCustom(Form form)
		{
			if (Handle != IntPtr.Zero)
				ReleaseHandle();
			AssignHandle(form.Handle);
			form.HandleDestroyed += new EventHandler(Form_HandleDestroyed);
		}

		protected override void WndProc(ref Message m)
		{
			if (m_bActive && m.Msg == WM_NCACTIVATE)
				m.WParam = new IntPtr(1);
			base.WndProc(ref m);
		}

		private void Form_HandleDestroyed(object sender, EventArgs e)
		{
			((Form)sender).HandleDestroyed -= new EventHandler(Form_HandleDestroyed);
			ReleaseHandle();
		}
	}

	/// <summary>
	/// The state shared by the window subclasses that keep a maximized MDI child's menu off an MDI
	/// main form (MainFormNativeWnd, MdiClientNativeWnd): the child's native menu they took off and
	/// the control (Canvas) that draws the menus instead.
	/// </summary>
	public class MdiSysMenuProvider
	{
		#region Fields
		public bool bInAddingMDIChild = false;
		public bool bInMDIClientProc = false;
		public bool bInMainFormProc = false;
		public bool bWaitingOnWMApp2 = false;
		public IntPtr mnuActiveChild = IntPtr.Zero;
		private Form m_frmMain;
		private Form m_frmActiveChild;
		private Control m_ctlCanvas;
		#endregion

		public Form MainForm
		{
			get { return m_frmMain; }
			set { m_frmMain = value; }
		}

		/// <summary>
		/// The child whose menu was taken off.
		/// </summary>
		public Form WndActiveChild
		{
			get { return m_frmActiveChild; }
			set { m_frmActiveChild = value; }
		}

		public Control Canvas
		{
			get { return m_ctlCanvas; }
			set { m_ctlCanvas = value; }
		}

		/// <summary>
		/// Puts the child's menu that was taken off back on the main form; redraw draws the menu
		/// bar again.
		/// </summary>
		public void RestoreMenu(bool redraw)
		{
			if (mnuActiveChild == IntPtr.Zero || m_frmMain == null)
				return;
			Syncfusion.Windows.Forms.NativeMethods.SetMenu(m_frmMain.Handle, mnuActiveChild);
			if (redraw)
				Syncfusion.Windows.Forms.NativeMethods.DrawMenuBar(m_frmMain.Handle);
		}
	}
}

namespace Syncfusion.Windows.Forms.Tools.XPMenus.Helpers
{
	/// <summary>
	/// Adds message filters to the application, by default once each.
	/// </summary>
	public sealed class MessageFilterEntryHelper
	{
		private static System.Collections.ArrayList s_alFilters = new System.Collections.ArrayList();

		private MessageFilterEntryHelper()
		{
		}

		/// <summary>
		/// Adds filter; a filter already added is added again only with allowRepeat.
		/// </summary>
		public static void AddMessageFilter(IMessageFilter filter, bool allowRepeat)
		{
			if (!allowRepeat && s_alFilters.Contains(filter))
				return;
			s_alFilters.Add(filter);
			Application.AddMessageFilter(filter);
		}

		/// <summary>
		/// Removes every entry of filter.
		/// </summary>
		public static void RemoveMessageFilter(IMessageFilter filter)
		{
			while (s_alFilters.Contains(filter))
			{
				s_alFilters.Remove(filter);
				Application.RemoveMessageFilter(filter);
			}
		}
	}
}
