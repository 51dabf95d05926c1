/*
 * Shared helpers for the border code. Resource names are formed under the namespace of
 * ImageBorderType and loaded from this assembly, and bitmaps are fetched through a locked cache
 * that holds one resource set. A leading ';' in a source name turns it into a chain of sources,
 * and backgrounds are painted after an adornment has had the chance to handle them. The enums and
 * structures below carry the bit-coded picture names, drawing options, edges and per-side layout
 * that the borders pass between them.
 */
using System;
using System.Resources;
using System.Reflection;
using System.Globalization;
using System.Xml.Serialization;
using System.Drawing;
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX.Borders
{
    internal sealed class BorderHelper
    {
        #region Private Fields
        /// <summary>
        /// This cache is shared by every caller of GetBitmapResource: the last requested name with
        /// its manager and invariant-culture set. These three are read and written only inside the
        /// lock on resLock.
        /// </summary>
        private static ResourceManager resMgr;
        private static ResourceSet resSet;
        private static string resName;
        private static readonly object resLock = new object();
        #endregion Private Fields

        #region Internal Methods

        #region GetResourceBaseName(string name)
        internal static string GetResourceBaseName(string name)
        {
            // Resources live under the namespace of ImageBorderType, which is
            // SysaVo.ChartFX.Borders.
            Type typ = ImageBorderType.Embed.GetType();
            // For example, "Frame" gives "SysaVo.ChartFX.Borders.Frame", the base name the
            // resource manager searches for.
            return typ.Namespace + "." + name;
        }
        #endregion GetResourceBaseName(string name)

        #region CreateResourceManager(string name)
        internal static ResourceManager CreateResourceManager(string name)
        {
            // The manager searches the assembly that holds this class, so border resources must be
            // embedded in it.
            return new ResourceManager(GetResourceBaseName(name),
                                       Assembly.GetExecutingAssembly());
        }
        #endregion CreateResourceManager(string name)

        #region GetBitmapResource(string name)
        internal static object GetBitmapResource(string name)
        {
            // The manager and set are created for the name requested and cached. A different
            // name replaces the cached set.
            lock (resLock)
            {
                if (resSet == null || resName != name)
                {
                    resMgr = CreateResourceManager(name);
                    // Invariant culture with both flags true loads the neutral resources and
                    // creates the set if it has not been loaded yet.
                    resSet = resMgr.GetResourceSet(CultureInfo.InvariantCulture, true, true);
                    resName = name;
                }
                // The entry read is the name plus ".bmp" inside that set, so "Frame" reads
                // "Frame.bmp" from "SysaVo.ChartFX.Borders.Frame"; an absent entry yields null.
                return (resSet.GetObject(name + ".bmp"));
            }
        }
        #endregion GetBitmapResource(string name)

        #region GetExtractorChain(IBorderSource extractor, string sName)
        internal static IBorderSource GetExtractorChain(IBorderSource extractor, string sName)
        {
            // A name that is empty or lacks a leading ';' names a single source, and the given
            // extractor resolves it directly.
            if (sName == "" || sName[0] != ';')
            {
                return extractor.GetExtractor(sName);
            }

            CompositeBorderSource chain = new CompositeBorderSource();
            int iLength = sName.Length;
            int iFirst = 1;
            while (iFirst < iLength)
            {
                int iLength2;
                string sPath;

                // Each pass takes the text up to the next ';' or to the end. Tracing ";a;b":
                // iFirst 1 finds ';' at 2 and takes "a", then iFirst 3 finds none and takes the
                // one remaining character, "b". A trailing ';' ends the loop with no empty entry,
                // while ";;" adds one entry for the empty text between the two semicolons.
                int iLast = sName.IndexOf(';', iFirst);
                if (iLast == -1)
                {
                    iLength2 = iLength - iFirst;
                }
                else
                {
                    iLength2 = iLast - iFirst;
                }

                sPath = sName.Substring(iFirst,iLength2);

                // Sources join in the order written. The composite answers data reads, masks and
                // further extractors from the first source only, and tries the others only for
                // icons and images.
                chain.AddSource(extractor.GetExtractor(sPath));

                if (iLast == -1) break;

                iFirst = iLast + 1;
            }
            return chain;
        }
        #endregion GetExtractorChain(IBorderSource extractor, string sName)

        internal static void PaintBorder(ref PaintInfo pi, ref Rectangle outer, IAdornment decorations, Color back, IAdornmentHost host)
        {
            // With ForcedBorder the adornment is bypassed, and painting always goes on to the fill
            // below.
            ToolBorder border = pi.adornmentInfo.toolBorder;
            
            // The adornment draws the back first; if it reports Handled, nothing else is painted.
            // Because of the && order, Draw is never called when decorations is null.
            if (decorations != null && border != ToolBorder.ForcedBorder && (decorations.Draw(AdornmentItem.Back, pi.gx, ref outer, ref pi.adornmentInfo, ref pi) & AdornmentFlags.Handled) != 0)
            {
                return;
            }

            // Any alpha below 255 lets what lies behind show through, so the host paints its
            // background under the rectangle first. With no host, the translucent colour is filled
            // alone.
            if (back.A != 255 && host != null)
            {
                host.PaintBackground(ref pi, ref outer, border);
            }

            Brush brush = new SolidBrush(back);
            pi.gx.FillRectangle(brush, outer);
            brush.Dispose();
        }
        #endregion Internal Methods
    }

    #region Structures
    /// <summary>
    /// Each value is a separate bit.
    /// </summary>
    internal enum BorderSide
    {
        Inner                       = 0x01,
        Outer                       = 0x02,
        /// <summary>
        /// An inner frame whose inside is filled with the back colour: its padding grows to the
        /// corner widths.
        /// </summary>
        FillingExternal             = 0x04
    }

    /// <summary>
    /// One bit per edge, and combined edges are ORed: Left | Bottom is 0x09.
    /// </summary>
    internal enum BorderEdges
    {
        Left                        = 0x01,
        Top                         = 0x02,
        Right                       = 0x04,
        Bottom                      = 0x08
    }

    internal struct BorderInsets
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;
        public BorderEdges Edges;
    };

    /// <summary>
    /// Each name packs position bits into the high byte and a picture slot into the low byte. For
    /// example, Frame_TopLeft is 0x1101: 0x1000 (Flag4096, left column) plus 0x0100 (Flag256, top
    /// row) plus slot 1.
    /// </summary>
    internal enum BorderStyleFlags
    {
        Flag256                     = 0x0100,
        Flag512                     = 0x0200,
        Flag1024                    = 0x0400,
        Flag2048                    = 0x0800,
        Flag4096                    = 0x1000,
        Flag8192                    = 0x2000,
        Flag16384                   = 0x4000,
        Flag32768                   = 0x8000,
        /// <summary>
        /// ANDing a style with this mask keeps only the row, column and strip bits, and the rest is
        /// the slot. For example, 0x800c gives 0x8000 and slot 12.
        /// </summary>
        HighByteMask                = 0xff00,
        Mode1                       = 0x01,
        Mode2                       = 0x02,
        Mode3                       = 0x03,
        Mode4                       = 0x04,
        Mode5                       = 0x05,
        Mode6                       = 0x06,
        Mode7                       = 0x07,
        Mode8                       = 0x08,
        Mode9                       = 0x09,
        Mode10                      = 0x0A,
        Mode11                      = 0x0B,
        Mode12                      = 0x0C,
        Mode13                      = 0x0D,
        Mode14                      = 0x0E,
        Mode15                      = 0x0F,
        Mode16                      = 0x10,
        Mode17                      = 0x11,
        Mode18                      = 0x12,
        Mode19                      = 0x13,
        Mode20                      = 0x14,
        Mode21                      = 0x15,
        Mode22                      = 0x16,
        Mode31                      = 0x1f,
        Combo4353                   = 0x1101,
        Combo8450                   = 0x2102,
        Combo16643                  = 0x4103,
        Combo4612                   = 0x1204,
        Combo16901                  = 0x4205,
        Combo5126                   = 0x1406,
        Combo9223                   = 0x2407,
        Combo17416                  = 0x4408,
        Combo2057                   = 0x0809,
        Combo2058                   = 0x080a,
        Combo2059                   = 0x080b,
        Combo32780                  = 0x800c,
        Combo32781                  = 0x800d,
        Combo32782                  = 0x800e,
        Combo4367                   = 0x110f,
        Combo16656                  = 0x4110,
        Combo5137                   = 0x1411,
        Combo17426                  = 0x4412,
        Combo275                    = 0x0113,
        Combo4116                   = 0x1014,
        Combo16405                  = 0x4015,
        Combo1046                   = 0x0416,
        /// <summary>
        /// The names the borders use. The rows are Flag256 (top), Flag512 (middle) and Flag1024
        /// (bottom), the columns Flag4096 (left), Flag8192 (centre) and Flag16384 (right); Flag2048
        /// marks the pieces of a Top/Bottom internal border (a horizontal strip) and Flag32768
        /// those of a Left/Right one (a vertical strip). The Mode number is the picture's slot in
        /// BorderImages (1..8 the frame, 9..14 the internal borders, 15..18 the inner corners,
        /// 19..22 the 3-D inner sides). A row or column bit alone, with no slot, stands for the
        /// two end pictures of that row or column (GetElementSize).
        /// </summary>
        Top                         = Flag256,
        Middle                      = Flag512,
        Bottom                      = Flag1024,
        Left                        = Flag4096,
        Right                       = Flag16384,
        Frame_TopLeft               = Combo4353,
        Frame_Top                   = Combo8450,
        Frame_TopRight              = Combo16643,
        Frame_Left                  = Combo4612,
        Frame_Right                 = Combo16901,
        Frame_BottomLeft            = Combo5126,
        Frame_Bottom                = Combo9223,
        Frame_BottomRight           = Combo17416,
        /// <summary>
        /// These pieces have no row bit. Values 0x0809 to 0x080b carry only the Flag2048 strip bit
        /// with slots 9 to 11, and 0x800c to 0x800e carry the Flag32768 bit with slots 12 to 14.
        /// </summary>
        Frame_Corner_Outer_TopRight = Combo2057,
        Frame_CornerExpand_TopLeft  = Combo2058,
        Frame_Corner_Inner_TopRight = Combo2059,
        Frame_Corner_Outer_TopLeft  = Combo32780,
        Frame_CornerExpand_LeftTop  = Combo32781,
        Frame_Corner_Inner_TopLeft  = Combo32782,
        Frame_Inner_TopLeft         = Combo4367,
        Frame_Inner_TopRight        = Combo16656,
        Frame_Inner_BottomLeft      = Combo5137,
        Frame_Inner_BottomRight     = Combo17426,
        /// <summary>
        /// The four DecorExpand names use slots 19 to 22, each with one row or column bit: Up uses
        /// the top row (0x0100), Left the left column (0x1000), Right the right column (0x4000) and
        /// Down the bottom row (0x0400).
        /// </summary>
        Frame_DecorExpand_Up        = Combo275,
        Frame_DecorExpand_Left      = Combo4116,
        Frame_DecorExpand_Right     = Combo16405,
        Frame_DecorExpand_Down      = Combo1046
    }

    /// <summary>
    /// Single-bit options are ORed into one number, and each is tested with &amp;.
    /// </summary>
    internal enum BorderDrawFlags
    {
        Option1                     = 0x0001,
        Option2                     = 0x0002,
        Option4                     = 0x0004,
        Option8                     = 0x0008,
        Option16                    = 0x0010,
        Option32                    = 0x0020,
        Option64                    = 0x0040,
        Option128                   = 0x0080,
        Option256                   = 0x0100,
        /// <summary>
        /// Shares 0x0100 with Option256 and NoInternalBorders, so all three names test the same
        /// bit.
        /// </summary>
        LegacyOption256             = 0x0100,
        Option512                   = 0x0200,
        Option1024                  = 0x0400,
        /// <summary>
        /// The names the borders read; border data stores them as one number. The 15..18 pictures
        /// and the gradient fields come with Adorn_Back, the 19..22 ones with Adorn_Images3D, the
        /// corner masks (MaskExt) with Adorn_Decor.
        /// </summary>
        BorderType                  = Option1,
        ExternalFrame               = Option2,
        StockImages                 = Option4,
        StockFirstSet               = Option8,
        Adorn_Back                  = Option16,
        Adorn_Images3D              = Option32,
        Adorn_Decor                 = Option64,
        NoAdornments                = Option128,
        NoInternalBorders           = Option256,
        UseMask                     = Option512,
        DrawSolidColor              = Option1024,
        /// <summary>
        /// TileMask takes the next bit, 0x0800, beyond the Option names.
        /// </summary>
        TileMask                    = 0x0800
    }

    /// <summary>
    /// Per-border layout: a style for each side and for the inner, outer, caption and shadow
    /// pieces, the BorderSide bits, two colours, visibility and padding for each edge.
    /// </summary>
    internal struct BorderLayoutInfo
    {
        public int X;
        public int Y;
        public BorderStyleFlags LeftStyle;
        public BorderStyleFlags TopStyle;
        public BorderStyleFlags RightStyle;
        public BorderStyleFlags BottomStyle;
        public BorderStyleFlags InnerStyle;
        public BorderStyleFlags OuterStyle;
        public BorderStyleFlags CaptionStyle;
        public BorderStyleFlags ShadowStyle;
        public BorderSide Side;
        public Color PrimaryColor;
        public Color SecondaryColor;
        public bool IsVisible;
        public int PaddingLeft;
        public int PaddingTop;
        public int PaddingRight;
        public int PaddingBottom;
    }
    #endregion Structures
}
