// Stands in for the native-window helpers of the shared Syncfusion assembly (Syncfusion.Windows.Forms
// NativeMethods and NativeWindowSubclass, Syncfusion.Runtime.InteropServices THEMESIZE): the
// user32/uxtheme declarations that 011's MDI menu subclassing and themed drawing call. Mono has no
// user32 or uxtheme; the 011 paths that reach these calls only run on a themed Windows desktop.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Syncfusion.Runtime.InteropServices
{
	/// <summary>
	/// The size a theme part is measured at (uxtheme THEMESIZE).
	/// </summary>
	public enum THEMESIZE
	{
		TS_MIN,
		TS_TRUE,
		TS_DRAW
	}
}

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// Window messages and the user32/uxtheme functions used on window handles.
	/// </summary>
	public sealed class NativeMethods
	{
		#region Messages
		public const int WM_SETREDRAW = 0x000B;
		public const int WM_NCPAINT = 0x0085;
		public const int WM_KEYDOWN = 0x0100;
		public const int WM_SYSKEYDOWN = 0x0104;
		public const int WM_MDICREATE = 0x0220;
		public const int WM_MDIDESTROY = 0x0221;
		public const int WM_MDIACTIVATE = 0x0222;
		public const int WM_MDIRESTORE = 0x0223;
		public const int WM_MDINEXT = 0x0224;
		public const int WM_MDITILE = 0x0226;
		public const int WM_MDICASCADE = 0x0227;
		public const int WM_MDISETMENU = 0x0230;
		#endregion

		private NativeMethods()
		{
		}

		#region user32
		[DllImport("user32.dll")]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern bool RedrawWindow(IntPtr hWnd, IntPtr lprcUpdate, IntPtr hrgnUpdate, int flags);

		[DllImport("user32.dll")]
		public static extern IntPtr GetMenu(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int GetMenuItemCount(IntPtr hMenu);

		[DllImport("user32.dll")]
		public static extern bool SetMenu(IntPtr hWnd, IntPtr hMenu);

		[DllImport("user32.dll")]
		public static extern bool DrawMenuBar(IntPtr hWnd);
		#endregion

		#region uxtheme and colours
		[DllImport("uxtheme.dll")]
		public static extern int GetThemeColor(IntPtr hTheme, int iPartId, int iStateId, int iPropId, ref ulong pColor);

		/// <summary>
		/// Turns a COLORREF (0x00BBGGRR) into an RGB value (0x00RRGGBB).
		/// </summary>
		public static int COLORREFToRGB(int colorRef)
		{
			return ((colorRef & 0xFF) << 16) | (colorRef & 0xFF00) | ((colorRef >> 16) & 0xFF);
		}

		public static int GetRValue(int rgb)
		{
			return (rgb >> 16) & 0xFF;
		}

		public static int GetGValue(int rgb)
		{
			return (rgb >> 8) & 0xFF;
		}

		public static int GetBValue(int rgb)
		{
			return rgb & 0xFF;
		}
		#endregion
	}

	/// <summary>
	/// A NativeWindow that subclasses an existing window handle; derived classes override WndProc.
	/// </summary>
	public class NativeWindowSubclass : NativeWindow
	{
	}
}
