/*
 * Links an MDI container form's menu bar to an MdiSysMenuProvider, and also defines bar item types
 * and event data used with BarManager. MainFormNativeWnd takes the menu off the main form when a
 * maximized MDI child is active and stores it in the provider. MdiClientNativeWnd gives the menu
 * back through RestoreMenu when MDI management messages arrive. Both hooks share state through the
 * provider: the captured menu and child, the re-entrancy flags bInMainFormProc and
 * bInMDIClientProc, and bWaitingOnWMApp2. MdiSysMenuManager keeps one provider per MDI container
 * form until that form closes. CustDlgEditor opens BarManager customization from the designer, and
 * the bar item classes hold per-item data that their CopyTo methods copy into clones.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using System.Drawing.Drawing2D;

using Syncfusion.Collections;
using Syncfusion.Runtime.InteropServices;
using Syncfusion.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// Window-procedure hook whose handling always acts on the owner's MainForm and shares state
	/// with MdiClientNativeWnd through the provider.
	/// </summary>
	[ Syncfusion.Documentation.DocumentationExcludeAttribute ]
	public class MainFormNativeWnd : NativeWindowSubclass
	{
		/// <summary>
		/// Provider whose flags and captured menu this hook reads and writes; set once in the
		/// constructor and used in WndProc without a null check.
		/// </summary>
		MdiSysMenuProvider mpOwner = null;

		public MainFormNativeWnd( MdiSysMenuProvider owner ) : base()
		{
			mpOwner = owner;
		}


		protected override void WndProc(ref Message m)
		{
			switch ( m.Msg )
			{
				// Message 0x8001 turns drawing back on for MainForm with WM_SETREDRAW, then forces
				// a redraw with flag set 0x0687.
				case 0x8001:
					NativeMethods.SendMessage(mpOwner.MainForm.Handle, NativeMethods.WM_SETREDRAW, new IntPtr(1),  IntPtr.Zero);
					NativeMethods.RedrawWindow(mpOwner.MainForm.Handle, IntPtr.Zero, IntPtr.Zero, 0x0687);
					break;
				// Message 0x8002 ends the wait held in bWaitingOnWMApp2, drops the captured menu
				// and child, and clears bInAddingMDIChild, then re-enables drawing and redraws as
				// 0x8001 does. Once the flag is cleared, MdiClientNativeWnd acts on WM_MDISETMENU
				// again.
				case 0x8002:
					mpOwner.bWaitingOnWMApp2 = false;
					mpOwner.mnuActiveChild = IntPtr.Zero;
					mpOwner.WndActiveChild = null;
					if ( mpOwner.bInAddingMDIChild == true )
						mpOwner.bInAddingMDIChild = false;
					
					NativeMethods.SendMessage(mpOwner.MainForm.Handle, NativeMethods.WM_SETREDRAW, new IntPtr(1),  IntPtr.Zero);
					NativeMethods.RedrawWindow(mpOwner.MainForm.Handle, IntPtr.Zero, IntPtr.Zero, 0x0687);
					break;
				case NativeMethods.WM_NCPAINT:
				{
					// bInMainFormProc is set while the menu is being swapped, so a nested
					// WM_NCPAINT raised during SetMenu or DrawMenuBar skips this block.
					if ( mpOwner.bInMainFormProc == false )
					{
						// Acts only when the active MDI child is maximized and no menu has been
						// captured yet. A non-zero mnuActiveChild means the swap has already
						// happened, so later paints do nothing.
						if ( mpOwner.MainForm.ActiveMdiChild != null && mpOwner.MainForm.ActiveMdiChild.WindowState == FormWindowState.Maximized 
							&& mpOwner.mnuActiveChild == IntPtr.Zero )
						{
                            IntPtr sysMenu = NativeMethods.GetMenu(mpOwner.MainForm.Handle);
							// GetMenuItemCount returns -1 for a form with no menu, so both a
							// missing menu and an empty menu fail the count > 0 test and are left
							// alone.
							int count = NativeMethods.GetMenuItemCount(sysMenu);

							if ( count > 0 )
							{
								mpOwner.bInMainFormProc = true;

								// remove the child's menu from the form
								mpOwner.mnuActiveChild = sysMenu;
								mpOwner.WndActiveChild = mpOwner.MainForm.ActiveMdiChild;
								// After the menu is detached, DrawMenuBar repaints the frame
								// without it, and Canvas.Invalidate asks the provider's drawing
								// surface to repaint.
								NativeMethods.SetMenu(mpOwner.MainForm.Handle,  IntPtr.Zero);
								NativeMethods.DrawMenuBar(mpOwner.MainForm.Handle);
								mpOwner.Canvas.Invalidate();
								mpOwner.bInMainFormProc = false;
							}
						}
					}

					break;
				}
				default:
					break;
			}

			// Every message, handled or not, still reaches the base procedure after the cases
			// above.
			base.WndProc (ref m);
		}
	}

	/// <summary>
	/// Hook that, while a child menu is captured, calls RestoreMenu on MDI management messages
	/// before they are processed, then clears the captured state and repaints.
	/// </summary>
	[ Syncfusion.Documentation.DocumentationExcludeAttribute ]
	public class MdiClientNativeWnd : NativeWindowSubclass
	{
		MdiSysMenuProvider mpOwner = null;

		public MdiClientNativeWnd( MdiSysMenuProvider owner ) : base()
		{
			mpOwner = owner;
		}

		protected override void WndProc(ref Message m)
		{
			// While an earlier call is still inside this method, nested messages go straight to
			// the base procedure with no extra work.
			if ( mpOwner.bInMDIClientProc == true )
			{
				base.WndProc( ref m );
				return;
			}


			// redraw means clearing the captured state and repainting after the base procedure
			// runs; sendmessage means turning drawing back on for MainForm.
			bool redraw = false;
			bool sendmessage = false;

			// Only messages from WM_MDICREATE to WM_MDISETMENU are examined, and only while a
			// child is captured, which means WndActiveChild is non-null.
			if ( m.Msg >= NativeMethods.WM_MDICREATE && m.Msg <= NativeMethods.WM_MDISETMENU 
				&& mpOwner.WndActiveChild != null)
			{
				mpOwner.bInMDIClientProc = true;
				switch ( m.Msg )
				{
					// RestoreMenu runs before the base procedure handles the message. Activate,
					// destroy and next pass false and also re-enable drawing; cascade, restore,
					// tile and setmenu pass true and do not re-enable it.
					case NativeMethods.WM_MDIACTIVATE:
						mpOwner.RestoreMenu(false);
						redraw = true;
						sendmessage = true;
						break;
					case NativeMethods.WM_MDIDESTROY:
						mpOwner.RestoreMenu(false);
						redraw = true;
						sendmessage = true;
						break;
					case NativeMethods.WM_MDICASCADE:
						mpOwner.RestoreMenu(true);
						redraw = true;
						break;
					case NativeMethods.WM_MDINEXT:
						mpOwner.RestoreMenu(false);
						redraw = true;
						sendmessage = true;
						break;
					case NativeMethods.WM_MDIRESTORE:
						mpOwner.RestoreMenu(true);
						redraw = true;
						break;
					case NativeMethods.WM_MDITILE:
						mpOwner.RestoreMenu(true);
						redraw = true;
						break;
					// WM_MDISETMENU is passed through untouched while bWaitingOnWMApp2 is set;
					// message 0x8002 in MainFormNativeWnd clears that flag.
					case NativeMethods.WM_MDISETMENU:
						if ( mpOwner.bWaitingOnWMApp2 == false )
						{
							mpOwner.RestoreMenu(true);
							redraw = true;
						}
						break;
					// Other messages in the range, such as WM_MDICREATE, release the guard at once
					// and leave redraw and sendmessage false.
					default:
						mpOwner.bInMDIClientProc = false;
						break;
				}
			}	
		
			base.WndProc (ref m);

			if ( sendmessage == true )
				NativeMethods.SendMessage(mpOwner.MainForm.Handle, NativeMethods.WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
		
			// The captured menu and child are cleared only after the base procedure, so
			// RestoreMenu above still sees the values that MainFormNativeWnd stored.
			if ( redraw )
			{
				mpOwner.mnuActiveChild = IntPtr.Zero;
				mpOwner.WndActiveChild = null;
				NativeMethods.RedrawWindow(mpOwner.MainForm.Handle, IntPtr.Zero, IntPtr.Zero, 0x0687);
				mpOwner.Canvas.Invalidate(false);
			}

			// Releases the re-entrancy guard once every step above has finished.
			if ( mpOwner.bInMDIClientProc == true )
				mpOwner.bInMDIClientProc = false;
		}		
	}


#region MdiSysMenuManager
	/// <summary>
	/// Keeps one MdiSysMenuProvider per MDI container form in a static table; a provider is created
	/// on first request and removed when its form closes.
	/// </summary>
	[ Syncfusion.Documentation.DocumentationExcludeAttribute ]
	public class MdiSysMenuManager
	{
		/// <summary>
		/// Keyed by Form. Because the table is static, an entry lasts until the form's Closed
		/// handler removes it.
		/// </summary>
		static private Hashtable htFormsVsProvider = new Hashtable();

		public static MdiSysMenuProvider GetProviderForForm( Form form )
		{
			// A form that is not an MDI container never gets a provider, and the caller receives
			// null.
			if ( form.IsMdiContainer == false )
				return null;

			if ( htFormsVsProvider[form] == null )
			{
				MdiSysMenuProvider prov = new MdiSysMenuProvider();
				prov.MainForm = form;
				// Closed is hooked only when the provider is created, so repeated calls for the
				// same form add no extra handlers.
				form.Closed += new EventHandler( MdiContainer_Closed );
				htFormsVsProvider[form] = prov;
			}

			return htFormsVsProvider[form] as MdiSysMenuProvider;
		}

		static void MdiContainer_Closed( object sender, EventArgs e )
		{
			Form f = sender as Form;
			// Removing a new delegate instance works because delegates compare equal by target and
			// method.
			f.Closed -= new EventHandler( MdiContainer_Closed );

			if ( htFormsVsProvider[f] != null )
			{
				MdiSysMenuProvider prov = htFormsVsProvider[f] as MdiSysMenuProvider;
				// MainForm is cleared before the entry is removed, so a provider still held
				// elsewhere no longer points at the closed form.
				prov.MainForm = null;
				htFormsVsProvider.Remove(f);
		
			}
		}
	}



#endregion

	/// <summary>
	/// Modal property editor that opens BarManager customization for the edited object and returns
	/// the value unchanged.
	/// </summary>
	[ Syncfusion.Documentation.DocumentationExcludeAttribute ]
	public class CustDlgEditor : UITypeEditor
	{
		public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			BarManager mgr = null;

			// The manager is taken from the edited instance when it is a BarManager or a Bar;
			// otherwise it comes from a BarItems value. In any other case nothing happens.
			if ( context.Instance is BarManager )
				mgr = context.Instance as BarManager;
			else if ( context.Instance is Bar )
				mgr = (context.Instance as Bar).Manager;
			else if ( value is BarItems )
				mgr = (value as BarItems).Manager;

			if ( mgr != null )
			{
				// Customize needs the designer host, so without an IDesignerHost service nothing
				// is opened.
				IDesignerHost host = provider.GetService(typeof(IDesignerHost)) as IDesignerHost;
				if ( host != null )
					mgr.Customize(host);
			}

			// The value is returned exactly as it was passed in, whatever Customize did.
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}

	#region SubMenuPaintEventArgs
	/// <summary>
	/// Read-only bundle of a PaintEventArgs and two rectangles, exposed as Bounds and ItemBounds.
	/// </summary>
	[ Syncfusion.Documentation.DocumentationExcludeAttribute ]
	public class SubMenuPaintEventArgs
	{
		System.Windows.Forms.PaintEventArgs args;
		Rectangle bgBounds;
		Rectangle itemBounds;

		public SubMenuPaintEventArgs(System.Windows.Forms.PaintEventArgs args, Rectangle bgBounds, Rectangle itemBounds)
		{
			this.args = args;
			this.bgBounds = bgBounds;
			this.itemBounds = itemBounds;
		}

		public Rectangle Bounds
		{
			get{return bgBounds;}
		}

		public Rectangle ItemBounds
		{
			get{return itemBounds;}
		}

		public System.Windows.Forms.PaintEventArgs PaintEventArgs
		{
			get{return args;}
		}
	}
	#endregion


#region DesignerBarItems

	/// <summary>
	/// Bar item that holds a PopupControlContainer. Every constructor funnels into the full one
	/// with MenuMerge.Add and merge order 0.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(false)]
	public class DropDownBarItem : Syncfusion.Windows.Forms.Tools.XPMenus.BarItem, ICloneable
	{
		private PopupControlContainer popupContainer;

		#region Construction
		public DropDownBarItem() : this(MenuMerge.Add,
			0, Shortcut.None, "", null, null, null)
		{
		}

		public DropDownBarItem(string text) : this(MenuMerge.Add,
			0, Shortcut.None, text, null, null, null)
		{
		}

		public DropDownBarItem(string text, EventHandler onClick) :
			this(MenuMerge.Add, 0, Shortcut.None, text, onClick, null, null)
		{
		}

		public DropDownBarItem(string text, EventHandler onClick, Shortcut shortcut) :
			this(MenuMerge.Add, 0, shortcut, text, onClick, null, null)
		{
		}

		public DropDownBarItem(MenuMerge mergeType, int mergeOrder,
			Shortcut shortcut, string text, EventHandler onClick,
			EventHandler onPopup, EventHandler onSelect) : base(mergeType, 
			mergeOrder, shortcut, text, onClick, onPopup, onSelect)
		{
		}
		#endregion

		#region PopupControlContainer
		/// <summary>
		/// Gets/Sets the PopupControlContainer that will be dropped down from
		/// this item when placed in a menu or toolbar.
		/// </summary>
		[Category("Behavior"), DefaultValue(null),
		Description("PopupControlContainer that will be dropped down from this item when placed in a menu or toolbar.")]
		public PopupControlContainer PopupControlContainer
		{
			get
			{
				return this.popupContainer;
			}
			set
			{
				// A change notice with effect Rearrange is raised only when a different reference
				// is assigned.
				if ( this.popupContainer != value )
				{
					popupContainer = value;

					OnPropertyChanged(new Syncfusion.ComponentModel.SyncfusionPropertyChangedEventArgs(
						Syncfusion.ComponentModel.PropertyChangeEffect.Rearrange, "PopupControlContainer", null, null));
				}
			}
		}
		#endregion

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Builds a default item and lets the inherited CopyTo fill it in.
		/// </summary>
		public object Clone()
		{
			DropDownBarItem barItem = new DropDownBarItem();

			CopyTo(barItem);

			return barItem;
		}
		#endregion

	}

	/// <summary>
	/// Bar item holding a choice list and the current text. IRequiresControl.Value maps onto
	/// TextBoxValue.
	/// </summary>
	public class ComboBoxBarItem : Syncfusion.Windows.Forms.Tools.XPMenus.BarItem, IRequiresControl, ICloneable
	{
		private System.Collections.Specialized.StringCollection list;
		bool editable = true;
		bool autoAppend = false;
		string curText = string.Empty;
		private int minwidth = 50;

		public ComboBoxBarItem() : base()
		{
			list = new System.Collections.Specialized.StringCollection();
		}

		object IRequiresControl.Value
		{
			get{return this.TextBoxValue;}
			// The setter calls ToString on the incoming object, so a null value throws
			// NullReferenceException.
			set{this.TextBoxValue = value.ToString();}
		}

		[Category("Layout"), DefaultValue(50), Localizable(true),
		Description("Minimum width of this item when placed in a menu or toolbar.")]
		public virtual int MinWidth
		{
			get
			{
				return minwidth;
			}
			set
			{
				// There is no range check: any int, including zero or a negative number, is stored
				// and announced with Rearrange.
				if ( minwidth != value )
				{
					minwidth = value;

					OnPropertyChanged(new Syncfusion.ComponentModel.SyncfusionPropertyChangedEventArgs(
						Syncfusion.ComponentModel.PropertyChangeEffect.Rearrange, "MinWidth", null, null));
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the user can edit the value in this item with 
		/// a TextBox.
		/// </summary>
		[Category("Behavior"), DefaultValue(true),
		Description("Indicates whether the user can edit the value in this item with a TextBox.")]
		public bool Editable
		{
			get{return editable;}
			set
			{
				if( editable != value )
				{
					editable = value;
					OnPropertyChanged(new Syncfusion.ComponentModel.SyncfusionPropertyChangedEventArgs(
						Syncfusion.ComponentModel.PropertyChangeEffect.Rearrange, "Editable", null, null));
				}
			}
		}

		/// <summary>
		/// Gets or sets whether or not to automatically append items
		///	entered by the user in the TextBox into the drop-down list.
		/// </summary>
		[Category("Behavior"), DefaultValue(false),
		Description("Indicates whether or not to automatically append items	entered by the user in the TextBox into the drop-down list.")]
		public bool AutoAppend
		{
			get{return autoAppend;}
			set
			{
				if( autoAppend != value )
				{
					autoAppend = value;
					// Announced with effect Data, unlike Editable and MinWidth, which use
					// Rearrange.
					OnPropertyChanged(new Syncfusion.ComponentModel.SyncfusionPropertyChangedEventArgs(
						Syncfusion.ComponentModel.PropertyChangeEffect.Data, "AutoAppend", null, null));
				}
			}
		}

		/// <summary>
		/// Gets or sets the contents of the list.
		/// </summary>
		[Category("Data"), 
		Description("Returns the choice list for the user."),
		Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public System.Collections.Specialized.StringCollection ChoiceList
		{
			get { return list; }
		}
		
		/// <summary>
		/// Gets or sets the current value in the TextBox.
		/// </summary>
		[Category("Data"), DefaultValue(""),
		Description("Specifies the value in the TextBox.")]
		public string TextBoxValue
		{
			get
			{
                // A null stored through the setter becomes an empty string here, so the getter
                // never returns null.
                if (curText == null)
                {
                    curText = string.Empty;
                }
                return curText;
			}
			set
			{
				// Strings compare by value, so assigning the same text raises no event.
				if ( curText != value )
				{
					curText = value;
					OnPropertyChanged(new Syncfusion.ComponentModel.SyncfusionPropertyChangedEventArgs(
						Syncfusion.ComponentModel.PropertyChangeEffect.Data, "TextBoxValue", null, null));	
				}
			}
		}

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return Clone();
		}

		public object Clone()
		{
			ComboBoxBarItem barItem = new ComboBoxBarItem();

			CopyTo(barItem);

			return barItem;
		}
		#endregion

		/// <summary>
		/// Copies base state first, then this item's settings and choices into barItem. Choices are
		/// appended to whatever barItem already holds, not substituted for it.
		/// </summary>
		public void CopyTo(ComboBoxBarItem barItem)
		{
			base.CopyTo (barItem);

			barItem.MinWidth = this.MinWidth;
			barItem.Editable = this.Editable;
			barItem.AutoAppend = this.AutoAppend;

			foreach(string t in this.ChoiceList)
				barItem.ChoiceList.Add(t);

			// Ensure that we get the string we set
			barItem.TextBoxValue = this.TextBoxValue;
		}
	}

	/// <summary>
	/// Bar item holding captions, tags and checked indices for a list of entries. PostExpand and
	/// PopupClosed record and clear the expanded range that UpdateCheckedStates works over.
	/// </summary>
	public class ListBarItem : Syncfusion.Windows.Forms.Tools.XPMenus.BarItem, ICloneable
	{
		private System.Collections.Specialized.StringCollection childCaptions;
		private IntList checkedIndices = null;
		private bool useNumbers = true;
		private System.Collections.ArrayList tags;

		public ListBarItem() : base()
		{
			childCaptions = new System.Collections.Specialized.StringCollection();
			tags = new System.Collections.ArrayList();
			checkedIndices = new IntList();
		}

		private EventHandler beforeExpandHandler = null;

		[Category("Data"), Description("Occurs when the list bar item is expanded because the user moves the mouse cursor over it.")]
		public event EventHandler BeforeExpand
		{
			add{beforeExpandHandler += value;}
			remove{beforeExpandHandler -= value;}
		}

		/// <summary>
		/// Raises BeforeExpand with EventArgs.Empty, and only when at least one handler is
		/// attached.
		/// </summary>
		protected internal virtual void OnBeforeExpand()
		{
			if ( beforeExpandHandler != null )
				beforeExpandHandler(this, EventArgs.Empty);
		}

		/// <summary>
		/// Records the parent and the first and last items of the expanded run. UpdateCheckedStates
		/// needs these values and does nothing once PopupClosed has reset them.
		/// </summary>
		protected internal virtual void PostExpand(ParentBarItem parent, BarItem firstChild, BarItem lastChild)
		{
			currentParent = parent;
			beginningItem = firstChild;
			endingItem = lastChild;
		}

		protected internal virtual void PopupClosed()
		{
			currentParent = null;
			beginningItem = null;
			endingItem = null;
		}

		/// <summary>
		/// Gets or sets the index of items in the ChildCaptions
		/// list that should have the item mark displayed.
		/// </summary>
		[Category("Data"), 
		Description("The items in the ChildCaptions list that should be marked as checked."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual IntList CheckedIndices
		{
			get{return checkedIndices;}
		}

		
		/// <summary>
		/// Gets/Sets whether or not to use a numbers in the expanded list.
		/// </summary>
		[Category("Behavior"),DefaultValue(true),
		Description("Specifies whether or not to use a numbers in the expanded list.")]
		public bool UseNumberedList
		{
			get{return useNumbers;}
			set{useNumbers = value;}
		}

		ParentBarItem currentParent= null;
		BarItem beginningItem = null;
		BarItem endingItem = null;

		public virtual void UpdateCheckedStates()
		{
			if(currentParent == null)
				return;

			// Positions are looked up on every call, so they follow any change made to the
			// parent's Items since PostExpand.
			int ndx = currentParent.Items.IndexOf(beginningItem);
			int last = currentParent.Items.IndexOf(endingItem);
			for(int t = ndx; t <= last; t++)
			{
				// Checked indices are relative to the first expanded entry. For example, with that
				// entry at parent index 3 and CheckedIndices {0, 2}, items 3 and 5 are checked.
				// Every other item from 3 to the last expanded entry is unchecked.
				int relndx = t - ndx;
				if(CheckedIndices.Contains(relndx))
					currentParent.Items[t].Checked = true;
				else
					currentParent.Items[t].Checked = false;
			}
		}

		/// <summary>
		/// Gets or sets storage for the individual captions for this grouped button.
		/// In most cases, you should edit items in the ChildCaptions list from 
		/// within the environment and not directly in code (i.e., don't assign
		/// a value to this property).
		/// </summary>
		[Category("Data"),
		Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design",typeof(System.Drawing.Design.UITypeEditor)),
		Description("The captions for the expanded bar items."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual System.Collections.Specialized.StringCollection ChildCaptions
		{
			get{return childCaptions;}
		}

		/// <summary>
		/// Gets or sets the collection of tags for the individual entries in
		/// this list.  You can use the tags as a unique identifier to 
		/// facilitate detecting selections in the list.
		/// </summary>
		[Category("Data"),
		Description("List of Application specific values corresponding to the ChildCaptions entries."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual System.Collections.ArrayList Tags
		{
			get{return tags;}
		}

		/// <summary>
		/// Expanded entries call this with their own index, which is wrapped in
		/// ListBarItemClickedEventArgs and passed to OnItemClicked.
		/// </summary>
		[Syncfusion.Documentation.DocumentationExcludeAttribute]
		protected internal virtual void ItemClicked(int index, BarItem item)
		{
			OnItemClicked(new ListBarItemClickedEventArgs(index));
		}

		#region ICloneable Members
		object ICloneable.Clone()
		{
			return this.Clone();
		}

		public object Clone()
		{
			ListBarItem barItem = new ListBarItem();

			this.CopyTo(barItem);

			return barItem;
		}
		#endregion

		/// <summary>
		/// Unlike ComboBoxBarItem.CopyTo, this clears the target's lists first, so copying replaces
		/// their contents.
		/// </summary>
		public void CopyTo(ListBarItem barItem)
		{
			base.CopyTo (barItem);

			barItem.CheckedIndices.Clear();
			foreach(int i in this.CheckedIndices)
				barItem.CheckedIndices.Add(i);

			barItem.UseNumberedList = this.UseNumberedList;

			barItem.ChildCaptions.Clear();
			foreach(string s in this.ChildCaptions)
				barItem.ChildCaptions.Add(s);

			barItem.Tags.Clear();
			// Tags that implement ICloneable are cloned. Any other tag becomes null in the copy,
			// which keeps each tag at the same position as its caption.
			foreach(object value in this.Tags)
			{
				if(value is ICloneable)
					barItem.Tags.Add(((ICloneable)value).Clone());
				else
					barItem.Tags.Add(null);
			}
		}
	}

	/// <summary>
	/// Bar item whose ID always reports BarManager.SyncfusionTransientItemID and ignores
	/// assignments; Manager reads and writes the barManager field directly.
	/// </summary>
	[ Syncfusion.Documentation.DocumentationExcludeAttribute ]
	public class StandAloneBarItem : Syncfusion.Windows.Forms.Tools.XPMenus.BarItem
	{
		public override BarManager Manager
		{
			get{return barManager;}
			set{barManager = value;}
		}

		public override string ID
		{
			get{return BarManager.SyncfusionTransientItemID;}
			set{}
		}
	}

	/// <summary>
	/// Entry built from a ListBarItem that remembers its owner and its index. A click is forwarded
	/// to the owner as ItemClicked(myIndex), and the base click handling is not called.
	/// </summary>
	class ExpandedListBarItem : StandAloneBarItem
	{
		ListBarItem parent;
		int myIndex;

		public ExpandedListBarItem(ListBarItem parent, int myIndex) : base()
		{
			this.parent = parent;
			this.myIndex = myIndex;
		}

		protected override void OnItemClicked(EventArgs e)
		{
			parent.ItemClicked(myIndex, this);
		}

		public override string ID
		{
			get{return BarManager.SyncfusionTransientItemID;}
			set{}
		}
	}



#endregion

#region CanDragDropEventArgs

	/// <summary>
	/// Cancelable event data naming the target parent; the cancel argument sets the initial Cancel
	/// value.
	/// </summary>
	public class CanDragDropEventArgs : System.ComponentModel.CancelEventArgs
	{
		private object destinationParent;

		public CanDragDropEventArgs(object destinationParent, bool cancel) : base(cancel)
		{
			this.destinationParent = destinationParent;
		}

		/// <summary>
		/// Gets owner of the menu that is being considered as the new parent
		/// of the items to be dropped; this can be a Bar or a MenuItem.
		/// </summary>
		public object DestinationParent
		{
			get{return destinationParent;}
		}
	}
#endregion

#region ContainmentChangedEventArgs
	/// <summary>
	/// Both values are fixed at construction and have no setters.
	/// </summary>
	public class ContainmentChangedEventArgs : System.EventArgs
	{
		private object parent;
		private bool inserted;

		/// <summary>
		/// Initializes a new instance of the
		/// Syncfusion.Windows.Forms.Tools.XPMenus.ContainmentChangedEventArgs
		/// </summary>
		/// <param name="parent">Object where insertion/deletion occurred.</param>
		/// <param name="inserted">True if items were inserted; false if they were removed.</param>
		public ContainmentChangedEventArgs(object parent, bool inserted)
		{
			this.parent = parent;
			this.inserted = inserted;
		}

		/// <summary>
		/// Gets the menu/toolbar/menu item where the insertion/deletion took place.
		/// </summary>
		public object Parent
		{
			get{return parent;}
		}

		/// <summary>
		/// True if items are inserted; false if they are removed.
		/// </summary>
		public bool Inserted
		{
			get{return inserted;}
		}
	}
#endregion

#region ListBarItemClickedEventArgs
	public class ListBarItemClickedEventArgs : System.EventArgs
	{
		private int indexClicked;
		/// <summary>
		/// The index is stored as given, with no range check.
		/// </summary>
		public ListBarItemClickedEventArgs(int indexClicked)
		{
			this.indexClicked = indexClicked;
		}

		/// <summary>
		/// Gets the index of the list bar item in the ChildCaptions collection that was clicked.
		/// This is also the index of the same item in the ChildTags collection.
		/// </summary>
		public int IndexClicked
		{
			get{return indexClicked;}
		}
	}
#endregion
}
