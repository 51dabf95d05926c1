using System;
using System.Windows.Forms;
using System.ComponentModel;
using Syncfusion.Collections;
using System.Security.Permissions;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
    public class Bars : ArrayListExt
    {
		#region Constructor, Properties
        /// <summary>
        /// Creates a new instance of the Bars collection.
        /// </summary>
        public Bars() : base()
        { }

        /// <summary>
        /// Set by the owning manager; AddHandlers only reassigns a bar's Manager when this is
        /// non-null, but Add dereferences it without a check, so it must be set before Add is
        /// called.
        /// </summary>
        internal BarManager manager;
        /// <summary>
        /// Gets or sets the Bar at the specified index.
        /// </summary>
        public Bar this[int index]
        {
            get { return (Bar)(base[index]); }
            set { base[index] = value; }
        }
		#endregion

		#region Overriden Methods
       	/// <summary>
        /// Adds the specified object to the end of the bars collection
        /// </summary>
        /// <param name="value">The object to add</param>
        /// <returns>Returns the index where the object was inserted.</returns>
		public override int Add(object value)
        {		
            // At design time a bar with no designer of its own is swapped for one created by the
            // designer host, so the stored bar is not always the object passed in.
            if(manager.Designer != null && manager.Designer.DesignerHost.GetDesigner(value as IComponent) == null)
            {				
                //Special case at design time: bars without a designer of their own
                //are replaced by a copy created through the designer host
                Bar d = ((Bar)value);
               	Bar newValue = (Bar)manager.Designer.DesignerHost.CreateComponent(typeof(Bar));
                newValue.Manager = d.Manager;
                newValue.BarName = d.BarName;
                newValue.BarStyle = d.BarStyle;
                foreach(BarItem bi in d.Items)
                    newValue.Items.Add(bi);
                foreach(int ind in d.SeparatorIndices)
                    newValue.SeparatorIndices.Add(ind);
                // The copy receives the manager, name, style, items and separator indices of the
                // original; other properties are not carried over.
                value = newValue;
            }
            return base.Add(value); 
		}
		
		protected override void AddHandlers(object item)
		{
			// Only Bar objects may enter the collection; anything else throws before validation or
			// manager reassignment.
			if (!(item is Bar))
				throw new ArrayTypeMismatchException();
			Bar bar = item as Bar;
			ValidateBarStyles(bar);
			if (manager != null && bar.Manager != manager)
				bar.Manager = manager;
			base.AddHandlers (item);
        }

        /// <summary>
        /// Style and name rules are checked again on every property change, so renaming a bar to a
        /// duplicate name throws here too.
        /// </summary>
        protected override void OnItemPropertyChanged(object sender, Syncfusion.ComponentModel.SyncfusionPropertyChangedEventArgs e)
        {
            ValidateBarStyles((Bar)sender);
            base.OnItemPropertyChanged(sender, e);
        }

		#endregion

        #region Implementation
        /// <summary>
        /// Guards against re-entry, because setting BarStyle below raises a property change that
        /// calls back into this method.
        /// </summary>
        private bool validating = false;
        
        private void ValidateBarStyles(Bar newBar)
        {
            if(validating)
                return;
            // With themes enabled on a MainFrameBarManager, every bar is forced to carry
            // RotateWhenVertical.
            if(manager != null && manager is MainFrameBarManager && ((MainFrameBarManager)manager).ThemesEnabled)
                if(((newBar.BarStyle & BarStyle.RotateWhenVertical) & BarStyle.RotateWhenVertical) <= 0)
                    newBar.BarStyle = newBar.BarStyle | BarStyle.RotateWhenVertical;
            validating = true;
            bool containsItemStates = ((newBar.BarStyle & BarStyle.MainMenu) > 0);
            foreach(Bar bar in this)
            {
                if(bar != newBar)
                {			
                    // Duplicate names throw, except for an empty name on a bar in design mode;
                    // validating is reset first so the guard is not left set.
                    if(bar.BarName == newBar.BarName)
                        if(newBar.BarName != string.Empty || !newBar.DesignMode)
                        {
                            validating = false;
                            throw new Exception("Bar name " + newBar.BarName + " is not unique.");
                        }
                    // Only one main menu is kept: if another bar already has MainMenu, the flag is
                    // removed from this bar rather than an error being raised.
                    if(containsItemStates && (bar.BarStyle & BarStyle.MainMenu) > 0)
                        newBar.BarStyle = newBar.BarStyle & ~(BarStyle.MainMenu);
                }
            }
            validating = false;
        }
        #endregion
	}

}
