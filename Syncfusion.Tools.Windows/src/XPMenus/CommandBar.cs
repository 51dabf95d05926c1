using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.ComponentModel;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// The base of the controls that show bars on a form.
	/// </summary>
	[ToolboxItem(false)]
	public class BarControlInternal : MenuStrip
	{
	}

	/// <summary>
	/// A bar control that shows a toolbar.
	/// </summary>
	[ToolboxItem(false)]
	public class XPToolBar : BarControlInternal
	{
	}

	/// <summary>
	/// Shows a Bar on its form: one menu item per bar item, a separator where a group begins, and
	/// a sub-menu for each parent item. The items follow the Bar's items and their properties;
	/// clicking one runs the bar item's PerformClick.
	/// </summary>
	[ToolboxItem(false)]
	public class CommandBar : BarControlInternal
	{
		#region Fields
		private Bar m_bar;
		private BarItemsView m_view;
		#endregion

		internal CommandBar(Bar bar)
		{
			m_bar = bar;
			m_view = new BarItemsView(bar);
			Dock = DockStyle.Top;
			m_bar.PropertyChanged += new SyncfusionPropertyChangedEventHandler(Bar_PropertyChanged);
			m_bar.Items.CollectionChanged += new CollectionChangeEventHandler(BarItems_CollectionChanged);
			Rebuild();
		}

		/// <summary>
		/// The bar shown.
		/// </summary>
		public Bar Bar
		{
			get { return m_bar; }
		}

		/// <summary>
		/// Called when the bar or its list of items changed.
		/// </summary>
		protected virtual void OnBarChanged()
		{
			Rebuild();
		}

		/// <summary>
		/// Makes the menu items anew from the bar.
		/// </summary>
		protected internal void Rebuild()
		{
			SuspendLayout();
			m_view.Clear(Items);
			Text = m_bar.BarName;
			GripStyle = ((m_bar.BarStyle & BarStyle.DrawDragBorder) != 0) ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden;
			m_view.Fill(Items, m_bar);
			ResumeLayout();
		}

		/// <summary>
		/// The bar's DrawBackground handlers paint first; then those of the main frame's
		/// DrawDockBarBackground; without either the strip paints its own background.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (m_bar.OnDrawBackground(e))
				return;
			MainFrameBarManager mainManager = (m_bar.Manager == null) ? null : m_bar.Manager.MainFrameBarManager;
			if (mainManager != null && mainManager.OnDrawDockBarBackground(new DockBarPaintEventArgs(e.Graphics, e.ClipRectangle)))
				return;
			base.OnPaintBackground(e);
		}

		private void Bar_PropertyChanged(object sender, SyncfusionPropertyChangedEventArgs e)
		{
			OnBarChanged();
		}

		private void BarItems_CollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			OnBarChanged();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && m_view != null)
			{
				m_bar.PropertyChanged -= new SyncfusionPropertyChangedEventHandler(Bar_PropertyChanged);
				m_bar.Items.CollectionChanged -= new CollectionChangeEventHandler(BarItems_CollectionChanged);
				m_view.Clear(Items);
				m_view = null;
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// A CommandBar whose rebuilding can be held back while its bar is changed item by item.
	/// </summary>
	[ToolboxItem(false)]
	public class CommandBarExt : CommandBar
	{
		#region Fields
		private int m_iSuspendCount = 0;
		private bool m_bRecalcPending = false;
		#endregion

		internal CommandBarExt(Bar bar) : base(bar)
		{
		}

		/// <summary>
		/// Changes of the bar are only noted until the matching ResumeRecalc.
		/// </summary>
		public void SuspendRecalc()
		{
			m_iSuspendCount++;
		}

		/// <summary>
		/// Ends a SuspendRecalc; the last one rebuilds the bar when it changed meanwhile or when
		/// recalc is true.
		/// </summary>
		public void ResumeRecalc(bool recalc)
		{
			if (m_iSuspendCount > 0)
				m_iSuspendCount--;
			if (m_iSuspendCount > 0)
				return;
			if (recalc || m_bRecalcPending)
			{
				m_bRecalcPending = false;
				Rebuild();
			}
		}

		protected override void OnBarChanged()
		{
			if (m_iSuspendCount > 0)
				m_bRecalcPending = true;
			else
				base.OnBarChanged();
		}
	}

	/// <summary>
	/// Makes the menu items for the items of a bar or parent item and keeps each one in step with
	/// its bar item: text, enabled, checked, visible, image and shortcut; a parent item's sub-menu
	/// is made anew when its items change and before it opens.
	/// </summary>
	internal class BarItemsView
	{
		#region Fields
		/// <summary>
		/// The bar that decides which items show; null to follow each item's Visible.
		/// </summary>
		private Bar m_bar;
		private Hashtable m_htMenuItems = new Hashtable();
		private KeysConverter m_keysConverter = new KeysConverter();
		#endregion

		public BarItemsView(Bar bar)
		{
			m_bar = bar;
		}

		#region Building
		/// <summary>
		/// Adds menu items for the container's items to target.
		/// </summary>
		public void Fill(ToolStripItemCollection target, IBarItemContainer container)
		{
			foreach (BarItem item in container.Items)
			{
				if (container.IsGroupBeginning(item) && target.Count > 0)
					target.Add(new ToolStripSeparator());
				target.Add(CreateMenuItem(item));
			}
		}

		/// <summary>
		/// Takes the menu items out of target and lets go of their bar items.
		/// </summary>
		public void Clear(ToolStripItemCollection target)
		{
			ToolStripItem[] aOld = new ToolStripItem[target.Count];
			target.CopyTo(aOld, 0);
			target.Clear();
			foreach (ToolStripItem old in aOld)
			{
				Release(old);
				old.Dispose();
			}
		}

		private ToolStripMenuItem CreateMenuItem(BarItem item)
		{
			ToolStripMenuItem menuItem = new ToolStripMenuItem();
			menuItem.Tag = item;
			Update(menuItem, item);
			ArrayList menuItems = m_htMenuItems[item] as ArrayList;
			if (menuItems == null)
			{
				menuItems = new ArrayList();
				m_htMenuItems[item] = menuItems;
				item.PropertyChanged += new SyncfusionPropertyChangedEventHandler(Item_PropertyChanged);
			}
			menuItems.Add(menuItem);
			menuItem.MouseEnter += new EventHandler(MenuItem_MouseEnter);

			ParentBarItem parent = item as ParentBarItem;
			if (parent != null)
			{
				Fill(menuItem.DropDownItems, parent);
				menuItem.DropDownOpening += new EventHandler(MenuItem_DropDownOpening);
			}
			else
			{
				menuItem.Click += new EventHandler(MenuItem_Click);
			}
			return menuItem;
		}

		/// <summary>
		/// Forgets menuItem and the menu items under it.
		/// </summary>
		private void Release(ToolStripItem menuItem)
		{
			BarItem item = menuItem.Tag as BarItem;
			ToolStripMenuItem dropDownItem = menuItem as ToolStripMenuItem;
			if (dropDownItem != null)
			{
				foreach (ToolStripItem child in dropDownItem.DropDownItems)
					Release(child);
			}
			if (item == null)
				return;
			ArrayList menuItems = m_htMenuItems[item] as ArrayList;
			if (menuItems == null)
				return;
			menuItems.Remove(menuItem);
			if (menuItems.Count == 0)
			{
				m_htMenuItems.Remove(item);
				item.PropertyChanged -= new SyncfusionPropertyChangedEventHandler(Item_PropertyChanged);
			}
		}

		private void Update(ToolStripMenuItem menuItem, BarItem item)
		{
			menuItem.Text = item.Text;
			menuItem.Enabled = item.Enabled;
			menuItem.Checked = item.Checked;
			menuItem.Available = (m_bar == null) ? item.Visible : m_bar.ShouldDrawVisible(item);
			menuItem.ShortcutKeyDisplayString = (item.Shortcut == Shortcut.None) ? null : m_keysConverter.ConvertToString((Keys)(int)item.Shortcut);
			ImageList images = item.ImageList;
			if (images == null && item.Manager != null)
				images = item.Manager.ImageList;
			menuItem.Image = (images != null && item.ImageIndex >= 0 && item.ImageIndex < images.Images.Count) ? images.Images[item.ImageIndex] : null;
			menuItem.DisplayStyle = (item.PaintStyle == PaintStyle.TextOnly) ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
		}

		private void Refill(ToolStripMenuItem menuItem)
		{
			Clear(menuItem.DropDownItems);
			Fill(menuItem.DropDownItems, (ParentBarItem)menuItem.Tag);
		}
		#endregion

		#region Event handlers
		private void Item_PropertyChanged(object sender, SyncfusionPropertyChangedEventArgs e)
		{
			ArrayList menuItems = m_htMenuItems[sender] as ArrayList;
			if (menuItems == null)
				return;
			foreach (ToolStripMenuItem menuItem in menuItems.ToArray())
			{
				if (e.PropertyName == "Items")
					Refill(menuItem);
				else
					Update(menuItem, (BarItem)sender);
			}
		}

		private void MenuItem_Click(object sender, EventArgs e)
		{
			((BarItem)((ToolStripItem)sender).Tag).PerformClick();
		}

		/// <summary>
		/// Popup handlers may change the sub-items, so the sub-menu is made after them.
		/// </summary>
		private void MenuItem_DropDownOpening(object sender, EventArgs e)
		{
			ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
			((BarItem)menuItem.Tag).OnPopup(EventArgs.Empty);
			Refill(menuItem);
		}

		private void MenuItem_MouseEnter(object sender, EventArgs e)
		{
			((BarItem)((ToolStripItem)sender).Tag).OnSelect(EventArgs.Empty);
		}
		#endregion
	}

	/// <summary>
	/// The drop-down menu that PopupMenu shows.
	/// </summary>
	[ToolboxItem(false)]
	public class MenuGrid : ContextMenuStrip
	{
	}

	/// <summary>
	/// Hands out the one menu that popup menus share; releasing it disposes it, so the next
	/// request makes a new one.
	/// </summary>
	public sealed class XPMenuGridFactory
	{
		private static MenuGrid s_menuGrid;

		private XPMenuGridFactory()
		{
		}

		public static MenuGrid GetMenuGrid()
		{
			if (s_menuGrid == null || s_menuGrid.IsDisposed)
				s_menuGrid = new MenuGrid();
			return s_menuGrid;
		}

		/// <summary>
		/// Releases menuGrid when it is the shared menu; null releases the shared menu whatever
		/// it is.
		/// </summary>
		public static void ReleaseMenuGrid(MenuGrid menuGrid)
		{
			if (s_menuGrid == null || (menuGrid != null && menuGrid != s_menuGrid))
				return;
			s_menuGrid.Dispose();
			s_menuGrid = null;
		}
	}

	/// <summary>
	/// Shows the items of a ParentBarItem as a context menu.
	/// </summary>
	[ToolboxItem(false)]
	public class PopupMenu : Component
	{
		#region Fields
		private ParentBarItem m_parentBarItem;
		private MenuGrid m_menuGrid;
		private BarItemsView m_view = new BarItemsView(null);
		#endregion

		public ParentBarItem ParentBarItem
		{
			get { return m_parentBarItem; }
			set { m_parentBarItem = value; }
		}

		/// <summary>
		/// Shows the menu at point, in control's coordinates.
		/// </summary>
		public void Show(Control control, Point point)
		{
			m_menuGrid = XPMenuGridFactory.GetMenuGrid();
			m_view.Clear(m_menuGrid.Items);
			m_parentBarItem.OnPopup(EventArgs.Empty);
			m_view.Fill(m_menuGrid.Items, m_parentBarItem);
			m_menuGrid.Tag = this;
			m_menuGrid.Show(control, point);
		}

		public void Hide()
		{
			if (IsShowing())
				m_menuGrid.Close();
		}

		public bool IsShowing()
		{
			return m_menuGrid != null && !m_menuGrid.IsDisposed && m_menuGrid.Tag == this && m_menuGrid.Visible;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && m_menuGrid != null && !m_menuGrid.IsDisposed && m_menuGrid.Tag == this)
				m_view.Clear(m_menuGrid.Items);
			base.Dispose(disposing);
		}
	}
}
