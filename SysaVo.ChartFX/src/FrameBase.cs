/*
 * FrameBase lays out a chart's dockable bars around the client area and paints them together with
 * a frame adornment and a back adornment. LayoutFrame reduces the rectangle by the frame
 * adornment, lets each visible bar recalculate against one shared BarLayoutEventArgs, and then
 * stores DrawRect, BackRect and ClientOrigin and reports to the client through LayoutClient.
 * PaintFrame paints the background, the adornment and the bars into a shared PaintInfo, and each
 * bar reduces info.r in turn. LayoutFlags carries state from layout to paint. LayoutAndPaint runs
 * layout, frame paint and client paint in that order for CreateBitmap and DrawToMetafile.
 */
using SysaVo.ChartFX.Base;
using System;
using System.Drawing;
using System.Collections;

namespace SysaVo.ChartFX
{
	internal abstract class FrameBase : IPersistable, IFrame
	{
		/// <summary>
		/// Holds one size for each side, taken from visible non-floating bars; when several bars
		/// share a side, the one enumerated last sets the value.
		/// </summary>
		internal RECT DockedPadding;
		internal IFrameClient Client;
		internal IAdornmentHost AdornmentHost;
		internal IAdornment FrameAdornment;
		internal IAdornment RearAdornment;
		internal Rectangle DrawRect;	// draw area before adornment...
		internal Rectangle BackRect;	// draw area after adornment...
		internal Point ClientOrigin;		// Offset of drawing area from actual size...
		internal LayerFlags LayoutFlags;
		internal Rectangle ClientRect;
		private int ignoreLayout = 0;
		/// <summary>
		/// Set by SetTitle and cleared by ClearTitleFlag(true); while it is set, the paint methods
		/// clear its depth-test flags.
		/// </summary>
		private Title pendingTitle;

		// The client (the chart) lays out and paints the middle, and hosts the adornments when it can.
		protected FrameBase(IFrameClient client)
		{
			Client = client;
			AdornmentHost = client as IAdornmentHost;
		}

		public abstract void Add(IBar bar, bool bKnown, bool bDesignMode);
		public abstract void PostAdd(IBar bar);
		protected abstract IEnumerable Bars
		{
			get;
		}
		protected abstract Rectangle ClientRectangle
		{
			get;
		}

#region Implementation of IFrame
		public IAdornment Adornment
		{
			get
			{
				return FrameAdornment;
			}
			// Links the adornment to the host, re-evaluates the Background layout flag, and asks
			// the host for a full relayout.
			set
			{
				FrameAdornment = value;
				if (FrameAdornment != null)
				{
					FrameAdornment.Host = AdornmentHost;
				}
				UpdateLayoutFlags(FrameAdornment);
				AdornmentHost.RecalcLayout(true);
			}
		}
		public IAdornment BackAdornment
		{
			get
			{
				return RearAdornment;
			}
			// Only recomputes the back layout against the current DrawRect and BackRect; no full
			// relayout is requested.
			set
			{
				RearAdornment = value;
				if (RearAdornment != null)
				{
					RearAdornment.RecalcLayout(AdornmentItem.Outermost, ref DrawRect, ref BackRect, 0);
				}
			}
		}
		IFrameAmbient IFrame.Ambient
		{
			get
			{
				return Client;
			}
		}
		bool IFrame.FullBorder
		{
			get
			{
				return ! ((LayoutFlags & LayerFlags.Foreground) == 0);
			}
		}

		public int IgnoreLayout
		{
			get
			{
				return ignoreLayout;
			}
			set
			{
				ignoreLayout = value;
			}
		}
#endregion
		
