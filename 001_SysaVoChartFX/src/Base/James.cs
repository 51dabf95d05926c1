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
   }
   /// <summary>
   /// Levels rise by one from Minimal at 0, so they can be compared by numeric order.
   /// </summary>
   internal enum DetailLevel : int {
      Minimal = 0,
      Small = 1,
      Medium = 2,
      Large = 3,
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
