using System;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// Merges the items of one bar into another: parent items with the same text become one
	/// merged parent item, whose items are merged the same way; other items are added at the end.
	/// A merged parent item is a new ParentBarItem of the target's manager in category
	/// MergedItemCategoryIndex, found there by its text (BarManager.GetMergedEquivalent).
	/// </summary>
	public sealed class MergeHelper
	{
		/// <summary>
		/// The category of the parent items that merging makes.
		/// </summary>
		public const int MergedItemCategoryIndex = 1001;

		private MergeHelper()
		{
		}

		public static void MergeItems(IBarItemContainer target, IBarItemContainer source)
		{
			BarManager manager = GetManager(target);
			foreach (BarItem item in source.Items)
			{
				ParentBarItem sourceParent = item as ParentBarItem;
				int iIndex = (sourceParent == null) ? -1 : IndexOfParent(target, sourceParent.Text);
				if (iIndex < 0)
				{
					target.Items.Add(item);
					if (source.IsGroupBeginning(item))
						target.BeginGroupAt(item);
					continue;
				}
				ParentBarItem merged = (ParentBarItem)target.Items[iIndex];
				if (merged.CategoryIndex != MergedItemCategoryIndex || merged.Manager != manager)
				{
					ParentBarItem existing = merged;
					merged = new ParentBarItem();
					merged.Text = existing.Text;
					merged.CategoryIndex = MergedItemCategoryIndex;
					merged.Manager = manager;
					MergeItems(merged, existing);
					bool bGroupBegins = target.IsGroupBeginning(existing);
					target.RemoveGroupAt(existing);
					target.Items[iIndex] = merged;
					if (bGroupBegins)
						target.BeginGroupAt(merged);
				}
				MergeItems(merged, sourceParent);
			}
		}

		/// <summary>
		/// Takes the merged parent items out of the container and out of manager.
		/// </summary>
		internal static void RemoveMergedItems(IBarItemContainer container, BarManager manager)
		{
			foreach (BarItem item in container.Items)
			{
				ParentBarItem parent = item as ParentBarItem;
				if (parent != null && parent.CategoryIndex == MergedItemCategoryIndex && parent.Manager == manager)
				{
					RemoveMergedItems(parent, manager);
					parent.Manager = null;
				}
			}
		}

		private static int IndexOfParent(IBarItemContainer container, string text)
		{
			for (int i = 0; i < container.Items.Count; i++)
			{
				if (container.Items[i] is ParentBarItem && container.Items[i].Text == text)
					return i;
			}
			return -1;
		}

		private static BarManager GetManager(IBarItemContainer container)
		{
			if (container is Bar)
				return ((Bar)container).Manager;
			return ((BarItem)container).Manager;
		}
	}
}

namespace Syncfusion.Windows.Forms.Tools.XPMenus.MultiDoc
{
	/// <summary>
	/// The bar an MDI main frame shows for bars of one name from several forms: the items of all
	/// of them, merged. It takes the place of the main frame's own bar of that name in the main
	/// frame's Bars (or joins them when the main frame has none) until it is disposed. Only the
	/// main frame decides which of its items show, so items of a form type's hidden instance stay
	/// hidden.
	/// </summary>
	public class MergedBar : Bar
	{
		private Bar m_replacedBar;

		public MergedBar(Bar[] bars, MainFrameBarManager manager) : base(manager, bars[0].BarName, bars[0].BarStyle, null, null)
		{
			foreach (Bar bar in bars)
				MergeHelper.MergeItems(this, bar);
			m_replacedBar = (bars[0].Manager == manager) ? bars[0] : null;
			manager.ReplaceBars(m_replacedBar, this);
		}

		protected override bool ShouldDrawInactiveItems()
		{
			return false;
		}

		/// <summary>
		/// Gives the main frame its own bar back. When the main frame is being disposed itself (its
		/// form already gone) its lists are left alone.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			BarManager manager = Manager;
			if (disposing && manager != null && manager.Form != null && manager.Bars != null)
			{
				MergeHelper.RemoveMergedItems(this, manager);
				if (m_replacedBar != null)
					manager.ReplaceBars(this, m_replacedBar);
				else
					manager.Bars.Remove(this);
			}
			base.Dispose(disposing);
		}
	}
}
