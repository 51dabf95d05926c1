/*
 * Defines the internal flag sets and kind enums, a cell layout struct, and the public event
 * delegate types used across the chart library. Six of the enums are marked [Flags] for combining
 * with | and testing with &. Several enums give two names the same value, so such names cannot be
 * told apart once set.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;

using System.Resources;
using System.Windows.Forms;

namespace SysaVo.ChartFX
{
	// ==========================================================================

	public enum FileFormat
	{
		Binary,
		BinaryTemplate,
		XML,
		Text,
		Bitmap,
		Metafile
	}

	[Flags]
	internal enum LayerFlags
	{
		Background = 1,
		Foreground = 2,
		Overlay = 4,
		Decoration = 8,
	};

	[Flags]
	internal enum RenderFlags
	{
		Fill = 0x0001,
		Stroke = 0x0020,
		Shadow = 0x0040,
		Glow = 0x0080,
		/// <summary>
		/// Covers bits 0x10 to 0x80, so it selects Stroke, Shadow and Glow but not Fill or Outline.
		/// </summary>
		Mask = 0x00F0,
		Outline = 0x0100,
		/// <summary>
		/// Bits from here upward do not overlap the drawing bits below, so both groups can share
		/// one value.
		/// </summary>
		Hover = 0x010000,
		Pressed = 0x020000,
		Focused = 0x040000,
		Disabled = 0x080000,
		Selected = 0x100000,
		DataLoading = 0x200000,
		GalleryChanged = 0x400000,
		HandleObjects = 0x800000,
		HasUrls = 0x1000000,
		HtmlRequired = 0x2000000,
		InChartChanged = 0x4000000,
		Posting = 0x8000000,
	}

	[Flags]
	internal enum DrawFlags
	{
		None = 0,
		Start = 1,
		Middle = 2,
		Top = 4,
		Bottom = 8,
		Center = 16,
		Left = 32,
		Right = 64,
		Fit = 128,
		Fill = 256,
		Stretch = 512,
		Wrap = 1024,
		/// <summary>
		/// Data states from here on; they are persisted with the data.
		/// </summary>
		HasData = 0x0800,
		AutoScale = 0x1000,
		Cleared = 0x2000,
		InitEmpty = 0x4000,
		Looped = 0x8000,
		PointsAppended = 0x10000,
		PointsInserted = 0x20000,
		PointsChanged = 0x40000,
		SeriesChanged = 0x80000,
		VariablePoints = 0x100000,
		UpdatePending = 0x200000,
		/// <summary>
		/// Values written while the point count is variable keep MaxPoint up to date.
		/// </summary>
		XYPRESENT = VariablePoints,
		Data = 0x800000,
	}

	[Flags]
	internal enum BorderFlags
	{
		None = 0,
		Solid = 1,
		Dashed = 2,
		Dotted = 4,
		AllSides = 255,
		/// <summary>
		/// Raised equals Groove and Sunken equals Outset, so each pair is one bit and the two names
		/// cannot be told apart. AllSides (255) also contains the Solid, Dashed and Dotted bits.
		/// </summary>
		Raised = 32768,
		Sunken = 16384,
		Inset = 8192,
		Outset = 16384,
		Groove = 32768,
		/// <summary>
		/// Axis painting and hit-test bits from here on.
		/// </summary>
		Labels = 0x10000,
		Overlay = 0x20000,
		AxisHit = 0x40000,
		LabelHit = 0x80000,
		NoGrid = 0x100000,
		Default = Labels,
		DefaultWithUI = Labels | Overlay,
	}

	/// <summary>
	/// Values are distinct powers of two, so they can be combined with | even without [Flags];
	/// ToString then prints such combinations as numbers.
	/// </summary>
	internal enum AnchorSide
	{
		Top = 1,
		Right = 2,
		Bottom = 4,
		Left = 8,
		/// <summary>
		/// Refresh requests for the design-time data from here on.
		/// </summary>
		PreserveData = 16,
		Refresh = 32,
		KeepRange = 64,
		NoAutoScale = 128,
		This = 256,
		Range = 512,
	}

	internal enum ItemKind
	{
		Empty = 0,
		Single = 1,
		Pair = 2,
		Triple = 3,
		Quad = 4,
		/// <summary>
		/// The extension list of IMouseX handlers (slot 2 of ExtensionCollection).
		/// </summary>
		mouse = 2,
	}

	[Flags]
	internal enum ElementFlags
	{
		Highlighted = 1,
		CustomFormat = 2,
	}

	[Flags]
	internal enum SeriesFlags
	{
		Title = 1,
		Legend = 2,
		Axes = 4,
		Grid = 8,
	}

	internal enum Orientation
	{
		/// <summary>
		/// Numbering starts at 1, so default(Orientation) is 0 and matches no named value.
		/// </summary>
		Horizontal = 1,
		Vertical = 2,
	}

	internal struct CellInfo
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
		public int Index;
		public bool Visible;
		public int Level;
		public System.Drawing.Size Extent;
		public int Tag;
	}

	public delegate void AxisEventHandler(object sender, AxisEventArgs e);
	public delegate void AxisLabelEventHandler(object sender, AxisLabelEventArgs e);
	public delegate void ChangedByUserEventHandler(object sender, ChangedByUserEventArgs e);
	public delegate void CommandUIEventHandler(object sender, CommandUIEventArgs e);
	public delegate void GetTipEventHandler(object sender, GetTipEventArgs e);
	public delegate void MouseEventHandlerX(object sender, MouseEventArgsX e);
	public delegate void PaintMarkerEventHandler(object sender, PaintMarkerEventArgs e);
	public delegate void PointLabelEventHandler(object sender, PointLabelEventArgs e);
	public delegate void ProcessURLEventHandler(string sURL, string sFrame);
	public delegate void WHEventHandler(object sender, WHEventArgs e);
}
