using System;
using System.Collections;
using System.ComponentModel;
using Syncfusion.ComponentModel;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// An item that opens a sub-menu of its Items. A change of the sub-items (or of where their
	/// groups begin) is reported as a change of its "Items" property.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(false), Designer(typeof(ParentBarItemDesigner))]
	public class ParentBarItem : BarItem, IBarItemContainer
	{
		#region Fields
		private BarItems m_items;
		private Hashtable m_htGroupStarts = new Hashtable();
		private IntListDesignTime m_updatedSeparatorPositions;
		#endregion

		public ParentBarItem()
		{
			m_items = new BarItems(this);
			m_items.CollectionChanged += new CollectionChangeEventHandler(Items_CollectionChanged);
		}

		#region Properties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BarItems Items
		{
			get { return m_items; }
		}

		/// <summary>
		/// Item moves recorded in the designer of a derived form.
		/// </summary>
		[Browsable(false), DefaultValue(null)]
		public IntListDesignTime UpdatedBarItemPositions
		{
			get { return m_items.DesignTimeChanges; }
			set { m_items.DesignTimeChanges = value; }
		}

		/// <summary>
		/// Separator moves recorded in the designer of a derived form.
		/// </summary>
		[Browsable(false), DefaultValue(null)]
		public IntListDesignTime UpdatedSeparatorPositions
		{
			get { return m_updatedSeparatorPositions; }
			set { m_updatedSeparatorPositions = value; }
		}
		#endregion

		#region Groups
		public void BeginGroupAt(BarItem item)
		{
			if (m_htGroupStarts[item] != null)
				return;
			m_htGroupStarts[item] = 1;
			OnItemsChanged();
		}

		public void RemoveGroupAt(BarItem item)
		{
			if (m_htGroupStarts[item] == null)
				return;
			m_htGroupStarts.Remove(item);
			OnItemsChanged();
		}

		public bool IsGroupBeginning(BarItem item)
		{
			return m_htGroupStarts[item] != null;
		}

		/// <summary>
		/// The group mark goes with the item.
		/// </summary>
		public void RemoveItem(BarItem item)
		{
			RemoveGroupAt(item);
			m_items.Remove(item);
		}
		#endregion

		private void Items_CollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			OnItemsChanged();
		}

		private void OnItemsChanged()
		{
			OnPropertyChanged(new SyncfusionPropertyChangedEventArgs(PropertyChangeEffect.Rearrange, "Items", null, null));
		}
	}
}
