using System;
using System.Collections;
using System.ComponentModel;
using Syncfusion.Collections;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// The items of a manager, of a bar or of a parent item. The manager's own list makes each
	/// item added its item: it sets the item's Manager and gives an item without an ID one of
	/// the form "_n" that no other item of the list has.
	/// </summary>
	public class BarItems : ArrayListExt
	{
		#region Fields
		private IBarItemsRepository m_repository;
		private IBarItemContainer m_container;
		private IntListDesignTime m_designTimeChanges;
		#endregion

		#region Constructors
		public BarItems()
		{
		}

		/// <summary>
		/// The item list of a repository (a BarManager).
		/// </summary>
		public BarItems(IBarItemsRepository repository)
		{
			m_repository = repository;
		}

		/// <summary>
		/// The item list of a bar or parent item.
		/// </summary>
		public BarItems(IBarItemContainer container)
		{
			m_container = container;
		}
		#endregion

		#region Properties
		public new BarItem this[int index]
		{
			get { return (BarItem)base[index]; }
			set { base[index] = value; }
		}

		/// <summary>
		/// The manager the list belongs to: the repository itself, or the manager of the bar or
		/// parent item.
		/// </summary>
		public BarManager Manager
		{
			get
			{
				if (m_repository != null)
					return m_repository as BarManager;
				if (m_container is Bar)
					return ((Bar)m_container).Manager;
				if (m_container is BarItem)
					return ((BarItem)m_container).Manager;
				return null;
			}
		}

		/// <summary>
		/// Item moves recorded in the designer of a derived form.
		/// </summary>
		public IntListDesignTime DesignTimeChanges
		{
			get { return m_designTimeChanges; }
			set { m_designTimeChanges = value; }
		}
		#endregion

		#region Lookup
		/// <summary>
		/// The item with the given ID, or null.
		/// </summary>
		public BarItem FindItem(string id)
		{
			foreach (BarItem item in this)
			{
				if (item.ID == id)
					return item;
			}
			return null;
		}

		/// <summary>
		/// The item with the given text in the given category, or null.
		/// </summary>
		public BarItem FindItem(string text, int categoryIndex)
		{
			foreach (BarItem item in this)
			{
				if (item.Text == text && item.CategoryIndex == categoryIndex)
					return item;
			}
			return null;
		}

		/// <summary>
		/// Whether id is free for item: no other item of the list has it.
		/// </summary>
		public bool IsValidItemID(BarItem item, string id)
		{
			foreach (BarItem other in this)
			{
				if (other != item && other.ID == id)
					return false;
			}
			return true;
		}
		#endregion

		#region Overrides
		protected override void AddHandlers(object item)
		{
			if (!(item is BarItem))
				throw new ArrayTypeMismatchException();
			base.AddHandlers(item);
		}

		protected override void OnCollectionChanged(CollectionChangeEventArgs e)
		{
			BarManager manager = m_repository as BarManager;
			BarItem item = e.Element as BarItem;
			if (manager != null && item != null)
			{
				if (e.Action == CollectionChangeAction.Add)
				{
					if (item.ID == null || item.ID == string.Empty)
					{
						string strID = "_1";
						while (!IsValidItemID(item, strID))
							strID = IDGenerator.GetNextID(strID);
						item.ID = strID;
					}
					item.Manager = manager;
				}
				else if (e.Action == CollectionChangeAction.Remove && item.Manager == manager)
				{
					item.Manager = null;
				}
			}
			base.OnCollectionChanged(e);
		}
		#endregion
	}

	/// <summary>
	/// Items given to a Bar constructor by the designer.
	/// </summary>
	public class BarItemsDesignTime : ArrayList
	{
	}

	/// <summary>
	/// Position changes recorded in the designer of a derived form.
	/// </summary>
	[Serializable]
	public class IntListDesignTime : IntList
	{
	}

	/// <summary>
	/// A list of positions (as of a bar's separators) that tells of its changes unless they are
	/// suspended, and keeps the changes a derived form's designer made to it.
	/// </summary>
	public class VisuallyInheritableIntList : IntList
	{
		#region Fields
		private int m_iSuspendCount = 0;
		private IntListDesignTime m_designTimeChanges;
		#endregion

		public event CollectionChangeEventHandler CollectionChanged;

		/// <summary>
		/// owner is the component whose positions the list holds.
		/// </summary>
		public VisuallyInheritableIntList(object owner)
		{
		}

		public IntListDesignTime DesignTimeChanges
		{
			get { return m_designTimeChanges; }
			set { m_designTimeChanges = value; }
		}

		public void SuspendEvents()
		{
			m_iSuspendCount++;
		}

		/// <summary>
		/// Ends a SuspendEvents; with raiseChanged the last one reports the list as refreshed.
		/// </summary>
		public void ResumeEvents(bool raiseChanged)
		{
			if (m_iSuspendCount > 0)
				m_iSuspendCount--;
			if (m_iSuspendCount == 0 && raiseChanged)
				OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
		}

		#region CollectionBase notifications
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, value));
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
		}
		#endregion

		private void OnCollectionChanged(CollectionChangeEventArgs e)
		{
			if (m_iSuspendCount == 0 && CollectionChanged != null)
				CollectionChanged(this, e);
		}
	}
}
