/*
 * Wraps a NumericUpDown so that one numeric date/time part can be edited through the IUpDownExt
 * interface. The constructor takes the inner spin buttons and text box, and the focus, mouse and
 * text handlers then show or hide the buttons and select the text. SetValue and GetValue move
 * whole numbers in and out, and GetMaxTextWidth measures the values in range to size the control.
 * ProcessCmdKey builds the value from typed digits, clamped to Minimum and Maximum.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Syncfusion.Windows.Forms.Tools
{
	internal class DateTimeNumericUpDown : System.Windows.Forms.NumericUpDown, IUpDownExt
	{

		private System.Windows.Forms.Control spinButtons;
		private System.Windows.Forms.TextBox edit;
		private bool showSpinButtons;
		private bool selectText;
		private bool showSpinOnFocus;

		private FieldDefinition fieldDef=null;

		private System.ComponentModel.Container components = null;

		public DateTimeNumericUpDown() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.MouseDown +=new MouseEventHandler(DomainUpDownExt_MouseDown);

			// The cast takes child 0 as the spin buttons and child 1 as the text box, and hides
			// the buttons to match showSpinButtons starting as false.
			if(this.Controls.Count >1)
			{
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
				return UDType.Numeric;
			}
		}

		#endregion IUpDownExt Implementation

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
			// Measures each whole number from Minimum up to, but not including, Maximum; for
			// example, Minimum 1 and Maximum 12 measures "1" through "11".
			for(int i=(int)this.Minimum;i<(int)this.Maximum;i++)
			{
				int tempWidth=g.MeasureString(i.ToString(),this.Font).ToSize().Width;
				if(tempWidth>maxWidth)
					maxWidth=tempWidth;
			}
			return maxWidth;
		}

		public int GetValue()
		{
			// The cast truncates the decimal Value to an int.
			return (int)this.Value;
		}

		public void SetValue(int val,int max)
		{
			try
			{
				// Maximum is raised before Value is set, so a value above the old maximum is
				// accepted. Any exception from either assignment is swallowed, keeping whatever
				// had already been applied.
				this.Maximum=(decimal)max;
				this.Value=(decimal)val;
			}
			catch
			{} 
		}

		#endregion

		#region Event handlers

		private void OnGotFocus(object sender,EventArgs e)
		{
			// These handlers show the spin buttons only while the control has focus, and only when
			// ShowSpinOnFocus is on.
			if(showSpinOnFocus)
			{
				spinButtons.Visible=true;
			}
		}

		private void OnLostFocus(object sender,EventArgs e)
		{
			if(showSpinOnFocus)
			{
				spinButtons.Visible=false;
			}
		}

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

		private void DomainUpDownExt_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			edit.SelectAll();
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			int val=-1;
			// keyData includes modifier flags, so only top-row digits pressed with no modifier
			// match; any other key falls through to the base handling.
			switch(keyData)
			{
				case Keys.D0:{val=0;break;}
				case Keys.D1:{val=1;break;}
				case Keys.D2:{val=2;break;}
				case Keys.D3:{val=3;break;}
				case Keys.D4:{val=4;break;}
				case Keys.D5:{val=5;break;}
				case Keys.D6:{val=6;break;}
				case Keys.D7:{val=7;break;}
				case Keys.D8:{val=8;break;}
				case Keys.D9:{val=9;break;}
			}
			if(val!=-1)
			{
				// Appends the digit when the result fits, otherwise starts over with that digit.
				// With Maximum 12 and Value 1, typing 2 gives 12; then typing 5 gives 125, which
				// is over 12, so Value becomes 5.
				if(Value*10+val>Maximum)
					Value=Math.Max((decimal)val,Minimum);
				else
					Value=Value*10+val;
				// Returning true consumes the key, so the text box does not also insert the digit.
				return true;
			}
			return base.ProcessCmdKey (ref msg, keyData);
		}

		#region Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
