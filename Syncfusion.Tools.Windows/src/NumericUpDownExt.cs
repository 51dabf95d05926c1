using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Represents a Windows up-down control that displays numeric values.
	/// </summary>
	[System.Drawing.ToolboxBitmap(typeof(Syncfusion.Windows.Forms.Tools.NumericUpDownExt),"ToolboxIcons.NumericUpDownExt.ico"),
	LicenseProvider("Syncfusion.Licensing.FusionLicenseProvider, _FusionLic, Version=1.0.0.0, Culture=neutral, PublicKeyToken=632609b4d040f6b4")]
	public class NumericUpDownExt : NumericUpDown, IThemedControl
	{
		/// <summary>
		/// Created only on a themed OS, so this and themedEditDrawing stay null otherwise; every
		/// use sits behind an IsThemedOS check or a null check.
		/// </summary>
		private ThemedSpinButtonDrawing themedSpinButtonDrawing = null;
		private ThemedEditDrawing themedEditDrawing = null;
		private TextBox upDownEdit = null;
		private Control upDownButtons = null;
		private bool themesEnabled = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="NumericUpDownExt"/> class.
		/// </summary>
		public NumericUpDownExt() : base()
		{
			if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
				LicenseManager.Validate(typeof(ToolsComp));
			
			// Hooks the buttons child found among the base control's children; a lookup before any
			// child exists returns null and this line throws.
			this.GetButtons().Paint += new PaintEventHandler(Buttons_Paint);
			this.GetButtons().MouseMove += new MouseEventHandler(Buttons_MouseMove);
			this.GetButtons().MouseLeave += new EventHandler(Buttons_MouseLeave);
			if (XPThemes.IsThemedOS)
			{
				this.themedSpinButtonDrawing = new ThemedSpinButtonDrawing(this.GetButtons());
				this.themedEditDrawing = new ThemedEditDrawing(this);
			}
		}

		/// <summary>
		/// When overridden in a derived class, gets the required creation parameters when the control handle is created.
		/// </summary>
		/// <value></value>
		/// <returns>A CreateParams that contains the required creation parameters when the handle to the control is created.</returns>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;

				// Borders are dropped only while themed drawing is active, because OnPaint then
				// draws the themed edit frame in their place.
				if(XPThemes.IsThemedOS && XPThemes.IsThemeActive && this.ThemesEnabled)
				{
					// remove WS_EX_CLIENTEDGE and WS_BORDER extended windows styles
					cp.ExStyle &= ~0x200; // remove WS_EX_CLIENTEDGE
					cp.Style &= ~0x800000; // remove WS_BORDER
				}

				return cp;
			}
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"></see> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to releases only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Paint is not unhooked here, so the handler stays attached until the buttons control
			// is disposed with this control.
			this.GetButtons().MouseMove -= new MouseEventHandler(Buttons_MouseMove);
			this.GetButtons().MouseLeave -= new EventHandler(Buttons_MouseLeave);
			base.Dispose(disposing);
		}

		/// <summary>
		/// Returns the TextBox edit control.
		/// </summary>
		/// <returns></returns>
		private TextBox GetTextBox()
		{
			// The edit box is cached after the first lookup; if no TextBox child exists yet, the
			// search runs again on the next call.
			if(this.upDownEdit != null)
				return this.upDownEdit;
			foreach(Control ctl in this.Controls)
			{
				if(ctl is TextBox)
				{
					this.upDownEdit = ctl as TextBox;
					break;
				}
			}
			return this.upDownEdit;
		}

		/// <summary>
		/// Returns the control that displays the up and down buttons.
		/// </summary>
		/// <returns></returns>
		private Control GetButtons()
		{
			if(this.upDownButtons != null)
				return this.upDownButtons;
			// Takes every child that is not a TextBox and keeps the last one, so with several such
			// children the last in Controls order is used.
			foreach(Control ctl in this.Controls)
			{
				if(!(ctl is TextBox))
					this.upDownButtons = ctl;
			}
			return this.upDownButtons;
		}

		/// <summary>
		/// Overrides <see cref="Control.OnResize"/>.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected override void OnTextBoxResize(object source, EventArgs e)
		{
			// Base edit-box resizing is replaced so the height follows PreferredHeight while
			// themed.
			UpdateHeight();
		}

		/// <summary>
		/// Overrides OnLayout.
		/// </summary>
		/// <param name="e">A LayoutEventArgs that contains event data.</param>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout (e);
			// Runs after base layout so the themed positions win over the base placement.
			PositionControls();
		}

		/// <summary>
		/// Overrides <see cref="Control.OnHandleCreated(EventArgs)"/>
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			PositionControls();
		}

		/// <summary>
		/// Overrides <see cref="Control.OnFontChanged"/>
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			UpdateHeight();
		}

		/// <summary>
		/// Gets or sets a value indicating the alignment of the spin buttons on the parent control.
		/// </summary>
		/// <value></value>
		/// <returns>One of the <see cref="LeftRightAlignment" /> values.</returns>
		/// <exception cref="T:System.ComponentModel.InvalidEnumArgumentException">The assigned value is not one of the <see cref="LeftRightAlignment" /> values.</exception>
		public new LeftRightAlignment UpDownAlign
		{
			get
			{
				return base.UpDownAlign;
			}
			set
			{
				base.UpDownAlign = value;
				// Base alignment has already changed; repositioning moves the buttons to the new
				// side at once.
				PositionControls();
			}
		}

		/// <summary>
		/// Gets or sets the border style for the control.
		/// </summary>
		/// <value></value>
		/// <returns>One of the <see cref="BorderStyle" /> values. The default is Fixed3D.</returns>
		/// <exception cref="T:System.ComponentModel.InvalidEnumArgumentException">The assigned value is not one of the <see cref="BorderStyle" /> values. </exception>
		public new BorderStyle BorderStyle
		{
			get
			{
				return base.BorderStyle;
			}
			set
			{
				if (base.BorderStyle !=value)
				{
					// While themed, None is refused and the old style stays; the message is shown
					// only in the designer, and at run time the set is silently ignored.
					if(value == BorderStyle.None && this.ThemesEnabled)
					{
						if(this.DesignMode)
						{
							System.Windows.Forms.MessageBox.Show("Cannot set BorderStyle to None when ThemesEnabled. Use ThemedBorder property to disable borders when themed.");
						}
						return;
					}
					base.BorderStyle = value;
				}
			}
		}

		/// <summary>
		/// Internal layout function.
		/// </summary>
		protected virtual void UpdateHeight()
		{
            if (XPThemes.IsThemedOS && XPThemes.IsThemeActive && this.ThemesEnabled)
			{
				// Setting Height can raise layout, which calls PositionControls again; the
				// positioningControls flag stops that nested pass.
				this.Height = this.PreferredHeight;
				PositionControls();
			}
		}

		/// <summary>
		/// Internal layout function.
		/// </summary>
		protected virtual void PositionControls()
		{
            if (!XPThemes.IsThemedOS || !XPThemes.IsThemeActive || !this.ThemesEnabled)
				return;
			// Guards against re-entry, since resizing and moving children below raises Layout,
			// which calls back here.
			if(positioningControls)
				return;
			positioningControls = true;
			Size szClient = this.ClientSize;
			// Translates alignment for right-to-left layouts, so Right under RTL lands on the left
			// side.
			LeftRightAlignment alignRight = RtlTranslateLeftRight(this.UpDownAlign);
			TextBox ctlEdit = GetTextBox();
			Control ctlUpDown = GetButtons();
			// Fallback size of 16 wide when no buttons control is found; it is replaced by the
			// real size when one is.
			Size szButtons = new Size(16, this.ClientRectangle.Height-2);
			if(ctlUpDown != null)
				szButtons = upDownButtons.Size;
			if(ctlEdit != null)
			{
				// Both children are inset by one pixel on each edge to leave room for the themed
				// border; e.g. a 100x22 client with 16-wide buttons gives an 82x20 edit box.
				ctlEdit.Size = new Size(szClient.Width - (szButtons.Width+2), szClient.Height - 2);
				if(alignRight == LeftRightAlignment.Left)
					ctlEdit.Location = new Point(szButtons.Width+1, 1);
				else
					ctlEdit.Location = new Point(1, 1);
			}
			if(ctlUpDown != null)
			{
				if(alignRight == LeftRightAlignment.Left)
					ctlUpDown.Location = new Point(1, 1);
				else
					ctlUpDown.Location = new Point(szClient.Width-(szButtons.Width+1), 1);
			}
			// This line and the next sit outside the null check on ctlUpDown, so they assume a
			// buttons control exists.
			ctlUpDown.Size = new Size(szButtons.Width, szClient.Height - 2);
			ctlUpDown.Invalidate();
			positioningControls = false;
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.Paint"></see> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"></see> that contains event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Draws the themed frame only when ThemedBorder is on; with it off the border styles
			// removed in CreateParams are not drawn.
			if (XPThemes.IsThemedOS && XPThemes.IsThemeActive && this.ThemesEnabled && this.ThemedBorder)
				themedEditDrawing.DrawEditBoxBackground(e.Graphics, this.ClientRectangle, this.Enabled);
		}

		private void Buttons_Paint(object sender, PaintEventArgs e)
		{
            if (XPThemes.IsThemedOS && XPThemes.IsThemeActive && this.ThemesEnabled)
			{
				Control ctl = sender as Control;
				Size szClient = ctl.ClientSize;

				// Splits the buttons control into two halves by integer division; with odd heights
				// the bottom pixel row is not covered, e.g. height 21 gives two 10-pixel buttons.
				int nMid = szClient.Height / 2;

				Rectangle rectUp = new Rectangle(0, 0, szClient.Width, nMid);
				themedSpinButtonDrawing.DrawScrollButton(e.Graphics, rectUp, ButtonID.UpButton, 
					ScrollButtonAppearance.Spin, GetButtonStateForDrawing(ButtonID.UpButton));

				Rectangle rectDn = new Rectangle(0, nMid, szClient.Width, nMid);
				themedSpinButtonDrawing.DrawScrollButton(e.Graphics, rectDn, ButtonID.DownButton, 
					ScrollButtonAppearance.Spin, GetButtonStateForDrawing(ButtonID.DownButton));
			}
		}

		private ButtonState GetButtonStateForDrawing(ButtonID button)
		{
			// Pressed beats hover, which beats the idle Flat state.
			if(this.CapturedButton == button)
				return ButtonState.Pushed;
			else if(this.hitButton == button)
				return ButtonState.Normal;
			else
				return ButtonState.Flat;
		}

		private System.EventHandler ThemeChangedEvent;

		/// <summary>
		/// Occurs after the OS theme changes.
		/// </summary>
		public event System.EventHandler ThemeChanged
		{
			add{ this.ThemeChangedEvent = (System.EventHandler)System.Delegate.Combine(this.ThemeChangedEvent, value);}
			remove{this.ThemeChangedEvent = (System.EventHandler)System.Delegate.Remove(this.ThemeChangedEvent,value);}
		}

		/// <summary>
		/// Gets or sets a value that allows the control to provide styles when visual styles are enabled.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(false)]
		public bool ThemesEnabled
		{
			get
			{
				return this.themesEnabled;
			}
			set
			{
				if(this.themesEnabled!=value)
				{
					this.themesEnabled=value;
					// A None border is forced back to Fixed3D when themes toggle, keeping the rule
					// that a themed control never has BorderStyle None.
					if(this.BorderStyle == BorderStyle.None)
						this.BorderStyle = BorderStyle.Fixed3D;
					OnThemeChanged(EventArgs.Empty);
					// Handle recreation is required because CreateParams decides the border styles
					// only when the handle is made.
					this.RecreateHandle();
					this.UpdateHeight();
					this.Invalidate(true);
				}
			}
		}

		private bool _themedBorder = true;
		/// <summary>
		/// Gets or sets a value that determines if values ThemesEnabled is TRUE whether the UI element will display its borders as themed.
		/// </summary>
		[DefaultValue(true), Category("Appearance")]
		public bool ThemedBorder
		{
			get
			{
				return _themedBorder;
			}
			set
			{
				if(_themedBorder != value)
				{
					_themedBorder = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Overrides <see cref="Control.WndProc"/>.
		/// </summary>
		/// <param name="m">A Windows Message Object.</param>
		protected override void WndProc(ref Message m)
		{
			// detect system theme/color change
			if(m.Msg == 0x31a) // WM_THEMECHANGED
			{
				// The handle is recreated first so the border styles in CreateParams are read
				// again under the new theme.
				RecreateHandle();

				if(this.themedSpinButtonDrawing!=null)
				{
					themedSpinButtonDrawing.RefreshThemeHandle();
					this.Invalidate();
				}
				if(this.themedEditDrawing!=null)
				{
					themedEditDrawing.RefreshThemeHandle();
					this.Invalidate();
				}
			}

			base.WndProc (ref m);
		}

		/// <summary>
		/// Raises the <see cref="ThemeChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnThemeChanged(EventArgs e)
		{
			if( this.ThemeChangedEvent != null ) 
			{
				try
				{
					// Exceptions from subscribers are swallowed so a failing handler cannot break
					// the theme switch.
					this.ThemeChangedEvent(this,e);
				}
				catch
				{
				}
			}
		}

		private ButtonID HitButton
		{
			get
			{
				return this.hitButton;
			}
			set
			{
				if(this.hitButton != value)
				{
					// While a button is held down, hover only changes when it is cleared, so the
					// pressed button's look is not taken over by the other half.
					if(value == ButtonID.None || this.capturedButton == ButtonID.None)
					{
						this.hitButton = value;
						if (XPThemes.IsThemedOS && XPThemes.IsThemeActive && this.ThemesEnabled)
							this.GetButtons().Invalidate();
					}
				}
			}
		}

		private ButtonID capturedButton = ButtonID.None;
		private bool positioningControls = false;
		private ButtonID hitButton = ButtonID.None;

		private void Buttons_MouseMove(object sender, MouseEventArgs e)
		{
			
		}

		private void Buttons_MouseLeave(object sender, EventArgs e)
		{
			// Leaving the buttons clears both hover and press states so no button stays drawn as
			// hot or pushed.
			this.HitButton = ButtonID.None;
			this.CapturedButton = ButtonID.None;
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.MouseDown"></see> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"></see> that contains event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// The cursor position is read from the screen because the event may come from this
			// control rather than the buttons, and is mapped into button coordinates.
			Point pt = Control.MousePosition;
			Point ptClient = this.GetButtons().PointToClient(pt);
			if(this.GetButtons().ClientRectangle.Contains(ptClient))
				this.CapturedButton = this.hitButton;
			
			base.OnMouseDown (e);
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.MouseMove"></see> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"></see> that contains event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			Point pt = Control.MousePosition;
			Point ptClient = this.GetButtons().PointToClient(pt);
			if(this.GetButtons().ClientRectangle.Contains(ptClient))
			{
				// The upper half is the up button and the lower half the down button, matching the
				// split used for drawing.
				if(ptClient.Y < (this.GetButtons().Height/2))
					this.HitButton = ButtonID.UpButton;
				else
					this.HitButton = ButtonID.DownButton;
			}

			base.OnMouseMove (e);
		}

		private ButtonID CapturedButton
		{
			get
			{
				return this.capturedButton;
			}
			set
			{
				if(this.capturedButton != value)
				{
					this.capturedButton = value;
					this.GetButtons().Invalidate();
				}
			}
		}
	}
}
