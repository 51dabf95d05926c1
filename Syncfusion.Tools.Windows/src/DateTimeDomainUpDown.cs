using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Domain up-down control used to edit a date/time field by name.
	/// </summary>
	internal class DateTimeDomainUpDown : System.Windows.Forms.DomainUpDown, IUpDownExt
	{
		private System.Windows.Forms.Control spinButtons;
		private System.Windows.Forms.TextBox edit;
		private bool showSpinButtons;
		private bool selectText;
		private bool showSpinOnFocus;

		private FieldDefinition fieldDef;

		private System.ComponentModel.Container components = null;

		public DateTimeDomainUpDown()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			if(this.Controls.Count >1)
			{
				// UpDownBase keeps the up-down buttons at Controls[0] and the text box at
				// Controls[1]. The buttons start hidden to match showSpinButtons starting false.
				spinButtons=this.Controls[0];
				spinButtons.Visible=false;
				edit=(TextBox)this.Controls[1];
				edit.TextChanged+=new EventHandler(OnTextChanged);
			}
			this.GotFocus +=new EventHandler(OnGotFocus);
			this.LostFocus +=new EventHandler(OnLostFocus);
		}

		#region Public Properties

		#region IUpDownExt Implementation

		public FieldDefinition FieldDef
		{
			get
			{
				return fieldDef;
			}
			set
			{
				fieldDef = value;
			}
		}

		public UDType Type
		{
			get
			{
				return UDType.Domain;
			}
		}

		#endregion

		#region Properties
		/// <summary>
		/// Show SpinButtons when Focus
		/// </summary>
		[Category("Appearance")]
		public bool ShowSpinOnFocus
		{
			get
			{
				return showSpinOnFocus;
			}
			set
			{
				showSpinOnFocus =value;
			}
		}

		/// <summary>
		/// Specify whether to Select Text on change.
		/// </summary>
		[Category("Appearance")]
		public bool SelectText
		{
			get
			{
				return selectText;
			}
			set
			{
				if(selectText!=value)
				{
					selectText=value;
				}
			}
		}

		/// <summary>
		/// Specify whether to display spin(up-down)Buttons or not.
		/// </summary>
		[Category("Appearance")]
		public bool ShowSpinButtons
		{
			get
			{
				return showSpinButtons;
			}
			set
			{
				if(showSpinButtons!=value)
				{
					showSpinButtons=value;
					spinButtons.Visible=value;
				}
			}
		}

		#endregion

		#endregion Public Properties

		#region Public Methods

		public int GetMaxTextWidth(System.Drawing.Graphics g)
		{
			int maxWidth=0;
			for(int i=0;i<this.Items.Count;i++)
			{
				// Every item is cast to string, so a non-string item throws here. An empty list
				// gives a width of 0.
				int tempWidth=g.MeasureString((string)this.Items[i],this.Font).ToSize().Width;
				if(tempWidth>maxWidth)
					maxWidth=tempWidth;
			}
			return maxWidth;
		}

		public int GetValue()
		{
			return this.SelectedIndex;
		}

		/// <summary>
		/// An index outside the item list makes SelectedIndex throw, and the control falls back to
		/// the first item. max is not used by this editor.
		/// </summary>
		public void SetValue(int val,int max)
		{
			try
			{
				this.SelectedIndex=val;
			}
			catch
			{
				this.SelectedIndex=0;
			}
		}

		#endregion

		#region Event handlers

		private void OnGotFocus(object sender,EventArgs e)
		{
			if(showSpinOnFocus)
			{
				spinButtons.Visible=true;
			}
		}

		private void OnLostFocus(object sender,EventArgs e)
		{
			// With ShowSpinOnFocus set, losing focus hides the buttons even when ShowSpinButtons
			// is true.
			if(showSpinOnFocus)
			{
				spinButtons.Visible=false;
			}
		}

		/// <summary>
		/// Selecting the whole text after each change lets the next keystroke replace the name
		/// shown.
		/// </summary>
		private void OnTextChanged(object sender,EventArgs e)
		{
			if(selectText)
				edit.SelectAll();
		}

		#endregion


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DomainUpDownExt_MouseDown);
		}
		#endregion

		/// <summary>
		/// A click selects the whole text, so typing replaces it.
		/// </summary>
		private void DomainUpDownExt_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			edit.SelectAll();
		}
	}
}
