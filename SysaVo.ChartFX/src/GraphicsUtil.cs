/*
 * Supplies static drawing, geometry and color helpers to the chart, plus two small stateful helper
 * classes and a tip-text interface. Many geometry helpers change rectangles and sizes passed by
 * ref or return results through out parameters, so callers see their inputs changed in place. The
 * color helpers convert between RGB and a 0–240 HLS scale and derive darker and lighter shades,
 * which the border and fill painters choose from. The one static field, CachedNames, is filled
 * lazily by the SkinNames getter and indexed by DrawSkinPreview, so SkinNames has to be read
 * first. ColorGradient walks from one color to another in HLS steps after Reset, and SliderTracker
 * turns a mouse drag into a value clamped to 0..maxValue.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Text;

using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SysaVo.ChartFX.Base;


namespace SysaVo.ChartFX
{
	// ==========================================================================
	internal partial class GraphicsUtil
	{
		// Constants:
		internal const double SqrtHalf = 0.7071;
		/// <summary>
		/// Holds the same rounded value as SqrtHalf, 1/√2 to four places; √½ and 1/√2 are equal.
		/// </summary>
		internal const double InvSqrtTwo = 0.7071;
		internal const double MaxDouble = double.MaxValue;
		internal const short KindNone = 0;
		internal const short KindOne = 1;
		internal const short KindTwo = 2;
		internal const short KindThree = 3;
		internal const short KindFour = 4;
		internal const short KindFive = 5;
		/// <summary>
		/// HLS channels in RgbToHsl, HueToRgb and HslToColor run from 0 to 240 rather than 0 to
		/// 255. A sixth of this scale (40) is one hue sector, and a third (80) separates red, green
		/// and blue.
		/// </summary>
		private const int HlsMax = 240;
		private const int RgbMax = 255;
		/// <summary>
		/// Hue that RgbToHsl reports for grays, where all three channels are equal and saturation
		/// is 0.
		/// </summary>
		private const int UndefinedHue = 160;
		/// <summary>
		/// ShowDockMenu subtracts this from a CommandID value to get the position passed to
		/// GetCommandFromPos.
		/// </summary>
		private const int CommandOffset = 29440;
		/// <summary>
		/// Null until the SkinNames getter first runs; DrawSkinPreview indexes it directly.
		/// </summary>
		internal static string[] CachedNames;
		// ----------------------------------------------------------------------
		#region IMPORTS
		[DllImport("user32", EntryPoint = "SetClipboardData")]
		public extern static int SetClipboardHandle(int uFormat, IntPtr handle);
		/// <summary>
		/// Win32 clipboard entry points used by SetClipboardData; a zero return signals failure.
		/// </summary>
		[DllImport("user32", EntryPoint = "OpenClipboard")]
		public extern static int OpenClipboard(IntPtr handle);
		[DllImport("user32", EntryPoint = "CloseClipboard")]
		public extern static int CloseClipboard();
		[DllImport("user32", EntryPoint = "EmptyClipboard")]
		public extern static int EmptyClipboard();
		#endregion
		// ----------------------------------------------------------------------
		/// <summary>
		/// returns the result of (a* b/c)
		/// </summary>
		static internal int MulDiv(int a, int port1, int port2)
		{
			// Multiplies in 64 bits so the product cannot overflow before the division. For
			// example, MulDiv(100000, 100000, 1000) gives 10000000, while a 32-bit a*b would wrap.
			// Integer division truncates toward zero, and a zero divisor throws
			// DivideByZeroException.
			long ret = (long)a * port1;
			return (int)(ret / port2);
		}
		// ----------------------------------------------------------------------
		/// <summary>
		/// swap
		/// </summary>
		static internal void SwapInts(ref int int1, ref int port2)
		{ int temp = int1; int1 = port2; port2 = temp; }
		// ----------------------------------------------------------------------
		/// <summary>
		/// swap
		/// </summary>
		static internal void SwapDoubles(ref double double1, ref double port2)
		{
			double temp = double1; double1 = port2; port2 = temp;
		}
		// ----------------------------------------------------------------------
		/// <summary>
		/// calculate SetPropFlags for a given docking area
		/// </summary>
		static internal SetPropFlag DockAreaToFlag(DockArea port1)
		{
			// Each DockArea value selects one bit; for example, a value of 3 yields flag 8. The
			// enum's numeric values must stay below 32 to fit an int shift.
			return (SetPropFlag)(1 << (int)port1);
		}
		// ----------------------------------------------------------------------
		static internal Font CreateDefaultFont()
		{
			// Each call returns a new Font that the caller owns and must dispose.
			return new Font("Arial", 8);
		}
		// ==================================================================
		/// <summary>
		/// Make sure to switch off text smoothing if in a high contrast mode.
		/// </summary>
		static internal void ApplySmoothing(IGraphicsEx gx, SmoothFlags sFlags)
		{
			// High-contrast mode clears only the Text bit; any other smoothing bits in sFlags
			// still reach gx.Smooth.
			if (SystemInformation.HighContrast)
				sFlags = sFlags & ~SmoothFlags.Text;
			gx.Smooth = sFlags;
		}// ==================================================================
		/// <summary>
		/// Walks the object graph depth first. The object gets di if it implements
		/// IRequiresDisplayInfo, then each element of any enumerable is visited the same way, so
		/// nested collections are reached at any depth. Null objects and null elements are skipped.
		/// </summary>
		internal static void SetDisplayInfoRecursive(object o, IDisplayInfo di)
		{
			if (o == null)
				return;

			IRequiresDisplayInfo r = o as IRequiresDisplayInfo;
			if (r != null)
				r.SetDisplayInfo(di);

			IEnumerable e = o as IEnumerable;
			if (e != null)
				foreach (object e1 in e)
					SetDisplayInfoRecursive(e1, di);
		}// ==================================================================
		/// <summary>
		/// The object takes nPos, and its elements take consecutive numbers starting from that same
		/// nPos, because the post-increment passes the old value. For example, a collection at 3
		/// holding A and B gives collection 3, A 3, B 4. Each element's own children restart from
		/// that element's number.
		/// </summary>
		internal static void SetPositionRecursive(object o,int nPos)
		{
			IPositionable a = o as IPositionable;
			if (a != null)
				a.Position = nPos;

			IEnumerable e = o as IEnumerable;
			if (e != null)
				foreach (object e1 in e)
					SetPositionRecursive(e1,nPos++);
		}
		/// <summary>
		/// Persists one status bit under strName through p.Serialize. With fInv true the stored
		/// boolean equals the bit; with fInv false it is the bit's inverse. After a read, the bit
		/// is rebuilt from the boolean by the same mapping, and a write returns status unchanged.
		/// Example: status 4, nMask 4, fInv false: flag is inverted to false and written, false
		/// flips fInv to true, and 4 | 4 = 4 comes back.
		/// </summary>
		internal static uint SerializeFlag(IPersistBase p,string strName, uint status, uint nMask, bool fIsReading, bool fInv)
		{
			bool flag = ((status & nMask) != 0);
			if (!fInv)
				flag = !flag;
			p.Serialize(strName, ref flag, fIsReading);
			// Flipping fInv on a false value makes the branch below set the bit exactly when fInv
			// and flag agree.
			if (!flag)
				fInv = !fInv;
			if (fInv)
				return (status | nMask);
			else
				return (uint)(status & ~(nMask));
		}

        // ==================================================================
        /// <summary>
        /// converts a degree value into a radial value
        /// </summary>
        static internal double DegreesToRadians(double d)
        { return (d * Math.PI) / 180; }

        // ==================================================================
        /// <summary>
        /// converts a radial value into a degree value
        /// </summary>
        static internal double RadiansToDegrees(double d)
        { return (d * 180) / Math.PI; }

        // ==================================================================
        /// <summary>
        /// truncates the value to an upper and lower bound
        /// </summary>
        internal static int Clamp(int X, int MinX, int MaxX)
		{
			// When MinX exceeds MaxX, the Max applied last wins and the result is MinX; for
			// example, Clamp(5, 10, 0) returns 10.
			X = Math.Min(X, MaxX);
			X = Math.Max(X, MinX);
			return X;
		}

        // ==================================================================
        /// <summary>
        /// paint adornment or color
        /// </summary>
        public static void PaintBackground(IGraphicsEx gx, ref Rectangle r, IAdornment adornment, Color c, IAdornmentHost host)
		{
			// An adornment that reports Handled has painted the background itself, so the solid
			// fill is skipped. Without an adornment, or when Handled is not reported, r is filled
			// with c.
			if (adornment != null)
			{
				// A fresh PaintInfo carries gx and the host to the adornment; whatever the
				// adornment writes into it is discarded on return.
				PaintInfo pi = new PaintInfo();
				pi.gx = gx;
				pi.adornmentInfo.host = host;
				if ((adornment.Draw(AdornmentItem.BackgroundFill, gx, ref r, ref pi.adornmentInfo, ref pi) &
					AdornmentFlags.Handled) != 0)
					return;
			}
			Brush b = new SolidBrush(c);
			gx.FillRectangle(b, r);
			b.Dispose();
		}

		// ==================================================================
		/// <summary>
		/// paint adornment or color
		/// </summary>
		internal static void PaintBackgroundByRef(ref PaintInfo pi, ref Rectangle r, IAdornment adornment, Color c)
		{
			// Works like PaintBackground but hands the caller's PaintInfo to the adornment by ref.
			// The adornment therefore draws with pi.gx, and changes it makes to pi remain visible
			// to the caller.
			if (adornment != null)
				if ((adornment.Draw(AdornmentItem.BackgroundFill, pi.gx, ref r, ref pi.adornmentInfo, ref pi) &
					AdornmentFlags.Handled) != 0)
					return;
			Brush b = new SolidBrush(c);
			pi.gx.FillRectangle(b, r);
			b.Dispose();
		}
		// ==================================================================
		internal static bool IsRightToLeft(System.Globalization.CultureInfo ci)
		{
			// Compares only the culture's language code, so every regional variant of these
			// languages counts as right-to-left; any other language returns false.
			return ("ar" == ci.TwoLetterISOLanguageName ||
				"he" == ci.TwoLetterISOLanguageName ||
				"fa" == ci.TwoLetterISOLanguageName ||
				"ur" == ci.TwoLetterISOLanguageName ||
				"syr" == ci.TwoLetterISOLanguageName);
		}
        // ==================================================================
        /// <summary>
        /// returns a scheme specific border color
        /// </summary>
        static internal Color GetBorderColor(BorderEffect nBE, Color c)
		{
			// c2 to c5 receive the dark, darker, light and lighter shades in that order. Lowered
			// picks light, Raised and Flat pick darker, and CY picks darker for colors with
			// brightness ≥ 0.5 and light otherwise. Any other effect gives Transparent.
			Color c2, c3, c4, c5;
			GraphicsUtil.GetShades(c, out c2, out c3, out c4, out c5);
			switch (nBE)
			{
				case BorderEffect.Lowered:
					return c4;
				case BorderEffect.Raised:
				case BorderEffect.Flat:
					return c3;
				case BorderEffect.CY:
					if (c.GetBrightness() >= 0.5) return c3;
					else return c4;
				default:
					return Color.Transparent;
			}
		}
		// ==================================================================
		static internal Pen CreateBorderPen(Pen p1, Color c, BorderEffect nBE)
		{
			// The new pen copies p1's width and, when not solid, its dash style. p1 is left
			// untouched, and the caller owns the returned pen and must dispose it.
			c = GraphicsUtil.GetBorderColor(nBE, c);
			Pen p = new Pen(c, p1.Width);
			if (p1.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
				p.DashStyle = p1.DashStyle;
			return p;
		}
		// ==================================================================
		/// <summary>
		/// paint an image aligned as described by IMAGE_MODE
		/// </summary>
		internal static void DrawImageMode(IGraphicsEx gx, ref Rectangle r, Image image, ImageMode mode,
			Color c, float nContrast)
		{
			int x, y;
			Size size;

			// Modes not listed here draw nothing.
			switch (mode)
			{
				case ImageMode.Fit:
					gx.DrawImage(image, r);
					break;

				case ImageMode.Left:
					gx.DrawImage(image, r.Left, r.Top);
					break;

				// Tiles start at r's top-left corner and repeat at the image's natural size while
				// their origin lies inside r. The last row and column can therefore extend past
				// r's right and bottom edges.
				case ImageMode.Tile:
					size = image.Size;
					for (y = r.Top; y < r.Bottom; y += size.Height)
					{
						for (x = r.Left; x < r.Right; x += size.Width)
						{
							gx.DrawImage(image, x, y);
						}
					}
					break;

				// An image larger than r gets a negative offset and overhangs r equally on both
				// sides; for example, a 120-wide image in a 100-wide r starts 10 pixels left of
				// r.X.
				case ImageMode.Center:
					size = image.Size;
					// Centering uses r's size and offset, so the image centers inside r.
					gx.DrawImage(image,
						r.X + (r.Width - size.Width) / 2,
						r.Y + (r.Height - size.Height) / 2);
					break;

				// Draws the image faded: a new ColorMatrix is the identity and Matrix33 scales
				// alpha, so colors are kept while opacity drops to the chosen fraction.
				case ImageMode.Backdrop:
					ImageAttributes attr = new ImageAttributes();
					ColorMatrix matrix = new ColorMatrix();

					// no contrast given: adjust it automatically
					if (nContrast == 0.0)
					{
						// Bright backgrounds get 10% alpha and dark ones 7.5%; a nonzero nContrast
						// is used as the alpha factor unchanged.
						if (c.GetBrightness() >= 0.5)
							matrix.Matrix33 = 0.1f;
						else
							matrix.Matrix33 = 0.075f;
					}
					else
						matrix.Matrix33 = nContrast;

					attr.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

					int imageWidth = image.Width;
					int imageHeight = image.Height;
					int areaWidth = r.Width;
					int areaHeight = r.Height;
					Rectangle rImage = new Rectangle(0, 0, 0, 0);
					// Compares aspect ratios by cross-multiplying instead of dividing. When r is
					// relatively narrower than the image, width limits the fit: the image fills
					// 80% of that side with a 10% margin at each end and is centred along the
					// other side. Example: r 200×200 and image 100×50 give 10000 ≤ 20000, so X =
					// r.X+20, width 160, height 80 and Y = r.Y+60.
					if (areaWidth*imageHeight <= areaHeight*imageWidth)
					{
						rImage.X = r.X + (areaWidth / 10);
						rImage.Width = areaWidth - areaWidth/5;
						rImage.Height = (rImage.Width*imageHeight) / imageWidth;
						rImage.Y = r.Y + (areaHeight - rImage.Height)/2;
					}
					else
					{
						rImage.Y = r.Y + (areaHeight/10);
						rImage.Height = areaHeight - areaHeight/5;
						rImage.Width = (rImage.Height*imageWidth)/imageHeight;
						rImage.X = r.X + (areaWidth - rImage.Width)/2;
					}

					// The source rectangle covers the whole image in pixels, so attr's alpha
					// scaling applies while the image is scaled into rImage.
					gx.Graphics.DrawImage(image, rImage, 0, 0, imageWidth, imageHeight,
						GraphicsUnit.Pixel, attr);

					break;
			}
		}

		// ==================================================================
		/// <summary>
		/// converts a double timestamp in a DateTime object
		/// </summary>
		internal static DateTime ToDateTime(double nStamp)
		{
			// nStamp is an OLE Automation date: whole days in the integer part and the time of day
			// in the fraction. Values outside the range DateTime.FromOADate accepts throw
			// ArgumentException.
			return DateTime.FromOADate(nStamp);
		}

		/// <summary>
		/// converts a DateTime object in a double timestamp
		/// </summary>
		internal static double ToOleDate(ref DateTime Date)
		{
			return Date.ToOADate();
		}

		// ==================================================================
		internal static object GetResource(string s, bool ignoreCase)
		{
			// Looks the name up in the resource set held by Chart.pz.
			return GetResourceFromSet(Chart.pz, s, ignoreCase);
		}
		// ==================================================================
		/// <summary>
		/// get a <see cref="System.Object"/> from an specified resource.
		/// </summary>
		internal static object GetResourceFromSet(ResourceSet rs, string s, bool ignoreCase)
		{
			// Returns null when the set holds no object of that name.
			object o = rs.GetObject(s, true);
			if (o == null)
				return null;
			return o;
		}
		// ----------------------------------------------------------------------
		internal static void DrawSwatchGrid(ColorPalette scheme, Graphics gr, Rectangle r, Size destBox, Size destGap)
		{
			Rectangle r1 = r;
			Pen pen = System.Drawing.SystemPens.ControlDark;
			// Counts how many whole cells of box plus gap fit across and down, and leaves any
			// leftover space at the right and bottom empty. For example, r 100 wide with 16-pixel
			// boxes and 4-pixel gaps gives 5 columns.
			int h = r.Height / (destBox.Height + destGap.Height);
			int w = r.Width / (destBox.Width + destGap.Width);
			r1 = new Rectangle(r.Left, r.Top, destBox.Width, destBox.Height);
			int y, s = 0;
			for (y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					// Series colors are taken in row-major order, 0, 1, 2 and so on, so the grid
					// shows the first h×w colors of the scheme.
					Brush b = new SolidBrush(scheme.GetSeriesColor(s++));
					gr.FillRectangle(b, r1);
					b.Dispose();
					// The outline uses the system ControlDark pen, which belongs to the system and
					// is not disposed here.
					gr.DrawRectangle(pen, r1);
					r1.X += destBox.Width + destGap.Width;
				}
				r1.Y += destBox.Height + destGap.Height;
				r1.X = r.Left;
			}
		}
		// ==================================================================
		/// <summary>
		/// converts a RGB color in a HLS color (like CIE)
		/// </summary>
		static internal void RgbToHsl(Color clrRGB, out int h, out int l, out int s)
		{
			// Produces hue, luminance and saturation on the 0–240 scale, each rounded by adding
			// half the divisor before integer division. Example: pure red (255,0,0) gives l =
			// (255*240+255)/510 = 120 and s = (255*240+127)/255 = 240. Rdelta is 0 and Gdelta and
			// Bdelta are 40, so h = 40-40 = 0.
			int R = (int)clrRGB.R;
			int G = (int)clrRGB.G;
			int B = (int)clrRGB.B;

			int cMax = Math.Max(Math.Max(R, G), B);
			int cMin = Math.Min(Math.Min(R, G), B);

			l = ((cMax + cMin) * HlsMax + RgbMax) / (2 * RgbMax);

			// Equal channels mean a gray with no hue, so saturation is 0 and hue is set to
			// UndefinedHue.
			if (cMax == cMin)
			{
				s = 0;
				h = UndefinedHue; /* this is really undefined */
			}
			else
			{
				// Saturation divides the channel spread by max+min in the darker half and by its
				// distance from 2*RgbMax in the lighter half.
				if (l <= 120)
					s = ((cMax - cMin) * HlsMax + (cMax + cMin) / 2) / (cMax + cMin);
				else
					s = ((cMax - cMin) * HlsMax + (2 * RgbMax - cMax - cMin) / 2) / (2 * RgbMax - cMax - cMin);

				// Each delta measures how far that channel sits below the maximum, scaled so the
				// full spread equals one 40-wide hue sector. The base offsets 0, 80 and 160 below
				// then place red, green and blue a third of the scale apart.
				int Rdelta = ((cMax - R) * (HlsMax / 6) + (cMax - cMin) / 2) / (cMax - cMin);
				int Gdelta = ((cMax - G) * (HlsMax / 6) + (cMax - cMin) / 2) / (cMax - cMin);
				int Bdelta = ((cMax - B) * (HlsMax / 6) + (cMax - cMin) / 2) / (cMax - cMin);

				if (R == cMax)
				{
					h = Bdelta - Gdelta;
				}
				else if (G == cMax)
				{
					h = (80) + Rdelta - Bdelta;
				}
				else /* B == cMax */
				{
					h = (2 * 80) + Gdelta - Rdelta;
				}


				// Wraps a negative hue back into range; for example, (255,0,128) gives h = 20-40 =
				// -20, which becomes 220.
				if (h < 0)
					h += HlsMax;
				if (h > HlsMax)
					h -= HlsMax;
			}
		}

		// ==================================================================
		static private int HueToRgb(int n1, int n2, int nHue)
		{
			/* range check: note values passed add/subtract thirds of range */
			if (nHue < 0)
				nHue += HlsMax;

			// Callers shift hue by ±80, so a single wrap in either direction brings it back into
			// 0–240. The result rises from n1 to n2 below 40, holds at n2 below 120, falls back to
			// n1 below 160, and stays at n1 for the rest; it remains on the 0–240 scale.
			if (nHue > HlsMax)
				nHue -= HlsMax;

			/* return r,g, or b value from this tridrant */
			if (nHue < (1 * (HlsMax / 6)))
				return (n1 + (((n2 - n1) * nHue + (HlsMax / 12)) / (HlsMax / 6)));

			if (nHue < (HlsMax / 2))
				return (n2);

			if (nHue < (2 * (HlsMax / 3)))
				return (n1 + (((n2 - n1) * ((2 * (HlsMax / 3)) - nHue) + (HlsMax / 12)) / (HlsMax / 6)));

			return (n1);
		}
		// ==================================================================
		/// <summary>
		/// converts a HLS color (like CIE) in a RGB color
		/// </summary>
		static internal Color HslToColor(int nOpacity, int nHue, int nLuminance, int nSaturation)
		{
			int R, G, B;

			// Zero saturation gives a gray: all three channels take the luminance rescaled from
			// 0–240 to 0–255, and hue is ignored.
			if (nSaturation == 0)
			{
				int n = (nLuminance * RgbMax) / HlsMax;
				B = n;
				R = n;
				G = n;

			}
			else
			{
				int M1, M2;

				// M2 is the upper channel level and M1 = 2L - M2 is the lower one, and HueToRgb
				// blends between them per channel. For example, hue 0, L 120, S 240 gives M2 =
				// (120*480+120)/240 = 240 and M1 = 0.
				if (nLuminance <= (HlsMax / 2))
				{
					M2 = ((nLuminance * (HlsMax + nSaturation)) + (HlsMax / 2)) / HlsMax;
				}
				else
				{
					M2 = ((nLuminance + nSaturation) - (((nLuminance * nSaturation) + (HlsMax / 2)) / HlsMax));
				}

				M1 = (2 * nLuminance) - M2;

				// Red samples the hue shifted by +80 and blue by -80, and each result is rescaled
				// from 0–240 to 0–255 with rounding. Continuing the example, red gets
				// (240*255+120)/240 = 255 while green and blue get 0, which gives back pure red.
				R = (HueToRgb(M1, M2, nHue + (HlsMax / 3)) * RgbMax + (HlsMax / 2)) / HlsMax;
				G = (HueToRgb(M1, M2, nHue) * RgbMax + (HlsMax / 2)) / HlsMax;
				B = (HueToRgb(M1, M2, nHue - (HlsMax / 3)) * RgbMax + (HlsMax / 2)) / HlsMax;
			}

			return Color.FromArgb(nOpacity, R, G, B);
		}
		// ==================================================================
		/// <summary>
		/// calculates darker and darkest variant
		/// </summary>
		static internal void GetDarkShades(Color from, out Color dark, out Color darker)
		{
			// Each channel is raised by one before scaling, so 255 maps to 224 (dark, 7/8) and 192
			// (darker, 6/8) while 0 stays 0. Alpha is kept.
			int R = from.R+1;
			int G = from.G+1;
			int B = from.B+1;

			dark = Color.FromArgb(from.A, R * 7 / 8, G * 7 / 8, B * 7 / 8);
			darker = Color.FromArgb(from.A, R * 6 / 8, G * 6 / 8, B * 6 / 8);
		}
		// ==================================================================
		/// <summary>
		/// calculates light and lightest variant
		/// </summary>
		static internal void GetLightShades(Color from, out Color light, out Color lighter)
		{
			int R = from.R;
			int G = from.G;
			int B = from.B;

			// Light is 9/8 and lighter is 10/8 of each channel, capped at 255. For example, 200
			// gives 225 and 250, 240 gives 255 for both, and black stays black. Alpha is kept.
			light = Color.FromArgb(from.A,
				Math.Min(255, (((9 * R) / 8))),
				Math.Min(255, (((9 * G) / 8))),
				Math.Min(255, (((9 * B) / 8))));
			lighter = Color.FromArgb(from.A,
				Math.Min(255, (((10 * R) / 8))),
				Math.Min(255, (((10 * G) / 8))),
				Math.Min(255, (((10 * B) / 8))));
		}

		// ==================================================================
		/// <summary>
		/// calculates the four variants of a Color by brightness.
		/// </summary>
		static internal void GetShades(Color from, out Color dark, out Color darker, out Color light, out Color lighter)
		{
			// Outputs come in dark, darker, light, lighter order, which GetBorderColor relies on.
			GetDarkShades(from, out dark, out darker);
			GetLightShades(from, out light, out lighter);
		}
		// ==================================================================
		public static void SetClipboardData(Control c, int nFormat, IntPtr h)
		{
			// Touches the clipboard only if it can be opened for the control's window; the
			// existing contents are cleared before h is placed under nFormat, and the clipboard is
			// closed again.
			if (OpenClipboard(c.Handle) != 0)
			{
				EmptyClipboard();
				SetClipboardHandle(nFormat, h);
				CloseClipboard();
			}
		}
		// ----------------------------------------------------------------------
		static internal IGraphicsEx GetControlGraphics(Control c)
		{
			// Without a control, the Graphics is created for a null window handle. Either way, the
			// caller owns the returned wrapper and the Graphics inside it.
			Graphics gr;
			if (c != null)
				gr = c.CreateGraphics();
			else
				gr = Graphics.FromHwnd(IntPtr.Zero);

			return new GraphicsEx(gr);
		}
		// ----------------------------------------------------------------------
		static internal System.Reflection.Assembly LoadAssemblyFromStream(Stream s)
		{
			// Copies the stream from its current position in 256-byte chunks until Read returns 0,
			// then loads the assembly from the collected bytes. The stream is not closed here.
			MemoryStream l = new MemoryStream();
			byte[] n = new byte[256];
			int c;

			do
			{
				c = s.Read(n, 0, 256);
				l.Write(n, 0, c);

			} while (c > 0);
			// ----------------------------------------------------------------------
			return System.Reflection.Assembly.Load(l.ToArray());
		}
		// ----------------------------------------------------------------------
		/// <summary>
		/// returns an instance of the class named as "type, assembly".
		/// </summary>
		static internal object CreateInstanceFromName(string sLine)
		{
			// ----------------------------------------------------------------------
			object @object;
			Type type;
			System.Reflection.ConstructorInfo constructor;
			System.Reflection.Assembly a;

			// sLine must hold the type name, a comma, and then the assembly name. The type name is
			// matched case-insensitively, and any parts after a second comma are ignored.
			string[] s = sLine.Split(',');
			// ----------------------------------------------------------------------
			try
			{
				a = System.Reflection.Assembly.LoadWithPartialName(s[1].Trim());
				type = a.GetType(s[0].Trim(), false, true);

				constructor = type.GetConstructor(Type.EmptyTypes);
				@object = constructor.Invoke(null);
			}
			catch
			{
				// Any failure ends up here and yields null: no comma, an assembly or type that
				// cannot be found, no public parameterless constructor, or a constructor that
				// throws.
				@object = null;
			}
			return @object;
		}

		// ==================================================================
		/// <summary>
		/// resizes a rectangle around the specified side
		/// </summary>
		static internal void AdjustRectangle(ref Rectangle r, SetPropFlag side, int nPixels)
		{
			// Left and Top shift r's origin by nPixels without changing its size, while Right and
			// Bottom add nPixels to the width or height. The combined Left|Top flag and any other
			// value leave r unchanged.
			switch (side)
			{
				case SetPropFlag.LPROP_MARGIN_LEFT: r.X += nPixels; break;
				case SetPropFlag.LPROP_MARGIN_TOP: r.Y += nPixels; break;
				case SetPropFlag.LPROP_MARGIN_RIGHT: r.Width += nPixels; break;
				case SetPropFlag.LPROP_MARGIN_BOTTOM: r.Height += nPixels; break;
				case SetPropFlag.LPROP_MARGIN_LEFT | SetPropFlag.LPROP_MARGIN_TOP: break;
			}
		}

		// ==================================================================
		/// <summary>
		/// calculates the remaining rectangles out of a rectangle ( r )
		/// and a bounding rectangle ( boundary )
		/// </summary>
		static internal Rectangle[] GetRectangleParts(ref Rectangle r, ref Rectangle boundary, int nArea)
		{
			// Converts both rectangles from origin-and-size to left/top/right/bottom edges before
			// handing them and nArea to ComputeBorderRegion.
			RECT rc = new RECT();
			RECT b = new RECT();

			rc.left = r.X;
			rc.top = r.Y;
			rc.right = rc.left + r.Width;
			rc.bottom = rc.top + r.Height;


			b.left = boundary.X;
			b.top = boundary.Y;
			b.right = b.left + boundary.Width;
			b.bottom = b.top + boundary.Height;

			return ComputeBorderRegion(ref rc, ref b, nArea);
		}

		// ==================================================================
		/// <summary>
		/// makes angle between 0..360
		/// </summary>
		/// <param name="Angle">Angle in Degree</param>
		static internal void NormalizeDegrees(ref double Angle)
		{
			while (Angle > 360) Angle = (Angle - 360);
			while (Angle < 0) Angle = (Angle + 360);
		}

		// ==================================================================
		/// <summary>
		/// Gerechnet wird in absoluten Koordinaten
		/// </summary>
		/// <param name="Angle">Angle in Degree</param>
		static internal double GetAngleFromPoint(double Angle, int width, int height, out int mx, out int my)
		{
			// Maps Angle onto an ellipse with radii width and height around the origin, then
			// returns the true angle of that rounded point in degrees. Points right of the centre
			// give -90 to 90, points left of it give 90 to 270, and with unequal radii the result
			// differs from Angle off the axes. Example: 135° with both radii 100 gives (-71, 71);
			// atan(-1) = -45°, plus 180 gives 135.
			GetPointOnCircle(Angle, width, height, 0, 0, out mx, out my);
			if (mx != 0)
			{
				double rad = Math.Atan((double)my / (double)mx);
				double deg = GraphicsUtil.RadiansToDegrees(rad);
				if (mx < 0)
					deg += 180;
				return deg;
			}
			else
				return (my < 0) ? -90 : 90;
		}
		// ==================================================================
		/// <summary>
		/// Berechnet Endpunkt des Vektors.
		/// </summary>
		/// <param name="Angle">Angle in Degree</param>
		static internal void GetPointOnCircle(double Angle, int width, int height,
			int sx, int sy, out int mx, out int my)
		{
			double sin, cos;
			// Rounds to the nearest pixel, with halves going up. y follows sin, so positive angles
			// move downward on screen, where y grows downward. For example, 30° with width 100 and
			// height 50 from (0,0) gives mx = 87, my = 25.
			double rad = GraphicsUtil.DegreesToRadians(Angle);
			sin = Math.Sin(rad);
			cos = Math.Cos(rad);
			if ((sin == 0.0) && (cos == 0.0))
			{ sin = 0.0; cos = 1.0; }
			my = sy + (int)Math.Floor((height * sin) + 0.5);
			mx = sx + (int)Math.Floor((width * cos) + 0.5);
		}

		// ==================================================================
		/// <summary>
		/// Calculates the length of the remining vector in angle direction
		/// out of an orbiding rectangle
		/// </summary>
		static private double GetRemainingLength(int dx, int dy, int sx, int sy, int width, int height)
		{
			// Returns how far the point (dx, dy) lies inside the ellipse centred at (sx, sy) with
			// semi-axes width and height, measured along the line from the centre; a negative
			// result means the point is outside. rw is the ellipse radius in that direction and
			// dsx0 is the point's distance. Example: semi-axes 100 and 50 with offset (30, 40)
			// give rw ≈ 58.5, distance 50, result ≈ 8.5.
			double dxsy, dxyw;
			double a, dsx0, rw;
			dx -= sx;
			dy -= sy;
			// On a horizontal or vertical line from the centre, the angle formula is not used and
			// the longer semi-axis is returned.
			if ((dx == 0) || (dy == 0))
				return Math.Max(width, height);
			dxsy = ((double)dy) / ((double)dx);
			// Atan folds the direction into -90..90°, which is enough because only sin² and cos²
			// enter rw.
			a = Math.Atan(dxsy);
			double sinA = Math.Sin(a);
			double cosA = Math.Cos(a);
			dxyw = ((double)width) * ((double)width);
			double dxyh = ((double)height) * ((double)height);
			rw = Math.Sqrt((dxyw * dxyh) / ((dxyw * sinA * sinA) + (dxyh * cosA * cosA)));
			dsx0 = Math.Sqrt((double)(dx * dx + dy * dy));
			return rw - dsx0;
		}

		// ==================================================================
		static internal bool ClampRectangleToEllipse(ref Rectangle MidVect, ref Rectangle b, double nRad)
		{
			// Treats b as an ellipse and checks all four corners of MidVect against it; if any
			// corner lies outside, it returns false with MidVect unchanged. Otherwise it takes the
			// smallest remaining distance over the corners and moves MidVect by half of it in
			// direction nRad, given in radians. The size is kept.
			int sx, sy;

			int width = b.Width / 2;
			int height = b.Height / 2;

			sx = (b.X + b.Right) / 2;
			sy = (b.Y + b.Bottom) / 2;

			double len, lenmax;
			double rad;

			len = GetRemainingLength(MidVect.Right, MidVect.Y, sx, sy, width, height);
			if (len < 0.0) return false;
			lenmax = len;

			len = GetRemainingLength(MidVect.Right, MidVect.Bottom, sx, sy, width, height);
			if (len < 0.0) return false;
			if (len < lenmax) lenmax = len;

			len = GetRemainingLength(MidVect.X, MidVect.Bottom, sx, sy, width, height);
			if (len < 0.0) return false;
			if (len < lenmax) lenmax = len;

			len = GetRemainingLength(MidVect.X, MidVect.Y, sx, sy, width, height);
			if (len < 0.0) return false;
			if (len < lenmax) lenmax = len;

			rad = nRad;

			MidVect.X += (int)((lenmax * Math.Cos(rad)) / 2);
			MidVect.Y += (int)((lenmax * Math.Sin(rad)) / 2);

			return true;
		}

		// ==================================================================
		/// <summary>
		/// calculates the paramters of r, so that r is a perfect rectangle and
		/// all parameters to center it in b.
		/// </summary>
		internal static void GetSquareCenter(ref Rectangle r, bool fSquare, out int sx, out int sy, out int width, out int height, bool fSquareByHeight)
		{
			// With fSquareByHeight, the longer side is cut to the shorter one and r is re-centred
			// along that axis. r is changed in place, and the half sizes and centre come back
			// through the out parameters. Example: (0,0,103,50) gives X 26 and width 50, then
			// width and height 48, which yields width 24, height 24, sx 50, sy 24.
			if (fSquareByHeight)
			{
				int l;
				if (r.Width < r.Height)
				{
					l = (r.Height - r.Width) / 2;
					r.Height = r.Width;
					r.Y += l;
				}
				else
				{
					l = (r.Width - r.Height) / 2;
					r.Width = r.Height;
					r.X += l;
				}
			}
			// Trimming both sides to a multiple of 4 happens even without fSquareByHeight, and it
			// moves only the right and bottom edges.
			r.Width -= r.Width % 4;
			r.Height -= r.Height % 4;
			width = r.Width / 2;
			height = r.Height / 2;
			sx = (r.Right + r.Left) / 2;
			sy = (r.Top + r.Bottom) / 2;
		}

		// ==================================================================
		/// <summary>
		/// swaps the width and the height of the rectangle
		/// </summary>
		internal static void SwapSize(ref Size d)
		{
			int temp = d.Width;
			d.Width = d.Height;
			d.Height = temp;
		}

		/// <summary>
		/// modifies the Size accordingly to the specified angle
		/// </summary>
		internal static void RotateSize(ref Size d, int nAngle)
		{
			// Replaces d with the bounding box of d rotated by nAngle degrees. The new width is
			// |W·cos| + |H·sin| and the new height is |W·sin| + |H·cos|, each truncated. For
			// example, 100×20 at 90° becomes 20×100, and at 45° both sides become 84.
			double rad = GraphicsUtil.DegreesToRadians(nAngle);
			double s = Math.Sin(rad);
			double c = Math.Cos(rad);

			int width = (int)((Math.Abs(d.Width * s)) + (Math.Abs(d.Height * c)));
			int height = (int)((Math.Abs(d.Width * c)) + (Math.Abs(d.Height * s)));

			d.Width = height;
			d.Height = width;
		}

		// ==================================================================
		/// <summary>
		/// swap rect's sides
		/// </summary>
		internal static void RotateRectangle(ref Rectangle r)
		{
			int temp;

			// Swaps width and height around the same centre; for example, (0,0,100,20) becomes
			// (40,-40,20,100), with centre (50,10) in both.
			r.X += r.Width / 2 - r.Height / 2;
			r.Y += r.Height / 2 - r.Width / 2;

			temp = r.Width;
			r.Width = r.Height;
			r.Height = temp;
		}
		// ----------------------------------------------------------------------
		static internal Rectangle AlignRectangle(ref Rectangle parent, ref Size d,
			StringAlignment x, StringAlignment y, bool fMirrorY, bool fMirrorX)
		{
			// Places a rectangle of size d inside parent. Near means left or top and Far means
			// right or bottom, and each mirror flag swaps Near and Far on its own axis. Center
			// uses the midpoint minus half the size. An alignment value outside these three leaves
			// that coordinate at 0.
			Rectangle me = new Rectangle();

			me.Width = d.Width;
			me.Height = d.Height;

			switch (x)
			{
				case StringAlignment.Near:
					if (fMirrorX) me.X = parent.Right - d.Width + 1;
					else me.X = parent.X;
					break;
				case StringAlignment.Far:
					if (fMirrorX) me.X = parent.X;
					else me.X = parent.Right - d.Width + 1;
					break;
				case StringAlignment.Center:
					me.X = (parent.Left + parent.Right) / 2 - d.Width / 2;
					break;
			}
			switch (y)
			{
				case StringAlignment.Near:
					if (fMirrorY) me.Y = parent.Bottom - d.Height + 1;
					else me.Y = parent.Y;
					break;
				case StringAlignment.Far:
					if (fMirrorY) me.Y = parent.Y;
					else me.Y = parent.Bottom - d.Height + 1;
					break;
				case StringAlignment.Center:
					me.Y = (parent.Top + parent.Bottom) / 2 - d.Height / 2;
					break;
			}

			return me;
		}
		// ----------------------------------------------------------------------
		static internal Font ShowFontDialog(Font f)
		{
			// Returns f unchanged when the dialog is not confirmed with OK.
			FontDialog fd = new FontDialog();

			fd.Font = f;
			if (fd.ShowDialog() == DialogResult.OK)
				f = fd.Font;
			return f;
		}
		// ----------------------------------------------------------------------
		static internal void FillRectangleWithBorder(Graphics gr, Color c, Rectangle r)
		{
			// Transparent draws nothing. Otherwise r is filled with c and outlined with the darker
			// of the two GetDarkShades results, 6/8 of each channel.
			if (c == Color.Transparent)
				return;

			Color cHighlight, cShadow;
			GraphicsUtil.GetDarkShades(c, out cHighlight, out cShadow);
			Brush brSolid = new SolidBrush(c);
			Pen pnHighlight = new Pen(cShadow, 1);

			gr.FillRectangle(brSolid, r);
			gr.DrawRectangle(pnHighlight, r);

			brSolid.Dispose();
			pnHighlight.Dispose();
		}
		// ----------------------------------------------------------------------
		static internal string[] SkinNames
		{
			get
			{
				// Built on first read from four palette groups in a fixed order and then cached.
				// Later reads return the same array, and its order defines the nCol indexes
				// DrawSkinPreview uses.
				if (CachedNames == null)
				{
					ArrayList sa = new ArrayList();

					Chart.paletteList.ListPaletteNames("Default", sa);
					Chart.paletteList.ListPaletteNames("ChartFX5", sa);
					Chart.paletteList.ListPaletteNames("DarkPastels", sa);
					Chart.paletteList.ListPaletteNames("HighContrast", sa);

					CachedNames = (String[])sa.ToArray(typeof(String));
				}
				return CachedNames;
			}
		}
		// ----------------------------------------------------------------------
		static internal void DrawSkinPreview(Graphics gr, Rectangle r, int nCol, bool fDrawBorder)
		{
			// Reads CachedNames directly, so SkinNames must have been read first and nCol must
			// index into it. The preview nests a surface box inside a background box and lines six
			// series-color swatches across it.
			ColorPalette bes = new ColorPalette(GraphicsUtil.CachedNames[nCol]);
			GraphicsUtil.FillRectangleWithBorder(gr, bes.ResolveColor(ElementColor.Background, Color.Empty),
				r);
			Rectangle rInner = r;
			rInner.Inflate(-8, -3);
			GraphicsUtil.FillRectangleWithBorder(gr, bes.ResolveColor(ElementColor.Surface, Color.Empty),
				rInner);
			if (fDrawBorder)
				rInner.Inflate(-2, -2);
			else
				rInner.Inflate(-4, -3);
			// Each of the six swatches gets a sixth of the inner width minus 3 pixels, and
			// swatches start 4 pixels apart. For example, an inner width of 120 gives swatches 17
			// wide, started every 21 pixels.
			rInner.Width = (rInner.Width / 6) - 3;
			for (int i = 0; i < 6; i++)
			{
				GraphicsUtil.FillRectangleWithBorder(gr, bes.GetSeriesColor(i), rInner);
				rInner.X += rInner.Width + 4;
			}
			if (fDrawBorder)
				gr.DrawRectangle(Pens.Black, r);
		}

		static internal void ShowDockMenu(Chart c, IBarImpl i,
			Point p, Rectangle rArea, CommandEventHandler eh)
		{
			// Outside rArea, the plot area's command menu for that point is shown. Inside it, the
			// bar's current docking state is mapped to a dock command, that command is checked,
			// and a fixed menu is shown with eh as handler.
			ICommandBar cb = c.Commands;
			if (!rArea.Contains(p))
			{
				IUIObject cp = c.PlotArea;
				int nCenter = cp.GetCommandMenu(null, p.X, p.Y);
				cb.ShowCommandMenu(null, nCenter, i.Control, p, null, true, cp);
			}
			else
			{
				CommandID nCmdIndex = CommandID.DockNone;
				switch (i.Docked)
				{
					case Docked.Top | Docked.Vertical:
					case Docked.Left | Docked.Top | Docked.Vertical: nCmdIndex = CommandID.DockLeft; break;
					case Docked.Bottom | Docked.Vertical: nCmdIndex = CommandID.DockRight; break;
					case Docked.Top | Docked.Horizontal: nCmdIndex = CommandID.DockTop; break;
					case Docked.Bottom | Docked.Horizontal: nCmdIndex = CommandID.DockNone; break;
					case Docked.Top: break;
					case Docked.Bottom: break;
				}
				// CommandOffset turns the CommandID value into the command bar position; docking
				// states not matched above keep DockNone.
				cb.GetCommandFromPos((int)nCmdIndex - CommandOffset).Checked = true;
				cb.ShowCommandMenu(null, 102, i.Control, p, eh, true, null);
			}
		}

		static internal void SetDockedFromIndex(IBarImpl i, int nIndex)
		{
			// Indexes 0–3 select Top or Bottom combined with Vertical or Horizontal; any other
			// index leaves Docked unchanged.
			switch (nIndex)
			{
				case 0: i.Docked = Docked.Top | Docked.Vertical; break;
				case 1: i.Docked = Docked.Top | Docked.Horizontal; break;
				case 2: i.Docked = Docked.Bottom | Docked.Vertical; break;
				case 3: i.Docked = Docked.Bottom | Docked.Horizontal; break;
			}
		}

		static internal void FillComboWithEnum(ComboBox cb, Type objEnum)
		{
			// The drop-down shows at most 12 rows; longer enums scroll.
			Array objList = Enum.GetValues(objEnum);
			int j = 0;
			foreach (object i in objList)
			{
				cb.Items.Add(i);
				j++;
			}
			cb.MaxDropDownItems = Math.Min(j, 12);
		}

		static internal void FillComboWithRange(ComboBox cb, int nFrom, int nTo)
		{
			for (int i = nFrom; i <= nTo; i++)
				cb.Items.Add(i);
			// The drop-down height matches the item count, which is nTo - nFrom + 1 for an
			// ascending range.
			cb.MaxDropDownItems = nTo - nFrom + 1;
		}

		static internal void FillComboWithFormat(ComboBox cb, Chart c, string strFormat, int nNumItems)
		{
			// Each item is the resource string whose key is strFormat with {0} replaced by the
			// index 0, 1 and so on up to nNumItems - 1.
			for (int i = 0; i < nNumItems; i++)
				cb.Items.Add(c.ResourceString(String.Format(strFormat, i)));
			cb.MaxDropDownItems = nNumItems;
		}
	}
	// ==========================================================================
	internal class ColorGradient
	{
		/// <summary>
		/// Channels are floats so that fractional per-step deltas accumulate; Next truncates only
		/// when building each color.
		/// </summary>
		private float fromHue,         // from hue channel
			fromLuminance,         // from luminance channel
			fromSaturation,         // from saturation channel
			hue,         // actual hue channel
			luminance,         // actual luminance channel
			saturation,         // actual saturation channel
			hueDelta,         // hue delta to skip
			luminanceDelta,         // luminance delta to skip
			saturationDelta;         // saturation delta to skip
		/// <summary>
		/// Alpha comes from clrFrom only, and every generated color keeps it.
		/// </summary>
		int opacity;		// opacity
		// ----------------------------------------------------------------------
		internal ColorGradient(Color clrFrom, Color clrTo, int nSteps)
		{
			// Converts both end colors to HLS and splits each channel difference into nSteps equal
			// increments. Hue moves linearly, so going from hue 10 to hue 230 passes through the
			// middle hues rather than wrapping past 0.
			int H, L, S;
			opacity = clrFrom.A;
			// ----------------------------------------------------------------------
			// Calculate the start values
			// --------------------
			GraphicsUtil.RgbToHsl(clrFrom, out H, out L, out S);

			fromHue = H;
			fromLuminance = L;
			fromSaturation = S;
			// ----------------------------------------------------------------------
			// Calculate the delta values
			// --------------------
			int H2, L2, S2;
			// ----------------------------------------------------------------------
			GraphicsUtil.RgbToHsl(clrTo, out H2, out L2, out S2);

			hueDelta = ((float)(H2 - H) / (float)nSteps);
			luminanceDelta = ((float)(L2 - L) / (float)nSteps);
			saturationDelta = ((float)(S2 - S) / (float)nSteps);
		}
		// ----------------------------------------------------------------------
		internal void Reset()
		{
			// Must be called before the first Next, because the current channels start at 0 rather
			// than at clrFrom.
			hue = fromHue;
			luminance = fromLuminance;
			saturation = fromSaturation;
		}
		// ----------------------------------------------------------------------
		internal Color Next()
		{
			// Advances before converting, so after Reset the first call returns one step past
			// clrFrom and the nSteps-th call returns clrTo, up to truncation. For example,
			// luminance 0 to 240 in 4 steps yields 60, 120, 180, 240.
			hue += hueDelta;
			luminance += luminanceDelta;
			saturation += saturationDelta;
			// ----------------------------------------------------------------------
			int h = (int)hue;
			int l = (int)luminance;
			int s = (int)saturation;

			return GraphicsUtil.HslToColor(opacity, h, l, s);
		}
	}

	// ==========================================================================
	internal partial class SliderTracker
	{
		Rectangle trackBox;
		Rectangle thumbBox;
		int startValue;
		Point startPoint;
		int thumbSize;
		int maxValue;
		internal int Value;
		internal bool isVertical;
		// ----------------------------------------------------------------------
		// checks whether the point lies within the ThumbBox
		// ----------------------------------------------------------------------
		internal bool HitTestThumb(int X, int Y)
		{
			return thumbBox.Contains(X, Y);
		}
		// ----------------------------------------------------------------------
		// calculates the new value from the position of the mouse
		// ----------------------------------------------------------------------
		internal bool UpdateValueFromMouse(int X, int Y)
		{
			int height = isVertical ? trackBox.Width : trackBox.Height;
			int nNewPos;
			// Each call recomputes from the drag start (startValue, startPoint) instead of
			// accumulating. The usable track length, minus 3 pixels and the thumb, spans
			// 0..maxValue, and the result is then clamped. Example: track 103, thumb 20 and
			// maxValue 100 leave 80 usable pixels, so a 40-pixel drag adds 50.
			if (isVertical)
				nNewPos = startValue + ((X - startPoint.X) * maxValue / (height - 3 - thumbSize));
			else
				nNewPos = startValue + ((startPoint.Y - Y) * maxValue / (height - 3 - thumbSize));
			nNewPos = Math.Min(nNewPos, maxValue);
			nNewPos = Math.Max(nNewPos, 0);
			// Returns true only when the clamped value differs from the previous Value.
			bool r = nNewPos != Value;
			Value = nNewPos;
			return r;
		}
		// ----------------------------------------------------------------------
		internal void EndDrag()
		{
		}
	}
}
namespace SysaVo.ChartFX
{
    // ==========================================================================
	internal interface IHitTestable
	{
		/// <summary>
		/// tipText is passed by ref, so an implementation can read the incoming text and replace
		/// it.
		/// </summary>
		bool TryGetTipText(System.Drawing.Point point, ref string tipText);

		bool IsTipEnabled();
	}
}
