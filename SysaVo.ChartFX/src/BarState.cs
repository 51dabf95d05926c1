/*
 * BarState holds the layout and paint state of one dockable bar: its dock side, border style,
 * margins, padding, bounds and a set of BarFlags that mark work put off until the next paint.
 * SetDock, the Compact, BorderStyle and UseDisplayInfo setters, and SerializeState change this
 * state and then raise defer flags, mostly through UpdateDeferFlags, so that titles and client
 * bounds are laid out lazily inside PaintBarContent. PaintBarContent builds the bar's drawing
 * rectangle from display-info margins, padding, outer margins and spacing. It paints the
 * background and adornment through PaintAdornment and PaintBackground and hands the remaining area
 * to the IBarClient. It ends by shrinking the shared info.r through ReduceDockRect, so the next
 * bar lays out in what is left.
 */
using SysaVo.ChartFX.Base;
using System;
using System.Drawing;

namespace SysaVo.ChartFX
{
	internal partial struct BarState
	{
		public Docked Dock;
		public ToolBorder Border;
		public bool AutoSize;
		public TitleCollection Titles;
		public int Id;
		public SysaVo.ChartFX.Base.RECT OuterMargins;
		public SysaVo.ChartFX.Base.RECT InnerPadding;
		public System.Drawing.Rectangle Bounds;
		public System.Drawing.Rectangle ClientBounds;
		public int MinWidth;
		public int MinHeight;
		public SysaVo.ChartFX.Base.IAdornment Adornment;
		public SysaVo.ChartFX.Base.IDisplayInfo DisplayInfo;
		public SysaVo.ChartFX.Base.BarFlags Flags;
		internal int Spacing;
		internal Size Extent;
		private int reserved;
		/// <summary>
		/// ReduceDockRect tests the dock side against DockTopBottomMask and DockLeftRightMask to
		/// decide whether the bar uses up height or width of the remaining rectangle.
		/// </summary>
		static public Docked DockTopBottomMask = ChartHelpers.DockTop;
		static public Docked DockLeftRightMask = ChartHelpers.DockLeft;
		static public Docked DockFillMask = ChartHelpers.DockBottom;
		static public Docked DockOtherMask = ChartHelpers.DockRight;

