using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
    [ToolboxItem(true), ToolboxBitmap(typeof(TabControlExt), "ToolboxIcons.ChildFrameBarManager.ico"), TypeConverter("Syncfusion.Windows.Forms.Tools.Design.BarManagerConverter, Syncfusion.Tools.Design, Version=1.5.1.1, Culture=neutral, PublicKeyToken=3d67ed1f87d44c89")]
    public class ChildFrameBarManager : BarManager
    {	
		#region Constructors
        /// <summary>
        /// Binds the manager to the given form through the base constructor; the container overload
        /// chains here first so the form is set before the manager joins a container.
        /// </summary>
        public ChildFrameBarManager(Form form):base(form)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ChildFrameBarManager"></see> class, adds itself to the specified IContainer ,and associates itself with the specified form.
        /// </summary>
        /// <param name="container">The IContainer that represents the container for the ChildFrameBarManager.</param>
        /// <param name="form">The Form that owns the manager.</param>
        public ChildFrameBarManager(System.ComponentModel.IContainer container, Form form) : this(form)
        {
            // A null container is allowed and simply leaves the manager unregistered.
            if (container != null)
            {
                container.Add(this);
            }
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ChildFrameBarManager"></see> class.
        /// </summary>
        public ChildFrameBarManager() 
        {
        }
		#endregion
	}
}
