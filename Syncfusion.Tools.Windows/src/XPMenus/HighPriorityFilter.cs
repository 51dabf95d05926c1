using System;
using System.Security.Permissions;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	///  High priority filter
	/// </summary>
	internal class HighPriorityFilter : IMessageFilter, IDisposable
	{
		private BarManager manager;

		private bool customizing = false;

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="manager">BarManger to associate filter with</param>
		public HighPriorityFilter (BarManager manager)  
		{
			Application.AddMessageFilter (this);
			this.manager = manager;
			this.manager.CustomizationBegin += new EventHandler(Manager_CustomizationBegin);
			this.manager.CustomizationDone += new EventHandler(Manager_CustomizationDone);
		}

		private void Manager_CustomizationBegin(object sender, EventArgs e)
		{
			customizing = true;
		}

		private void Manager_CustomizationDone(object sender, EventArgs e)
		{
			customizing = false;
		}
		#endregion

		/// <summary>
		/// Message Filter Method.
		/// </summary>
		/// <param name="m">Message</param>
		/// <returns>True if message not to be processed.</returns>
		public virtual bool PreFilterMessage(ref Message m) 
		{
			if (customizing)
			{
				// Allow everything to go through while customizing.
				return false;
			}

			int msg = m.Msg;
			if (msg == NativeMethods.WM_KEYDOWN || msg == NativeMethods.WM_SYSKEYDOWN)
			{
				// If we show any handling of this message, it is OK to abort it.
				try 
				{
					Keys keyData = (Keys)(int)m.WParam;
					// The virtual key code from WParam is combined with the modifiers held now,
					// e.g. S with Ctrl down gives Keys.S | Keys.Control.
					keyData |= Control.ModifierKeys;
					if (manager.ProcessCmdKey(ref m, keyData))
					{						
						// Returning true keeps the key from reaching the focused control.
						return true;
					}					
				}
				catch (Exception ex) 
				{
					// Exceptions go to the application's thread exception handler, and the key
					// then passes through unhandled.
					Application.OnThreadException(ex);
				}
			}

			// Let the message go through
			return false;
		}

		#region IDisposable Members
		~HighPriorityFilter()
		{
			Dispose(false);
		}

		/// <summary>
		/// Dispose the messagefilter.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose the HighPriorityFilter
		/// </summary>
		/// <param name="disposing">True if method called because of Dispose</param>
		protected virtual void Dispose( bool disposing )
		{
			if ( disposing )
			{
				// A new delegate for the same method and instance still unsubscribes, because
				// delegates compare equal on target and method.
				manager.CustomizationBegin -= new EventHandler(Manager_CustomizationBegin);
				manager.CustomizationDone -= new EventHandler(Manager_CustomizationDone);
				// While registered, the application holds this filter, so only Dispose removes it.
				Application.RemoveMessageFilter(this);
			}
		}

		#endregion
	}
}
