/*
 * Manages the menus and toolbars of an application's main form and, for an MDI parent, merges the
 * bars of registered MDI child form types into shared merged bars. Loaded forms are kept in one
 * list per form type name. Entry 0 of each list is the form whose bars are currently in use:
 * either the active child instance or a hidden dummy instance created when the type was
 * registered. User customizations are recorded as BarUpdateInfo entries keyed by item ID and form
 * type name, kept in updateInfoList, replayed into each form's manager, and persisted through
 * AppStateSerializer. Activation events move a form to the front of its list and rebind merged bar
 * items to it through UpdateBars and RefreshContainer. A message filter swallows input outside
 * customization surfaces while customizing, and turns Alt or F10 releases into main menu keyboard
 * navigation.
 */
namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Data;
	using System.Windows.Forms;
	using System.Reflection;
	using System.Text;
	using Syncfusion.Runtime.Serialization;
	using System.ComponentModel.Design.Serialization;
	using Syncfusion;

	using Syncfusion.ComponentModel;
	using Syncfusion.Documentation;
	using Syncfusion.Windows.Forms;
	using Syncfusion.Windows.Forms.Tools;
	using Syncfusion.Windows.Forms.Tools.XPMenus.Helpers;
	using Syncfusion.Windows.Forms.Tools.XPMenus;
	using Syncfusion.Windows.Forms.Tools.XPMenus.MultiDoc;
	
	/// <summary>
	///	  This represents the "Main-Frame" of the application, for a non-MDI or MDI Form.
	///	  It manages the menus and toolbars of the main form and, for MDI Forms, merges the
	///	  bars of the registered MDI child form types.
	///	</summary>
	[ToolboxItem(true)]
	[TypeConverter("Syncfusion.Windows.Forms.Tools.Design.BarManagerConverter, Syncfusion.Tools.Design, Version=1.5.1.1, Culture=neutral, PublicKeyToken=3d67ed1f87d44c89")]
	[ToolboxBitmap(typeof(Syncfusion.Windows.Forms.Tools.TabControlExt), "ToolboxIcons.MainFrameBarManager.ico")]
	public class MainFrameBarManager : BarManager, IMessageFilter
	{
		/// <summary>
		/// Registry or isolated-store key under which updateInfoList, the list of recorded
		/// customizations, is saved and loaded.
		/// </summary>
		static readonly string CustomizedBarSettingsLabel = "CustomizedBarSettings";
		/// <summary>
		/// Key under which the per-bar item visibility table barItemVisibilityInBars is saved and
		/// loaded.
		/// </summary>
		static readonly string BarItemsVisibilityInBarLabel = "BarItemsVisibilityInBar";
		CustomizationPanel custPanel;
		
		/// <summary>
		/// Ordered BarUpdateInfo records of user customizations, replayed in list order into form
		/// managers. StoreUpdateInfo appends records, except recently-used clicks, which it inserts
		/// at the front.
		/// </summary>
		ArrayList updateInfoList;
		/// <summary>
		/// Maps a form type's full name to an ArrayList of loaded forms of that type. Entry 0 is
		/// the form whose bars are in use for that type, kept there by BringFormToFront and
		/// OnFormDeactivated. The main form's own type also gets an entry, in OnAttachForm.
		/// </summary>
		Hashtable formsByTypeName;
		/// <summary>
		/// Forms that have been through OnFormActivated; the value is only a marker. A missing
		/// entry marks a first activation, which replays recorded customizations into that form.
		/// </summary>
		Hashtable activatedForms;
		/// <summary>
		/// Two-level table: a bar key (BarID string) maps to a Hashtable of item keys (BarItemID
		/// strings) to bool. It holds visibility overrides that differ from the item's own Visible
		/// value.
		/// </summary>
		Hashtable barItemVisibilityInBars;
		EventHandler ee;
		/// <summary>
		/// Raised by the ActiveForm setter, and only when the value actually changes.
		/// </summary>
		internal event EventHandler ActiveFormChanged {
		    add { ee += value; }
		    remove { ee -= value; }
		}    		

		/// <summary>
		/// Merged bars by bar name. MdiChildAdded uses it to drop those bars of a new child that a
		/// merged bar already covers.
		/// </summary>
		Hashtable htBarNameVsMergedBars = new Hashtable();
		protected bool largeIcs = false;
		Bar mainMenuBar = null;
		bool dndCustomizing = false;
		/// <summary>
		/// Created in Init, but attached to the main window only in OnBeginCustomization.
		/// </summary>
		MainFormWndSubclass mainWndSubclass = null;
		bool autoLoadToolBarPositions = true;
		/// <summary>
		/// Set by OnBeginCustomization and cleared by OnCustomizationDone. PreFilterMessage reads
		/// it to decide whether to swallow mouse and keyboard input.
		/// </summary>
		bool cachedCustomizingState = false;
		bool themesEnabled = false;
		bool autoPersistCustomization = true;
		/// <summary>
		/// All MergedBar instances built by InitMergedBars, including the merged main menu bar in
		/// MDI mode. An empty list means the merged bars have not been built yet.
		/// </summary>
		ArrayList mergedBars = new ArrayList();
		/// <summary>
		/// The child whose bars are loaded. It is changed only through the LatestActiveMdiChild
		/// setter, so that deactivation and activation run on every change.
		/// </summary>
		Form latestActiveMdiChild = null;
		/// <summary>
		/// The form reported by ActiveForm: the active MDI child, or the main form.
		/// </summary>
		Form currentActiveForm = null;
		[DocumentationExcludeAttribute]
		public bool ignoreNextAltKeyUp = false;
		/// <summary>
		/// Counts live instances of MDI child types that MdiChildAdded registered automatically
		/// rather than RegisterMdiChildTypes. A type name's presence here is what marks the type as
		/// auto-registered.
		/// </summary>
		Hashtable htUnregisteredChildTypesVsInstanceCount = new Hashtable();

		/// <summary>
		/// An internal mechanism to store the windows.Form form whose bars are currently 
		/// loaded into the commandbarmanager for display.
		/// </summary>
		private Form LatestActiveMdiChild
		{
			get
			{
				return latestActiveMdiChild;
			}

			set
			{
				// Bars are locked around the swap, so deactivating the old child and activating
				// the new one are laid out together. The old child updates bars only when there is
				// no new child or the new one has no manager. Otherwise OnFormActivated of the new
				// child calls UpdateBars itself.
				if (latestActiveMdiChild != value)
				{
					this.commandBarManager.LockBars();

					if (latestActiveMdiChild != null)
					{
						OnFormDeactivated(latestActiveMdiChild, (value == null ||
							GetManagerFrom(value) == null));
					}

					latestActiveMdiChild = value;

					if (latestActiveMdiChild != null)
					{
						OnFormActivated(latestActiveMdiChild);
					}

                    this.commandBarManager.UnLockBars();
				}
			}
		}

		internal Form ActiveForm
		{
			get{return currentActiveForm;}
			set
			{
				// Listeners of ActiveFormChanged are notified only on a real change; assigning the
				// same form raises nothing.
				if(currentActiveForm != value)
				{
					currentActiveForm = value;

					if(ee != null)
						ee(this, new EventArgs());
				}
			}
		}

		[DocumentationExcludeAttribute]
		protected override void InitCustomizationDialog()
		{
			// The dialog is created once, on demand. A panel assigned earlier through
			// CustomizationPanel is passed on at creation; later assignments go through the
			// property setter.
			if (_customizationDlg == null)
			{
				this._customizationDlg = new BarCustomizationDialog(this);
				if(custPanel != null)
					_customizationDlg.SetCustomizationPanel(custPanel);
			}
		}

		[DocumentationExcludeAttribute]
		public bool IsBarItemVisibilityPrefAvailable(BarItem item, Bar bar)
		{
			// Returns false for a bar whose manager has no form, because both keys below need the
			// form's type name.
			Form childForm = bar.Manager.Form;

			if(childForm == null)
				return false;

			BarID barID = new BarID(bar.BarName, childForm.GetType().FullName);
			string barKey = barID.ToString();

			BarItemID barItemID = new BarItemID(item.ID, childForm.GetType().FullName);
			string itemKey = barItemID.ToString();

			// True only when an override is stored for this item in this bar, whatever its value.
			Hashtable barItems = (Hashtable)barItemVisibilityInBars[barKey];
			return (barItems != null && barItems[itemKey] != null);
		}

		[DocumentationExcludeAttribute]
		public bool ShouldDrawVisibleInBar(BarItem item, Bar bar)
		{
			BarID barID = new BarID(bar.BarName, bar.Manager.Form.GetType().FullName);
			string barKey = barID.ToString();

			BarItemID barItemID = new BarItemID(item.ID, bar.Manager.Form.GetType().FullName);
			string itemKey = barItemID.ToString();

			// Example: the item's Visible is false but the table holds true for this bar and item,
			// so the item is drawn in this bar. With no entry, the item's own Visible decides.
			Hashtable barItems = (Hashtable)barItemVisibilityInBars[barKey];
			if(barItems!=null && barItems[itemKey] != null)
			{
				return (bool)barItems[itemKey];
			}

			return item.Visible;
		}

		[DocumentationExcludeAttribute]
		public void SetUserVisibilityPreferenceInBar(BarItem barItem, Bar bar, bool forceVisible)
		{
			BarID barID = new BarID(bar.BarName, bar.Manager.Form.GetType().FullName);
			string barKey = barID.ToString();

			BarItemID barItemID = new BarItemID(barItem.ID, bar.Manager.Form.GetType().FullName);
			string itemKey = barItemID.ToString();

			Hashtable barItems = (Hashtable)barItemVisibilityInBars[barKey];
			// An override is stored only when it differs from the item's own Visible. A call in
			// the opposite direction removes the existing override rather than storing its
			// opposite. Example: Visible is false. forceVisible true stores true; a later call
			// with false finds true and removes it, so the item falls back to hidden.
			if(forceVisible)
			{
				//set pref always visible if not already specified.
				//or if already specified and always visible, clear it.

				if(barItems != null && barItems[itemKey]!=null) {
					if((bool)barItems[itemKey] == false)
						barItems.Remove(itemKey);
				} else {
					if(barItem.Visible == false) {
						// The per-bar table is created only when the first override for that bar
						// is stored.
						if(barItems==null)
							barItemVisibilityInBars[barKey] = barItems = new Hashtable();

						barItems[itemKey] = true;
					}
				}
			}
			else  //vice versa
			{
				if(barItems != null && barItems[itemKey]!=null) {
					if((bool)barItems[itemKey] == true)
						barItems.Remove(itemKey);
				} else {
					if(barItem.Visible == true) {
						if(barItems==null)
							barItemVisibilityInBars[barKey] = barItems = new Hashtable();

						barItems[itemKey] = false;
					}
				}
			}
		}
		
		public MainFrameBarManager()
		{
		}


        /// <summary>
		/// Creates a new Command Bar Manager object associated with an existing Form
		/// </summary>
        ///<param name="form">Existing Form</param>
		public MainFrameBarManager(Form form)
		: base(form)
		{
		}
		
		/// <summary>
		/// Creates a new Command Bar Manager object associated with an existing Form
		/// </summary>
        ///<param name="form">Existing Form</param>
        ///<param name="container">A container object</param>
		public MainFrameBarManager(IContainer container, Form form)
			: this(form)
		{
			// Adding the manager to the container lets the container dispose it together with its
			// other components.
			if (container != null)
				container.Add(this);
		}

		/// <summary>
		/// Initializes the member data (overridden from BarManager).
		/// </summary>
		protected override void Init()
		{
			base.Init();
			updateInfoList = new ArrayList();
			formsByTypeName = new Hashtable();
			activatedForms = new Hashtable();
			barItemVisibilityInBars = new Hashtable();
			// The tables this class adds are allocated after the base has initialized its own
			// members.
			mainWndSubclass = new MainFormWndSubclass();
		}

		[DefaultValue(null)]
		[Browsable(false)]
		public CustomizationPanel CustomizationPanel
		{
			get
			{
				return custPanel;
			}
			set
			{
				custPanel = value;
				// A dialog that already exists gets the new panel at once; otherwise
				// InitCustomizationDialog passes it on when the dialog is created.
				if(_customizationDlg != null)
					_customizationDlg.SetCustomizationPanel(custPanel);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (mainWndSubclass != null)
                    mainWndSubclass.Active = false;

				// Dummy forms are created by this manager through reflection and are never shown,
				// so the manager disposes them itself. They are recognized by their "Dummy Form"
				// caption.
				foreach(ArrayList forms in formsByTypeName.Values)
				foreach(Form childForm in forms)
				{
					if(childForm.Text == "Dummy Form")
						childForm.Dispose();
				}
			}
			base.Dispose(disposing);
		}
				
		/// <summary>
		///	Turns the use of Windows XP themes ON and OFF.
		/// </summary>
		[DefaultValue(false)]
		[Category("Appearance")]
		[Description("Specifies whether or not to use themes to draw certain portions of the menus and toolbars.")]
		public bool ThemesEnabled{
			get{return themesEnabled;}
			set{
				if(themesEnabled != value)
				{
					// The old value is kept for the property-changed notification.
					bool saveThemesEnabled = themesEnabled;

					themesEnabled = value;
					// Every bar lacking RotateWhenVertical gets the flag, whether themes are being
					// turned on or off; bars that already carry it are left unchanged.
					foreach(Bar bar in (ArrayList)Bars)
						if((bar.BarStyle & BarStyle.RotateWhenVertical) <= 0)
                            bar.BarStyle |= BarStyle.RotateWhenVertical;

					OnPropertyChanged(new SyncfusionPropertyChangedEventArgs(
		                    PropertyChangeEffect.InvalidateLayout, "ThemesEnabled",
		                    saveThemesEnabled, themesEnabled));
				}
			}
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override bool Customizing
        {
            get
            {
                // Reports true while a drag-and-drop session runs, even when the base
                // customization mode is off.
                if(dndCustomizing)
                    return dndCustomizing;

                return base.Customizing;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DocumentationExcludeAttribute]
        [Browsable(false)]
        public override bool DndCustomizing
        {
            get
            {
                return dndCustomizing;
            }
        }

        [DocumentationExcludeAttribute]
        public void StartDragAndDropCustomizing(Syncfusion.Windows.Forms.IPopupChild popupChild)
        {
            // Does nothing unless customizing is enabled or the component is in design mode.
            if(!(EnableCustomizing | DesignMode))
                return;

            // If Alt is held when dragging starts, its later key-up must not open the main menu,
            // so the next Alt key-up is flagged to be ignored.
            if((Control.ModifierKeys & Keys.Alt) > 0)
                ignoreNextAltKeyUp = true;

            dndCustomizing = true;
            // The popup child becomes the current popup client before the begin-customization
            // event fires.
            Syncfusion.Windows.Forms.PopupManager.SetCurrentPopupClient(popupChild, true, false);

            this.OnBeginCustomization(EventArgs.Empty);
        }

		[DocumentationExcludeAttribute]
        public void EndDragAndDropCustomizing()
        {
            // Ends the session and raises CustomizationDone only when a drag-and-drop session is
            // running, so extra calls do nothing.
            if(dndCustomizing)
            {
                dndCustomizing = false;
                this.OnCustomizationDone(EventArgs.Empty);
            }
        }

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(false)]
		public override bool LargeIcons
		{
			get
			{
				return largeIcs;
			}

			set
			{
				// At run time the new value is not assigned here but recorded as a customization.
				// RecordCommon replays it into the main manager, where UpdateUserChangeIn sets
				// largeIcs, and it is saved with the other records. Only design mode assigns the
				// field directly.
				if (largeIcs != value)
				{
					bool prevVal = largeIcs;
					if (!DesignMode)
						RecordCommon(null, null, null, UpdateType.LargeIcons, value);
					else
						largeIcs = value;
					
					OnPropertyChanged(new SyncfusionPropertyChangedEventArgs(
						PropertyChangeEffect.InvalidateLayout, "LargeIcons",
						prevVal, largeIcs));
				}
			}
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public ArrayList DetachedCommandBars
        {
            get
            {
                // The command bar manager is created on demand. CreateCommandBarManager makes none
                // without a form, in which case null is returned.
                if(commandBarManager == null)
                    CreateCommandBarManager();

                if(commandBarManager!=null)
                    return commandBarManager.DetachedCommandBars;

                return null;
            }
        }


        /// <summary>
        /// Turns Auto-Loading of State ON and OFF
        /// </summary>
        [Description("Specifies whether or not to automatically load the persisted toolbar positions when the application is restarted.")]
        [DefaultValue(true)]
        [Category("Persistance")]
        public virtual bool AutoLoadToolBarPositions
        {
            get {return autoLoadToolBarPositions;}
            set {
                // The command bar manager is told of the change only if it already exists.
                if(autoLoadToolBarPositions != value) {
                    autoLoadToolBarPositions = value;
                    if(commandBarManager != null)
                        commandBarManager.LoadCommandBarState_Changed();
                }
            }
        }


		[DefaultValue(true)]
		[Category("Persistance")]
		public virtual bool AutoPersistCustomization
		{
			get{return autoPersistCustomization;}
			set{
                if(autoPersistCustomization != value)
                {
                    autoPersistCustomization = value;
                }
			}
		}

        private void UpdateCachedCustomizationSettings(SerializeMode mode, object persistpath)
        {
            // Runs only when automatic persistence is off, outside design mode, and outside
            // devenv.exe. It then writes null under both keys, so earlier saved customizations are
            // not loaded again.
            if(!autoPersistCustomization && !DesignMode 
                && Application.ExecutablePath.IndexOf("devenv.exe") < 0)
            {
                AppStateSerializer stateSerializer = AppStateSerializer.GetInstance();

                // Registry mode with a null path uses the shared serializer instance; any other
                // combination goes through the isolated-store helpers with the given path.
                if(mode == SerializeMode.Registry && persistpath == null)
                {
                    stateSerializer.SerializeObject(CustomizedBarSettingsLabel, null);
                    stateSerializer.SerializeObject(BarItemsVisibilityInBarLabel, null);
                }	
                else
                {
                    AppStateSerializer.SerializeIsolatedObject(mode, persistpath,
                        CustomizedBarSettingsLabel, null);
                    AppStateSerializer.SerializeIsolatedObject(mode, persistpath,
                        BarItemsVisibilityInBarLabel, null);
                }
            }
        }

		/// <summary>
		/// Enables Partial Command Bar menus
		/// </summary>
		/// 
		[Category("Behavior")]
		[DefaultValue(true)]
		public override bool UsePartialMenus
		{
			get
			{
				return partialMenusMode;
			}
			set
			{
				if (partialMenusMode != value)
				{
					// As with LargeIcons, a run-time change is recorded and applied through
					// UpdateUserChangeIn; only design mode assigns the field directly.
					if (!DesignMode)
					{
						RecordCommon(null, null, null, UpdateType.UsePartialMenus, value);
					}
					else
						partialMenusMode = value;
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public ArrayList ChildManagers
		{
			get
			{
				// Collects the manager of the front form of each registered type, skipping the
				// list whose front form is the main form. A new list is built on every call.
				ArrayList managers = new ArrayList();
				foreach(ArrayList forms in formsByTypeName.Values)
				{
					if(forms[0] != Form) // ignoring the main form
					{
						BarManager manager = GetManagerFrom(forms[0] as Form);
						if(manager != null)
							managers.Add(manager);
					}
				}
				return managers;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Bar MainMenuBar
		{
			get
			{
				// The bar cached by InitMainMenuBar comes first. Otherwise the first bar of this
				// manager flagged IsMainMenu is returned, or null.
				if (mainMenuBar != null)
					return mainMenuBar;

				foreach (Bar bar in (ArrayList)Bars)
					if ((bar.BarStyle & BarStyle.IsMainMenu) > 0)
						return bar;

				return null;
			}
		}

		[Browsable(false)]
        [DocumentationExcludeAttribute]
		public event DockBarPaintEventHandler DrawDockBarBackground;

		[Browsable(false)]
		[DocumentationExcludeAttribute]
		protected internal virtual bool OnDrawDockBarBackground(DockBarPaintEventArgs args)
		{
			// Returns true only when a handler was present and invoked.
			if (DrawDockBarBackground != null) 
			{
				DrawDockBarBackground(this, args);
				return true;
			}
			return false;
		}

		internal bool IsDummyManager(BarManager manager)
		{
			// A manager is a dummy manager when its form is the hidden dummy instance registered
			// for that form's type.
			if(manager.Form != null && manager.Form == GetDummyFormOfType(manager.Form.GetType())) {
				return true;
			}
			return false;
		}

		ArrayList GetLoadedFormsOfType(Type formType)
		{
			// Creates and stores an empty list on first request, so this method never returns
			// null.
			ArrayList formsOfType = formsByTypeName[formType.FullName] as ArrayList;
			if(formsOfType == null) {
				formsOfType = new ArrayList();
				formsByTypeName[formType.FullName] = formsOfType;
			}
			return formsOfType;
		}
	
		Form GetDummyFormOfType(Type formType)
		{
			ArrayList formsOfType = formsByTypeName[formType.FullName] as ArrayList;
			// The dummy is found by the "Dummy Form" caption that InitDummyForm sets; null is
			// returned if the list holds no such form.
			foreach(Form form in formsOfType) {
				if(form.Text == "Dummy Form")
					return form;
			}
			return null;
		}

		void InitDummyForm(Form form)
		{
			// Called for a type that is not yet in the table, so the dummy becomes entry 0 of a
			// new list. Its bars serve the type until a real instance is activated.
			ArrayList allOfType = GetLoadedFormsOfType(form.GetType());
			allOfType.Add(form);

			form.Text = "Dummy Form";
			BarManager manager = GetManagerFrom(form);
			// Links the child manager back to this main manager.
			manager.mainBarManager = this;
			
			// The dummy is hidden and all its items are disabled, so the dummy's items appear
			// disabled wherever merged bars show them.
			form.Visible = false;
			foreach(BarItem item in (ArrayList)manager.Items)
				item.Enabled = false;
		}

		void DummyVisibleChanged(object sender, EventArgs e)
		{
			// Keeps a dummy hidden by undoing any attempt to show it.
			Form form = sender as Form;
			if(form.Visible)
				form.Visible = false;
		}

		Form GetFormFromType(Type formType)
		{
			// Looks for a parameterless instance constructor, public or not. Returns null when
			// there is none or when the created object is not a Form.
			ConstructorInfo ctr = formType.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{}, null);
			if(ctr != null)
			{
				return ctr.Invoke(new Object[]{}) as Form;
			}
			return null;
		}

		Form GetActiveFormOfType(Type formType)
		{
			// Entry 0 of the type's list is the form whose bars are current: the active instance
			// or, after deactivation, the dummy.
			ArrayList allOfType = formsByTypeName[formType.FullName] as ArrayList;
			if(allOfType.Count > 0) 
			{
				return allOfType[0] as Form;
			} else {
				return null;
			}
		}

		[DocumentationExcludeAttribute]
		public bool ShouldDrawVisible(BarItem item)
		{
			// Items must belong to a manager, because the owning manager's form decides visibility
			// below.
			if(item.Manager == null)
                throw new ApplicationException("A BarItem (Text: " + item.Text +") that is not part of a BarManager is not allowed to be added to the Main-Menu or toolbar. Please add the BarItem to the BarManager's Items list, first.");

			// During customization every item is shown, so hidden items can be seen and edited.
			if(Customizing)
				return true;

			// Outside customization, items of a dummy form or of a manager without a form are not
			// drawn.
			if(item.Manager.Form == null || item.Manager.Form.Text == "Dummy Form")
				return false;

			return item.Visible;
		}

		[DocumentationExcludeAttribute]
		public override bool ProcessShortcut(Keys key)
		{
			// Shortcuts the base does not handle go to the command bar manager, but only for Alt
			// combinations and only while the main form is the active form.
			if(base.ProcessShortcut(key))
				return true;

			if(((key & Keys.Alt) > 0) && Form.ActiveForm == Form)
				if(commandBarManager.ProcessShortcut(key))
					return true;
		
			return false;
		}

		[DocumentationExcludeAttribute]
		public override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Keys are ignored while customizing, while a popup is open, or when keyData has none
			// of the ShortcutMask bits.
			if(Customizing || (keyData & BarManager.ShortcutMask) == Keys.None
                || PopupManager.ActivePopupClient != null)
				return false;

			// Each type, the main form's included, gets one chance through the manager of its
			// front form. The first manager that handles the key ends the search.
			foreach(ArrayList forms in formsByTypeName.Values)
			{
				Form childForm = forms[0] as Form;
				BarManager manager = GetManagerFrom(childForm);
				if(manager.ProcessShortcut(keyData))
					return true;
			}
			return false;
		}

		[DocumentationExcludeAttribute]
		public virtual bool PreFilterMessage(ref Message m)
		{
			int msgCode = m.Msg;

			// During run-time customization, mouse messages (0x0200 to 0x020D) and keyboard
			// messages (0x0100 to 0x0108) are consumed unless aimed at a customization surface.
			// Those surfaces are menu grids and their children, customization forms, bar controls
			// other than XPToolBar, and CommandBarExt. Returning true drops the message, so the
			// rest of the application does not react while bars are edited.
			if(!DesignMode && cachedCustomizingState)
				if((msgCode >= 0x0200 && msgCode <= 0x020d) || (msgCode >= 0x0100 && msgCode <= 0x108))
				{
					try{
						Control ctl = Control.FromHandle(m.HWnd);
						if(ctl != null)
						{
							if(ctl is MenuGrid || ctl.FindForm() is IAmACustomizationForm
								|| (ctl is BarControlInternal && !(ctl is XPToolBar))
								|| ctl is CommandBarExt || ctl.Parent is MenuGrid)
								return false;
						}
						return true;
					} catch (Exception exc){
						Application.OnThreadException(exc);
					}
				}

			if(msgCode == 0x0105)	// WM_SYSKEYUP
			{
				// WParam carries the virtual key; Keys.Menu is the Alt key.
				Keys key = (Keys)m.WParam.ToInt32();
				if(key == Keys.Menu || key == Keys.F10)
				{
					if(commandBarManager != null)
					{
						// The first Alt release after a drag-and-drop start only clears the flag.
						// Otherwise navigation starts when not customizing and when the main form
						// is active. In both cases the message is consumed.
						if(ignoreNextAltKeyUp)
						{
							ignoreNextAltKeyUp = false;
						} else if(!Customizing && Form.ActiveForm == Form){
							commandBarManager.StartKeyboardNavigationInMainMenu();
						}
						return true;
					}
				}
			}
			return false;
		}
		
		protected override void OnDetachForm()
		{
			// Undoes the subscriptions made by EndInit and OnAttachForm.
			ListeningToMdiChildrenAdded(false);
			base.OnDetachForm();
			Form.MdiChildActivate -= new System.EventHandler(MdiChildActivated);
			Form.Activated -= new System.EventHandler(FormActivated);
		}

		[DocumentationExcludeAttribute]
		protected override void CreateCommandBarManager()
		{
			// Without a form no command bar manager is created, and callers such as
			// DetachedCommandBars then get null.
			if(Form != null)
				commandBarManager = new CommandBarManager(Form, this);
		}

		/// <summary>
		/// Batches the set-up of the Command Bar Library.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override void EndInit()
		{
			// At run time, persisted customizations are loaded before the form's bars are
			// attached.
			if (!DesignMode)
			{
				if(AutoPersistCustomization)
					LoadBarState(SerializeMode.Registry, null);

				EnsureCenterScreen();

				// The first call attaches the main form's bars and starts watching for new MDI
				// children. When endInitCalled is already set, only the designer state is reloaded
				// into the command bar manager.
				if(!endInitCalled)
				{
					AttachCommandBarsOfForm(Form, true, true);
					ListeningToMdiChildrenAdded(true);
				}
				else
					commandBarManager.LoadDesignerState(this);
			}
			base.EndInit ();
		}

        private void EnsureCenterScreen()
        {
            // Applies only when the handle exists and the form asks for CenterScreen. The
            // non-public Form.CenterToScreen is called by reflection, and any failure is ignored.
            if(Form != null && Form.IsHandleCreated && Form.StartPosition == FormStartPosition.CenterScreen)
            {
				Type ctlType = (typeof(Form));
				try
				{
					ctlType.InvokeMember("CenterToScreen", 
						BindingFlags.InvokeMethod | BindingFlags.NonPublic 
						| BindingFlags.Instance, null, Form, new object[0]);
				}
				catch {}
			}
        }

		protected override void OnAttachForm()
		{
			base.OnAttachForm();
			// The field is set directly, so no ActiveFormChanged event fires for the initial form.
			currentActiveForm = Form;

			Form.MdiChildActivate += new System.EventHandler(MdiChildActivated);
			Form.Activated += new System.EventHandler(FormActivated);
			// Registers the main form's type in formsByTypeName with the main form at the front,
			// so loops over all types reach the main manager too.
			BringFormToFront(Form);

			// In design mode, form-loaded processing runs right away.
			if(DesignMode)
				FormLoaded(null, EventArgs.Empty);
		}

		void ListeningToMdiChildrenAdded(bool subscribe)
		{
			// Only MDI parents have an MdiClient. The first one found among the form's controls
			// gets the handler, and the search stops there.
			if(Form.IsMdiContainer)
			{
                MdiClient mdiclient;
				foreach(Control child in Form.Controls)
					if(child is MdiClient)
					{
						mdiclient = child as MdiClient;
						if(subscribe)
							mdiclient.ControlAdded +=new ControlEventHandler(MdiChildAdded);
						else
							mdiclient.ControlAdded -=new ControlEventHandler(MdiChildAdded);
						break;
					}
			}
		}

		void MdiChildAdded(object sender, ControlEventArgs e)
		{
			// A new child gets bar handling only if it has a bar manager.
			Form childForm = e.Control as Form; //if e.Control is a Form
			BarManager barManager = GetManagerFrom(childForm);
			if(barManager != null)
			{
				Type childType = childForm.GetType();
				// A type that was never registered is registered automatically with a count of
				// one. Each further instance of an auto-registered type raises the count; manually
				// registered types are not counted. Example: opening two instances of an
				// unregistered type leaves a count of 2.
				if(!IsRegisteredType(childType)){
					htUnregisteredChildTypesVsInstanceCount[childType.FullName] = 1;
					this.RegisterMdiChildTypes(new Type[]{childType});
				} else if(IsAutoRegistered(childType)) {
					int child = (int)htUnregisteredChildTypesVsInstanceCount[childType.FullName];
					htUnregisteredChildTypesVsInstanceCount[childType.FullName] = ++child;
				}

				//remove all counter-part merged bars from the child form.
				for(int i=barManager.Bars.Count-1; i >=0; i--)
				{
					Bar bar = barManager.Bars[i];
					if(htBarNameVsMergedBars.Contains(bar.BarName))
						barManager.Bars.RemoveAt(i);
				}
			}
		}

		void MdiChildRemoved(Form childForm)
		{
			BarManager barManager = GetManagerFrom(childForm);
			if(barManager != null)
			{
				Type childType = childForm.GetType();
				// Only auto-registered types are counted down. Example: with a count of 2, one
				// close gives 1 and the next gives 0, so the type is dropped from the table and
				// unregistered. OnFormClosed has already taken the closed form out of its list, so
				// only the dummy remains and UnregisterMdiChildTypes accepts the type.
				if(IsAutoRegistered(childType))
				{
					int child = (int)htUnregisteredChildTypesVsInstanceCount[childType.FullName];
					child--;
					htUnregisteredChildTypesVsInstanceCount[childType.FullName] = child;
					if(child == 0){
						htUnregisteredChildTypesVsInstanceCount.Remove(childType.FullName);
						this.UnregisterMdiChildTypes(new Type[]{childType});
					}
				}
			}
		}

		[DocumentationExcludeAttribute]
        public bool IsRegisteredType(Type childType, bool checkOnlyManualRegistration)
		{
			// A type counts as registered only when its list holds a dummy form; the main form's
			// type has a list but no dummy. With checkOnlyManualRegistration, types in the
			// auto-registration table are excluded.
			Form dummyForm = null;
			if(formsByTypeName[childType.FullName] != null)
			{
				dummyForm = this.GetDummyFormOfType(childType);
			}
			bool registered = (dummyForm != null);
			if(checkOnlyManualRegistration)
				registered = registered && !htUnregisteredChildTypesVsInstanceCount.Contains(childType.FullName);
			return registered;
		}

		bool IsManuallyRegistered(Type childType)
		{
			return IsRegisteredType(childType, true);
		}

		bool IsAutoRegistered(Type childType)
		{
			// Registered, yet listed in the auto-registration counts.
			return IsRegisteredType(childType) && !IsManuallyRegistered(childType);
		}

		bool IsRegisteredType(Type childType)
		{
			return IsRegisteredType(childType, false);
		}

		[DocumentationExcludeAttribute]
		protected virtual void InitNewMenuCategory()
		{
			// At run time, a custom menu category is added, holding a NewMenuItem owned by this
			// manager.
			if(!DesignMode) // no need to bother at design-time
			{
				int position = Categories.Add(SR.GetString("CustomMenu"));

				NewMenuItem newMenu = new NewMenuItem();
				newMenu.CategoryIndex = position;
				newMenu.Text = SR.GetString("NewMenu");
				newMenu.Manager = this;
			}
		}

		[DocumentationExcludeAttribute]
		public override void FormLoaded(object sender, EventArgs e)
		{
			if(Form == null)
				return;

			// At run time this manager is installed as a message filter so PreFilterMessage sees
			// input; OnFormClosed removes it for the main form.
			if(!DesignMode)
				MessageFilterEntryHelper.AddMessageFilter(this, false);

			InitNewMenuCategory();
			base.FormLoaded (sender, e);
		}

		void FormActivated(object sender, EventArgs e)
		{
			if(Form == null)
				return;

			// Activation of the main form is handled like any other form activation.
			OnFormActivated(Form);
		}

		/// <summary>
		/// The internal event handler for MdiChildActivate event of the MdiParent.
		/// </summary>
		void MdiChildActivated(object sender, EventArgs e)
		{
			if(Form == null)
				return;

			// An open popup is closed before the active child changes.
			if(PopupManager.ActivePopupClient != null)
				PopupManager.ActivePopupClient.HidePopup(PopupCloseType.Deactivating);

			// Assigning LatestActiveMdiChild deactivates the previous child and activates the new
			// one. A null ActiveMdiChild leaves only the deactivation.
			LatestActiveMdiChild = this.Form.ActiveMdiChild;
		}

		/// <summary>
		/// Registers MDI child form types (not instances) whose bars are merged with the bars
		/// of the main frame. A hidden instance of each type is created through its default
		/// constructor to supply the bars while no instance of that type is active.
		/// </summary>
		/// <param name="formTypes">The MDI child form types.</param>
		public virtual void RegisterMdiChildTypes(Type[] formTypes)
		{
			if(!this.Form.IsMdiContainer)
				throw new ArgumentException("MdiChild Types can be registered only if the MainFrameBarManager's Form is an MdiParent.");
			ArrayList allDummyForms = new ArrayList();

			foreach(Type formType in formTypes)
			{
				// A type already in the table is not instantiated again. Dropping its
				// auto-registration count marks it as manually registered.
				if(formsByTypeName[formType.FullName] != null)
				{
					// this type is already registered - mark it as manually registered.
					htUnregisteredChildTypesVsInstanceCount.Remove(formType.FullName);
					continue;
				}

				if(!formType.IsSubclassOf(typeof(Form)))
					throw new ArgumentException("The registered Form Type has to be a subclass of type System.Windows.Form.");

				// A default-constructed instance becomes the dummy. A type without a parameterless
				// constructor, or without a bar manager, causes an ArgumentException.
				Form dummyForm = GetFormFromType(formType);
				allDummyForms.Add(dummyForm);
				if(dummyForm == null)
						throw new ArgumentException("Cannot find a default constructor in the form type: "+formType.ToString());

				BarManager dummyManager = GetManagerFrom(dummyForm);
				if(dummyManager == null)
					throw new ArgumentException("Cannot find a ChildFrameBarManager associated with the form type: "+formType.ToString());

				InitDummyForm(dummyForm);
			}

			// Nothing further happens if every type was already registered.
			if(allDummyForms.Count > 0)
			{
				// Recorded customizations are replayed into each new dummy before merged bars are
				// built from its bars.
				foreach(Form dummyForm in allDummyForms)
					UpdateUserChangesIn(dummyForm);

				Form saveActiveMdiChild = LatestActiveMdiChild;
				// When merged bars already exist, the active child is detached and the old merged
				// bars are disposed under a bar lock before rebuilding. Afterwards, customizations
				// are replayed into the main form and the active child is restored.
				bool initialJobDone = (mergedBars.Count == 0);
				if(!initialJobDone)    //Reinitializing while we are in the middle of something
				{
					LockBars();
					LatestActiveMdiChild = null;
					UnInitMergedBars();
				}

				InitMergedBars();

				if(!initialJobDone)
				{
					UpdateUserChangesIn(Form);
					LatestActiveMdiChild = saveActiveMdiChild;
				}

				foreach(Form dummyForm in allDummyForms)
					AttachCommandBarsOfForm(dummyForm, false, true);

				AttachCommandBarsOfForm(Form, true, true);
				if(!initialJobDone)
					UnLockBars();
			}
		}

		public virtual void UnregisterMdiChildTypes(Type[] formTypes)
		{
			if(!this.Form.IsMdiContainer)
				throw new ArgumentException("MdiChild Types can be registered only if the MainFrameBarManager's Form is an MdiParent.");

			try
			{
				LockBars();
				bool changed = false;
				Form saveLatestActiveMdiChild = null;
				bool removedAllBars = false;
				foreach(Type formType in formTypes)
				{
					if(formsByTypeName[formType.FullName] != null)
					{
						ArrayList list = GetLoadedFormsOfType(formType);
						// A type can be unregistered only when its list holds nothing but the
						// dummy; an open instance makes the call throw.
						if(list.Count > 1)
							throw new Exception("Cannot call UnregisterMdiChildTypes for form Types whose instances are current active. Call this method only after the corresponding Forms are closed. In FormClosed event, for example.");

						// If the active child is of this type, it is detached first and kept, so
						// it can be restored later if still visible.
						if(LatestActiveMdiChild != null && LatestActiveMdiChild.GetType() == formType)
						{
							saveLatestActiveMdiChild = LatestActiveMdiChild;
							LatestActiveMdiChild = null;
						}

						changed = true;
						// Before the first removal, the items of every loaded form are rebound
						// once through UpdateAllBars.
						if(!removedAllBars)
						{
							UpdateAllBars();
							removedAllBars = true;
						}
						// The dummy's bars are removed from the command bar manager and the type
						// is dropped from the table. References to the dummy's items are then
						// cleared from all managers, and the dummy is disposed.
						Form form = list[0] as Form;
						commandBarManager.RemoveBars(GetManagerFrom(form), true);
						formsByTypeName.Remove(formType.FullName);

						RemoveReferencesToItemsInManager(GetManagerFrom(form));

						list.Clear();
						form.Dispose();
						form = null;
					}
				}
				if(changed)
				{
					// Merged bars are rebuilt without the removed types, the main form's bars are
					// reattached, and customizations are replayed.
					UnInitMergedBars();
					InitMergedBars();
					AttachCommandBarsOfForm(Form, Form.Visible, true);
					UpdateUserChangesIn(Form);
					if(saveLatestActiveMdiChild != null && saveLatestActiveMdiChild.Visible)
					{
						LatestActiveMdiChild = saveLatestActiveMdiChild;
					}
				}
			}
			finally
			{
				UnLockBars();
			}
		}

		[DocumentationExcludeAttribute]
		public override void RemoveReferencesToBarItem(BarItem item)
		{
			// After the base cleanup, the item is also removed from the manager of each loaded
			// child form. Reaching the main form ends the walk of that list, so the main manager
			// is not processed a second time.
			base.RemoveReferencesToBarItem (item);
			foreach(ArrayList forms in formsByTypeName.Values)
				foreach(Form childForm in forms)
				{
					if(childForm == Form)
						break;

					BarManager childManager = GetManagerFrom(childForm);
					childManager.RemoveReferencesToBarItem(item);
				}
		}

		[DocumentationExcludeAttribute]
		public virtual void RemoveReferencesToItemsInManager(BarManager manager)
		{
			foreach(BarItem item in (ArrayList)manager.Items)
				RemoveReferencesToBarItem(item);
		}

		void LockBars()
		{
			// Layout is suspended before the command bars are locked and resumed after they are
			// unlocked, so the two methods must be called as a pair.
			Form.SuspendLayout();
			commandBarManager.LockBars();
		}

		void UnLockBars()
		{
			commandBarManager.UnLockBars();
			Form.ResumeLayout();
		}

		[DocumentationExcludeAttribute]
		protected virtual void InitMergedBars()
		{
			// Rebuilding starts from empty tables, then the main menu bar is set up; a non-MDI
			// form stops there.
			mergedBars.Clear();
			htBarNameVsMergedBars.Clear();
			InitMainMenuBar();

			if(!Form.IsMdiContainer)
				return;

			Hashtable allBarsByName = new Hashtable();
			// Non-main-menu bars of the main form and of the front form of each registered type
			// are grouped by bar name. Only names shared by more than one bar become a MergedBar.
			// Example: the main form has "Standard", and a child type has "Standard" and "Format".
			// "Standard" merges two bars, while "Format" stays the child's own.
			FillHashWithBarsInForm(Form, allBarsByName);

			foreach(ArrayList forms in formsByTypeName.Values)
			{
				Form childForm = forms[0] as Form;
				if(childForm != Form)
					FillHashWithBarsInForm(childForm, allBarsByName);
			}

			foreach(ArrayList barsOfSameName in allBarsByName.Values)
				if(barsOfSameName.Count > 1)
				{
					Bar[] bars = new Bar[barsOfSameName.Count];
					int index = -1;
					foreach(Bar bar in barsOfSameName)
						bars[++index] = bar;

					MergedBar mergedBar = new MergedBar(bars, this);
					mergedBars.Add(mergedBar);
					htBarNameVsMergedBars.Add(mergedBar.BarName, mergedBar);
				}
		}

		void FillHashWithBarsInForm(Form form, Hashtable hash)
		{
			BarManager manager = GetManagerFrom(form);
			foreach(Bar bar in (ArrayList)manager.Bars)
			{
				// Main menu bars are left out here, because InitMainMenuBar merges them
				// separately.
				if((bar.BarStyle & BarStyle.IsMainMenu) == 0)
					InsertIntoHash(hash, bar.BarName, bar);
			}
		}

		void InsertIntoHash(Hashtable hash, string key, Bar value)
		{
			// Creates the list for a key on its first use.
			if(hash[key] == null)
				hash[key] = new ArrayList();
			((ArrayList)hash[key]).Add(value);
		}

		[DocumentationExcludeAttribute]
		protected void UnInitMergedBars()
		{
			// Nothing to do when merged bars were never built.
			if(mergedBars.Count == 0)
				return;

			foreach(MergedBar bar in mergedBars) {
				htBarNameVsMergedBars.Remove(bar.BarName);

				// The cached main menu bar is cleared when it is one of the merged bars being
				// disposed, so MainMenuBar falls back to searching Bars.
				if(bar == mainMenuBar)
					mainMenuBar = null;
				bar.Dispose();
			}

			mergedBars.Clear();
			htBarNameVsMergedBars.Clear();
		}

		[DocumentationExcludeAttribute]
		protected virtual void InitMainMenuBar()
		{
			ArrayList mainBars = new ArrayList();

			// Only the first main-menu bar of this manager is taken.
			foreach(Bar bar in (ArrayList)Bars)
				if((bar.BarStyle & BarStyle.IsMainMenu) > 0)
				{
					mainBars.Add(bar);
					break;
				}
			
			// For an MDI parent, the main menu is a MergedBar of the main form's menu and each
			// registered child type's menu. It is built even when only one bar is found. For other
			// forms, the main form's own bar is used as it is.
			if(Form.IsMdiContainer)
			{
				foreach(ArrayList forms in formsByTypeName.Values)
				{
					Form childForm = forms[0] as Form;
					if(childForm != Form)
					{
						Bar childMainMenuBar = GetChildMainMenuBar(childForm);
						if(childMainMenuBar != null)
							mainBars.Add(childMainMenuBar);
					}
				}
				if(mainBars.Count > 0)
				{
					Bar[] allMainBars = new Bar[mainBars.Count];
					for(int i = 0; i < mainBars.Count; i++)
						allMainBars[i] = mainBars[i] as Bar;

					mainMenuBar = new MergedBar(allMainBars, this);
					mergedBars.Add(mainMenuBar);
					htBarNameVsMergedBars.Add(MainMenuBar.BarName, mainMenuBar);
				}
			}
			else
			{
				if(mainBars.Count > 0)
					mainMenuBar = mainBars[0] as XPMenus.Bar;
			}
		}

		[DocumentationExcludeAttribute]
		protected virtual XPMenus.Bar GetChildMainMenuBar(Form form)
		{
			// Returns the first bar of the form's manager that carries IsMainMenu, or null.
			BarManager manager = GetManagerFrom(form);
			foreach(XPMenus.Bar bar in (ArrayList)manager.Bars)
				if((bar.BarStyle & BarStyle.IsMainMenu) > 0)
					return bar;
			return null;
		}

		protected virtual void LoadBarState(SerializeMode mode, object persistpath)
		{
            // Nothing is loaded in design mode or inside devenv.exe.
            if(DesignMode || Application.ExecutablePath.IndexOf("devenv.exe") >= 0)
                return;

			// With automatic persistence off, this clears both stored entries first.
			UpdateCachedCustomizationSettings(mode, persistpath);

            try 
            {
				AppStateSerializer stateSerializer = AppStateSerializer.GetInstance();
				object streamValue = null;
                // With automatic persistence on, a stored list replaces updateInfoList, and a
                // missing entry leaves the current list in place. With it off, the list starts
                // empty. The visibility table below follows the same rule.
                if(AutoPersistCustomization)
                {
                    if(mode == SerializeMode.Registry && persistpath == null)
                    {
                        streamValue = stateSerializer.DeserializeObject(CustomizedBarSettingsLabel);
                    }	
                    else
                    {
                        streamValue = AppStateSerializer.DeserializeIsolatedObject(mode, persistpath,
                            CustomizedBarSettingsLabel);
                    }
                    if(streamValue != null)
                        updateInfoList = streamValue as ArrayList;
                }
                else
                    updateInfoList = new ArrayList();

                if(AutoPersistCustomization)
                {
                    if(mode == SerializeMode.Registry && persistpath == null)
                    {
                        streamValue = stateSerializer.DeserializeObject(BarItemsVisibilityInBarLabel);
                    }	
                    else
                    {
                        streamValue = AppStateSerializer.DeserializeIsolatedObject(mode, persistpath,
                            BarItemsVisibilityInBarLabel);
                    }
                    if(streamValue != null)
                        barItemVisibilityInBars = streamValue as Hashtable;
                }
                else
                    barItemVisibilityInBars = new Hashtable();

				// The command bar manager then loads its own stored state. Any exception in this
				// block is swallowed, keeping whatever was assigned before it.
				if(commandBarManager != null)
					commandBarManager.LoadCommandBarState(mode, persistpath);

			} catch {}
            
		}

		protected virtual void SaveBarState(SerializeMode mode, object persistpath)
		{
			// Nothing is saved in design mode.
			if(DesignMode)
                return;
            
            UpdateCachedCustomizationSettings(mode, persistpath);

			AppStateSerializer stateSerializer = AppStateSerializer.GetInstance();
			// Recorded customizations are written only when customizing is enabled and automatic
			// persistence is on. The command bar manager's own state is saved in either case.
			if((EnableCustomizing == true || DesignMode == true) && AutoPersistCustomization)
			{
				if(mode == SerializeMode.Registry && persistpath == null)
				{
					stateSerializer.SerializeObject(CustomizedBarSettingsLabel, updateInfoList);
					stateSerializer.SerializeObject(BarItemsVisibilityInBarLabel, barItemVisibilityInBars);
				}	
				else
				{
					AppStateSerializer.SerializeIsolatedObject(mode, persistpath,
						CustomizedBarSettingsLabel, updateInfoList);
					AppStateSerializer.SerializeIsolatedObject(mode, persistpath,
						BarItemsVisibilityInBarLabel, barItemVisibilityInBars);
				}
			}

			if(commandBarManager != null)
				commandBarManager.SaveCommandBarState(mode, persistpath);			
		}

		[DocumentationExcludeAttribute]
		public void ResetRecentlyUsedItemsList()
		{
			// Runs backwards so removals do not skip entries; every recorded recently-used click
			// is removed.
			for(int i=updateInfoList.Count-1;i>=0;i--)
				if(((BarUpdateInfo)updateInfoList[i]).updateType == UpdateType.RecentlyUsedItemClicked)
					updateInfoList.RemoveAt(i);
		}

		[DocumentationExcludeAttribute]
		public void ResetContainer(IBarItemContainer container)
		{
			// Only bars can be reset; other containers are ignored.
			if(!(container is Bar))
				return;

			Bar containerBar = container as Bar;
			BarID containerId = new BarID(containerBar.BarName, containerBar.Manager.Form.GetType().FullName);
			// Drops every record whose destination is this bar, matched by bar name and owning
			// form type, then resets each item in the bar.
			for(int i = updateInfoList.Count-1; i >=0; i--)
			{
				BarUpdateInfo update = (BarUpdateInfo)updateInfoList[i];
				if(update.destination is BarID)
				{
					BarID barId = (BarID)update.destination;
					if(barId.containerName == containerId.containerName && barId.formTypeName == containerId.formTypeName)
						updateInfoList.RemoveAt(i);
				}
			}
			foreach(BarItem item in (ArrayList)container.Items)
				ResetBarItem(item);
		}

		public void ResetBarItem(BarItem barItem)
		{
			// A custom parent menu is removed entirely, both its record and the item.
			if(barItem is CustomParentMenuItem)
			{
				RemoveCustomParentMenu((barItem as CustomParentMenuItem));
				return;
			}

			BarItemID itemId = BarItemID.FromBarItem(barItem);
			for(int i = updateInfoList.Count-1; i >=0; i--)
			{
				BarUpdateInfo update = (BarUpdateInfo)updateInfoList[i];
				// Only caption and paint-style records for this item, matched by ID and form type,
				// are dropped; other records about it remain.
				if((update.updateType == UpdateType.ModifiedPaintStyle ||
					update.updateType == UpdateType.ModifiedText))
				{
					BarItemID barId = (BarItemID)update.destination;
					if(barId.barItemID == itemId.barItemID && barId.formTypeName == itemId.formTypeName)
						updateInfoList.RemoveAt(i);
				}
			}
		}

		[DocumentationExcludeAttribute]
		public void RecordInsert(BarItem sourceItem, BarItem adjacentItem, IBarItemContainer destinationItem, bool beforeOrAfter)
		{
			// True records an insert before adjacentItem, false an insert after it.
			UpdateType updateType = beforeOrAfter ? UpdateType.InsertBefore : UpdateType.InsertAfter;
			RecordCommon(sourceItem, adjacentItem, destinationItem, updateType, null);

		}

		[DocumentationExcludeAttribute]
		public void RecordRemove(BarItem sourceItem, IBarItemContainer destinationItem)
		{
			RecordCommon(sourceItem, null, destinationItem, UpdateType.Remove, null);
		}

		[DocumentationExcludeAttribute]
		public void RecordModifiedPaintStyle(BarItem sourceItem, PaintStyle newStyle)
		{
			RecordCommon(null, null, sourceItem, UpdateType.ModifiedPaintStyle, newStyle);
		}

		[DocumentationExcludeAttribute]
		public void RecordModifiedCaption(BarItem sourceItem, string newCaption)
		{
			RecordCommon(null, null, sourceItem, UpdateType.ModifiedText, newCaption);
		}

		[DocumentationExcludeAttribute]
		public void RecordModifiedGrouping(BarItem sourceItem, bool isGroupBeginner, IBarItemContainer parentItem)
		{
			RecordCommon(sourceItem, null, parentItem, UpdateType.ModifiedGrouping, isGroupBeginner);
		}

		[DocumentationExcludeAttribute]
		public void RecordRecentlyUsedItemClicked(BarItem sourceItem)
		{
			// The click time is stored as the data, and StoreUpdateInfo places these records at
			// the front of the list.
			RecordCommon(null, null, sourceItem, UpdateType.RecentlyUsedItemClicked, DateTime.Now);
		}

		[DocumentationExcludeAttribute]
		public void RecordAddCustomParentMenu(string id)
		{
			// The menu ID is recorded with an empty form type name.
			RecordCommon(null, null, null, UpdateType.CustomParentItem, new BarItemID(id, ""));
		}

		[DocumentationExcludeAttribute]
		public void RemoveCustomParentMenu(CustomParentMenuItem item)
		{
			// Only the first matching record is removed. The break ends the enumeration right
			// after the list changes, which an ArrayList enumerator requires. The item then leaves
			// this manager's Items.
			foreach(BarUpdateInfo info in updateInfoList)
			{
				if(info.updateType == UpdateType.CustomParentItem)
				{
					BarItemID destinationMenu = (BarItemID)info.updateData;
					if(destinationMenu.barItemID == item.ID)
					{
						updateInfoList.Remove(info);
						break;
					}
				}
			}

			Items.Remove(item);
		}

		[DocumentationExcludeAttribute]
		public void RecordAddCustomBar(string barName)
		{
			RecordCommon(null, null, null, UpdateType.CustomBarAdded, barName);
		}

		[DocumentationExcludeAttribute]
		public void RemoveCustomBar(Bar bar)
		{
			// Same pattern as RemoveCustomParentMenu: the first matching record is removed, then
			// the bar leaves Bars.
			foreach(BarUpdateInfo info in updateInfoList)
			{
				if(info.updateType == UpdateType.CustomBarAdded)
				{
					string currBarName = info.updateData as string;
					if(currBarName == bar.BarName)
					{
						updateInfoList.Remove(info);
						break;
					}
				}
			}

			Bars.Remove(bar);
		}

		[DocumentationExcludeAttribute]
		public bool IsBarUserDeletable(Bar bar)
		{
			// Only bars created by the user, meaning those with a CustomBarAdded record of the
			// same name, are reported as deletable.
			foreach(BarUpdateInfo info in updateInfoList)
			{
				if(info.updateType == UpdateType.CustomBarAdded)
				{
					string currBarName = info.updateData as string;
					if(currBarName == bar.BarName)
						return true;
				}
			}
			return false;
		}

		[DocumentationExcludeAttribute]
		protected virtual void RecordCommon(BarItem sourceItem, BarItem adjacentItem,  
			object destinationItem, UpdateType updateType, object updateData)
		{
			// Records hold IDs rather than live objects. Each item becomes its ID plus its owning
			// form's full type name, so the same record can be replayed into any manager of that
			// form type and persisted. A StandAloneBarItem given as adjacent item is recorded as
			// empty, and a destination that is neither Bar nor BarItem is recorded as null.
			OnBeforeRecording(sourceItem, adjacentItem, destinationItem, updateType, updateData);
			BarItemID source = BarItemID.Empty;
			if(sourceItem != null)
				source = new BarItemID(sourceItem.ID, sourceItem.Manager.Form.GetType().FullName);

			BarItemID adjacent = BarItemID.Empty;
			if(adjacentItem != null && !(adjacentItem is StandAloneBarItem))
				adjacent = new BarItemID(adjacentItem.ID, adjacentItem.Manager.Form.GetType().FullName);
			object destination = null;
			if(destinationItem is Bar)
			{
				Bar bar = destinationItem as Bar;
				BarID barId = new BarID(bar.BarName, bar.Manager.Form.GetType().FullName);
				destination = barId;
			}
			else if(destinationItem is BarItem)
			{
				BarItem item = destinationItem as BarItem;
				destination = new BarItemID(item.ID, item.Manager.Form.GetType().FullName);
			}

			StoreUpdateInfo(new BarUpdateInfo(source, adjacent, destination, updateType, updateData));
		}

		[DocumentationExcludeAttribute]
		protected virtual void OnBeforeRecording(BarItem sourceItem, BarItem adjacentItem, object destinationItem, UpdateType updateType, object updateData)
		{
			// A new partial-menus or large-icons record first removes the earliest existing record
			// of either of these two kinds.
			if(updateType == UpdateType.UsePartialMenus || updateType == UpdateType.LargeIcons)
				foreach(BarUpdateInfo oldInfo in updateInfoList)
					if(oldInfo.updateType == UpdateType.UsePartialMenus || oldInfo.updateType == UpdateType.LargeIcons)
					{
						updateInfoList.Remove(oldInfo);
						break;
					}
		}

		[DocumentationExcludeAttribute]
		protected virtual void StoreUpdateInfo(BarUpdateInfo updateInfo)
		{
			// Recently-used clicks go to the front and every other record to the end. The record
			// is then applied at once to the manager of every loaded form, dummies and the main
			// form included.
			if(updateInfo.updateType == UpdateType.RecentlyUsedItemClicked)
				updateInfoList.Insert(0, updateInfo);
			else
				updateInfoList.Add(updateInfo);
			
			foreach(ArrayList forms in formsByTypeName.Values)
			{
				foreach(Form childForm in forms)
				{
					BarManager manager = GetManagerFrom(childForm);

					bool keepUpdateInfo = true;
					UpdateUserChangeIn(manager, updateInfo, ref keepUpdateInfo);
				}
			}
		}

		[DocumentationExcludeAttribute]
		public virtual void OnFormClosed(Form form)
		{
			// Closing the main form removes the message filter and saves the bar state.
			if(form == Form)
			{
				MessageFilterEntryHelper.RemoveMessageFilter(this);
				SaveBarState(SerializeMode.Registry, null);
			}

			// If this was the loaded child, the setter deactivates it.
			if(LatestActiveMdiChild == form)
				LatestActiveMdiChild = null;

			activatedForms.Remove(form);
			// A closed child leaves its type list before its auto-registration count is reduced,
			// which UnregisterMdiChildTypes depends on.
			if(form != Form) // for the child forms
			{
				GetLoadedFormsOfType(form.GetType()).Remove(form);
				MdiChildRemoved(form);
			}
			// The form is also dropped from the static form-to-manager table.
			BarManager.htFormsVsBarManager.Remove(form);
		}

		void BringFormToFront(Form form)
		{
			// Moves the form to index 0 of its type list, the position every lookup of a type's
			// current form reads.
			ArrayList allChildForms = GetLoadedFormsOfType(form.GetType());
			allChildForms.Remove(form);
			allChildForms.Insert(0, form);
		}

		[DocumentationExcludeAttribute]
		public virtual void OnFormActivated(Form form)
		{
			// A form that is hidden and was activated before is ignored; a first activation runs
			// even for a hidden form.
			bool newActivation = activatedForms[form] == null;

			if(!(form.Visible || newActivation))
				return;

			// Merged bars are built on the first activation that finds none.
			if(mainMenuBar == null && mergedBars.Count == 0)
				InitMergedBars();
			
			BarManager manager = GetManagerFrom(form);
			if(manager != null)
			{
				// The form is marked as activated and moved to the front of its type list.
				activatedForms[form] = 1;
				BringFormToFront(form);

				// Only the first activation replays the recorded customizations into the form.
				if(newActivation)
					UpdateUserChangesIn(form);

				// Bar items are rebound to the front forms on every child activation and on the
				// main form's first activation.
				if(form != Form || newActivation)
					UpdateBars();

				// The active form becomes the child, or the main form when no MDI child is active.
				if(form != Form || Form.ActiveMdiChild == null)
					ActiveForm = form;

				AttachCommandBarsOfForm(form, true, false);

				// at all times redraw the merged bar
				if(mergedBars.Count > 0)
				{
					foreach(Bar bar in mergedBars)
						commandBarManager.RedrawBar(bar);
				}
			}
		}

		[DocumentationExcludeAttribute]
		public virtual void OnFormDeactivated(Form form, bool updateBars)
		{
			// Only child forms are handled. The type's dummy moves back to the front so merged
			// bars show its disabled items. The child's bars are hidden, the dummy's are attached,
			// and the main form becomes the active form.
			if(Form != form)
			{
				BarManager manager = GetManagerFrom(form);
				if(manager != null)
				{
					ArrayList allChildForms = GetLoadedFormsOfType(form.GetType());
					Form dummyChildForm = GetDummyFormOfType(form.GetType());

					allChildForms.Remove(dummyChildForm);
					allChildForms.Insert(0, dummyChildForm);

					if(updateBars)
						UpdateBars();

					ActiveForm = Form;
					commandBarManager.HideBars(manager, false);
					AttachCommandBarsOfForm(dummyChildForm, false, false);
				}
			}
		}

		[DocumentationExcludeAttribute]
		protected internal override void OnBeginCustomization(EventArgs args)
		{
			// Turns on input filtering in PreFilterMessage. At run time the main window is
			// subclassed, reassigning the handle if it changed, and the subclass is activated.
			cachedCustomizingState = true;

			if(!DesignMode)
            {
                if(this.mainWndSubclass.Handle != Form.Handle)
                    mainWndSubclass.AssignHandleCustom(Form);
				mainWndSubclass.Active = true;
            }

			base.OnBeginCustomization (args);
		}

		[DocumentationExcludeAttribute]
		protected internal override void OnCustomizationDone(EventArgs args)
		{
			// Turns off input filtering and, at run time, deactivates the subclass.
			cachedCustomizingState = false;

			if(!DesignMode)
				mainWndSubclass.Active = false;

			base.OnCustomizationDone (args);
		}

		[DocumentationExcludeAttribute]
		protected virtual void RefreshContainer(IBarItemContainer container)
		{

			// Each item owned by a form other than the front form of its type is replaced by the
			// item with the same ID from the front form's manager, keeping its group-beginning
			// mark. Example: a bar shows instance A's Save; after instance B is activated, B is at
			// the front, so A's Save is swapped for B's. StandAloneBarItem items and items without
			// a form are kept. An item without a manager raises NullReferenceException.
			for(int i = 0; i < container.Items.Count; i++)
			{
				BarItem currItem = container.Items[i];
				BarManager manager = currItem.Manager;
				if(manager == null)
					throw new NullReferenceException("A BarItem (Text: " + currItem.Text + ") that is not part of a BarManager is found in the menus or toolbars. Make sure to add the BarItem to a BarManager before adding it to the menus or toolbars.");

				Form form = manager.Form;
				if(!(currItem is StandAloneBarItem) && form != null)
				{
					Type formType = form.GetType();
					Form activeChildForm = GetActiveFormOfType(formType);

					if(form != activeChildForm)
					{
						BarItemID barItemID = new BarItemID(currItem.ID, formType.FullName);
						BarItem newItem = GetManagerFrom(activeChildForm).GetBarItemFromBarItemID(barItemID);
						int index = container.Items.IndexOf(currItem);
						BarItem removedItem = currItem as BarItem;
						bool isGroupBegin = container.IsGroupBeginning(removedItem);
						if(isGroupBegin)
							container.RemoveGroupAt(removedItem);
						container.Items[index] = newItem;
						if(isGroupBegin)
							container.BeginGroupAt(newItem);
					}
				}
			}
		}

		[DocumentationExcludeAttribute]
		protected virtual void UpdateBars()
		{
			// Rebinds items only in the manager of each type's front form.
			foreach(object children in formsByTypeName.Values)
			{
				ArrayList allChildForms = children	as ArrayList;
				if(allChildForms != null)
				{
					Form topChildForm = allChildForms[0] as Form;
					BarManager topManager = GetManagerFrom(topChildForm);
					if(topManager != null && topManager.Bars != null)
					{
						UpdateBarsInManager(topManager);
					}
				}
			}
		}

		void UpdateAllBars()
		{
			// Unlike UpdateBars, this covers every loaded form of every type.
			foreach(object children in formsByTypeName.Values)
			{
				ArrayList allChildForms = children	as ArrayList;
				if(allChildForms != null)
				{
					foreach(Form childForm in allChildForms)
					{
						BarManager manager = GetManagerFrom(childForm);
						if(manager != null && manager.Bars != null)
						{
							UpdateBarsInManager(manager);
						}
					}
				}
			}
		}

		void UpdateBarsInManager(BarManager manager)
		{
			foreach(Bar bar in (ArrayList)manager.Bars)
			{
				// Each command bar's recalculation is suspended while its items are swapped, then
				// resumed once per bar.
				CommandBarExt barExt = commandBarManager.GetCommandBarFromBar(bar);
				if(barExt != null)
					barExt.SuspendRecalc();

				RefreshContainer(bar);

				if(barExt != null)
					barExt.ResumeRecalc(true);
			}
			// Submenu containers among the manager's items are rebound too.
			for(int i = 0; i < manager.Items.Count; i++)
			{
				ParentBarItem item = manager.Items[i] as ParentBarItem;
				if(item != null)
					RefreshContainer(item);
			}
		}

		[DocumentationExcludeAttribute]
		protected virtual void AddCustomBar(BarUpdateInfo updateInfo)
		{
			string barName = (string)updateInfo.updateData;
			// Custom bars are created in this main manager.
			Bar newBar = new Bar(this, barName);
			Bars.Add(newBar);
		}

		[DocumentationExcludeAttribute]
		protected virtual void UpdateUserChangeIn(BarManager manager, BarUpdateInfo updateInfo, ref bool keepUpdateInfo)
		{
			// Custom bars, custom parent menus, partial menus and large icons apply only when the
			// target is the main manager; other managers skip these records.
			if(updateInfo.updateType == UpdateType.CustomBarAdded)
			{
				if(manager == this)
					AddCustomBar(updateInfo);
				return;
			}

			if(updateInfo.updateType == UpdateType.CustomParentItem)
			{
				if(manager == this)
				{
					BarItemID menuID = (BarItemID)updateInfo.updateData;

					CustomParentMenuItem parentItem = new CustomParentMenuItem();
					parentItem.Text = SR.GetString("NewMenu");;
					parentItem.ID = menuID.barItemID;
					parentItem.CategoryIndex = 1000;
					parentItem.Manager = this;
				}
				return;
			}

			if(updateInfo.updateType == UpdateType.UsePartialMenus)
			{
				//only update for the main-manager
				if(manager == this)
					partialMenusMode = (bool)updateInfo.updateData;
				return;
			}

			if(updateInfo.updateType == UpdateType.LargeIcons)
			{
				//only update for the main-manager
				if(manager == this)
				{
					bool prevLI = largeIcs;
					largeIcs = (bool)updateInfo.updateData;
					OnPropertyChanged(new SyncfusionPropertyChangedEventArgs(
		                    PropertyChangeEffect.InvalidateLayout, "LargeIcons",
		                    prevLI, largeIcs));
				}
				return;
			}

			//other cases
			BarItem sourceItem = manager.GetBarItemFromBarItemID(updateInfo.source);
			if(sourceItem == null)
				sourceItem = SearchBarItem(updateInfo.source);
			
			BarItem adjacentItem = manager.GetBarItemFromBarItemID(updateInfo.adjacentItem);
			if(adjacentItem == null)
				adjacentItem = SearchBarItem(updateInfo.adjacentItem);

			IBarItemContainer destinationContainer = null;
			BarItem destinationItem = null;

			// A BarID destination becomes the target manager's bar with that ID. A BarItemID
			// destination becomes either a submenu container or a single item, as decided below.
			if(updateInfo.destination is BarID)
			{
				Bar destinationBar = manager.GetBarFromBarID((BarID)updateInfo.destination);
				destinationContainer = destinationBar;
			}
			else if(updateInfo.destination is BarItemID)
			{
				BarItem barItem = manager.GetBarItemFromBarItemID((BarItemID)updateInfo.destination);
				destinationContainer = barItem as ParentBarItem;
				
				// If, for example, Paste Formatting is used on a ParentBarItem, UpdateContainer()
				// would break while trying to change the caption of the toolbar. So UpdateItem()
				// is called for item property updates and for items that are not submenus.
				if(destinationContainer == null || IsUpdateTypeForItemProperty(updateInfo.updateType))
				{
					destinationItem = barItem;
					destinationContainer = null;
				}
			}

			// When neither a container nor an item is resolved in this manager, the record has no
			// effect on it.
			if(destinationContainer != null)
				manager.UpdateContainer(destinationContainer, sourceItem, adjacentItem, updateInfo.updateType, updateInfo.updateData, ref keepUpdateInfo);
			else
				if(destinationItem != null)
					manager.UpdateItem(destinationItem, updateInfo.updateType, updateInfo.updateData, ref keepUpdateInfo);
		}

		[DocumentationExcludeAttribute]
		protected virtual void UpdateUserChangesIn(Form form)
		{
			// Nothing is replayed unless customizing is enabled or in design mode.
			if(!(EnableCustomizing || DesignMode))
				return;
			try
			{
				BarManager manager = GetManagerFrom(form);
				bool keepUpdateInfo = true;
				// Records whose application clears the keep flag are removed during the loop. j
				// and i are decreased so the next record, which moved down to index i, is not
				// skipped. Example: with 3 records and index 1 removed, j becomes 2 and i returns
				// to 1, reading the former third record. Any exception ends the replay silently.
				for(int i = 0, j = updateInfoList.Count; i < j; i++)
				{
					BarUpdateInfo updateInfo = (BarUpdateInfo)updateInfoList[i];

					keepUpdateInfo = true;
					UpdateUserChangeIn(manager, updateInfo, ref keepUpdateInfo);
					if(!keepUpdateInfo)
					{
						updateInfoList.RemoveAt(i);
						j--;
						i--;
					}
				}
			}catch{}
		}

		[DocumentationExcludeAttribute]
        protected internal BarItem SearchBarItem(BarItemID barItemID)
		{
			// An ID whose barItemID is an empty string returns null at once.
			if(barItemID.barItemID == String.Empty)
				return null;

			BarItem item = null;
			// Searches the manager of each type's front form and returns the first match.
			foreach(ArrayList forms in formsByTypeName.Values)
			{
				Form childForm = forms[0] as Form;
				BarManager manager = GetManagerFrom(childForm);
				item = manager.GetBarItemFromBarItemID(barItemID);
				if(item != null)
					break;
			}
			return item;
		}
	}
}
