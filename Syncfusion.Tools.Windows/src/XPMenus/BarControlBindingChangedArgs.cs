/*
 * Carries the bar, the control whose binding changed and the kind of change for a binding-changed
 * notification. The constructor stores all three values, and the read-only properties return them
 * unchanged, so they cannot change after construction.
 */
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
    /// <summary>
    /// Provides additional information for the BarControlBindingChanged event.
    /// </summary>
    public class BarControlBindingChangedArgs : EventArgs
    {
        private Control barControl;
        private BarControlBindingChangeType changeType;
        private Bar bar;
        public BarControlBindingChangedArgs(Bar bar, Control barControl, BarControlBindingChangeType changeType)
        {
            this.bar = bar;
            this.barControl = barControl;
            this.changeType = changeType;
        }
        /// <summary>
        /// Returns the bar passed to the constructor. No null check is made, so this can be null.
        /// </summary>
        public Bar Bar
        {
            get
            {
                return this.bar;
            }
        }
        /// <summary>
        /// Gets the Control whose binding changed
        /// </summary>
        public Control BarControl
        {
            get
            {
                return barControl;
            }
        }
        public BarControlBindingChangeType ChangeType
        {
            get
            {
                return changeType;
            }
        }
    }
}
