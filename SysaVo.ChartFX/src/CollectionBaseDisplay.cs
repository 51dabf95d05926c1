using System;
using System.Collections;
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	/// <summary>
	/// Base class for collections that implement a display.
	/// </summary>
	public abstract class CollectionBaseDisplay : CollectionBase, IList, SysaVo.ChartFX.Base.IRequiresDisplayInfo
	{
		internal IDisplayInfo displayInfo = null;

		/// <summary>
		/// Initializes a new instance of CollectionBaseDisplay class
		/// </summary>
		public CollectionBaseDisplay()
		{
		}

		/// <summary>
		/// Creates a new item.
		/// </summary>
		/// <returns>Should return a new item that implements IRequiresDisplayInfo.</returns>
		protected abstract IRequiresDisplayInfo NewItem();

		void IRequiresDisplayInfo.SetDisplayInfo(IDisplayInfo b)
		{
			displayInfo = b;
		}

		/// <summary>
		/// Display info is pushed before the position, so position handlers may rely on the scale
		/// already being set.
		/// </summary>
		internal void AttachItem(object item, int idx)
		{
			if (displayInfo != null)
				GraphicsUtil.SetDisplayInfoRecursive(item, displayInfo);
			GraphicsUtil.SetPositionRecursive(item, idx);
		}
		/// <summary>
		/// Grows the list so that index is valid; new items get positions Count through index. A
		/// negative index adds nothing.
		/// </summary>
		internal void EnsureItems(int index)
		{
			for (int i = Count, l = index+1; i < l; i++)
			{
				IRequiresDisplayInfo item = NewItem();
				AttachItem(item, i);
				List.Add(item);
			}
		}

		/// <summary>
		/// Adds a range of items.
		/// </summary>
		/// <param name="collection">An object that supports ICollection</param>
		protected void AddItems(ICollection collection)
		{
			// Items are attached before they are added, with consecutive positions starting at the
			// current count.
			int iIndex = Count;
			foreach (object o in collection)
				AttachItem(o, iIndex++);
			// Adding to InnerList bypasses the collection's insert hooks, so no repaint is
			// triggered by adding.
			InnerList.AddRange(collection);
		}

		/// <summary>
		/// Called after an item has been removed from the list.
		/// </summary>
		/// <param name="nIndex">Index.</param>
		/// <param name="objValue">Value.</param>
		protected override void OnRemoveComplete(int nIndex, object objValue)
		{
			if (displayInfo != null)
				displayInfo.Repaint();
		}

		/// <summary>
		/// Called after all elements have been removed from the list.
		/// </summary>
		protected override void OnClearComplete()
		{
			if (displayInfo != null)
				displayInfo.Repaint();
		}

		int IList.Add(object value)
		{
			AttachItem(value, Count);
			return InnerList.Add(value);
		}

		void IList.Insert(int index, object value)
		{
			AttachItem(value, index);
			InnerList.Insert(index, value);
			// Insertion shifts later items, so every item's position is renumbered from 0.
			GraphicsUtil.SetPositionRecursive(InnerList, 0);
		}
	}
}
