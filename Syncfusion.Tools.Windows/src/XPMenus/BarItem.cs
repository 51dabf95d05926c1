using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.ComponentModel;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// A command of a menu or toolbar: the text, image, shortcut and state shown for it, and the
	/// Click it raises. An item belongs to one BarManager (its Items) and may stand in any number
	/// of bars and parent items. Every property change is reported through PropertyChanged, so the
	/// bars showing the item follow it.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(false)]
	public class BarItem : Component, IChangeNotifyingItem
	{
		#region Fields
		/// <summary>
		/// The manager whose Items hold this item.
		/// </summary>
		protected BarManager barManager;
		private string m_strID = string.Empty;
		private string m_strText = string.Empty;
		private int m_iCategoryIndex = -1;
		private bool m_bEnabled = true;
		private bool m_bVisible = true;
		private bool m_bChecked = false;
		private bool m_bIsRecentlyUsedItem = false;
		private int m_iImageIndex = -1;
		private ImageList m_imageList;
		private Shortcut m_shortcut = Shortcut.None;
		private PaintStyle m_paintStyle = PaintStyle.Default;
		#endregion

		#region Events
		public event EventHandler Click;
		/// <summary>
		/// Occurs before the item's sub-items are shown.
		/// </summary>
		public event EventHandler Popup;
		/// <summary>
		/// Occurs when the user moves onto the item.
		/// </summary>
		public event EventHandler Select;
		public event SyncfusionPropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Constructors
		public BarItem()
		{
		}

		public BarItem(string text)
		{
			m_strText = text;
		}

		/// <summary>
		/// The arguments of a menu item. Bars merge parent items by their text, so the merge type
		/// and order are not kept.
		/// </summary>
		public BarItem(MenuMerge mergeType, int mergeOrder, Shortcut shortcut, string text, EventHandler onClick, EventHandler onPopup, EventHandler onSelect)
		{
			m_shortcut = shortcut;
			m_strText = text;
			if (onClick != null)
				Click += onClick;
			if (onPopup != null)
				Popup += onPopup;
			if (onSelect != null)
				Select += onSelect;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The manager of this item. Setting it moves the item into that manager's Items (and out
		/// of the former manager's).
		/// </summary>
		[Browsable(false)]
		public virtual BarManager Manager
		{
			get { return barManager; }
			set
			{
				if (barManager == value)
					return;
				BarManager oldManager = barManager;
				barManager = value;
				if (oldManager != null && oldManager.Items != null)
					oldManager.Items.Remove(this);
				if (barManager != null && !barManager.Items.Contains(this))
					barManager.Items.Add(this);
			}
		}

		/// <summary>
		/// Identifies the item among the items of its manager, and among the managers of the same
		/// form type.
		/// </summary>
		public virtual string ID
		{
			get { return m_strID; }
			set { m_strID = value; }
		}

		[Localizable(true)]
		public string Text
		{
			get { return m_strText; }
			set
			{
				if (m_strText == value)
					return;
				string oldValue = m_strText;
				m_strText = value;
				OnPropertyChanged(new SyncfusionPropertyChangedEventArgs(PropertyChangeEffect.Layout, "Text", oldValue, value));
			}
		}

		/// <summary>
		/// Index into the manager's Categories; -1 for none.
		/// </summary>
		public int CategoryIndex
		{
			get { return m_iCategoryIndex; }
			set { m_iCategoryIndex = value; }
		}

		public bool Enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value)
					return;
				m_bEnabled = value;
				OnPropertyChanged(new SyncfusionPropertyChangedEventArgs(PropertyChangeEffect.Data, "Enabled", !value, value));
			}
		}

		public bool Visible
		{
			get { return m_bVisible; }
			set
			{
				if (m_bVisible == value)
					return;
				m_bVisible = value;
				OnPropertyChanged(new SyncfusionPropertyChangedEventArgs(PropertyChangeEffect.Layout, "Visible", !value, value));
			}
		}

		public bool Checked
		{
			get { return m_bChecked; }
			set
			{
				if (m_bChecked == value)
					return;
				m_bChecked = value;
				OnPropertyChanged(new SyncfusionPropertyChangedEventArgs(PropertyChangeEffect.Data, "Checked", !value, value));
			}
		}

		[Browsable(false)]
		public bool IsRecentlyUsedItem
		{
			get { return m_bIsRecentlyUsedItem; }
			set { m_bIsRecentlyUsedItem = value; }
		}

		/// <summary>
		/// Index into ImageList, or into the manager's ImageList when the item has none; -1 for no
		/// image.
		/// </summary>
		public int ImageIndex
		{
			get { return m_iImageIndex; }
			set
			{
				if (m_iImageIndex == value)
					return;
				int oldValue = m_iImageIndex;
				m_iImageIndex = value;
				OnPropertyChanged(new SyncfusionPropertyChangedEventArgs(PropertyChangeEffect.Data, "ImageIndex", oldValue, value));
			}
		}

		public ImageList ImageList
		{
			get { return m_imageList; }
			set
			{
				if (m_imageList == value)
					return;
				ImageList oldValue = m_imageList;
				m_imageList = value;
				OnPropertyChanged(new SyncfusionPropertyChangedEventArgs(PropertyChangeEffect.Data, "ImageList", oldValue, value));
			}
		}

		public Shortcut Shortcut
		{
			get { return m_shortcut; }
			set
			{
				if (m_shortcut == value)
					return;
				Shortcut oldValue = m_shortcut;
				m_shortcut = value;
				OnPropertyChanged(new SyncfusionPropertyChangedEventArgs(PropertyChangeEffect.Layout, "Shortcut", oldValue, value));
			}
		}

		public PaintStyle PaintStyle
		{
			get { return m_paintStyle; }
			set
			{
				if (m_paintStyle == value)
					return;
				PaintStyle oldValue = m_paintStyle;
				m_paintStyle = value;
				OnPropertyChanged(new SyncfusionPropertyChangedEventArgs(PropertyChangeEffect.Layout, "PaintStyle", oldValue, value));
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Runs the item's command as a click on it does.
		/// </summary>
		public void PerformClick()
		{
			OnItemClicked(EventArgs.Empty);
		}

		/// <summary>
		/// Raises Click, then the manager's ItemClicked.
		/// </summary>
		protected virtual void OnItemClicked(EventArgs args)
		{
			if (Click != null)
				Click(this, args);
			if (barManager != null)
				barManager.OnItemClicked(new BarItemClickedEventArgs(this));
		}

		protected internal virtual void OnPopup(EventArgs args)
		{
			if (Popup != null)
				Popup(this, args);
		}

		protected internal virtual void OnSelect(EventArgs args)
		{
			if (Select != null)
				Select(this, args);
		}

		protected virtual void OnPropertyChanged(SyncfusionPropertyChangedEventArgs args)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, args);
		}

		/// <summary>
		/// Told by a bar that the item was put into or taken out of it; no item here reacts.
		/// </summary>
		protected internal virtual void OnContainmentChanged(ContainmentChangedEventArgs args)
		{
		}

		/// <summary>
		/// Gives item this item's ID, text, category, state, image and shortcut.
		/// </summary>
		public void CopyTo(BarItem item)
		{
			item.ID = ID;
			item.Text = Text;
			item.CategoryIndex = CategoryIndex;
			item.Enabled = Enabled;
			item.Visible = Visible;
			item.Checked = Checked;
			item.ImageList = ImageList;
			item.ImageIndex = ImageIndex;
			item.Shortcut = Shortcut;
			item.PaintStyle = PaintStyle;
		}
		#endregion
	}
}
