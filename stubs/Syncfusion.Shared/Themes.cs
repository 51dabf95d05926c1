// Stands in for the theme support of the shared Syncfusion assembly (Syncfusion.Windows.Forms XPThemes,
// IThemedControl, ThemedControlDrawing and its edit, spin and drop-down button drawings). This
// stand-in carries no theme engine: XPThemes reports no themes, so 011's controls take their
// classic drawing path; the drawing classes draw with ControlPaint and TextRenderer.
using System;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Runtime.InteropServices;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// Tells whether themed (visual style) drawing is available.
	/// </summary>
	public sealed class XPThemes
	{
		private XPThemes()
		{
		}

		/// <summary>
		/// False: there is no theme engine behind these drawings.
		/// </summary>
		public static bool IsThemedOS
		{
			get { return false; }
		}

		/// <summary>
		/// False: no theme is active without a theme engine.
		/// </summary>
		public static bool IsThemeActive
		{
			get { return false; }
		}
	}

	/// <summary>
	/// A control that can draw itself themed.
	/// </summary>
	public interface IThemedControl
	{
		bool ThemesEnabled { get; set; }
		event EventHandler ThemeChanged;
	}

	/// <summary>
	/// The buttons of a spin (up-down) control.
	/// </summary>
	public enum ButtonID
	{
		None,
		UpButton,
		DownButton
	}

	/// <summary>
	/// How a scroll button is drawn.
	/// </summary>
	public enum ScrollButtonAppearance
	{
		Spin
	}

	/// <summary>
	/// Draws parts of a control of a theme class (such as "EDIT" or "SPIN"). Parts are drawn as
	/// classic buttons and text, since there is no theme handle.
	/// </summary>
	public class ThemedControlDrawing
	{
		#region Fields
		private Control m_ctlControl;
		#endregion

		/// <summary>
		/// classList names the theme class the part ids belong to; without a theme engine the
		/// parts are drawn the same for every class.
		/// </summary>
		public ThemedControlDrawing(Control control, string classList)
		{
			m_ctlControl = control;
		}

		#region Properties
		public Control Control
		{
			get { return m_ctlControl; }
		}

		/// <summary>
		/// The theme handle; zero, as no theme is opened.
		/// </summary>
		public IntPtr HTheme
		{
			get { return IntPtr.Zero; }
		}
		#endregion

		#region Drawing
		/// <summary>
		/// Nothing to refresh: no theme handle is held.
		/// </summary>
		public void RefreshThemeHandle()
		{
		}

		/// <summary>
		/// Draws the part as a button; states 2 and above count as hot or pressed.
		/// </summary>
		public void DrawThemeBackground(Graphics g, int partId, int stateId, Rectangle rect)
		{
			ControlPaint.DrawButton(g, rect, stateId >= 3 ? ButtonState.Pushed : ButtonState.Normal);
		}

		/// <summary>
		/// A part is as high and wide as a scroll bar button.
		/// </summary>
		public Size GetPartSize(Graphics g, int partId, int stateId, THEMESIZE themeSize)
		{
			return new Size(SystemInformation.VerticalScrollBarWidth, SystemInformation.HorizontalScrollBarHeight);
		}

		/// <summary>
		/// The rectangle the text takes when wrapped within the bounds, in the control's font.
		/// </summary>
		public Rectangle GetTextExtent(Graphics g, int partId, int stateId, string text, Rectangle bounds, uint flags)
		{
			Size size = TextRenderer.MeasureText(g, text, m_ctlControl.Font, bounds.Size, TextFormatFlags.WordBreak);
			return new Rectangle(bounds.Location, size);
		}

		public void DrawThemeText(Graphics g, int partId, int stateId, string text, Rectangle bounds, uint textFlags, uint textFlags2)
		{
			TextRenderer.DrawText(g, text, m_ctlControl.Font, bounds, m_ctlControl.ForeColor, TextFormatFlags.WordBreak);
		}
		#endregion
	}

	/// <summary>
	/// Draws the frame of an edit box.
	/// </summary>
	public class ThemedEditDrawing : ThemedControlDrawing
	{
		public ThemedEditDrawing(Control control) : base(control, "EDIT")
		{
		}

		public void DrawEditBoxBackground(Graphics g, Rectangle rect, bool enabled)
		{
			ControlPaint.DrawBorder3D(g, rect, enabled ? Border3DStyle.Sunken : Border3DStyle.Flat);
		}
	}

	/// <summary>
	/// Draws the up and down buttons of a spin control.
	/// </summary>
	public class ThemedSpinButtonDrawing : ThemedControlDrawing
	{
		public ThemedSpinButtonDrawing(Control control) : base(control, "SPIN")
		{
		}

		public void DrawScrollButton(Graphics g, Rectangle rect, ButtonID button, ScrollButtonAppearance appearance, ButtonState state)
		{
			ControlPaint.DrawScrollButton(g, rect, button == ButtonID.UpButton ? ScrollButton.Up : ScrollButton.Down, state);
		}
	}

	/// <summary>
	/// Draws the drop-down button of a combo box.
	/// </summary>
	public class ThemedDropDownButtonDrawing : ThemedControlDrawing
	{
		public ThemedDropDownButtonDrawing(Control control) : base(control, "COMBOBOX")
		{
		}

		public void DrawDropDownButton(Graphics g, Rectangle rect, ButtonState state)
		{
			ControlPaint.DrawComboButton(g, rect, state);
		}
	}
}
