using System;
using System.Runtime.CompilerServices;

#region NameSpaces

using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.ComponentModel;
using Syncfusion.Runtime.Serialization;
using Syncfusion.Collections;
using Syncfusion.Documentation;
#endregion

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	#region BarManager Class
	/// <summary>
	/// BarManager is a container class that holds an application's menus and toolbars. A form can have only one BarManager associated with it. To have the BarManager control the display of its menus, call the BarManager.InitSystemMenu method and pass in the actual menu to be drawn as a parameter.
	/// <para>Note that applications that are MDI containers require the MainFrameBarManager class. </para>
	/// <para>When a form is initialized the BarManager object creates a Bars collection that holds all the collections of BarItems (toolbars and menubars) that this form will display. New bars are added to the form's collection by placing a Bars object on the form, then calling Bar.Constructor once for each bar to be added to this collection. </para>
	/// </summary>
	/// <example>
	///<p><b>Visual Basic</b></p>
	///<p>The following code shows how a BarManager object is created and initialized.</p>
	///<code>Private barManager As Syncfusion.Windows.Forms.Tools.XPMenus.BarManager	Private Sub InitializeComponent()
	///Me.barManager = New Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager(Me)
	///Me.barManager.MainFrame = Me
	///Me.barManager.FormIdentifier = (CType(81492002,Integer))
	///Me.barManager.ShowItemsInCustomizationDialog = True
	///Me.barManager.PartialMenusResetDelay = 100
	///Me.barManager.UsePartialMenus = True
	///Me.barManager.EnableCustomizing = True
	///Me.barManager.ExpandPartialMenusAfterDelay = True
	///Me.barManager.FormName = ""
	///Me.barManager.CustomizationDialog = New Syncfusion.Windows.Forms.Tools.XPMenus.BarCustomizationDialog(Me)
	///Me.barManager.Bars = New Syncfusion.Windows.Forms.Tools.XPMenus.Bars()
	///Me.barManager.BarPositionInfo = CType(8098002,System.IO.MemoryStream)	
	///Me.barManager.ImageList = Me.imageList
	///Me.barManager.LargeImageList = Me.largeImageList
	///Me.barManager.Categories = New System.Collections.ArrayList()
	///Me.barManager.Items = New Syncfusion.Windows.Forms.Tools.XPMenus.BarItems(CType(Me.barManager,Syncfusion.Windows.Forms.Tools.XPMenus.IBarItemsRepository),Nothing)
	///End Sub</code>
	///<p><b>C#</b></p>
	///<p>The following code shows how a BarManager object is created and initialized.</p>
	///<code>private Syncfusion.Windows.Forms.Tools.XPMenus.BarManager barManager;
	///private void InitializeComponent()
	///{
	///this.barManager = new Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager(this);
	///this.barManager.MainFrame = this;
	///this.barManager.FormIdentifier = ((int)(81492002));	
	///this.barManager.ShowItemsInCustomizationDialog = true;
	///this.barManager.PartialMenusResetDelay = 100;
	///this.barManager.UsePartialMenus = true;
	///this.barManager.EnableCustomizing = true;
	///this.barManager.ExpandPartialMenusAfterDelay = true;
	///this.barManager.FormName = "";
	///this.barManager.CustomizationDialog = new Syncfusion.Windows.Forms.Tools.XPMenus.BarCustomizationDialog(this);				
	///this.barManager.Bars = new Syncfusion.Windows.Forms.Tools.XPMenus.Bars();
	///this.barManager.BarPositionInfo = ((System.IO.MemoryStream)(8044004));	
	///this.barManager.ImageList = this.imageList;
	///this.barManager.LargeImageList = this.largeImageList;
	///this.barManager.Categories = new System.Collections.ArrayList();
	///this.barManager.Items = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItems(((Syncfusion.Windows.Forms.Tools.XPMenus.IBarItemsRepository)(this.barManager)), null);
	///}</code>
	///</example>
	[ToolboxItem(false),
	DesignerAttribute("Syncfusion.Windows.Forms.Tools.Design.BarManagerDesigner, Syncfusion.Tools.Design, Version=1.5.1.1, Culture=neutral, PublicKeyToken=3d67ed1f87d44c89", typeof (System.ComponentModel.Design.IDesigner)),
	LicenseProvider("Syncfusion.Licensing.FusionLicenseProvider, _FusionLic, Version=1.0.0.0, Culture=neutral, PublicKeyToken=632609b4d040f6b4")
	]	
	public class BarManager : System.ComponentModel.Component, System.ComponentModel.ISupportInitialize, IBarItemsRepository
	{
		#region Vital Object Definitions
		private Bars barList;
		private System.Collections.ArrayList categories;
        private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ImageList largeImageList;
		private BarItems barItems;
        
		private System.Windows.Forms.Form parentForm;
		protected BarCustomizationDialog _customizationDlg;
		protected CustomizationDndHelper helper;
		protected System.Collections.Hashtable shortcuts;
		protected internal CommandBarManager commandBarManager;
		internal System.ComponentModel.IContainer components;
		#endregion

		#region Not so vital object definitions 
		internal static string SyncfusionTransientItemID = "SyncfusionTransientItem";
		/// <summary>
		/// This is a bitwise OR over Keys values, so any key data that shares a bit with it passes
		/// the test in ProcessCmdKey. Function-key codes are not single bits, so some other keys
		/// share bits with them too.
		/// </summary>
		protected static System.Windows.Forms.Keys ShortcutMask = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F1 | System.Windows.Forms.Keys.F2 | System.Windows.Forms.Keys.F3 | System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.F5 | System.Windows.Forms.Keys.F6 | System.Windows.Forms.Keys.F7 | System.Windows.Forms.Keys.F8 | System.Windows.Forms.Keys.F9 | System.Windows.Forms.Keys.F10 | System.Windows.Forms.Keys.F11 | System.Windows.Forms.Keys.F12;
		internal static Hashtable htFormsVsBarManager = new Hashtable();

		/// <summary>
		/// The designer and licensing types named in the class attributes must be resolvable before
		/// the component is used. When a type lookup by name fails, its assembly is loaded
		/// explicitly.
		/// </summary>
		static BarManager()
		{
			// Loads the designer and license assemblies when they cannot be resolved by type name
			if (Type.GetType("Syncfusion.Windows.Forms.Tools.Design.BarManagerDesigner") == null)
			{
				DesignTimeHelpers.LoadDesignerAssembly();
			}
			if (Type.GetType("Syncfusion.Licensing.FusionLicenseProvider") == null)
			{
				DesignTimeHelpers.LoadLicenseAssembly();
			}

			// This maps the "Syncfusion.Tools" name used in persisted state to this assembly, so
			// saved bar state deserializes against the loaded types.
			AppStateSerializer.SetBindingInfo("Syncfusion.Tools", typeof(BarManager).Assembly);
		}

		private bool enableCustomizing = true;
		internal bool useHooksForMenus = false;
		private string formName = string.Empty;
		internal string formFullName = string.Empty;
		internal HighPriorityFilter highPriorityFilter;

		private BarItem customizingItem = null;
		protected bool expandSubMenusAfterDelay = true;

		internal MainFrameBarManager mainBarManager = null;
        
		internal System.IO.MemoryStream barPosInfo = null;

		protected internal IBarManagerDesigner designer = null;
		private int recentlyUsedItemResetDelay = 100;
		protected bool partialMenusMode = true;

		private Syncfusion.Collections.IntList categoriesToIgnoreInCustDialog;
		private bool showItemsInCustomizationDialog = true;

		protected bool endInitCalled = false;
		private string currentInitializingBaseFormType = string.Empty;
		protected bool insertContainerWhileSerializing = true;

		#endregion

		#region Construction and Initialization

        /// <summary>
        /// Constructor for the BarManager class
        /// </summary>
		public BarManager()
		{
			// The license is validated only in the designer. At run time, construction goes
			// straight to Init.
			if(LicenseManager.UsageMode == LicenseUsageMode.Designtime)
				LicenseManager.Validate(typeof(ToolsComp));
			Init();
		}

        /// <summary>
        ///This is constructor for the BarManager class that accepts the Form as a parameter.
        /// </summary>
        /// <param name="form">Form property</param> 
		public BarManager(System.Windows.Forms.Form form)
			:this()
		{
			Form = form;
		}

        /// <summary>
        /// This is constructor for the BarManager class that accepts the  container and owner Form as parameters.
        /// </summary>
        /// <param name="container">IContainer class instance</param>
        /// <param name="form">Form property</param>
		public BarManager(System.ComponentModel.IContainer container, System.Windows.Forms.Form form)
			:this(form)
		{
			// Adding the manager to the container ties its disposal to the form's components.
			if (container != null)
				container.Add(this);
		}

        /// <summary>
        /// This method Initializes the BarManager class
        /// </summary>
		[DocumentationExclude]
		protected virtual void Init()
		{
			components = new System.ComponentModel.Container();
			shortcuts = new System.Collections.Hashtable();

			// Init bars
			barList = new Bars();
			// The back-reference lets bars reach their manager. It is set before the handlers are
			// hooked.
			barList.manager = this;
			barList.CollectionChanged += new System.ComponentModel.CollectionChangeEventHandler(barList_CollectionChanged);
			barList.ItemPropertyChanged += new SyncfusionPropertyChangedEventHandler(bar_ItemPropertyChanged);

			barItems = new BarItems(this);
			barItems.CollectionChanged += new System.ComponentModel.CollectionChangeEventHandler(barItems_CollectionChanged);
			barItems.ItemPropertyChanged += new SyncfusionPropertyChangedEventHandler(barItems_ItemPropertyChanged);

			categories = new System.Collections.ArrayList();

			helper = new CustomizationDndHelper(null);

			categoriesToIgnoreInCustDialog = new Syncfusion.Collections.IntList();
			// The menu grid is released once per manager construction, so each manager starts with
			// no cached grid.
			XPMenuGridFactory.ReleaseMenuGrid (null);
		}

        /// <summary>
        ///Support for Begin initialization of the  ToolManager class.
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced)]
		public virtual void BeginInit()
		{

		}

        /// <summary>
        /// Support for Ending initialization of the BarManager class.
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced)]
		public virtual void EndInit()
		{
			// This marks that deserialization of the component has finished. Code that must wait
			// for all serialized properties to be applied can check this flag.
			endInitCalled = true;
            if (DesignMode)
            {
                // At design time, this records the type of the form being initialized so the
                // designer can tell which form's InitializeComponent produced these settings.
                if (Form != null)
                    currentInitializingBaseFormType = Form.GetType().FullName;
            }
            else
            {
                // The Layout hook is attached only at run time, after initialization finishes. At
                // that point every bar has been added, so the dock-bar z-order reset sees the full
                // set.
                if (Form != null)
                    Form.Layout += new LayoutEventHandler(Form_Layout);
            }
		}

        /// <summary>
        /// Get Service to the serviceType.
        /// </summary>
        /// <returns>Returns object.</returns>
		protected internal object GetService(System.Type serviceType)
		{

            return base.GetService(serviceType);
		}
        /// <summary>
        /// Initializes the Custimization Dialog.
        /// </summary>
		[DocumentationExclude]
		protected virtual void InitCustomizationDialog()
		{
			if (_customizationDlg == null)
				_customizationDlg = new BarCustomizationDialog(this);
            
		}
		#endregion

		#region Cleanup
		/// <summary>
		/// Disposes the BarManager's resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (_customizationDlg != null)
				{
					_customizationDlg.Dispose();
					_customizationDlg = null;
				}

				// The command bar manager is disposed before the form is detached. This makes the
				// later detach step find it already null.
				if (commandBarManager != null)
				{
					commandBarManager.Dispose();
					commandBarManager = null;
				}

				// Setting Form to null runs OnDetachForm, which unhooks the form events and
				// removes the static registry entry. Without this, the static table would keep the
				// form alive.
				Form = null;

				if (barList != null)
				{
					foreach (Bar b in barList)
						b.Dispose();

					// Handlers are removed after the bars are disposed, so the disposal itself can
					// still mark the designer dirty.
					barList.CollectionChanged -= new System.ComponentModel.CollectionChangeEventHandler(barList_CollectionChanged);
					barList.ItemPropertyChanged -= new SyncfusionPropertyChangedEventHandler(bar_ItemPropertyChanged);
					barList = null;
				}
				if (barItems != null)
				{
					foreach (BarItem item in barItems)
						item.Dispose();

					barItems.CollectionChanged -= new System.ComponentModel.CollectionChangeEventHandler(barItems_CollectionChanged);
					barItems.ItemPropertyChanged -= new SyncfusionPropertyChangedEventHandler(barItems_ItemPropertyChanged);
					barItems = null;
				}
			}

			base.Dispose(disposing);
		}
		#endregion
        
		#region Properties
		/// <summary>
		/// Specifies whether or not the BarItems in this BarManager should appear in the Customization dialog that the user invokes.
		/// </summary>
		[ DefaultValue(true),
		  Description("Specifies whether or not the BarItems in this BarManager should appear in the Customization dialog that the user invokes."),
		  LocalizableAttribute(true),
		  CategoryAttribute("Behavior")]
		public bool ShowItemsInCustomizationDialog
		{
			get{return showItemsInCustomizationDialog;}
			set{showItemsInCustomizationDialog = value;}
		}
		/// <summary>
		/// Specifies the delay in days after which an item's recently used setting will be reset.
		/// </summary>
		/// <example>
		/// A value of 100 would signify that a recently used item's Recently User setting would be automatically in 100 days after it was last used.
		/// Once an item's Recently Used setting is reset, it is no longer shown when the user is using a bar's PartialMenus mode (read more about this in the BarLayout enumeration).
		/// </example>
		[CategoryAttribute("Behavior"),
		BrowsableAttribute(true),
		DefaultValue(100),
		Description("Specifies the delay in days after which an item's recently used setting will be reset."),
		LocalizableAttribute(true)]
		public virtual int PartialMenusResetDelay{get{return recentlyUsedItemResetDelay;} set{recentlyUsedItemResetDelay = value;}}

		/// <summary>
		/// Enables or disables Partial Menus mode for partial menus in the docked bar and sub menus.
		/// </summary>
		[ DefaultValue(true), 	
		  Description("Enables or disables Partial Menus mode in submenus."),
		  CategoryAttribute("Behavior"),
		  LocalizableAttribute(true)]
		public virtual bool UsePartialMenus{get{return partialMenusMode;} set{partialMenusMode = value;}}

		/// <summary>
		/// Specifies whether or not customization by the user is allowed during run-time.
		/// </summary>
		[ DefaultValue(true),
		  LocalizableAttribute(true),
		  CategoryAttribute("Persistance"),
		  Description("Specifies whether or not customization by the user is allowed during run-time.")]
		public bool EnableCustomizing 
		{
			get
			{
				return enableCustomizing;
			}
			set
			{
				enableCustomizing = value;
			}	
		}
		/// <summary>
		/// Enable automatic expansion of the partial menus into full menus after a delay.
		/// </summary>
		[ DefaultValue(true),
		  Description("Enable automatic expansion of the partial menus into full menus after a delay."),
		  LocalizableAttribute(true),
		  CategoryAttribute("Behavior")]
		public bool ExpandPartialMenusAfterDelay
		{
			get
			{
				return expandSubMenusAfterDelay;
			}

			set
			{
				if (expandSubMenusAfterDelay != value)
				{
					expandSubMenusAfterDelay = value;
				}
			}
		}
        
		/// <summary>
		/// Specifies position and docking/floating state information for all the 'docked' or 'floating' bars in the form.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced),
		Browsable(false),
		DefaultValue(null)]
		public System.IO.MemoryStream BarPositionInfo
		{
			get
			{
				if (commandBarManager == null)
					return null;

				return commandBarManager.GetBarPositionInfo();
			}
			set
			{
				// The previous stream is closed when it is replaced, so this manager owns the
				// stream it was given. The getter does not return the stored stream. It returns a
				// fresh snapshot from the command bar manager, or null when there is none.
				if (barPosInfo != null)
					barPosInfo.Close();

				barPosInfo = value;
			}
		}

		/// <summary>
		/// A user-friendly name that will be used to refer to a Form type in the customization dialog.
		/// </summary>
		[ Description("A user-friendly name that will be used to refer to a Form type in the customization dialog."),
		  LocalizableAttribute(true),
		  CategoryAttribute("Data")]
		public string FormName
		{
			get
			{
				// An explicit name takes precedence over the form's Name. The result is an empty
				// string when neither is set.
				if (formName != string.Empty)
					return formName;

				if (Form != null)
					return Form.Name;
                    
				return string.Empty;
			}
			set
			{
				formName = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		private bool ShouldSerializeFormName()
		{
			// The name is not serialized when it matches the form's Name, so renaming the form in
			// the designer keeps the two in step.
			if (Form != null && FormName == Form.Name)
				return false;

			return formName != string.Empty;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		private void ResetFormName()
		{
			formName = string.Empty;
		}

		/// <summary>
		/// Gives access to the Customization dialog of this BarManager.
		/// </summary>
		[DocumentationExcludeAttribute()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public BarCustomizationDialog CustomizationDialog 
		{ 
			get
			{
				// A child manager at run time uses the main frame's dialog, so only one
				// customization dialog exists per MDI application. Design time and the main frame
				// keep their own dialog.
				if (!DesignMode && !(this is MainFrameBarManager) && this.MainFrameBarManager != null)
					return this.MainFrameBarManager.CustomizationDialog;

				InitCustomizationDialog();
				return _customizationDlg;
			}
		}
		/// <summary>
		/// A boolean value that specifies whether or not the CustomizationDialog of this BarManager has already been created.
		/// </summary>
		[DocumentationExcludeAttribute()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)] 
		public bool IsCustomizationDialogCreated
		{
			get
			{
				// This follows the same delegation as CustomizationDialog, so the answer refers to
				// the dialog that would actually be shown.
				if (!DesignMode && !(this is MainFrameBarManager) && this.MainFrameBarManager != null)
					return this.MainFrameBarManager.IsCustomizationDialogCreated;

				return (_customizationDlg != null);
			}
		}
		/// <summary>
		/// Access to the underlying Component's DesignMode property.
		/// </summary>
		[DocumentationExcludeAttribute()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)] 
		protected internal bool DesignMode
		{
			get {return base.DesignMode;}
		}
        
        /// <summary>
        /// Specifies whether or not the user is customizing the form currently.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)] 
		public virtual bool Customizing
		{
			get 
			{               
				// Design mode always counts as customizing. At run time it counts only while the
				// dialog is visible.
				if (!DesignMode && !(this is MainFrameBarManager) && this.MainFrameBarManager != null)
					return this.MainFrameBarManager.Customizing;

				if (DesignMode || (_customizationDlg != null && _customizationDlg.Visible))
					return true;

				return false;
			}
		}
		/// <summary>
		/// Specifies whether or not the user is drag-customizing the form currently.
		/// </summary>
		[DocumentationExcludeAttribute()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public virtual bool DndCustomizing
		{
			get{return (MainFrameBarManager != null && MainFrameBarManager.DndCustomizing);}
		}

        /// <summary>
		/// The item currently being customized with the CustomizationDialog.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public virtual BarItem CustomizingItem
		{
			get
			{
				MainFrameBarManager mainMgr = this.MainFrameBarManager;

				// Child managers store the customizing item on the main frame. This way every form
				// sees the same item, and only the main frame raises CustomizingItemChanged.
				// Children re-raise that event through their own handler.
				if (mainMgr != null && mainMgr != this)
					return mainMgr.CustomizingItem;

				return customizingItem;
			}
			set
			{
				// This compares against the delegated getter, so setting the value that is already
				// current raises no event.
				if (CustomizingItem != value)
				{
					MainFrameBarManager mainMgr = this.MainFrameBarManager;

					if (mainMgr != null && mainMgr != this)
						mainMgr.CustomizingItem = value;
					else
					{
						customizingItem = value;

						OnCustomizingItemChanged(EventArgs.Empty);
					}
				}
			}
		}
		/// <summary>
		///Collection of Bars, representing the toolbars for the corresponding form.
		/// </summary>
		[ Description("Collection of Bars, representing the toolbars for the corresponding form."),
		  CategoryAttribute("Data"),
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		  Editor(typeof(CustDlgEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Bars Bars
		{	
			get	{return barList;}
		}    		
		
		/// <summary>
		/// The list of categories defined in this BarManager, under which the BarItems will be grouped.
		/// </summary>
		[ Description("The list of categories defined in this BarManager, under which the BarItems will be grouped."),
		  LocalizableAttribute(true),
		  CategoryAttribute("Data"),
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		  Editor(typeof(CustDlgEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public System.Collections.ArrayList Categories
		{
			get	{return categories;}
		}
		/// <summary>
		/// The list of BarItems associated with this BarManager.
		/// </summary>
		[ Description("The list of BarItems associated with this BarManager."),
		  CategoryAttribute("Data"),
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BarItems Items
		{
			get	{return barItems;}
		}
		/// <summary>
		/// The ImageList that the BarItems refer to when in small icons mode.
		/// </summary>
		[ Description("The ImageList that the BarItems refer to when in small icons mode."),
		  CategoryAttribute("Appearance")]
		public System.Windows.Forms.ImageList ImageList
		{
			set{imageList = value;}
			get{return imageList;}
		}
		/// <summary>
		/// The ImageList to which the BarItems refer to when in large icons mode.
		/// </summary>
		[ Description("The ImageList to which the BarItems refer to when in large icons mode."),
		  CategoryAttribute("Appearance")]
		public System.Windows.Forms.ImageList LargeImageList
		{
			get{return largeImageList;}
			set{largeImageList = value;}
		}
		/// <summary>
		/// Specifies the categories that should not be shown in the Customization Dialog.
		/// </summary>
		[CategoryAttribute("Behavior"),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Description("Specifies the categories that should not be shown in the Customization Dialog."),
		LocalizableAttribute(true)]
		public Syncfusion.Collections.IntList CategoriesToIgnoreInCustDialog{get{return categoriesToIgnoreInCustDialog;}}

		/// <summary>
		/// Enables or disables LargIcons mode for items in the tool bar.
		/// </summary>
		[ LocalizableAttribute(true),
		  Browsable(false),
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		  Description("Enables or disables LargIcons mode for items in the tool bar."),
		  CategoryAttribute("Appearance"),
		  DefaultValue(false)]
		public virtual bool LargeIcons 
		{
			get
			{
				// Large-icon mode is shared across the application through the main frame. A
				// manager with no separate main frame always reports false and ignores the setter.
				if (MainFrameBarManager != null && MainFrameBarManager != this)
					return MainFrameBarManager.LargeIcons;

				return false;
			}
			set
			{
				if (MainFrameBarManager != null && MainFrameBarManager != this)
					MainFrameBarManager.LargeIcons = value;
			}
		}
		/// <summary>
		/// The Form to which this BarManager is associated with.
		/// </summary>
		[ Description("The Form to which this BarManager is associated with."),
		  CategoryAttribute("Data"),
		  Browsable(false)]
		public virtual System.Windows.Forms.Form Form
		{
			get
			{
				return parentForm;
			}
			set
			{
				// The old form is detached before the new one is attached. This ensures handlers
				// and the registry entry never point at two forms at once. Assigning the same form
				// again does nothing.
				if (parentForm != value)
				{
					if (parentForm != null)
						OnDetachForm();

					parentForm = value;
                    
					if (parentForm != null)
						OnAttachForm();
				}
			}
		}
		/// <summary>
		/// The MainFrameBarManager that handles CalculateSize requests for this BarManager.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public MainFrameBarManager MainFrameBarManager
		{
			get
			{
				// The resolution order is an explicitly assigned main manager, then this manager
				// itself if it is a MainFrameBarManager, then the manager registered for the MDI
				// parent form. The result is null for a standalone form that has no MDI parent.
				if (mainBarManager != null)
					return mainBarManager;

				if (this is MainFrameBarManager)
					return this as MainFrameBarManager;

				if (Form != null && Form.MdiParent != null)
					return GetManagerFrom(Form.MdiParent) as MainFrameBarManager;

				return null;
			}
		}

		/// <summary>
		/// The full type name of the form that was being initialized when EndInit was called at design time.
		/// </summary>
		[Browsable(false)]
		[DocumentationExclude()]
		public string CurrentBaseFormType
		{
			get{return currentInitializingBaseFormType;}
			set{currentInitializingBaseFormType = value;}
		}
		#endregion

		#region Public Methods, only partially important
		[Browsable(false)]
		internal void SetUseHooksForMenus(bool useHooks)
		{
			useHooksForMenus = useHooks;
		}

		/// <summary>
		/// Used to initialize the Customize Dialog at design time.
		/// Internal method, avoid using it.
		/// </summary>
		[DocumentationExclude()]
		public void InitFromDesigner()
		{
			SetUseHooksForMenus(true);
			CustomizationDialog.DesignerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
		}

		private void barList_CollectionChanged(object sender, System.ComponentModel.CollectionChangeEventArgs args)
		{
			SetDirtyOnDesigner();
		}

		/// <summary>
		/// Keeps the shortcut table in step with the item collection. Each key is the integer value
		/// of a Shortcut and maps to exactly one BarItem. A later item with the same shortcut
		/// replaces the earlier one, and removing either of them clears the key for both.
		/// </summary>
		private void barItems_CollectionChanged(object sender, System.ComponentModel.CollectionChangeEventArgs args)
		{
			// Elements that are not BarItems, including null, are ignored. This keeps the cast
			// below from returning null.
			if (!(args.Element is BarItem))
				return;

			if (args.Action == CollectionChangeAction.Add)
			{
				BarItem item = args.Element as BarItem;
				if (item.Shortcut != System.Windows.Forms.Shortcut.None)
					shortcuts[(int)item.Shortcut] = item;
			}
			else if (args.Action == CollectionChangeAction.Remove)
			{
				BarItem item = args.Element as BarItem;
				if (item.Shortcut != System.Windows.Forms.Shortcut.None)
					shortcuts.Remove((int)item.Shortcut);
			}
		}

		/// <summary>
		/// Shortcut changes are handled as a remove followed by an add, so the shortcut table is
		/// re-keyed for this item. The remove runs first because the add would otherwise be undone
		/// when both keys are equal.
		/// </summary>
		private void bar_ItemPropertyChanged(object sender, SyncfusionPropertyChangedEventArgs e)
		{
			SetDirtyOnDesigner();
		}

		private void barItems_ItemPropertyChanged(object sender, SyncfusionPropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Shortcut")
			{
				// Every entry mapped to this item is removed, including one under the old key,
				// before the item is added again under its current Shortcut.
				ArrayList staleKeys = new ArrayList();
				foreach (DictionaryEntry entry in shortcuts)
					if (entry.Value == sender)
						staleKeys.Add(entry.Key);
				foreach (object staleKey in staleKeys)
					shortcuts.Remove(staleKey);
				barItems_CollectionChanged(barItems, new System.ComponentModel.CollectionChangeEventArgs(CollectionChangeAction.Remove, sender));
				barItems_CollectionChanged(barItems, new System.ComponentModel.CollectionChangeEventArgs(CollectionChangeAction.Add, sender));
			}

			SetDirtyOnDesigner();
		}
		private void SetDirtyOnDesigner()
		{
			// The designer is marked dirty only in design mode, so changes made at run time never
			// touch designer state.
			if (DesignMode && Designer != null)
				Designer.SetDirty();
		}

		internal IBarManagerDesigner Designer
		{
			get
			{
				IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

				if (host != null)
					return host.GetDesigner(this) as IBarManagerDesigner;
				else
					return null;
			}
		}
		/// <summary>
		/// Gets the actual Bar on this BarManager corresponding to the given BarID.
		/// </summary>
		[DocumentationExclude()]
		public Bar GetBarFromBarID(BarID barID)
		{
			// An ID refers to a bar only on a form of the same full type name. IDs from other form
			// types always return null. Form must not be null.
			if (barID.formTypeName != Form.GetType().FullName)
				return null;

			foreach (Bar owbBar in Bars)
			{
				if (owbBar.BarName == barID.containerName) 
					return owbBar;
			}

			return null;
		}
		/// <summary>
		/// Gets the actual BarItem on this BarManager corresponding to the given BarItemID.
		/// </summary>
		[DocumentationExclude()]
		public BarItem GetBarItemFromBarItemID(BarItemID barItemID)
		{
			// This follows the same form-type check as GetBarFromBarID, followed by a lookup by
			// item ID.
			if (barItemID.formTypeName != Form.GetType().FullName)
				return null;

			return Items.FindItem(barItemID.barItemID);
		}
		/// <summary>
		/// Gets the actual ParentBarItem on this BarManager corresponding to the given ParentBarItem with the given defaultReturnValue.
		/// </summary>
		public ParentBarItem GetMergedEquivalent(ParentBarItem originalParent, ParentBarItem defaultReturnValue)
		{
			MainFrameBarManager mgr = MainFrameBarManager;

			// Child managers resolve merged equivalents on the main frame, where the merged items
			// are kept. The default is returned when no match exists.
			if (mgr != this && mgr != null)
				return mgr.GetMergedEquivalent(originalParent, defaultReturnValue);

			ParentBarItem retVal = Items.FindItem(originalParent.Text, 1001) as ParentBarItem;
			return (retVal == null) ? defaultReturnValue : retVal;
		}
		/// <summary>
		/// Gets the actual Bar on this BarManager corresponding to the given Bar and usingr the given defaultReturnValue.
		/// </summary>
		public Bar GetMergedEquivalent(Bar originalBar, Bar defaultReturnValue)
		{
			MainFrameBarManager mgr = MainFrameBarManager;

			if (mgr != this && mgr != null)
				return mgr.GetMergedEquivalent(originalBar, defaultReturnValue);

			// The bar is looked up by its name on this manager's own form type.
			Bar retVal = GetBarFromBarID(new BarID(originalBar.BarName, Form.GetType().FullName));

			return (retVal == null) ? defaultReturnValue : retVal;
		}
        /// <summary>
        /// updates the container using a customization helper object.
        /// </summary>
        /// <param name="parentItem"> Parent item object</param>
        /// <param name="source"> BarItem object</param>
        /// <param name="adjacentItem"> BarItem object, which specifies the adjacent item</param>
        /// <param name="updateType"> UpdateType specifies the type of help provide for customization and its data</param>
        /// <param name="updateData"> Object that specifies the data</param>
        /// <param name="keepUpdateInfo"> Boolean value that specifies whether to update or not</param>
		[DocumentationExclude()]
		public void UpdateContainer(IBarItemContainer parentItem, BarItem source, BarItem adjacentItem, UpdateType updateType, object updateData, ref bool keepUpdateInfo)
		{
			// A null source makes the call a no-op. Otherwise the helper is retargeted to
			// parentItem before each operation.
			if (source == null)
				return;

			helper.ParentItem = parentItem;

			switch (updateType)
			{
					//Insert item
				case UpdateType.InsertAfter:
					helper.InsertItem(adjacentItem, source, false, false);
					break;

					//Insert item
				case UpdateType.InsertBefore:
					helper.InsertItem(adjacentItem, source, true, false);
					break;


					//Remove item
				case UpdateType.Remove:
					helper.RemoveItem(source, false);
					break;


					//Grouping
				case UpdateType.ModifiedGrouping:
					// updateData must be a boolean here. True starts a group at the source item,
					// and false removes the group there.
					bool addToggle = (bool) updateData;
					if (addToggle)
						parentItem.BeginGroupAt(source);
					else
						parentItem.RemoveGroupAt(source);
					
					break;


					//Item Properties changed 
				case UpdateType.CustomParentItem:
				case UpdateType.ModifiedPaintStyle:
					return;
			}
		}

		internal bool IsUpdateTypeForItemProperty(UpdateType updateType)
		{
			switch (updateType)
			{
				case UpdateType.ModifiedPaintStyle:
				case UpdateType.ModifiedText:
				case UpdateType.RecentlyUsedItemClicked:
					return true;

				case UpdateType.ModifiedGrouping:
				default:
					return false;
			}
		}
        /// <summary>
        /// Removes the reference of a barItem.
        /// </summary>
        /// <param name="item"> BarItem object</param>
		[DocumentationExclude()]
		public virtual void RemoveReferencesToBarItem(BarItem item)
		{
			// The item is removed from the repository first. Then every bar and every parent item
			// is cleared of it, so no container keeps a reference to it.
			Items.Remove(item);

			foreach (Bar bar in Bars)
				bar.RemoveItem(item);

			foreach (BarItem mergedItem in Items)
			{
				ParentBarItem parent = mergedItem as ParentBarItem;
				if (parent != null)
					parent.RemoveItem(item);
			}
		}

        /// <summary>
        /// Update items with the specified update type.
        /// </summary>
        /// <param name="item"> BarItem object</param>
        /// <param name="updateType"> UpdateType specifies the type of help provide for customization and its data</param>
        /// <param name="updateData"> Object that specifies the data</param>
        /// <param name="keepUpdateInfo"> Boolean value that specifies whether to update or not</param>
		[DocumentationExclude()]
		public void UpdateItem(BarItem item, UpdateType updateType, object updateData, ref bool keepUpdateInfo)
		{
			switch (updateType)
			{
					//Paint style change
				case UpdateType.ModifiedPaintStyle:
					item.PaintStyle = (PaintStyle) updateData;
					break;		

					//Text change
				case UpdateType.ModifiedText:
					item.Text = (string) updateData;
					break;		

					// Recently used item
				case UpdateType.RecentlyUsedItemClicked:
					// The click date is compared against the main frame's reset delay, not this
					// manager's own. For example, with a delay of 100 days, a click recorded 120
					// days ago clears keepUpdateInfo so the stored record can be dropped. An item
					// that is already marked as recently used also clears it, so its record is not
					// kept again.
					if (item.IsRecentlyUsedItem || (DateTime) updateData < DateTime.Now - TimeSpan.FromDays(MainFrameBarManager.PartialMenusResetDelay))
					{
						keepUpdateInfo = false;
						break;
					}

					item.IsRecentlyUsedItem = true;
					break;


					// Grouping
				case UpdateType.ModifiedGrouping:
					return;
			}
		}

		internal void ReplaceBars(Bar oldBar, Bar newBar)
		{
			if (Bars == null)
				return;
            
			// When the old bar is found, the new one takes its index so bar order is preserved.
			// Otherwise the new bar is appended.
			int index = Bars.IndexOf(oldBar);
			if (index != -1)
			{
				Bars.RemoveAt(index);
				Bars.Insert(index, newBar);
			}
			else
				Bars.Add(newBar);
		}

		#endregion
        
		#region Private/Protected Methods
		/// <summary>
		/// Called when a Form is about to be detached from this BarManager.
		/// </summary>
		protected virtual void OnDetachForm()
		{
			// The registry entry is removed while Form still refers to the outgoing form, because
			// the key is that form.
			CleanupOnFormClose();

			Form.Load -= new System.EventHandler(FormLoaded);
			Form.Closed -= new System.EventHandler(FormClosed);
			Form.Disposed -= new EventHandler(FormDisposed);
			// Removing a handler that was never added, as with Layout at design time, is allowed
			// by the event model.
			Form.Layout -= new LayoutEventHandler(Form_Layout);

			// Dispose the CommandBarManager since the form is being detached
			if (commandBarManager != null)
			{
				commandBarManager.Dispose();
				commandBarManager = null;
			}
		}
		/// <summary>
		/// Called when a Form is about to be attached to this BarManager.
		/// </summary>
		protected virtual void OnAttachForm()
		{
			// This registers the form so that GetManagerFromForm and MDI children can find this
			// manager. The registry is static and holds a strong reference to the form until it is
			// detached.
			htFormsVsBarManager[Form] = this;

			Form.Load += new System.EventHandler(FormLoaded);
			Form.Closed += new System.EventHandler(FormClosed);
			Form.Disposed += new EventHandler(FormDisposed);

			formFullName = Form.GetType().FullName;

			// At run time this does not create a command bar manager. CreateCommandBarManager
			// builds one in design mode, and otherwise creation is deferred to FormLoaded or
			// GetCommandBarManager.
			if (commandBarManager == null)
				CreateCommandBarManager();
		}
        /// <summary>
        /// Creates the command bar manager.
        /// </summary>
		[DocumentationExclude()]
		protected virtual void CreateCommandBarManager()
		{
			// At run time a child manager borrows the main frame's command bar manager through
			// GetCommandBarManager; a form without a main frame gets its own once its window
			// exists (from FormLoaded), when its MDI parent, if any, is known.
			if (Form != null && (DesignMode || (Form.IsHandleCreated && MainFrameBarManager == null)))
				commandBarManager = new CommandBarManager(Form, this);
		}
        /// <summary>
        /// Get the Command bar manager associated with this barmanager.
        /// </summary>
		[DocumentationExclude()]
		public CommandBarManager GetCommandBarManager() 
		{ 
			if (commandBarManager == null)
			{
				// The manager creates its own command bar manager only at design time or when it
				// is the main frame. Other managers return the main frame's instance and do not
				// cache it, and without a main frame the result is the one built in FormLoaded.
				if (DesignMode || MainFrameBarManager == this)
					CreateCommandBarManager();
				else if (MainFrameBarManager != null)
					return MainFrameBarManager.GetCommandBarManager(); 
			}
                
			return commandBarManager; 
		}
		/// <summary>
		/// Gets the CommandBar on this form corresponding to the specified Bar.
		/// </summary>
		public CommandBar GetBarControl(Bar bar)
		{
			if (commandBarManager != null)
				return commandBarManager.GetCommandBarFromBar(bar);

			return null;
		}
		/// <summary>
		/// Is only used internally, avoid use it.
		/// </summary>
		[DocumentationExclude()]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public virtual void RefreshCommandBarsAfterDesignerLoad()
		{
			// The bars are removed and then reattached and shown, so that controls created before
			// the designer finished loading are rebuilt from the loaded state.
			commandBarManager.RemoveBars(this, false);

			AttachCommandBarsOfForm(Form, true, false);

			commandBarManager.GetCommandBarController().ResetDockBarZOrder();
		}

        /// <summary>
        /// Attach command bars of the form.
        /// </summary>
        /// <param name="form">Form object</param>
        /// <param name="show">Boolean value specifies whether to show or not.</param>
        /// <param name="hideImmediately">Boolean value specifies whether to hide immediately.</param>
		[DocumentationExclude()]
		public virtual void AttachCommandBarsOfForm(Form form, bool show, bool hideImmediately)
		{
			commandBarManager.AttachBars(GetManagerFrom(form));

			if (show)
				commandBarManager.ShowBars(GetManagerFrom(form));
			else
				commandBarManager.HideBars(GetManagerFrom(form), hideImmediately);
		}

		private void MainBarManager_CustomizingItemChanged(object sender, EventArgs args)
		{
			OnCustomizingItemChanged(args);
		}

		private void MainBarManager_PropertyChanged(object sender, SyncfusionPropertyChangedEventArgs args)
		{
			OnPropertyChanged(args);
		}
        /// <summary>
        /// Invoked whenever the attached Form is loaded.
        /// </summary>
		[DocumentationExclude()]
		public virtual void FormLoaded(object sender, EventArgs e)
		{
			if (Form == null)
				return;

			// if this is not from the Designer, initialize the High Priority MsgFilter
			if (!DesignMode)
				highPriorityFilter = new HighPriorityFilter(this);
			
			// Bind to the MainFrameBarManager's PropertyChanged, CustomizingItemChanged events if 
			// this bar is added on this form and the BarManager is not the MainFrameBarManager
			if (!DesignMode && this.MainFrameBarManager != this && this.MainFrameBarManager != null)
			{
				this.MainFrameBarManager.CustomizingItemChanged += new System.EventHandler(MainBarManager_CustomizingItemChanged);
				this.MainFrameBarManager.PropertyChanged += new SyncfusionPropertyChangedEventHandler(MainBarManager_PropertyChanged);
			}

			// create the CommandBarManager at load time if it has not been created yet
			if (commandBarManager == null)
				CreateCommandBarManager();

			// if the form is not an Mdi container, automatically show main menus that the user has added to this bar.
			// this has the effect that all the bars added to this form automatically show up on the form.
			if (commandBarManager != null)
				commandBarManager.ShowMainMenusAutomatically = DesignMode | !Form.IsMdiContainer;
		}
        /// <summary>
        /// Invoked whenever the attached Form is closed.
        /// </summary>
		[DocumentationExclude()]
		protected void FormClosed(object sender, System.EventArgs e)
		{
			if(Form == null)
				return;

			if (highPriorityFilter != null)
			{
				highPriorityFilter.Dispose();
				highPriorityFilter = null;
			}

			// A form without a main frame has nothing to unbind from or report to.
			if (this.MainFrameBarManager == null)
				return;

			// Unbind from the MainFrameBarManager's PropertyChanged, CustomizingItemChanged events if 
			// this bar is added on this form and the BarManager is not the MainFrameBarManager
			if (this.MainFrameBarManager != this)
			{
				this.MainFrameBarManager.CustomizingItemChanged -= new System.EventHandler(MainBarManager_CustomizingItemChanged);
				this.MainFrameBarManager.PropertyChanged -= new SyncfusionPropertyChangedEventHandler(MainBarManager_PropertyChanged);
			}

			// Every close is reported to the main frame, including when this manager is the main
			// frame.
			this.MainFrameBarManager.OnFormClosed(sender as Form);
		}
        /// <summary>
        /// Invoked whenever the attached Form is refreshed.
        /// </summary>
		protected void Form_Layout(object sender, LayoutEventArgs levent)
		{
			// The handler unsubscribes on its first call. The z-order reset therefore runs once,
			// after the first layout at run time, and not on every layout.
			Form.Layout -= new LayoutEventHandler(Form_Layout);
		
			if (commandBarManager != null)
				commandBarManager.GetCommandBarController().ResetDockBarZOrder();
		}
        /// <summary>
        /// Called before removal of form from barmanager and command bar manager.
        /// </summary>
		internal void CleanupOnFormClose()
		{
			htFormsVsBarManager.Remove(Form);
		}
        /// <summary>
        /// Disposes the Form.
        /// </summary>
		[DocumentationExclude()]
		protected void FormDisposed(object sender, System.EventArgs e)
		{
			// Disposing the form disposes this manager. That in turn sets Form to null and
			// detaches all form handlers.
			Dispose();
		}

		internal bool IsDummyManager()
		{
			return MainFrameBarManager != null && MainFrameBarManager.IsDummyManager(this);
		}
		/// <summary>
		/// Imports a list of BarItems from another place.
		/// </summary>
		public void ImportBarItems(IBarItemsRepository sourceRepository)
		{
			BarItemsImporter helper = CreateImporter();
			helper.ImportItems(sourceRepository, this);
		}
        /// <summary>
        /// Internally create the Importer class.
        /// </summary>
		protected BarItemsImporter CreateImporter()
		{
			return new BarItemsImporter();
		}
		[DocumentationExcludeAttribute()]
		protected virtual BarManager GetManagerFrom(Form form)
		{
			// The manager returns itself for its own form. Other forms are looked up in the static
			// registry, which gives null for unregistered forms.
			if (Form == form)
				return this;

			return GetManagerFromForm(form);
		}

		/// <summary>
		/// Returns the BarManager instance of the given form regardless of whether it has been
		/// merged into the MainFrame's BarManager or not. Returns null if the form doesn't have
		/// a BarManager attached to it.
		/// </summary>
		/// <remarks>This method should be used when you're looking to get the BarManager for the
		/// given form. See MainFrameBarManager's GetBarManagerFrom for the way to use this method.
		/// </remarks>
		public static BarManager GetManagerFromForm(Form form)
		{
			BarManager retVal = htFormsVsBarManager[form] as BarManager;
			return retVal;
		}
        
		[DocumentationExclude()]
		public virtual bool ProcessCmdKey(ref Message msg, System.Windows.Forms.Keys keyData)
		{
			// Shortcuts are never handled while customizing or while a popup is open. The call is
			// also skipped unless the key holds a modifier or an F1–F12 bit. For example, a plain
			// letter key falls through to normal form handling, while Ctrl+S goes on to the
			// lookup.
			if (Customizing || (keyData & ShortcutMask) == Keys.None || PopupManager.ActivePopupClient != null)
				return false;

			return ProcessShortcut(keyData);
		}

		[DocumentationExclude()]
		public virtual bool ProcessShortcut(System.Windows.Forms.Keys key)
		{
			// A shortcut fires only when this manager's form is the active form, or when it is the
			// active MDI child of the active container. This stops two open forms that define the
			// same key from both reacting.
			if (shortcuts[(int)key] != null && Form != null &&
				(Form.ActiveForm == Form || (Form.ActiveForm != null && Form.ActiveForm.IsMdiContainer && Form.ActiveForm.ActiveMdiChild == Form)))
			{
				BarItem item = shortcuts[(int)key] as BarItem;
				// A disabled item still consumes the lookup but returns false, so the key goes on
				// to normal processing.
				if (item.Enabled)
				{
					item.PerformClick();
					return true;
				}
			}

			return false;
		}
		#endregion

		#region Some not so vital Public Methods
		/// <summary>
		/// Template method to set the start of the Customization process to <keyword>start</keyword>.
		/// </summary>
		public void Customize(bool start)
		{
			// Starting customization requires EnableCustomizing or design mode. Stopping is always
			// allowed.
			if (start && !(EnableCustomizing | DesignMode))
				return;

			if (start)
			{
				if (!Customizing)
					Customize(null);
			}
			else
			{
				if (Customizing)
				{
					if (IsCustomizationDialogCreated && CustomizationDialog.Visible)
						CustomizationDialog.Close();
				}
                
				// Popups are hidden on every stop request, even when no dialog was open.
				HidePopups();
			}
		}
		/// <summary>
		/// Begins the process of customization with the given IDesignerHost.
		/// </summary>
		[DocumentationExclude()]
		public void Customize(IDesignerHost designerHost)
		{
			if (!(EnableCustomizing | DesignMode))
				return;

			// This prevents a second Show and a duplicate CustomizationBegin while the dialog is
			// already open.
			if (CustomizationDialog.Visible)
				return;

			CustomizationDialog.DesignerHost = designerHost;
			CustomizationDialog.Owner = Form;

			// The begin event is raised before Show, so handlers can prepare state that the dialog
			// will read.
			OnBeginCustomization(EventArgs.Empty);

			CustomizationDialog.Show();
		}

		internal void HidePopups()
		{
			if (Syncfusion.Windows.Forms.PopupManager.ActivePopupClient != null)
				Syncfusion.Windows.Forms.PopupManager.ActivePopupClient.HidePopup(PopupCloseType.All);
		}
		/// <summary>
		/// Gets a value indicating whether the dragging must be allowed for the specified item.
		/// </summary>
		[DocumentationExclude()]
		public bool CanStartDragging(BarItem item)
		{
			return true;
		}
		/// <summary>
		/// Gets all the BarItems in the given category, including the factory items, parents, and leaves.
		/// </summary>
		/// <example>
		/// The following code gets all the BarItems in the second category of the Bar owner component's BarManager:
		/// 
		/// <code language="C#">
		/// this.owner.barManager.GetItemsInCategory(1);
		/// </code>
		/// 
		/// <code language="VB.NET">
		/// Me.owner.barManager.GetItemsInCategory(1)
		/// </code>
		/// </example>
		public BarItems GetItemsInCategory(int categoryIndex)
		{
			// This builds a new collection that shares the item instances. An index with no items
			// returns an empty collection.
			BarItems items = new BarItems();

			foreach (BarItem item in Items)
			{
				if (item.CategoryIndex == categoryIndex)
					items.Add(item);
			}

			return items;
		}
		#endregion

		#region Events

		/// <summary>
		/// The event is fired whenever user adds/removes a BarControl (CommandBar or MenuCommandControl) on this BarManager's attached form.
		/// </summary>
		public event BarControlBindingChangedEventHanlder BarControlBindingChanged;
		/// <summary>
		///The event is fired whenever this BarManager's CustomizingItem property is changed
		/// </summary>
		public event EventHandler CustomizingItemChanged;
		/// <summary>
		/// The event is fired whenever a BarManager's property is changed.
		/// </summary>
		public event Syncfusion.ComponentModel.SyncfusionPropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// The event fires whenever the start of the Customization process for this BarManager begins.
		/// </summary>
		public event EventHandler CustomizationBegin;
		/// <summary>
		/// The event fires whenever the end of the Customization process for this BarManager happens.
		/// </summary>
		public event EventHandler CustomizationDone;
		/// <summary>
		///Occurs whenever a BarItem is clicked (occurs at the same time as the Click event for the specific item), but while any 'live' custom shortcuts (from other applications installed in the OS) are still hooked.
		/// </summary>
		public event BarItemClickedEventHandler ItemClicked; 
		#endregion

		#region Internal
		/// <summary>
		/// Sets the whole barmanager to one provided.
		/// </summary>
		public void CopyTo(BarManager barManager)
		{
			barManager.ShowItemsInCustomizationDialog = ShowItemsInCustomizationDialog;
			barManager.PartialMenusResetDelay = PartialMenusResetDelay;
			barManager.UsePartialMenus = UsePartialMenus;
			barManager.EnableCustomizing = EnableCustomizing;
			barManager.ExpandPartialMenusAfterDelay = ExpandPartialMenusAfterDelay;
			barManager.FormName = FormName;
			// LargeIcons only takes effect when the target has a separate main frame manager.
			barManager.LargeIcons = LargeIcons;

			foreach (string category in Categories)
				barManager.Categories.Add(category);

			foreach (int cat in CategoriesToIgnoreInCustDialog)
				barManager.CategoriesToIgnoreInCustDialog.Add(cat);

			if (ImageList != null)
			{
				// Images are copied through ImageStream into new lists owned by the target's
				// components. Categories and ignored categories are appended, so any existing
				// entries in the target remain.
				barManager.ImageList = new System.Windows.Forms.ImageList();
				barManager.ImageList.ImageStream = ImageList.ImageStream;
                
				barManager.components.Add(barManager.ImageList);
			}
			if (LargeImageList != null)
			{
				barManager.LargeImageList = new System.Windows.Forms.ImageList();
				barManager.LargeImageList.ImageStream = LargeImageList.ImageStream;

				barManager.components.Add(barManager.LargeImageList);
			}
		}

        /// <summary>
        /// Fires the event when the binding for BarControl changes.
        /// </summary>
        /// <param name="args">BarControlBindingChangedArgs class</param>
		protected internal virtual void OnBarControlBindingChanged(BarControlBindingChangedArgs args)
		{
			if (BarControlBindingChanged != null)
				BarControlBindingChanged(this, args);
		}
        /// <summary>
        /// Fires the event when the customizing item changes.
        /// </summary>
        /// <param name="args">EventArgs class</param>
		protected virtual void OnCustomizingItemChanged(EventArgs args)
		{
			if (CustomizingItemChanged != null)
				CustomizingItemChanged(this, args);
		}
        /// <summary>
        /// Fires when the property changes.
        /// </summary>
        /// <param name="args">SyncfusionPropertyChangedEventArgs class</param>
		protected virtual void OnPropertyChanged(SyncfusionPropertyChangedEventArgs args)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, args);
		}
        /// <summary>
        /// Fires when the customization has been started.
        /// </summary>
        /// <param name="args">EventArgs class</param>
		protected internal virtual void OnBeginCustomization(EventArgs args)
		{
			if (CustomizationBegin != null)
				CustomizationBegin(this, args);
		}
        /// <summary>
        /// Fires when customization is done.
        /// </summary>
        /// <param name="args">EventArgs class</param>
		protected internal virtual void OnCustomizationDone(EventArgs args)
		{
			// Popups are closed before listeners are notified that customization has ended.
			HidePopups();

			if (CustomizationDone != null)
				CustomizationDone(this, args);
		}
        /// <summary>
        /// Fires when items are clicked.
        /// </summary>
        /// <param name="args">BarItemClickedEventArgs class</param>
		protected internal virtual void OnItemClicked(BarItemClickedEventArgs args)
		{
			if (ItemClicked != null)
				ItemClicked(this, args);
		}
		#endregion
	}
	#endregion
}
