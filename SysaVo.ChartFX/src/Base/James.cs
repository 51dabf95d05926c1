namespace SysaVo.ChartFX.Base {
   /// <summary>
   /// Values up to Exploded and Editable are single bits, but several from Printable onward share
   /// bits. For example, Filled (3145728) equals Printable (1048576) plus Smoothed (2097152), and
   /// Scrolled (7340032) is Printable, Smoothed and Outlined together. So a bit test for Filled is
   /// also true whenever both Printable and Smoothed are set.
   /// </summary>
   internal enum ChartOptions : int {
      /// <summary>1 </summary>
      Visible = 1,
      /// <summary>2 </summary>
      Enabled = 2,
      /// <summary>4 </summary>
      Shadowed = 4,
      /// <summary>8 </summary>
      Bordered = 8,
      /// <summary>16 </summary>
      Highlighted = 16,
      /// <summary>32 </summary>
      Selectable = 32,
      /// <summary>64 </summary>
      Animated = 64,
      /// <summary>128 </summary>
      Rotated = 128,
      /// <summary>256 </summary>
      Labeled = 256,
      /// <summary>512 </summary>
      Gridded = 512,
      /// <summary>1024 </summary>
      Stacked = 1024,
      /// <summary>2048 </summary>
      Grouped = 2048,
      /// <summary>4096 </summary>
      Hidden = 4096,
      /// <summary>8192 </summary>
      Locked = 8192,
      /// <summary>16384 </summary>
      Dirty = 16384,
      /// <summary>32768 </summary>
      Transparent = 32768,
      /// <summary>65536 </summary>
      Rounded = 65536,
      /// <summary>131072 </summary>
      Tooltipped = 131072,
      /// <summary>16777216 </summary>
      Legended = 16777216,
      /// <summary>33554432 </summary>
      Zoomable = 33554432,
      /// <summary>67108864 </summary>
      Exploded = 67108864,
      /// <summary>268435456 </summary>
      Editable = 268435456,
      /// <summary>1048576 </summary>
      Printable = 1048576,
      /// <summary>2097152 </summary>
      Smoothed = 2097152,
      /// <summary>3145728 </summary>
      Filled = 3145728,
      /// <summary>4194304 </summary>
      Outlined = 4194304,
      /// <summary>5242880 </summary>
      Inverted = 5242880,
      /// <summary>6291456 </summary>
      Pinned = 6291456,
      /// <summary>7340032 </summary>
      Scrolled = 7340032,
      /// <summary>8388608 </summary>
      Framed = 8388608,
      /// <summary>9437184 </summary>
      Anchored = 9437184,
      /// <summary>10485760 </summary>
      Docked = 10485760,
      /// <summary>11534336 </summary>
      Snapped = 11534336,
      // Licence flags. The same type holds the items a licence key carries (bits 0 to 17), the
      // licence state (bits 18 to 20) and the errors: bits 21 to 26 are left for the hardware
      // check's field number, IOERR is bit 27 and the top four bits hold one error code.
      /// <summary>The key carries an expiry date; as an error, the licence has expired.</summary>
      EXPIRED = 0x00000001,
      QUANTITY = 0x00000002,
      TRIALDAYS = 0x00000004,
      MACHINE = 0x00000008,
      USER = 0x00000010,
      COMPANY = 0x00000020,
      FILE = 0x00000040,
      PRODUCT_CODE = 0x00000080,
      EDITION = 0x00000100,
      EXPIRYDAYS = 0x00000200,
      PRIVATEKEY = 0x00000400,
      HEADING = 0x00000800,
      OEM = 0x00001000,
      /// <summary>The key carries a hardware id; as an error, the machine does not match it.</summary>
      HARDWAREID = 0x00002000,
      DISTRIBUTOR = 0x00004000,
      USAGEMODE = 0x00008000,
      FULLKEY = 0x00010000,
      TRIALKEY = 0x00020000,
      NOLIC = 0x00040000,
      LICINVALID = 0x00080000,
      LICENABLED = 0x00100000,
      IOERR = 0x08000000,
      BADFORMAT = 0x10000000,
      NOREGLIC = 0x20000000,
      ACCESSDENIED = 0x30000000,
      NOACCESSRIGHTS = 0x40000000,
      EMPTYLIC = 0x50000000,
      REGREADERR = 0x60000000,
      NOPARSE = 0x70000000,
      NOHASH = unchecked((int)0x80000000),
      NOKEY = unchecked((int)0x90000000),
      BADADDR = unchecked((int)0xA0000000),
      LICCREDERR = unchecked((int)0xB0000000),
   }
   /// <summary>
   /// Levels rise by one from Minimal at 0, so they can be compared by numeric order.
   /// </summary>
   internal enum DetailLevel : int {
      Minimal = 0,
      Small = 1,
      Medium = 2,
      Large = 3,
      /// <summary>Usage bits of a licence key, kept clear of the levels.</summary>
      ENABLE_DEMO = 0x10,
      ENABLE_DESIGN = 0x20,
   }
}
namespace SysaVo.ChartFX.GalleryObj {
   /// <summary>Specifies which pies are exploded.</summary>
   public enum ExplodingMode : int {
      /// <summary>No pies are exploded.</summary>
         None = 0,
      /// <summary>All pies are exploded.</summary>
         All = 1,
      /// <summary>The first pie is exploded.</summary>
         First = 2,
      /// <summary>The last pie is exploded.</summary>
         Last = 3,
   } // enum ExplodingMode
}
namespace SysaVo.ChartFX.UI {
    #region Editor Support

   public interface ISpecifyPages {
      /// <summary>
      /// The info is passed by ref, so changes the implementer makes to it are seen by the caller.
      /// </summary>
      PropertyPage[] GetPages( PropertyFrame propForm, ref PropertyFrameInfo info );
   }

   /// <summary>
   /// This is a value type, so a copy made outside a ref parameter does not carry changes back.
   /// </summary>
   public struct PropertyFrameInfo {
      public                  int            nFlags;
      }
   #endregion
}