		/// <summary>
		/// Flags is assigned rather than OR-ed here, so every other flag is cleared and only title
		/// and default-dock-size layout stay pending.
		/// </summary>
		public void ResetDefaults()
		{
			 this.Dock = Docked.Top;
			this.Flags = BarFlags.TitlesDefer | BarFlags.DefaultDockSizeDefer;
		}
		/// <summary>
		/// One method serves both save and load: each persist call takes the current value and a
		/// default and returns the value to keep. On load, display info is pushed down to the
		/// titles, and the defer flags are recomputed because Dock, Border or AutoSize may have
		/// changed. The client reference is serialized last, by ID, and replaced through the ref
		/// parameter.
		/// </summary>
		public void SerializeState(bool saving, IPersistBase persist, ref IBarClient client)
		{
			this.Dock     = (Docked)  persist.Serialize("Docked", this.Dock, Docked.Top);
			this.Border     = (ToolBorder)  persist.Serialize("ToolBorder", this.Border, ToolBorder.None);
			persist.Serialize("AutoSize", ref this.AutoSize, true);
			// Titles are only persisted for bars that carry BarFlags.Titles.
			if ((Flags & BarFlags.Titles) != 0)
			{
				this.Titles = (TitleCollection) persist.Serialize("Titles", this.Titles, "TitleCollection", ObjFlags.Existing);
				if (!saving)
				{
					GraphicsUtil.SetDisplayInfoRecursive( this.Titles, client as IDisplayInfo);
				}
			}
			persist.Serialize("ID", ref this.Id, this.Id);
			if (!saving)
			{
				UpdateDeferFlags();
			}
			client     = (IBarClient)  persist.Serialize(null, client, (string)null, ObjFlags.ByID);
		}
		/// <summary>
		/// Draws one adornment item for this bar. It uses the bar's own adornment, or else the
		/// frame's adornment passed in info. The back adornment held in info is saved first and
		/// restored at the end, so clearing it here does not leak to the next bar that shares info.
		/// </summary>
		private void PaintAdornment(PaintBar flags, AdornmentItem item, ref Rectangle rect, ref PaintInfo info, IBarClient client, bool paintBack, bool paintHost, bool keepBack, ref Rectangle backRect)
		{
			IAdornment adornment = this.Adornment, savedBack = info.adornmentInfo.adornmentBack;
			if (adornment == null)
			{
				adornment = info.adornment;
			}
			if (paintBack)
			{
				info.adornmentInfo.clrBack = client.BackColor;
				int alpha = info.adornmentInfo.clrBack.A;
				if ((flags & PaintBar.DrawBack) == 0)
				{
					// A translucent back color, with alpha below 255, needs the host background
					// painted underneath first so that it blends. This is only done when the
					// caller is not already drawing the back.
					if (paintHost && alpha != 255)
					{
						info.adornmentInfo.host.PaintBackground(ref info, ref backRect, this.Border);
					}
				}
				// The back adornment is dropped for this draw when the color is fully opaque or
				// the border is ToolWindows, unless keepBack asks to keep it.
				if (!keepBack && (alpha == 255 || this.Border == ToolBorder.ToolWindows))
				{
					info.adornmentInfo.adornmentBack = null;
				}
			}
			else
			{
				info.adornmentInfo.clrBack = Color.Transparent;
				info.adornmentInfo.bNoBack = true;
			}
			// The outer adornment is suppressed unless the caller passed DrawOuter; nParam carries
			// the dock side as an int.
			info.adornmentInfo.bNoAdornment = (flags & PaintBar.DrawOuter) == 0;
			info.adornmentInfo.toolBorder = this.Border;
			info.adornmentInfo.nParam = (int) this.Dock;
			adornment.Draw(item, info.gx, ref rect, ref info.adornmentInfo, ref info);
			info.adornmentInfo.adornmentBack = savedBack;
		}
		/// <summary>
		/// Takes this bar's extent out of the shared remaining rectangle. Example: info.r =
		/// (0,0,400,300) and a Top bar whose Bounds.Height is 30 gives (0,30,400,270); a Bottom bar
		/// of the same height gives (0,0,400,270) instead.
		/// </summary>
		private void ReduceDockRect(ref PaintInfo info)
		{
			if ((this.Dock & DockTopBottomMask) != 0)
			{
				int height = this.Bounds.Height;
				if (this.Dock == Docked.Top)
				{
					info.r.Y += height;
				}
				info.r.Height -=  height;
			}
			else if ((this.Dock & DockLeftRightMask) != 0)
			{
				int width = this.Bounds.Width;
				if (this.Dock == Docked.Left)
				{
					info.r.X +=  width;
				}
				info.r.Width -=  width;
			}
		}
		/// <summary>
		/// Returns false only when the caller filters by inside or outside bars, the bar is Locked,
		/// and PaintLocked is not set.
		/// </summary>
		public bool ShouldPaint(PaintBar flags)
		{
			if (((flags & (PaintBar.NoInSideBars | PaintBar.NoOutSideBars)) != 0) && ((this.Flags & BarFlags.Locked) != 0) && ((this.Flags & BarFlags.PaintLocked) == 0))
			{
				// skip this bar completely
				return false;
			}
			return true;
		}
		/// <summary>
		/// Paints the bar into info and returns the client's paint result, or true when the client
		/// is not asked to paint. On every path it leaves info.r reduced by this bar.
		/// </summary>
		public bool PaintBarContent(PaintBar flags, ref PaintInfo info, IBarClient client)
		{
			Rectangle savedRect = info.r;
			Region savedClip = null;
			if ((flags & PaintBar.Bounded) != 0)
			{
				// Bounded replaces info.r with the bar's own Bounds; savedRect restores the
				// caller's rectangle before the reduction.
				info.r = Bounds;
			}
			bool paintBack = ! ((flags & PaintBar.EraseInside) == 0);
			if (paintBack && (flags & PaintBar.NoAdornment) == 0)
			{
				// The border is drawn as a whole here only when ToolBorderExt is clear, because
				// that flag moves border handling into the margin logic further down.
				if (((this.Flags & BarFlags.ToolBorderExt) == 0) && ((int) this.Border != 0))
				{
					Rectangle outerRect = info.r;
					Rectangle backRect = ((flags & PaintBar.DrawBack) != 0) ? ClientBounds : outerRect;
					PaintAdornment(flags, AdornmentItem.Border, ref outerRect, ref info, client, paintBack, true, false, ref backRect);
					paintBack = false;
				}
				// In the border-only pass, the method stops once the border is drawn unless
				// NoClient is set; the rest of the bar is left for a later pass. info.r is restored
				// and reduced by this bar as at the end.
				if ((flags & PaintBar.NoClient) == 0)
				{
					if ((flags & PaintBar.Bounded) != 0)
					{
						info.r = savedRect;
					}
					ReduceDockRect(ref info);
					return true;
				}
			}
			// now paint a standard bar
			// (1) get dock style
			bool horizontal = ! ((this.Dock & Docked.Horizontal) == 0);
			bool vertical = ! ((this.Dock & Docked.Vertical) == 0);
			IAdornment adornment = this.Adornment;
			if (adornment == null)
			{
				adornment = info.adornment;
			}
			// Deferred layout from the setters and from serialization runs here, just before the
			// values it produces are needed.
			if ((this.Flags & BarFlags.TitlesDefer) != 0)
			{
				LayoutTitles(adornment, client);
			}
			if ((this.Flags & BarFlags.RegionDefer) != 0)
			{
				LayoutClientBounds();
			}
			// if we have an IDisplayInfo, let that reduce the
			// client size of the bar
			Size leading = new Size(0, 0);
			Size trailing = new Size(0, 0);
			Rectangle rect = info.r;
			// When UseDisplayInfo is set, the display info's margins are removed along the bar's
			// long axis. Example: a horizontal bar with rect X 0 and width 200, leading width 10
			// and trailing width 5, becomes X 10 with width 185.
			if (((this.Flags & BarFlags.Docked) != 0) && this.DisplayInfo != null)
			{
				// adjust the size of the client rect...
				this.DisplayInfo.GetMargins( ref leading, ref trailing);
				if (horizontal)
				{
					rect.X += leading.Width;
					rect.Width -=  leading.Width + trailing.Width;
				}
				else if (vertical)
				{
					rect.Y += leading.Height;
					rect.Height -= leading.Height + trailing.Height;
				}
			}
			// now paint the background
			bool inflated = ! ((this.Flags & BarFlags.ToolBorderExt) == 0);
			bool withMargins = inflated || (flags & PaintBar.NoClient) != 0;
			// leading and trailing are reused here to hold inner padding, plus outer margins when
			// withMargins is true.
			leading.Width = this.InnerPadding.left;
			leading.Height = this.InnerPadding.top;
			trailing.Width = InnerPadding.right;
			trailing.Height = InnerPadding.bottom;
			if (withMargins)
			{
				leading.Width += this.OuterMargins.left;
				leading.Height += this.OuterMargins.top;
				trailing.Width += OuterMargins.right;
				trailing.Height += OuterMargins.bottom;
			}
			// if it's compact? draw exactly as big as size says it has to be
			if ((this.Flags & BarFlags.Compact) != 0)
			{
				// A compact bar lets the client shrink the rectangle and the margins to its own
				// content size.
				client.GetCompactDisplay(this.Dock, ref rect, ref leading, ref trailing);
			}
			else if ((this.Flags & BarFlags.ToolBorderExt) != 0)
			{
				// Account for the toolbars margins...
				if (horizontal)
				{
					rect.X += leading.Width;
					rect.Width -=  leading.Width + trailing.Width;
				}
				else if (vertical)
				{
					rect.Y += leading.Height;
					rect.Height -=  leading.Height + trailing.Height;
				}
			}
			bool noClient = false;
			if ((flags & PaintBar.NoClient) == 0)
			{
				if (this.Border != ToolBorder.ToolWindows)
				{
					info.adornmentInfo.host.PaintBackground(ref info, ref info.r, this.Border);
				}
				else
				{
					// Use the outer client to fill...
					PaintBackground(client, ref info, ref info.r, true);
					// EraseInside is cleared so that later steps do not erase the inside a second
					// time.
					flags &= unchecked (~PaintBar.EraseInside);
				}
			}
			else
			{
				noClient = true;
			}
			// draw the background and inner shape...
			// the background, the inner shape...the inside of the border...
			if (inflated)
			{
				if (horizontal)
				{
					rect.Y += leading.Height;
					rect.Height -= leading.Height+  trailing.Height;
				}
				else if (vertical)
				{
					rect.X += leading.Width;
					rect.Width -=  leading.Width + trailing.Width;
				}
				this.InnerPadding.InflateRectangle(ref rect);
			}
			int offset;
			// Example with Spacing 6 and no inflation: offset is 3, so a horizontal bar loses 6 of
			// its height and moves down 3. Inflated Top bars move down the full 6, and inflated
			// Bottom bars keep their Y.
			if (this.Spacing != 0)
			{
				// if inflated rect was drawn, then remove span once - else twice
				offset = (inflated) ? Spacing : Spacing / 2;
				if (horizontal)
				{
					rect.Height -= Spacing;
					if ( ! inflated || this.Dock == Docked.Top)
					{
						rect.Y += offset;
					}
				}
				else if (vertical)
				{
					rect.Width -= Spacing;
					if ( ! inflated || this.Dock == Docked.Left)
					{
						rect.X += offset;
					}
				}
			}
			// now paint the outer shape...
			AdornmentItem item;
			if (adornment != null)
			{
				// When margins apply and a border is set, the outer shape is drawn. An inflated
				// bar draws the Inner item over the rectangle grown by OuterMargins, with its
				// back. Otherwise the Border item covers the whole of info.r, and the inner
				// rectangle is then restored and reduced by OuterMargins.
				if ( withMargins && (int) this.Border != 0)
				{
					bool itemBack = paintBack;
					Rectangle innerRect = rect;
					if (inflated)
					{
						OuterMargins.InflateRectangle( ref rect);
						item = AdornmentItem.Inner;
						itemBack = true;
					}
					else
					{
						rect = info.r;
						item = AdornmentItem.Border;
					}
					PaintAdornment(flags, item, ref rect, ref info, client, itemBack, noClient, false, ref rect);
					if (!inflated)
					{
						rect = innerRect;
						OuterMargins.DeflateRectangle(ref rect, vertical, horizontal);
					}
					// The background is now painted, so both paintBack and EraseInside are turned
					// off to avoid a second fill.
					paintBack = false;
					flags &= unchecked (~PaintBar.EraseInside);
				}
			}
			if (paintBack && (this.Flags & BarFlags.RedrawAll) == 0)
			{
				PaintBackground(client, ref info, ref rect, noClient);
				flags &= unchecked (~PaintBar.EraseInside);
			}
			// now paint items...
			bool result;
			// The client and titles are painted only when NoAdornment is set. With NoClient as
			// well, drawing is clipped to info.r, and the temporary clip region is disposed and
			// the old clip restored afterwards.
			if ((flags & PaintBar.NoAdornment) != 0)
			{
				if ((flags & PaintBar.NoClient) != 0)
				{
					Graphics graphics = info.gx.Graphics;
					if (graphics != null)
					{
						savedClip = info.gx.Graphics.Clip;
						info.gx.Graphics.Clip = new Region(info.r);
					}
				}
				if (this.Titles != null)
				{
					Rectangle clientRect = rect;
					InnerPadding.DeflateRectangle(ref clientRect);
					// Titles take the parts of rect that lie outside the padded client rectangle;
					// the client is then given what remains.
					Rectangle[] titleRects = GraphicsUtil.GetRectangleParts(ref rect, ref clientRect, 0);
					Titles.DrawTitles( null, info.gx, titleRects);
					rect = clientRect;
				}
				info.rClient = rect;
				result = client.PaintClient(flags, ref info);
				if (savedClip != null)
				{
					info.gx.Graphics.Clip.Dispose();
					info.gx.Graphics.Clip = savedClip;
				}
			}
			else
			{
				result = true;
			}
			if ((flags & PaintBar.Bounded) != 0)
			{
				info.r = savedRect;
			}
			ReduceDockRect(ref info);
			return result;
		}
		/// <summary>
		/// For a translucent back color with paintExtents set, the host first paints its background
		/// over the whole info.r. The rectangle is then filled with the back color and
		/// info.adornmentBack.
		/// </summary>
		internal void PaintBackground(IBarClient client, ref PaintInfo info, ref Rectangle rect, bool paintExtents)
		{
			Color back = client.BackColor;
			if (back.A != 255)
			{
				// paint the extents...
				if (paintExtents)
				{
					IAdornmentHost host = info.adornmentInfo.host;
					if (host != null)
					{
						host.PaintBackground(ref info, ref info.r, this.Border);
					}
				}
			}
			GraphicsUtil.PaintBackgroundByRef(ref info, ref rect, info.adornmentBack, back);
		}
		/// <summary>
		/// Example: outer margins of 2 on all sides and inner padding (3,1,3,1) for left, top,
		/// right, bottom give a size of 10 by 6.
		/// </summary>
		internal Size GetTotalMargin()
		{
			return new System.Drawing.Size(
				this.OuterMargins.left + this.OuterMargins.right + this.InnerPadding.left + this.InnerPadding.right,
				this.OuterMargins.top + this.OuterMargins.bottom + this.InnerPadding.top + this.InnerPadding.bottom);
		}
		/// <summary>
		/// Only the BarInfo flag has an effect: it defers region layout, and size layout too when
		/// AutoSize is set, then asks the client to recalculate. The method returns false in every
		/// case.
		/// </summary>
		public bool NotifySetProperty(SysaVo.ChartFX.Base.SetPropFlag flag, IBarClient client)
		{
			if ((flag & SetPropFlag.BarInfo) != 0)
			{
				this.Flags |= BarFlags.RegionDefer;
				if (this.AutoSize)
				{
					this.Flags |= BarFlags.DockSizeDefer;
				}
				client.BarEvent(BarEvent.Recalc, true);
			}
			return false;
		}
		public void DeflateBounds(ref Rectangle rect, bool outer)
		{
			if (outer)
			{
				this.OuterMargins.DeflateRectangle(ref rect);
			}
			this.InnerPadding.DeflateRectangle(ref rect);
		}
		/// <summary>
		/// A new dock side puts titles, region and default size back into the pending layout.
		/// </summary>
		public void SetDock(Docked dock)
		{
			this.Dock = dock;
			this.Flags |= BarFlags.TitlesDefer | BarFlags.RegionDefer | BarFlags.DefaultDockSizeDefer;
			if (this.AutoSize)
			{
				this.Flags |= BarFlags.DockSizeDefer;
			}
		}
		public bool Compact
		{
			get
			{
				return !((this.Flags & BarFlags.Compact) == 0);
			}
			set
			{
				if (value)
				{
					this.Flags |= BarFlags.Compact;
				}
				else
				{
					this.Flags &= ~BarFlags.Compact;
				}
				UpdateDeferFlags();
			}
		}
		public ToolBorder BorderStyle
		{
			get
			{
				return this.Border;
			}
			set
			{
				this.Border = value;
				UpdateDeferFlags();
			}
		}
		/// <summary>
		/// This setting is stored as BarFlags.Docked; PaintBarContent tests that flag before it
		/// applies DisplayInfo margins.
		/// </summary>
		public bool UseDisplayInfo
		{ 
			get
			{
				return ! ((this.Flags & BarFlags.Docked) == 0);
			}
			set
			{
				if (value)
				{
					this.Flags |= BarFlags.Docked;
				}
				else
				{
					this.Flags &= ~BarFlags.Docked;
				}
				UpdateDeferFlags();							// recalc the client...
			}
		}
		/// <summary>
		/// ToolBorderExt is set when the border is not ToolWindows and the bar is compact or uses
		/// display info. PaintBarContent uses that flag to choose between drawing the border as a
		/// whole and handling margins around it. TitlesDefer is always raised here.
		/// </summary>
		private void UpdateDeferFlags()
		{
			// do we need to refdraw the bar?
			if (this.Border != ToolBorder.ToolWindows && ((this.Flags & (BarFlags.Compact | BarFlags.Docked)) != 0))
			{
				this.Flags |= BarFlags.ToolBorderExt;
			}
			else
			{
				this.Flags &= unchecked (~BarFlags.ToolBorderExt);
			}
			this.Flags |= BarFlags.TitlesDefer;
			if (this.AutoSize)
			{
				this.Flags |= BarFlags.DockSizeDefer;
			}
		}
	}
}
