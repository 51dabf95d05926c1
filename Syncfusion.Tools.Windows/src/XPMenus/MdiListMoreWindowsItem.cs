/*
 * Menu item that, when clicked, opens an MdiWindowDialog filled with the given child forms and the
 * active one. If the user confirms with OK, it activates the chosen form.
 */
using System;
using System.Windows.Forms;


namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	[Syncfusion.Documentation.DocumentationExcludeAttribute]	
	public class MdiListMoreWindowsItem : StandAloneBarItem
	{
		public Form[] forms=null;
		public Form active=null;

		public MdiListMoreWindowsItem(Form active,Form[] all):base()
		{
			forms=all;
			this.active=active;
		}

		protected override void OnItemClicked(EventArgs args)
		{
			// Nothing happens when no form list was supplied.
			if(forms!=null)
			{
				// Any exception from the dialog or from activation is caught and dropped.
				try
				{
					using(Syncfusion.Windows.Forms.MdiWindowDialog mdiDlg = new Syncfusion.Windows.Forms.MdiWindowDialog())
					{
						mdiDlg.SetItems(active,forms);
						if(mdiDlg.ShowDialog() == DialogResult.OK)
						{
							mdiDlg.ActiveChildForm.Activate();
							// Focus moves to the chosen form's active control only when that
							// control doesn't already hold it.
							if(mdiDlg.ActiveChildForm.ActiveControl!=null && !mdiDlg.ActiveChildForm.ActiveControl.Focused)
								mdiDlg.ActiveChildForm.ActiveControl.Focus();
						}
					}
				}
				catch
				{}
			}
		}
	}
}