		public IAdornment GetAdornmentInfo(ref AdornmentInfo info)
		{
			Client.GetAdornmentInfo(ref info);
			return FrameAdornment;
		}
		public void RecalcLayout(IGraphicsEx gx, LayoutFlag flags)
		{
			Rectangle r = ClientRectangle;
			LayoutFrame(gx, flags, ref r);
		}
		public void LayoutFrame(IGraphicsEx gx, LayoutFlag flags, ref Rectangle rect)
		{
			IAdornment adornment = FrameAdornment;
			// Without Overlay, no layout takes place. A Reset request only sets Decoration so that
			// the next real layout re-evaluates the adornment flags.
			if ((this.LayoutFlags & LayerFlags.Overlay) == 0)
			{
				if ((flags & LayoutFlag.Reset) != 0)
				{
					this.LayoutFlags |= LayerFlags.Decoration;
				}
				return;
			}
			if ( rect.Width == 0 || rect.Height == 0)
			{
				return;
			}
			// NoFrameBorder swaps in a temporary default border for this layout and forces a reset
			// of the layout flags.
			if ((flags & LayoutFlag.NoFrameBorder) != 0)
			{
				adornment = CreateDefaultBorder();
				flags |= LayoutFlag.Reset;
			}
			if ((flags & LayoutFlag.Reset) != 0 || (this.LayoutFlags & LayerFlags.Decoration) != 0)
			{
				this.LayoutFlags &= ~ LayerFlags.Decoration;
				UpdateLayoutFlags(adornment);
			}
			// The client is reset only when the docked padding actually changed since the previous
			// layout.
			RECT oldPadding = DockedPadding;
			ComputeDockedPadding();
			// Both innerBorder and fullBorder start from the Background flag, which is set when
			// the adornment draws its inner part.
			bool innerBorder, fullBorder = innerBorder = ! ( (this.LayoutFlags & LayerFlags.Background) == 0);
			// Initialize the actual draw rectangle to the passed in value...
			DrawRect = rect;
			BackRect = rect;
			if (adornment != null)
			{
				// Need the border padding to get the extents...
				adornment.RecalcLayout(AdornmentItem.Outer, ref rect, ref BackRect, 0);
			}
			BarLayoutEventArgs args = new BarLayoutEventArgs( adornment, this.AdornmentHost, ref rect, gx, flags);
			args.m_rectBack = BackRect;
			if (innerBorder)
			{
				args.m_bFixDraw = false;
			}
			if (!this.DockedPadding.Equals(oldPadding))
			{
				this.Client.LayoutClient(args, LayoutClientState.Reset);
			}
			// now do the display...
			PaintBar testFlags = 0;
			if ((flags & (LayoutFlag.Bars | LayoutFlag.Size)) != 0)
			{
				if ((flags & LayoutFlag.Bars) != 0)
				{
					testFlags |= PaintBar.NoInSideBars;
				}
				else
				{
					testFlags |= PaintBar.NoOutSideBars;
				}
			}
			foreach (object item in Bars)
			{
				IBar bar = item as IBar;
				if (bar != null)
				{
					if (bar.Visible)
					{
						if (testFlags == 0 || bar.PaintTest( testFlags))
						{
							bar.RecalcLayout(args);
							// Don't accept a draw size unless the bar is calculating...
							if ( ! (fullBorder || args.m_bCalcDraw))
							{
								fullBorder = true;
								this.DrawRect = args.m_rectDraw;
							}
						}
					}
				}
			}
			// If only sizing ran and no bar fixed a draw rectangle, DrawRect is rebuilt outward
			// from the final client rectangle by the adornment (mode 1).
			if ((flags & LayoutFlag.Size) != 0 && ! innerBorder && ! fullBorder)
			{
				Rectangle drawRect = args.m_rect;
				DrawRect = args.m_rect;
				if (adornment != null)
				{
					adornment.RecalcLayout(AdornmentItem.Outer, ref drawRect, ref DrawRect, 1);
				}
			}
			if (fullBorder)
			{
				this.LayoutFlags |= LayerFlags.Foreground;
			}
			else
			{
				this.LayoutFlags &= ~LayerFlags.Foreground;
			}
			BackRect = args.m_rectBack;
			if (this.RearAdornment != null)
			{
				this.RearAdornment.RecalcLayout(AdornmentItem.Outermost, ref DrawRect, ref BackRect, 0);
			}
			this.ClientOrigin = args.m_rect.Location;
			// A frame-only layout finalizes the client and keeps ClientRect for painting;
			// otherwise the client receives the new values and is invalidated.
			if ((flags & LayoutFlag.FrameOnly) == 0)
			{
				this.Client.LayoutClient(args, LayoutClientState.Values);
				Client.Invalidate();
			}
			else
			{
				this.Client.LayoutClient(args, LayoutClientState.Finalize);
				this.ClientRect = args.m_rect;
			}
		}
		/// <summary>
		/// Bars are written as records of _Pos 1, then _ID (the bar's ID if Known, else -1), then
		/// _Contents, and the list ends with a _Pos of 0. Loading reads records until a 0 _Pos,
		/// building a known bar from the client or a new ChartBarControl for -1, and adds each bar.
		/// The adornments follow the bars; on load they are reattached to the host and the
		/// Background flag is recomputed.
		/// </summary>
		void IPersistable.Serialize(bool saving, IPersistBase persist)
		{
			short pos = 1;
			int id;
			IBar bar;
			bool known;
			if (saving)
			{
				foreach (object item in Bars)
				{
					bar = item as IBar;
					if (bar != null)
					{
						persist.Serialize("_Pos", ref pos, (short) 0);
						if ((bar.Flags & BarFlags.Known) != 0)
						{
							id = bar.ID;
						}
						else
						{
							id = -1;
						}
						persist.Serialize("_ID", ref id, 0);
						persist.Serialize("_Contents", bar, "DockableBar", ObjFlags.NoNewChart);
					}
				}
				pos = 0;
				persist.Serialize("_Pos", ref pos, (short) 0);
			}
			else
			{
				id = 0;
				for (;;)
				{
					persist.Serialize("_Pos", ref pos, (short) 0);
					if (pos == 0)
					{
						break;
					}
					persist.Serialize("_ID", ref id, 0);
					if (id != -1)
					{
						bar = this.Client.CreateKnownBar(id);
						known = true;
					}
					else
					{
						bar = new ChartBarControl();
						known = false;
					}
					bar = (IBar) persist.Serialize("_Contents", bar, "DockableBar", ObjFlags.NoNewChart);
					Add(bar, known, false);
				}
			}
			this.FrameAdornment = (IAdornment) persist.Serialize("_Adornment", this.FrameAdornment, null, ObjFlags.NoNew | ObjFlags.NoNewChart);
			this.RearAdornment = (IAdornment) persist.Serialize("_AdornmentBack", this.RearAdornment, null, ObjFlags.NoNew | ObjFlags.NoNewChart);
			if (!saving)
			{
				if (this.FrameAdornment != null)
				{
					this.FrameAdornment.Host = AdornmentHost;
				}
				UpdateLayoutFlags(this.FrameAdornment);
			}
		}
		internal IAdornment CreateDefaultBorder()
		{
			IAdornment border = new DefaultBorder();
			border.Host = this.AdornmentHost;
			return border;
		}
		/// <summary>
		/// Expects pendingTitle to be non-null, as both callers check. Passing true clears Drawn
		/// and DepthTest and forgets the title; passing false clears only DepthTest.
		/// </summary>
		internal void ClearTitleFlag(bool remove)
		{
			if (remove)
			{
				Title title = this.pendingTitle;
				title.FlagsValue &= ~(TitleFlag.Drawn | TitleFlag.DepthTest);
				this.pendingTitle = null;
			}
			else
			{
				Title title = this.pendingTitle;
				title.FlagsValue &= ~TitleFlag.DepthTest;
			}
		}
		internal PaintBar DrawFrame(IGraphicsEx gx, ref Rectangle rect, PaintBar flags)
		{
			// The outer adornment is drawn only when the layout did not set Foreground; the flags
			// are returned unchanged.
			if ((this.LayoutFlags & LayerFlags.Foreground) == 0 && (this.FrameAdornment != null))
			{
				PaintInfo info = default(PaintInfo);
				info.gx = gx;
				GetAdornmentInfo( ref info.adornmentInfo);
				if (this.pendingTitle != null)
				{
					ClearTitleFlag(true);
				}
				FrameAdornment.Draw(AdornmentItem.Outer, gx, ref rect, ref info.adornmentInfo, ref info);
			}
			return flags;
		}
		/// <summary>
		/// Paints the frame and its bars into rect, returns the flags with Clip removed, and leaves
		/// rect set to the area the bars did not use.
		/// </summary>
		public PaintBar PaintFrame(IGraphicsEx gx, ref Rectangle rect, PaintBar flags)
		{
			PaintInfo info = default(PaintInfo);
			info.gx = gx;
			// We need the MAIN rectangle...
			info.rMain = this.ClientRect;
			PaintBar barFlags;
			bool innerBorder = ! ( (this.LayoutFlags & LayerFlags.Background) == 0);
			IAdornment adornment = this.FrameAdornment;
			// If we are not really doing a frame and holding out adornment, then we need a bare adornment instead...
			if (((flags & PaintBar.DrawOuter) == 0) && ((flags & (PaintBar.NoInSideBars | PaintBar.NoOutSideBars)) != 0 && adornment != null && (adornment.Flags & AdornmentFlags.DrawOuter) == 0))
			{
				adornment = CreateDefaultBorder();
				innerBorder = true;
			}
			if ((flags & PaintBar.EraseInside) != 0)
			{
				flags |= PaintBar.Clip;
			}
			PaintBar result = flags;
			info.adornment = adornment;
			Client.GetAdornmentInfo(ref info.adornmentInfo);
			if ((flags & PaintBar.DrawAll) != 0)
			{
				info.adornmentInfo.clrExternal = Color.White;
			}
			// The back color and back adornment are saved here, because the bar paint pass below
			// can change them in info; they are restored before the adornment is drawn.
			Color backColor = info.adornmentInfo.clrBack;
			IAdornment backAdornment = info.adornmentInfo.adornmentBack;
			if ((flags & PaintBar.EraseInside) != 0)
			{
				result &= ~ PaintBar.Clip;
				barFlags = flags | PaintBar.Bounded;
				// if a title was depth tested so pull it out...
				if (this.pendingTitle != null)
				{
					ClearTitleFlag( true);
				}
				if (adornment == null)
				{
					GraphicsUtil.PaintBackgroundByRef(ref info, ref this.BackRect, this.RearAdornment, backColor);
				}
				else if (innerBorder)
				{
					info.adornmentInfo.rBack = rect;
					Rectangle outerRect = rect;
					adornment.RecalcLayout( AdornmentItem.Outer, ref outerRect, ref info.adornmentInfo.rBack, 1);
					GraphicsUtil.PaintBackgroundByRef(ref info, ref this.BackRect, this.RearAdornment, backColor);
					barFlags |= PaintBar.DrawBack;
					barFlags &= ~ PaintBar.NoAdornment;
					foreach (object item in Bars)
					{
						IBar bar = item as IBar;
						if (bar != null)
						{
							if (bar.Visible)
							{
								if ((flags & (PaintBar.NoInSideBars | PaintBar.NoOutSideBars)) == 0 || (bar.PaintTest(flags)))
								{
									bar.Paint(barFlags, ref info);
								}
							}
						}
					}
				}
			}
			// The frame adornment is drawn over DrawRect when the layout set Foreground or the
			// caller passed NoClient.
			if ((this.LayoutFlags & LayerFlags.Foreground) != 0 || ((flags & PaintBar.NoClient) != 0))
			{
				// reset back color - or it get's all OPAQUE...
				info.adornmentInfo.clrBack = backColor;
				info.adornmentInfo.bNoBack = innerBorder;
				if (innerBorder)
				{
					info.adornmentInfo.adornmentBack = backAdornment;
				}
				info.adornmentInfo.toolBorder = ToolBorder.None;
				rect = this.DrawRect;
				// Post-process the adornment...
				if (adornment != null)
				{
					adornment.Draw( AdornmentItem.Outer, info.gx, ref rect, ref info.adornmentInfo, ref info);
				}
			}
			if (this.pendingTitle != null)
			{
				ClearTitleFlag(false);
			}
			// In the final pass every selected bar paints Bounded and DrawOuter into info.r and
			// reduces it, so the rect handed back is the area left for the client.
			barFlags = flags | PaintBar.Bounded | PaintBar.DrawOuter;
			if (innerBorder)
			{
				barFlags |= PaintBar.DrawBack;
			}
			info.r = rect;
			// The origin is dependent on the actual original size of the client rectangle before
			// the extents are subtracted out...
			foreach (object item in Bars)
			{
				IBar bar = item as IBar;
				if (bar != null)
				{
					if (bar.Visible)
					{
						if ((flags & (PaintBar.NoInSideBars | PaintBar.NoOutSideBars)) == 0 || (bar.PaintTest(flags)))
						{
							bar.Paint(barFlags, ref info);
						}
					}
				}
			}
			rect = info.r;
			return result;
		}
		/// <summary>
		/// Each size comes from the bar's BarEvent.Size answer; floating bars and dock values other
		/// than the four single sides add nothing.
		/// </summary>
		protected void ComputeDockedPadding()
		{
			DockedPadding.left = DockedPadding.top = DockedPadding.right = DockedPadding.bottom = 0;
			int size;
			Docked dock;
			foreach (object item in Bars)
			{
				IBar bar = item as IBar;
				if (bar != null && bar.Visible)
				{
					dock = bar.Docked;
					if ((dock & Docked.Floating) == 0)
					{
						size = bar.BarEvent( BarEvent.Size, 0);
						switch (dock)
						{
							case Docked.Left:
								this.DockedPadding.left = size;
								break;
							case Docked.Top:
								this.DockedPadding.top = size;
								break;
							case Docked.Right:
								this.DockedPadding.right = size;
								break;
							case Docked.Bottom:
								this.DockedPadding.bottom = size;
								break;
						}
					}
				}
			}
		}
		protected void UpdateLayoutFlags(IAdornment adornment)
		{
			if (adornment != null && (adornment.Flags & AdornmentFlags.DrawInner) != 0)
			{
				this.LayoutFlags |= LayerFlags.Background;
			}
			else
			{
				this.LayoutFlags &= ~ LayerFlags.Background;
			}
		}
		/// <summary>
		/// Returns -1 for a non-Logical bar. Otherwise it counts visible Logical bars up to the
		/// first visible non-Logical bar, for example 2 for Logical, Logical, non-Logical, and
		/// returns -1 if no such bar exists.
		/// </summary>
		protected int GetVisibleIndex(IBar bar)
		{
			int index = 0;
				if ((bar.Flags & BarFlags.Logical) == 0)
				{
					return -1;
				}
				foreach (object item in Bars)
				{
					IBar other = item as IBar;
					if (other != null && other.Visible)
					{
						if ((other.Flags & BarFlags.Logical) == 0)
						{
							return index;
						}
						index++;
					}
				}
			return -1;
		}
		/// <summary>
		/// Lays out into a copy of rect with FrameOnly so that ClientRect is filled in, then paints
		/// the frame and bars without client content. Next the client lays out and paints inside
		/// ClientRect using the flags PaintFrame returned. Finally the layout is recalculated for
		/// the frame's own ClientRectangle, with Reset added when a temporary border was used.
		/// </summary>
		public void LayoutAndPaint(IGraphicsEx gx, ref Rectangle rect, PaintBar flags)
		{
			LayoutFlag layout = LayoutFlag.Size | 
				LayoutFlag.Paint | 
				LayoutFlag.FrameOnly;
			LayoutFlag finalLayout = LayoutFlag.FrameOnly;
			if ((flags & PaintBar.DrawOuter) == 0 && ((flags & (PaintBar.NoInSideBars | PaintBar.NoOutSideBars)) != 0))
			{
				if (this.FrameAdornment != null && (this.FrameAdornment.Flags & AdornmentFlags.DrawOuter) == 0)
				{
					layout |= LayoutFlag.NoFrameBorder;
				}
				finalLayout |= LayoutFlag.Reset;
			}
			Rectangle bounds = rect;
			LayoutFrame(gx, layout, ref bounds);
			PaintBar painted = PaintFrame(gx, ref rect, flags | PaintBar.NoAdornment | PaintBar.NoClient);
			BarLayoutEventArgs args = new BarLayoutEventArgs( this.FrameAdornment, this.AdornmentHost, ref this.ClientRect, gx, 0);
			this.Client.LayoutClient( args, LayoutClientState.Layout);
			Client.PaintClient(painted, gx, ref this.ClientRect);
			RecalcLayout(gx, finalLayout);
		}
		/// <summary>
		/// Renders the whole frame at the given size through a bitmap graphics provider, erasing
		/// the inside, drawing the outer part and painting only outside bars.
		/// </summary>
		public Bitmap CreateBitmap(Size size)
		{
			GraphicsProvider provider = new BitmapGraphicsProvider();
			Bitmap bitmap;
			Graphics graphics;
			Rectangle bounds = new Rectangle(0, 0, size.Width, size.Height);
			graphics = provider.CreateGraphics(null, size.Width, size.Height);
			GraphicsEx gx = new GraphicsEx(graphics);
			LayoutAndPaint(gx, ref bounds, PaintBar.EraseInside | PaintBar.NoOutSideBars | PaintBar.DrawOuter | PaintBar.DrawAll);
			provider.GetBitmap(out bitmap, true);
			provider.Dispose();
			gx.Dispose();
			return bitmap;
		}
		/// <summary>
		/// Draws the frame into the caller's metafile at the given size with the same flags as
		/// CreateBitmap, and returns that same metafile.
		/// </summary>
		public System.Drawing.Imaging.Metafile DrawToMetafile(System.Drawing.Imaging.Metafile metafile, System.Drawing.Size size)
		{
			Graphics graphics = Graphics.FromImage(metafile);
			GraphicsEx gx = new GraphicsEx(graphics);
			Rectangle bounds = new Rectangle(0, 0, size.Width, size.Height);
			LayoutAndPaint(gx, ref bounds, PaintBar.EraseInside | PaintBar.NoOutSideBars | PaintBar.DrawOuter | PaintBar.DrawAll);
			gx.Dispose();
			return metafile;
		}
		// Make sure a title detected as behind an adornment is not painted twice...
		// This will unregister a title on both paints and depth tests...
		public void SetTitle(Title title)
		{
			this.pendingTitle = title;
		}
	}
}
