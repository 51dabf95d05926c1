using SysaVo.ChartFX.Base;
using System;
using System.Drawing;

namespace SysaVo.ChartFX
{
	internal partial struct BarState
	{
		/// <summary>
		/// Docks the bar in the room the frame has left (args.m_rect): a top or bottom bar takes
		/// the full width and its height, a left or right bar the full height and its width, and
		/// the room left for the next bars shrinks by that much; a floating bar keeps its place.
		/// An auto-sized bar whose size is pending asks its client for the best size first.
		/// Returns whether the bar's size changed from size.
		/// </summary>
		public bool RecalcLayout(IBarClient client, BarLayoutEventArgs args, Size size)
		{
			Rectangle avail = args.m_rect;
			Size want = size;

			if (AutoSize && ((Flags & (BarFlags.DockSizeDefer | BarFlags.DefaultDockSizeDefer)) != 0 || want.IsEmpty))
			{
				Size best = AskBestSize(client, BarEvent.BEST_SIZE, ref avail);
				if (best.IsEmpty)
					best = AskBestSize(client, BarEvent.InflateSize, ref avail);
				if (!best.IsEmpty)
				{
					want = best + GetTotalMargin();
					// Painting takes the spacing off the bar's thickness across its dock.
					if ((Dock & Docked.Horizontal) != 0)
						want.Height += Spacing;
					else if ((Dock & Docked.Vertical) != 0)
						want.Width += Spacing;
				}
				Flags &= ~(BarFlags.DockSizeDefer | BarFlags.DefaultDockSizeDefer);
			}

			// A vertical bar docks on a side: the left one, or the right one when it is docked at
			// the far end (Bottom or Right).
			Docked side = Dock;
			if ((Dock & Docked.Vertical) != 0)
				side = ((Dock & (Docked.Bottom | Docked.Right)) != 0) ? Docked.Right : Docked.Left;
			Rectangle rect;
			if ((side & Docked.Top) != 0)
			{
				rect = new Rectangle(avail.X, avail.Y, avail.Width, Math.Min(want.Height, avail.Height));
				avail.Y += rect.Height;
				avail.Height -= rect.Height;
			}
			else if ((side & Docked.Bottom) != 0)
			{
				int nHeight = Math.Min(want.Height, avail.Height);
				rect = new Rectangle(avail.X, avail.Bottom - nHeight, avail.Width, nHeight);
				avail.Height -= nHeight;
			}
			else if ((side & Docked.Left) != 0)
			{
				rect = new Rectangle(avail.X, avail.Y, Math.Min(want.Width, avail.Width), avail.Height);
				avail.X += rect.Width;
				avail.Width -= rect.Width;
			}
			else if ((side & Docked.Right) != 0)
			{
				int nWidth = Math.Min(want.Width, avail.Width);
				rect = new Rectangle(avail.Right - nWidth, avail.Y, nWidth, avail.Height);
				avail.Width -= nWidth;
			}
			else
				rect = new Rectangle(Bounds.Location, want);
			// A room that cuts an auto-sized bar's thickness (a chart not sized yet, which Mono
			// lays out at 1 by 1) leaves its best size to be asked again at the next layout.
			if (AutoSize && ((Dock & (Docked.Top | Docked.Bottom)) != 0 ? rect.Height < want.Height : rect.Width < want.Width))
				Flags |= BarFlags.DockSizeDefer;

			bool bResized = rect.Size != size;
			Bounds = rect;
			Flags |= BarFlags.RegionDefer;
			LayoutClientBounds();

			args.m_rectLastBar = rect;
			args.m_rectLastBarClient = rect;
			args.m_rect = avail;
			Flags &= ~BarFlags.RecalcLayout;
			return bResized;
		}

		/// <summary>
		/// The size the client would like when docked at Dock in the room avail, or an empty size
		/// when it does not answer this event.
		/// </summary>
		private Size AskBestSize(IBarClient client, BarEvent barEvent, ref Rectangle avail)
		{
			BarBestSize bbs = new BarBestSize();
			bbs.nDockPos = Dock;
			bbs.nCurrDockPos = Dock;
			bbs.sizeAvail = avail.Size;
			bbs.rTotal = avail;
			object box = bbs;
			client.BarEvent(barEvent, box);
			return ((BarBestSize)box).size;
		}

		/// <summary>
		/// Deferred titles: the titles docked in the bar pad its inside by their thickness on
		/// their side, and a border adornment keeps its own width outside them.
		/// </summary>
		private void LayoutTitles(IAdornment adornment, IBarClient client)
		{
			InnerPadding = new RECT(0, 0, 0, 0);
			if (Titles != null && Titles.Count != 0)
			{
				IGraphicsEx gx = GraphicsUtil.GetControlGraphics(null);
				Rectangle margin = Rectangle.Empty;
				Titles.ApplyMargins(SetPropFlag.LPROP_MARGIN_ALL, ref margin, gx);
				gx.Dispose();
				InnerPadding = new RECT(margin.X, margin.Y, margin.Width, margin.Height);
			}

			OuterMargins = new RECT(0, 0, 0, 0);
			if (adornment != null && Border != ToolBorder.None && !Bounds.IsEmpty)
			{
				// The adornment narrows its first rectangle to what it leaves inside the border.
				Rectangle inner = Bounds, back = Bounds;
				adornment.RecalcLayout(AdornmentItem.Border, ref inner, ref back, 0);
				OuterMargins = new RECT(inner.Left - Bounds.Left, inner.Top - Bounds.Top, Bounds.Right - inner.Right, Bounds.Bottom - inner.Bottom);
			}

			Flags &= ~BarFlags.TitlesDefer;
			Flags |= BarFlags.RegionDefer;
		}

		/// <summary>
		/// Deferred region: the client part of the bar is its bounds less the border margins
		/// and the title padding.
		/// </summary>
		private void LayoutClientBounds()
		{
			Rectangle rect = Bounds;
			DeflateBounds(ref rect, true);
			ClientBounds = rect;
			Flags &= ~BarFlags.RegionDefer;
		}
	}
}
