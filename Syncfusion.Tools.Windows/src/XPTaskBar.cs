using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Drawing2D;

using Syncfusion.ComponentModel;
using Syncfusion.Runtime.InteropServices;
using Syncfusion.Windows.Forms.Design;
using Syncfusion.Windows.Forms.Tools;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Represents a <see cref="Panel"/> containing <see cref="XPTaskBarBox"/>'s.
	/// </summary>
	[Designer("Syncfusion.Windows.Forms.Tools.Design.XPTaskBarDesigner, Syncfusion.Tools.Design, Version=1.5.1.1, Culture=neutral, PublicKeyToken=3d67ed1f87d44c89", typeof(IDesigner)), 
	DefaultChildType(typeof(XPTaskBarBox)),
	System.Drawing.ToolboxBitmap(typeof(Syncfusion.Windows.Forms.Tools.XPTaskBar),"ToolboxIcons.XPTaskBar.ico"),
	LicenseProvider("Syncfusion.Licensing.FusionLicenseProvider, _FusionLic, Version=1.0.0.0, Culture=neutral, PublicKeyToken=632609b4d040f6b4")]
	public class XPTaskBar : Panel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="XPTaskBar"/> class.
		/// </summary>
		public XPTaskBar()
		{
			if ( LicenseManager.UsageMode == LicenseUsageMode.Designtime )
				LicenseManager.Validate (typeof (ToolsComp));

			// Boxes are stacked top-down filling the width; automatic layout is off so layout runs
			// only through LayoutInternal.
			flowLayout = new FlowLayout(this, FlowLayoutMode.TopDown, FlowAlignment.Fill, 0, 0);
			((LayoutManager)flowLayout).AutoLayout = false;

			AutoScroll = true;
		}

		static XPTaskBar()
		{
			const string DESIGNER_ASSEMBLY_PATH = "Syncfusion.Windows.Forms.Tools.Design.XPTaskBarDesigner";
			// Loads the designer and licensing assemblies only when their types cannot already be
			// resolved.
			if ( Type.GetType(DESIGNER_ASSEMBLY_PATH) == null )
			{
				DesignTimeHelpers.LoadDesignerAssembly();
			}

			const string LICENSER_FQNAME = 
				"Syncfusion.Licensing.FusionLicenseProvider";
			if ( Type.GetType(LICENSER_FQNAME ) == null )
			{
				DesignTimeHelpers.LoadLicenseAssembly();
			}
		}


		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"></see> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to releases only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if ( flowLayout != null )
			{
				flowLayout.Dispose();
				flowLayout = null;
			}

			base.Dispose (disposing);
		}

		/// <summary>
		/// Window wndproc eventhandler.
		/// </summary>
		/// <param name="m">Message.</param>
		protected override void WndProc(ref Message m)
		{
			// On WM_PAINT, pending layout runs first; if layout is still needed afterwards,
			// painting is skipped for this message.
			if ( m.Msg == 0xf && NeedLayout )
			{
				Layout(null);
				if( NeedLayout )
					return;

			}
			base.WndProc (ref m);
			// After painting, a change in vertical scrollbar visibility alters the usable width,
			// so another layout is requested.
			if( m.Msg == 0xf )
				if( prevVScrollState != VScroll )
				{
					prevVScrollState = VScroll;
					SetNeedLayout(true);
				}
		}

		/// <summary>
		/// Gets the default size.
		/// </summary>
		/// <value></value>
		/// <returns>The default <see cref="T:System.Drawing.Size"></see> of the control.</returns>
		protected override Size DefaultSize
		{
			get
			{
				return new Size(200, 100);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance need layout.
		/// </summary>
		/// <value><c>true</c> if [need layout]; otherwise, <c>false</c>.</value>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool NeedLayout
		{
			get
			{
				bool needLayout = this.needLayout;

				if (!needLayout)
				{
					// Assumes every child is an XPTaskBarBox; any other control type in Controls
					// makes the cast throw.
					foreach (XPTaskBarBox item in Controls)
					{
						needLayout |= item.NeedLayout;
						if (needLayout)
						{
							break;
						}
					}
				}

				return needLayout;
			}
		}

		private bool themesEnabled = false;

		/// <summary>
		/// Gets or sets a value that allows the control to provide styles when visual styles are enabled.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(false)]
		public bool ThemesEnabled
		{
			get
			{
				return this.themesEnabled;
			}

			set
			{
				if (themesEnabled != value)
				{
					themesEnabled = value;

					foreach (Control ctl in Controls)
					{
						if (ctl is XPTaskBarBox)
							((XPTaskBarBox)ctl).SetNeedLayout(true);
					}

					this.SetNeedLayout(true);
				}
			}
		}

		/// <summary>
		/// Sets the need layout.
		/// </summary>
		/// <param name="needLayout">if set to <c>true</c> [need layout].</param>
		protected void SetNeedLayout(bool needLayout)
		{
			this.needLayout = needLayout;

			if (this.needLayout)
			{
				Invalidate();
			}
		}

		/// <summary>
		/// Layouts the specified g.
		/// </summary>
		/// <param name="g">The g.</param>
		protected virtual void Layout(Graphics g)
		{
			LayoutInternal(g, false);
		}

		private void LayoutInternal(Graphics g, bool fromOnLayout)
		{
			// The flag is cleared before laying out, so requests raised during layout are kept for
			// the next pass.
			SetNeedLayout(false);
			LayoutTaskBarBoxes();

			flowLayout.HGap = DockPadding.Left;
			flowLayout.VGap = DockPadding.Top;

			Rectangle clientRect = this.ClientRectangle;
			clientRect.Y = this.DisplayRectangle.Y;
			// Unbounded height lets the flow layout stack boxes below the visible area, which
			// AutoScroll then scrolls.
			clientRect.Height = int.MaxValue;

			flowLayout.CustomLayoutBounds = clientRect;

			flowLayout.LayoutContainer();

			// if this flag is true, layout is called from OnLayout so AdjustFormScrollBars will get called anyway
			if (!fromOnLayout)
			{
				AdjustFormScrollbars(AutoScroll);
			}
		}

		
		/// <summary>
		/// Ons the layout.
		/// </summary>
		/// <param name="levent">The levent.</param>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			using (Graphics g = CreateGraphics())
				LayoutInternal(g, true);
			base.OnLayout (levent);
		}

		/// <summary>
		/// Layouts the task bar boxes.
		/// </summary>
		protected virtual void LayoutTaskBarBoxes()
		{
			// Width-only resize of every box runs only when the display width changed, to avoid
			// resize loops.
			if ((lastWidth) != this.DisplayRectangle.Width)
			{
				lastWidth = this.DisplayRectangle.Width;

				foreach (XPTaskBarBox taskBarBox in Controls)
				{
					Size size = new Size(ClientRectangle.Width - DockPadding.Left - DockPadding.Right, taskBarBox.Size.Height);
					size = OptimizeSize(size);

					if (size != taskBarBox.Size)
						taskBarBox.Size = size;
				}
			}

			foreach (XPTaskBarBox taskBarBox in Controls)
			{
				// Call taskBarBox.Layout to have it calculate the preferred height
				taskBarBox.Layout(null);

				// Each box is laid out first so GetPreferredHeight reflects its current content
				// and width.
				Size size = new Size(ClientRectangle.Width - DockPadding.Left - DockPadding.Right, taskBarBox.GetPreferredHeight());
				size = OptimizeSize(size);

				if (size != taskBarBox.Size)
					taskBarBox.Size = size;
			}
		}

		private Size OptimizeSize(Size size)
		{
			// Negative sizes are clamped to zero, e.g. when the padding is wider than the client
			// area.
			if (size.Width < 0)
				size.Width = 0;

			if (size.Height < 0)
				size.Height = 0;

			return size;
		}

		// Added to cut down on re-size due to re-size
		private int lastWidth = 0;
		private bool needLayout = false;
		private bool prevVScrollState = false;

		private FlowLayout flowLayout;
	
	}
}
