// Stands in for the Syncfusion.Collections part of the shared Syncfusion assembly: ArrayListExt, the
// ArrayList that tells its owner about added and removed entries and about property changes of
// entries, and IntList.
using System;
using System.Collections;
using System.ComponentModel;
using Syncfusion.ComponentModel;

namespace Syncfusion.Collections
{
	/// <summary>
	/// An ArrayList that raises CollectionChanged for every entry added or removed and passes on
	/// the PropertyChanged events of entries that are IChangeNotifyingItem as ItemPropertyChanged.
	/// AddHandlers runs before an entry is stored, so a derived list can refuse it by throwing.
	/// </summary>
	[Serializable]
	public class ArrayListExt : ArrayList
	{
		#region Events
		public event CollectionChangeEventHandler CollectionChanged;
		public event SyncfusionPropertyChangedEventHandler ItemPropertyChanged;
		#endregion

		public ArrayListExt()
		{
		}

		#region Overridden ArrayList members
		public override int Add(object value)
		{
			AddHandlers(value);
			int iIndex = base.Add(value);
			OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
			return iIndex;
		}

		public override void AddRange(ICollection c)
		{
			foreach (object value in c)
				Add(value);
		}

		public override void Insert(int index, object value)
		{
			AddHandlers(value);
			base.Insert(index, value);
			OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
		}

		public override void Remove(object obj)
		{
			int iIndex = IndexOf(obj);
			if (iIndex >= 0)
				RemoveAt(iIndex);
		}

		public override void RemoveAt(int index)
		{
			object value = base[index];
			base.RemoveAt(index);
			RemoveHandlers(value);
			OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, value));
		}

		public override void Clear()
		{
			for (int i = Count - 1; i >= 0; i--)
				RemoveAt(i);
		}

		public override object this[int index]
		{
			get { return base[index]; }
			set
			{
				object oldValue = base[index];
				if (oldValue == value)
					return;
				AddHandlers(value);
				base[index] = value;
				RemoveHandlers(oldValue);
				OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, oldValue));
				OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
			}
		}
		#endregion

		#region Handlers
		/// <summary>
		/// Called for every entry about to be stored; starts listening to its property changes.
		/// </summary>
		protected virtual void AddHandlers(object item)
		{
			IChangeNotifyingItem notifying = item as IChangeNotifyingItem;
			if (notifying != null)
				notifying.PropertyChanged += new SyncfusionPropertyChangedEventHandler(OnItemPropertyChanged);
		}

		/// <summary>
		/// Called for every entry taken out; stops listening to its property changes.
		/// </summary>
		protected virtual void RemoveHandlers(object item)
		{
			IChangeNotifyingItem notifying = item as IChangeNotifyingItem;
			if (notifying != null)
				notifying.PropertyChanged -= new SyncfusionPropertyChangedEventHandler(OnItemPropertyChanged);
		}

		protected virtual void OnItemPropertyChanged(object sender, SyncfusionPropertyChangedEventArgs e)
		{
			if (ItemPropertyChanged != null)
				ItemPropertyChanged(sender, e);
		}

		protected virtual void OnCollectionChanged(CollectionChangeEventArgs e)
		{
			if (CollectionChanged != null)
				CollectionChanged(this, e);
		}
		#endregion
	}

	/// <summary>
	/// A list of integers.
	/// </summary>
	[Serializable]
	public class IntList : CollectionBase
	{
		public int this[int index]
		{
			get { return (int)List[index]; }
			set { List[index] = value; }
		}

		public int Add(int value)
		{
			return List.Add(value);
		}

		public bool Contains(int value)
		{
			return List.Contains(value);
		}
	}
}
