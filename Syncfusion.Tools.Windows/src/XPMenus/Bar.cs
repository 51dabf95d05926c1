/*
 * Defines a toolbar component that owns an ordered BarItems collection and marks some items as
 * group starts, plus a designer that lets a ParentBarItem drop its recorded design-time position
 * changes. Group starts are kept in two forms: a Hashtable keyed by BarItem answers
 * IsGroupBeginning, and SeparatorIndices holds the same marks as item positions for serialization.
 * BeginGroupAt, RemoveGroupAt and RemoveItem edit the Hashtable and then rebuild the index list
 * through UpdateSeparatorIndices. When the index list itself changes, SeparatorList_Changed
 * rebuilds the Hashtable from it. Name, style and grouping changes are reported through
 * PropertyChanged with a Layout effect, and each add or remove in Items tells the item about its
 * containment and marks the BarManager designer dirty.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using Syncfusion.Collections;
using Syncfusion.ComponentModel;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	#region ParentBarItemDesigner
	
	/// <summary>
	/// Offers one designer verb for a ParentBarItem; invoking it sets both of the item's recorded
	/// position-change lists to null.
	/// </summary>
	internal class ParentBarItemDesigner : System.ComponentModel.Design.ComponentDesigner
	{
		public ParentBarItemDesigner()
		{
		} 

		public override DesignerVerbCollection Verbs
		{ 
			get 
			{
				// The verb collection is built on first access, and the same instance is returned
				// afterwards.
				if(verbs == null)
				{
					verbs = new DesignerVerbCollection();
					verbs.Add(new DesignerVerb(VerbCaption, new EventHandler(OnFallback))); 
				}

				return verbs;
			} 
		}

		private void OnFallback(object sender, EventArgs eevent)
		{
			// Any component that isn't a ParentBarItem leaves the verb with no effect.
			ParentBarItem item = Component as ParentBarItem;

			if(item != null)
			{
				item.UpdatedBarItemPositions = null;
				item.UpdatedSeparatorPositions = null;
			}
		}

		static string VerbCaption = "Fallback to Inherited State";
		DesignerVerbCollection verbs = null;
	}
	#endregion
	
	///<summary>
	///Represents a toolbar - a list of buttons that make up the toolbar.
	///</summary>
	[ToolboxItem(false),DesignTimeVisible(false),
	TypeConverter("Syncfusion.Windows.Forms.Tools.Design.BarTypeConverter, Syncfusion.Tools.Design, Version=1.5.1.1, Culture=neutral, PublicKeyToken=3d67ed1f87d44c89")]
	public class Bar : System.ComponentModel.Component, IChangeNotifyingItem, IBarItemContainer, IDesignable, ICloneable
	{
		#region Fields
		/// <summary>
		/// Group starts stored as item positions; this is the serialized form of the marks held in
		/// separators.
		/// </summary>
		private VisuallyInheritableIntList separatorList;
		private BarItems barItems;
		private BarStyle barStyle;
		private string barName;
		/// <summary>
		/// Keys are the BarItems that begin a group; the value 1 is only a marker, and presence of
		/// the key alone matters.
		/// </summary>
		private Hashtable separators;
		internal BarManager manager;
		#endregion

		#region Manager
		[Browsable(false)]
		public virtual BarManager Manager
		{
			get
			{
				return manager;
			}
			set
			{
				if(manager != value)
					manager = value;
			}
		}
		#endregion

		bool IDesignable.DesignMode
		{
			get
			{
				return DesignMode;
			}
		}

		#region Events
		[Syncfusion.Documentation.DocumentationExcludeAttribute]
		[Browsable(false)]
		public event PaintEventHandler DrawBackground;

		[Syncfusion.Documentation.DocumentationExcludeAttribute]
		[Browsable(false)]
		protected internal virtual bool OnDrawBackground(PaintEventArgs args)
		{
			// Returns true only when a handler ran, so a caller can tell whether a subscriber
			// painted the background.
			if(DrawBackground != null)
			{
				DrawBackground(this, args);
				return true;
			}

			return false;
		}

		public event SyncfusionPropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(SyncfusionPropertyChangedEventArgs args)
		{
			if(PropertyChanged != null)
				PropertyChanged(this, args);
		}
		#endregion

		#region Static Members
		static Bar()
		{
			// This call is to load designer available is installed and ensuring proper working of 
			// the Designer
			if(Type.GetType("Syncfusion.Windows.Forms.Tools.Design.BarTypeConverter") == null) 
				DesignTimeHelpers.LoadDesignerAssembly();
		}
		#endregion

		#region Constructors
		public Bar():this(null)
		{
		}

		public Bar(BarManager manager):
			this(manager, "", BarStyle.AllowQuickCustomizing | BarStyle.Visible | BarStyle.DrawDragBorder, null, null)
		{
		}

		public Bar(BarManager manager, int[] separatorIndices):
			this(manager, "", BarStyle.AllowQuickCustomizing | BarStyle.Visible | BarStyle.DrawDragBorder, null, 
			separatorIndices)
		{
		}

		public Bar(BarManager manager, string barName):
			this(manager, barName, BarStyle.AllowQuickCustomizing | BarStyle.Visible | BarStyle.DrawDragBorder, null, null)
		{
		}

		/// <summary>
		/// While true, UpdateSeparatorIndices returns at once; the constructor sets it so that
		/// several BeginGroupAt calls rebuild the index list only once.
		/// </summary>
		bool suspendSeparatorListUpdate = false;
		public Bar(BarManager manager, string barName, BarStyle barStyle, 
			BarItemsDesignTime barItemsDesignTime, int[] separatorIndices)
		{
			this.separatorList = new VisuallyInheritableIntList(this);			
			this.manager = manager;
			this.barName = barName;
			this.barStyle = barStyle;

			this.barItems = new BarItems(this);
			// Adds all the items in the BarDesignTime to the Bar
			if(barItemsDesignTime != null)
			{
				// These items are added before OnItemsCollectionChanged is attached below, so they
				// don't mark the designer dirty or get containment notices from this Bar.
				foreach(BarItem item in barItemsDesignTime)
					barItems.Add(item);
			}

			separatorList.CollectionChanged += new CollectionChangeEventHandler(SeparatorList_Changed);
			barItems.CollectionChanged += new CollectionChangeEventHandler(OnItemsCollectionChanged);

			separators = new Hashtable();

			suspendSeparatorListUpdate = true;
			if(separatorIndices != null && barItems != null)
			{
				foreach(int index in separatorIndices)
				{
					// Indices at or past the item count are skipped; for example {0, 2, 5} with
					// four items marks only items 0 and 2.
					if(index < barItems.Count)
						BeginGroupAt(barItems[index]);
				}
			}
			suspendSeparatorListUpdate = false;

			// Builds SeparatorIndices once, from the marks set above.
			UpdateSeparatorIndices();
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if(barItems != null)
				barItems.CollectionChanged -= new CollectionChangeEventHandler(OnItemsCollectionChanged);

			base.Dispose(disposing);
		}

		[Syncfusion.Documentation.DocumentationExcludeAttribute]
		public new bool DesignMode
		{
			get
			{
				return base.DesignMode;
			}
		}

		[DefaultValue(null)]
		[Browsable(false)]
		public IntListDesignTime UpdatedBarItemPositions
		{
			get
			{
				return barItems.DesignTimeChanges;
			}
			set
			{
				// The setter goes through the virtual Items property while the getter reads the
				// field, so an override of Items only affects writes.
				Items.DesignTimeChanges = value;
			}
		}

		[Browsable(false)]
		[DefaultValue(null)]
		public IntListDesignTime UpdatedSeparatorPositions
		{
			get
			{
				return separatorList.DesignTimeChanges;
			}
			set
			{
				separatorList.DesignTimeChanges = value;
			}
		}

		private void SeparatorList_Changed(object sender, CollectionChangeEventArgs e)
		{
			// The lookup is rebuilt from scratch on every change of the index list, and positions
			// not below the item count are dropped.
			separators.Clear();
			foreach(int index in separatorList)
			{
				if(index < barItems.Count)
					separators[barItems[index]] = 1;
			}
		}

		protected virtual void UpdateSeparatorIndices()
		{
			// Skipped while the constructor is applying the initial separator indices.
			if(suspendSeparatorListUpdate)
				return;

			separatorList.SuspendEvents();
			separatorList.Clear();

			// Positions follow the current order of Items: with A, B, C where B and C begin
			// groups, the list becomes 1, 2.
			int index = -1;
			foreach(BarItem item in Items)
			{
				index++;
				if(IsGroupBeginning(item))
					separatorList.Add(index);
			}

			separatorList.ResumeEvents(false);
		}

		protected virtual void OnItemsCollectionChanged(object sender, CollectionChangeEventArgs args)
		{
			// Every change to Items, whatever the action, marks the BarManager designer dirty when
			// the manager is in design mode.
			SetDirtyOnDesigner();

			BarItem item = args.Element as BarItem;
			if(item != null)
			{
				// Only an Add reports containment as true; Remove and Refresh both report false.
				if(args.Action == CollectionChangeAction.Add)
					item.OnContainmentChanged(new ContainmentChangedEventArgs(this, true));
				else
					item.OnContainmentChanged(new ContainmentChangedEventArgs(this, false));
			}
		}

		private void SetDirtyOnDesigner()
		{
			if(manager != null && manager.DesignMode)
			{
				// The designer is looked up through the manager's IDesignerHost service, and only
				// one implementing IBarManagerDesigner is marked.
				IDesignerHost host = manager.GetService(typeof(IDesignerHost)) as IDesignerHost;
				IBarManagerDesigner designer = host.GetDesigner(manager) as IBarManagerDesigner;
				if(designer != null)
					designer.SetDirty();
			}
		}

		[Syncfusion.Documentation.DocumentationExcludeAttribute]
		public virtual bool ShouldDrawVisible(BarItem item)
		{
			if(Manager != null)
			{
				MainFrameBarManager mainFrameBarManager = Manager.MainFrameBarManager;
				if(mainFrameBarManager != null)
				{
					// Starts from the item's own Visible flag, forced to true while the main frame
					// is customizing.
					bool visible = item.Visible | mainFrameBarManager.Customizing;
					// When inactive items are not drawn, the main frame decides alone; otherwise a
					// per-bar preference, if one exists for this item, replaces the starting
					// value. Example: a hidden item while customizing, with no preference, gives
					// true.
					if(!ShouldDrawInactiveItems())
						visible = mainFrameBarManager.ShouldDrawVisible(item);
					else if(mainFrameBarManager.IsBarItemVisibilityPrefAvailable(item, this))
						visible = mainFrameBarManager.ShouldDrawVisibleInBar(item, this);

					return visible;
				}
			}

			// Without a manager or a main-frame manager, the item's Visible flag is used as is.
			return item.Visible;
		}

		[Syncfusion.Documentation.DocumentationExcludeAttribute]
		protected virtual bool ShouldDrawInactiveItems()
		{
			// The default is true; a subclass that returns false hands visibility to
			// MainFrameBarManager.ShouldDrawVisible.
			return true;
		}

		public void ClearSeparators()
		{
			// Only the lookup is emptied; SeparatorIndices keeps its positions until
			// UpdateSeparatorIndices next runs.
			separators.Clear();
		}

		public void BeginGroupAt(BarItem barItem)
		{
			// PropertyChanged fires only when the mark is new, but the index list is rebuilt on
			// every call.
			if(separators[barItem] == null)
			{
				separators[barItem] = 1;
				OnPropertyChanged(new SyncfusionPropertyChangedEventArgs(PropertyChangeEffect.Layout, "SeparatorIndices", null, null));
			}

			UpdateSeparatorIndices();
		}

		public void RemoveGroupAt(BarItem barItem)
		{
			// PropertyChanged fires only when a mark was actually present; the index list is
			// rebuilt either way.
			if(separators[barItem] != null)
			{
				separators.Remove(barItem);
				OnPropertyChanged(new SyncfusionPropertyChangedEventArgs(PropertyChangeEffect.Layout, "SeparatorIndices", null, null));
			}

			UpdateSeparatorIndices();
		}

		public bool IsGroupBeginning(BarItem barItem)
		{
			if(separators[barItem] != null)
				return true;

			return false;
		}

		[Browsable(false)]
		[Syncfusion.Documentation.DocumentationExcludeAttribute]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SeparatorCount
		{
			get
			{
				// Counts the marked items, which is the size of the lookup rather than the length
				// of SeparatorIndices.
				return separators.Keys.Count;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		[Localizable(true)]
		public VisuallyInheritableIntList SeparatorIndices
		{
			get
			{
				return separatorList;
			}
		}

		public virtual void RemoveItem(BarItem item)
		{
			// The group mark is removed before the item, so no key is left for an item that is no
			// longer in the bar.
			RemoveGroupAt(item);
			barItems.Remove(item);
			// Rebuilding after removal shifts later positions down: A, B, C with C marked at 2
			// becomes B, C with C at 1.
			UpdateSeparatorIndices();
		}

		public virtual void MergeItems(Bar barSrc)
		{
			// Merging a bar into itself is rejected with ArgumentException before MergeHelper
			// runs.
			if(barSrc == this)
				throw new ArgumentException("Trying to Merge with Self", "barSrc");

			MergeHelper.MergeItems(this, barSrc);
		}

		[Description("A unique name for the toolbar.")]
		[Category("Data")]
		public virtual string BarName
		{
			get
			{
				return barName;
			}
			set
			{
				if(barName != value)
				{
					// The uniqueness check runs only when there is a manager and the name is not
					// empty; a clash with another bar shows a warning and keeps the old name.
					if(manager != null && value != "")
					{
						foreach(Bar bar in manager.Bars)
						{
							if(bar != this && bar.BarName == value)
							{
								MessageBox.Show(SR.GetString("DuplicateNameWarning", new object[]{value}));
								return;
							}
						}
					}

					string oldValue = barName;
					barName = value;
					OnPropertyChanged(new SyncfusionPropertyChangedEventArgs(PropertyChangeEffect.Layout, "BarName", oldValue, barName));
				}
			}
		}

		[DefaultValue(BarStyle.AllowQuickCustomizing | BarStyle.Visible | BarStyle.DrawDragBorder)]
		[Description("Specifies the Bar's Style.")]
		[Editor(typeof(Syncfusion.Windows.Forms.Design.EnumFlagsEditor), typeof(UITypeEditor))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(true)]
		[Category("Behavior")]
		public virtual BarStyle BarStyle
		{
			get
			{
				return barStyle;
			}
			set
			{
				// With themes enabled and bit 8 of the value clear, RotateWhenVertical is
				// added, as every bar of a themed main frame carries it.
				if(Manager != null && Manager is MainFrameBarManager && ((MainFrameBarManager)Manager).ThemesEnabled && ((int)value & 8) <= 0)
					value |= BarStyle.RotateWhenVertical;

				// The change is reported only when the final value, after any added flag, differs
				// from the stored one.
				if(barStyle != value)
				{
					BarStyle oldValue = barStyle;
					barStyle = value;
					OnPropertyChanged(new SyncfusionPropertyChangedEventArgs(PropertyChangeEffect.Layout, "BarStyle", oldValue, barStyle));
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Data")]
		[Editor(typeof(CustDlgEditor), typeof(UITypeEditor))]
		[Description("Collection of BarItems, representing the menu items in the toolbar.")]
		public virtual BarItems Items
		{
			get
			{
				return barItems;
			}
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		public object Clone()
		{
			// The new bar has no manager, so the BarName and BarStyle assignments in CopyTo skip
			// the duplicate-name check and the theme flag rule.
			Bar bar = new Bar();
			CopyTo(bar);
			return bar;
		}

		public void CopyTo(Bar bar)
		{
			// The same BarItem references are passed to the target's Items.Add. Items go first, so
			// the separator positions copied next refer to items already in place.
			foreach(BarItem item in Items)
				bar.Items.Add(item);

			foreach(int index in SeparatorIndices)
				bar.SeparatorIndices.Add(index);

			// On a target that has a manager, the setter's duplicate-name check can show a warning
			// and leave the target's name unchanged.
			bar.BarName = BarName;
			bar.BarStyle = this.BarStyle;
		}
	}
}
