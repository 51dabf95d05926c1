/*
 * Paints the chart's client area and turns mouse input into interaction with chart objects.
 * OnPaint passes one shrinking client rectangle through the frame bars, the scale layout and the
 * chart painter, then draws the zoom overlay lens if one is open. Hit testing in GetObjectAt
 * repaints the chart in detect mode into a 1x1 bitmap placed under the cursor and returns the
 * object found, or the surface itself when nothing is hit. The mouse handlers share MouseTarget
 * and TrackTarget: a press picks a target and may start a drag, moves are forwarded to the drag
 * target, and a release ends the drag, opens a context menu or follows a URL. The surface can
 * itself be the drag target for zoom rectangles and crosshairs, and ScrollAxis moves painted
 * pixels with ScrollWindowEx instead of repainting the whole area.
 */
namespace SysaVo.ChartFX
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using System.ComponentModel.Design;
	using Microsoft.Win32;
	using System.Collections;
	using SysaVo.ChartFX;
	using SysaVo.ChartFX.UI;
	using SysaVo.ChartFX.Base;

	/// <summary>
	/// Client area control that paints the chart and handles mouse interaction.
	/// </summary>
	internal sealed partial class ChartSurface : Control,IHitTestable,ISpecifyPages,IUIObjectTrack,IUIObject
	{
		/// <summary>
		/// Chart that owns this surface; layout, data, styles and the public mouse events all go
		/// through it.
		/// </summary>
		internal Chart OwnerChart;
		/// <summary>
		/// Taken from the owner once in the constructor; its rectangles m_rcChart (plot) and
		/// m_rcControl bound hit testing, tracking and scrolling.
		/// </summary>
		internal ScaleInfo Scale;
		internal Rectangle DisplayArea;
		/// <summary>
		/// Reset to None by every GetObjectAt call and set to chObject when the point is inside the
		/// plot of a block gallery; read by the HitType and GetColor members.
		/// </summary>
		internal HitType CurrentHitType;
		/// <summary>
		/// Object found under the cursor at mouse down; kept until OnMouseUp so the release is
		/// routed to the same object.
		/// </summary>
		internal IUIObject MouseTarget;
		/// <summary>
		/// Non-null only while a drag is in progress; it receives MouseTracking calls and turns
		/// tooltips off through IsTipEnabled.
		/// </summary>
		internal IUIObjectTrack TrackTarget;
		/// <summary>
		/// Drag rectangle in client coordinates; MouseTracking moves its right/bottom corner, and
		/// its left/top corner is the zoom start used by EndMouseTrack.
		/// </summary>
		RECT trackRect;
		bool tracking;
		/// <summary>
		/// Set while a mouse extension consumes move events, so TryGetTipText reports no tip for
		/// that time.
		/// </summary>
		bool suppressTips;
		internal ToolTipHelper Tooltips;
		/// <summary>
		/// Non-null while the zoom lens is open; HandleOverlayClick creates and disposes it.
		/// </summary>
		ZoomOverlay overlay;

		/// <summary>
		/// Win32 ScrollWindowEx, used by ScrollAxis to shift already painted pixels and invalidate
		/// only the exposed strip.
		/// </summary>
		[DllImport ("user32", EntryPoint = "ScrollWindowEx")]
		public static extern int ScrollWindowEx (IntPtr hWnd,int dx,int dy,ref ScrollRect prcScroll,ref ScrollRect prcClip,IntPtr hrgnUpdate,out ScrollRect prcUpdate,int flags);

		/// <summary>
		/// While tracking, the reported hit type depends on the drag mode (chFixedLine for zoom
		/// drag, chBorder otherwise) instead of the last hit-test result.
		/// </summary>
		HitType IUIObject.HitType 
		{get {
			if (!this.tracking) 
				return this.CurrentHitType; 
			else if (!this.OwnerChart.zoomDrag)
				return HitType.chBorder; 
			else 
				return HitType.chFixedLine;
		}
		}

		/// <summary>
		/// The surface accepts a drag only when zoom drag or crosshairs are on; OnMouseDown relies
		/// on this when it falls back to the surface as track target.
		/// </summary>
		bool IUIObject.MouseTrack (int x,int y)
		{return this.OwnerChart.zoomDrag || this.OwnerChart.CrossHairs;}

		/// <summary>
		/// The styles give flicker-free double-buffered painting and a repaint on resize; the
		/// surface is not selectable, so OnMouseDown hands focus to the owner chart. AutoPopDelay
		/// keeps a tip visible for 30 seconds.
		/// </summary>
		public ChartSurface(Chart chart)
		{
			this.OwnerChart = chart;
			this.Scale = this.OwnerChart.Scale;
			this.Tooltips = new ToolTipHelper(this);
			this.Tooltips.toolTip.AutoPopDelay = 30000;
			this.suppressTips = false;
			SetStyle (ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.StandardClick
				| ControlStyles.StandardDoubleClick | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

			SetStyle (ControlStyles.Selectable,false);
		}

		/// <summary>
		/// The tip text defaults to the hit object's Text string, and a GetTip handler may replace
		/// it. Returns false when the point hits only the surface, so empty areas show no tip.
		/// </summary>
		bool IHitTestable.TryGetTipText (Point pt,ref String strTip)
		{
			if (this.suppressTips)
			{
				strTip = String.Empty;
				return false;
			}

			IUIObject obj = GetObjectAt(pt.X,pt.Y);
			strTip = obj.GetString (UIString.Text);

			GetTipEventArgs e = new GetTipEventArgs (obj,strTip);
			OwnerChart.OnGetTip(e);
			if (e.TextAssigned)
				strTip = e.TipText;

			return obj != this;
		}

		/// <summary>
		/// Tips are offered only when the chart enables them and no drag is running.
		/// </summary>
		bool IHitTestable.IsTipEnabled ()
		{
			return OwnerChart.ShowTips && (TrackTarget == null);
		}


		///////////////////////////////////////////////////////////////////////
		//
		//  Name:           OnPaint
		//
		//  Synopsis:       Message handler for On Paint
		//
		//  Arguments:      PaintEventArgs
		//
		//  Returns:        nothing
		//
		///////////////////////////////////////////////////////////////////////
		protected override void OnPaint (PaintEventArgs e)
		{
			// rcClient is passed by reference through each step: the frame paints its bars and
			// leaves the remaining area, the scale lays out inside that, and the chart paints in
			// what is left. Changing the order changes the layout.
			Rectangle rcClient = ClientRectangle;

			IGraphicsEx gx   = new GraphicsEx(e.Graphics);

			PaintBar nBar    = OwnerChart.barFrame.PaintFrame (gx,ref rcClient,PaintBar.barsAll);

			Scale.UpdateLayout (gx,false,ref rcClient,0);

			OwnerChart.PaintChart (nBar,gx,ref rcClient);

			// With the zoom lens open, the chart is dimmed by a watermark at 0.4 and the lens is
			// drawn on top of the finished painting.
			if (overlay != null)
			{
				OwnerChart.Scale.DrawWatermark (gx, 0.4f);
				overlay.DrawLens (e.Graphics);				
			}
		}

		/// <summary>
		/// Reports the area computed in OnResize rather than the full client rectangle.
		/// </summary>
		public override Rectangle DisplayRectangle 
		{
			get 
			{
				return DisplayArea;
			}
		}

		// Updates the display area and flags the chart for a complete relayout.
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// DisplayArea starts as the client rectangle. When the frame has no full border, the
			// adornment may shrink it through RecalcLayout, which receives a separate copy in
			// rcDis as its second rectangle.
			this.DisplayArea = ClientRectangle;
			IFrame iframe = OwnerChart.barFrame;

			if (!iframe.FullBorder)
			{
				IAdornment ifmt = iframe.Adornment;
				if (ifmt != null)
				{
					Rectangle rcDis = this.DisplayArea;
					ifmt.RecalcLayout (AdornmentItem.rect,ref DisplayArea,ref rcDis,0);

				}
			}

			// Marks the layout stale and repaints, so the next OnPaint recomputes the scale for
			// the new size.
			InvalidateLayout (true);
		}

		/// <summary>
		/// Only sets the scale's resize flag; with bRedraw it also invalidates the control and its
		/// children.
		/// </summary>
		internal void InvalidateLayout (bool bRedraw)
		{
			Scale.m_bNeedResize = true;

			if (bRedraw) 
				Invalidate (true);
		}

		/// <summary>
		/// Exposes the protected SetStyle to other classes in the assembly.
		/// </summary>
		internal void SetControlStyle (ControlStyles nStyle,bool bAdd)
		{
			SetStyle (nStyle,bAdd);
		}

		/// <summary>
		/// Finds which series and point lies under (xPos,yPos); returns the surface when bTrack is
		/// false (point outside the plot) or nothing is hit. For multi-panel layouts the plot is
		/// split into a grid of cells, one cell per shown series group.
		/// </summary>
		IUIObject HitTestPoints(PaintMarkPainter b,bool bTrack ,int xPos,int yPos)
		{
			if (!bTrack)
				return this;
			int nMaxType = this.OwnerChart.dataStore.SeriesCount;
			
			int TimeX ;
			int WidthY ;
			int nCol;
			int nRow;
			int nSeriesAtPosY;
			int nSerCount;
			int nSerIdx;
			int nFound;
			int nLines;
			int cs; 
			int da;

			SeriesAttributes sa;

			if  ((this.Scale.m_nDepth > 1)
				&& (((this.Scale.m_dwTypeProp & GalleryProp.blocks) != 0)
				|| (b.IsMulti(MultiFlag.series))))
			{
				// chart dims
				nSerCount  = b.ComputeGridColumns ();
				// Rounds the row count up. Example: m_nDepth 5 with 2 columns gives (5+2-1)/2 = 3
				// rows; a 400x300 plot then has 200x100 cells, and a point at (250,150) from the
				// plot corner falls in column 1, row 1, cell 3.
				nLines     =(this.Scale.m_nDepth+nSerCount-1)/nSerCount;
				TimeX    =(this.Scale.m_rcChart.right-this.Scale.m_rcChart.left)/nSerCount;
				WidthY = (this.Scale.m_rcChart.bottom-this.Scale.m_rcChart.top)/nLines;
				nCol     =(xPos-this.Scale.m_rcChart.left)/TimeX;
				nRow     =(yPos-this.Scale.m_rcChart.top)/WidthY;
				nSeriesAtPosY = nRow * nSerCount + nCol ;
				// With multi-series panels or hidden series, the cell index is counted over series
				// that lack DirectionY, stepping by each series' required count. Example: cell 1
				// with one-series entries stops at nSerIdx 1.
				if (b.IsMulti(MultiFlag.series) || (Scale.m_nVisibleSeries != nMaxType))
				{
					nFound = nSerIdx = 0;
					while (nSerIdx < nMaxType)
					{
						sa = OwnerChart.GetSerie (b,nSerIdx,MultiFlag.series);

						if ((sa.TypeMask & ChartType.DirectionY) == 0)
						{
							if (nFound >= nSeriesAtPosY)
								break;
							nFound++;
						}
						nSerIdx += sa.GetRequiredSeries ();
					}
					b.m_nCurSer = nSerIdx;
				}
				else
				{
					// Otherwise each cell holds a fixed number of series, so the index is a
					// division.
					b.m_nCurSer = nSeriesAtPosY / b.ActiveAttributes.GetReqSeries ();
				}
				b.m_nFirstSer = b.m_nLastSer = b.m_nCurSer;
				// A cell past the last series holds no chart, so it reports no hit.
				if (b.m_nCurSer >= nMaxType)
					return this;

				b.SetClusterBounds (nSerCount,nSeriesAtPosY,b.ActiveAttributes.m_nVolume);
			}
			else
			{
				// Single-panel case: the whole series range is tested with one cluster.
				b.m_nCurSer = b.m_nFirstSer = 0;
				b.m_nLastSer = nMaxType -1;
				b.SetClusterBounds (1,-1,100);
			}
			b.ApplyPointAttributes (b.m_nCurSer);

			IGalleryType gallery = b.ActiveAttributes.m_pGalleryType;
			int nS1 = b.ActiveAttributes.m_nGalleryIndex;
			
			bool fHit = false;

			// Galleries implementing IGalleryTypeDetect test the point themselves. Others are
			// painted in flat view into the detect bitmap, and a hit counts when both cs and da
			// come back zero.
			IGalleryTypeDetect gtd = gallery as IGalleryTypeDetect;
			if (gtd != null)
			{
				// Got a detect-style
				b.PrepareLabels (true);
				if (gtd.HitTest (nS1,b,xPos,yPos))
					fHit = true;
			}
			else
			{
				// Use old-style hit testing
				b.m_bAxis = false;
				b.BeginFlatView ();
				gallery.Paint (nS1,b,out cs,out da);
				b.EndFlatView ();
				if ((cs == 0) && (da == 0))
					fHit = true;
			}
			
			if (fHit)
			{
				PointTracker ht = new PointTracker (OwnerChart,b.m_nCurSer,b.m_nCurVal);
				// Hit type is chValueObjectOutside unless the painter carries the Printing flag.
				ht.hitType = ((b.m_flags & PaintMarkFlags.Printing) == 0 ? HitType.chValueObjectOutside : HitType.chValueObject);
				return ht;				
			}
			
			return this;
		}
		
		IUIObject HitTestRectangles(PaintMarkPainter b,int da,int de)
		{
			return this;
		}
		
		/// <summary>
		/// Computes the band one category (b.m_nCurVal) covers across the plot, or across the
		/// control area when bAxis is set. With fSignifUsed it fills dr and returns false;
		/// otherwise dr is empty and the result says whether pt lies in the band.
		/// </summary>
		internal bool ComputeMarkerRect (PaintMarkPainter b,Point pt,bool fSignifUsed,out Rectangle dr,bool bAxis)
		{
			RECT iRect =new RECT();
	
			int markWidthX;
			// The last visible value of a lastvalveXmark gallery is one pixel wide. Example:
			// m_nScrollPos 10 and m_nNumMark 5 make value 14 the last; others get m_xyDist+1.
			if (b.m_nCurVal == Scale.m_nScrollPos+Scale.m_nNumMark-1 && (b.m_dwTypeProp&GalleryProp.lastvalveXmark) != 0 )
				markWidthX = 1;
			else 
				markWidthX = Scale.m_xyDist+1;

			RECT refChart = bAxis ? Scale.m_rcControl : Scale.m_rcChart;

			if (fSignifUsed)
			{
				b.GetMarkerPos();
				b.m_p3DMarker.z=0;
				b.m_zWidth=Scale.m_zMax;
			}

			int xyIndex=b.m_xyIndex;
			// Marks drawn between axes are shifted back by half a spacing; with m_xyDist 20 and
			// m_iXsig 1 the band starts 10 pixels earlier.
			if ((b.m_dwTypeProp&GalleryProp.marksBetweenAxes) != 0 && (b.m_dwTypeProp&GalleryProp.lastvalveXmark) == 0) 
				xyIndex -= Scale.m_iXsig * Scale.m_xyDist/2;

			// In 3-D the band becomes a box of eight corners spanning the band width, the full
			// plot extent and the depth m_zWidth; each corner is projected and the 2-D bounding
			// box is kept. The left/top start at 20000 and right/bottom at 0 so the first
			// projected point sets them.
			if (b.IsType (ChartType.Chart3D))
			{
				int nPoints = 8;
				Point3D [] point3d = new Point3D[8];
				int ix;
				Point ptTemp;

				iRect.left=20000;
				iRect.top=20000;
				iRect.right=0;
				iRect.bottom=0;

				if (!Scale.m_bHorizontal)
				{
					point3d[0].x=xyIndex;
					point3d[0].y=refChart.top;
					point3d[0].z=b.m_p3DMarker.z;

					point3d[1].x=point3d[0].x+markWidthX ;
					point3d[1].y=point3d[0].y;
					point3d[1].z=point3d[0].z;

					point3d[2].x=point3d[0].x ;
					point3d[2].y=point3d[0].y;
					point3d[2].z=point3d[0].z+b.m_zWidth;

					point3d[3].x=point3d[1].x ;
					point3d[3].y=point3d[1].y;
					point3d[3].z=point3d[2].z;

					point3d[4].x=point3d[0].x ;
					point3d[4].y=refChart.bottom;
					point3d[4].z=point3d[0].z;

					point3d[5].x=point3d[1].x;
					point3d[5].y=point3d[4].y;
					point3d[5].z=point3d[1].z;

					point3d[6].x=point3d[2].x;
					point3d[6].y=point3d[4].y;
					point3d[6].z=point3d[2].z;

					point3d[7].x=point3d[3].x;
					point3d[7].y=point3d[4].y;
					point3d[7].z=point3d[3].z;
				}
				else
				{
					point3d[0].x=refChart.left;
					point3d[0].y=xyIndex;
					point3d[0].z=b.m_p3DMarker.z;

					point3d[1].x=point3d[0].x ;
					point3d[1].y=point3d[0].y-markWidthX;
					point3d[1].z=point3d[0].z;

					point3d[2].x=point3d[0].x ;
					point3d[2].y=point3d[0].y;
					point3d[2].z=point3d[0].z+b.m_zWidth;

					point3d[3].x=point3d[1].x ;
					point3d[3].y=point3d[1].y;
					point3d[3].z=point3d[2].z;

					point3d[4].x=refChart.right;
					point3d[4].y=point3d[0].y ;
					point3d[4].z=point3d[0].z;

					point3d[5].x=refChart.right;
					point3d[5].y=point3d[1].y;
					point3d[5].z=point3d[1].z;

					point3d[6].x=refChart.right;
					point3d[6].y=point3d[2].y;
					point3d[6].z=point3d[2].z;

					point3d[7].x=refChart.right;
					point3d[7].y=point3d[3].y;
					point3d[7].z=point3d[3].z;
				}

				for (ix=0;ix<nPoints;ix++) 
				{
					ptTemp=b.m_px3D.Proyect(ref point3d[ix]);
					if (ptTemp.X>iRect.right)
						iRect.right=(int)ptTemp.X;
					if (ptTemp.X<iRect.left)
						iRect.left=(int)ptTemp.X;
					if (ptTemp.Y>iRect.bottom)
						iRect.bottom=(int)ptTemp.Y;
					if (ptTemp.Y<iRect.top)
						iRect.top=(int)ptTemp.Y;
				}
			}
			else if (Scale.m_bHorizontal)
			{
				// Horizontal charts: the band spans the full plot width and extends markWidthX
				// upward from xyIndex.
				iRect.left=refChart.left;
				iRect.right =refChart.right;
				iRect.bottom = xyIndex;

				iRect.top = iRect.bottom - markWidthX;
			}
			else
			{
				// Vertical charts: the band spans the full plot height and extends markWidthX
				// rightward from xyIndex.
				iRect.left = xyIndex;
				iRect.right = xyIndex + markWidthX;
				iRect.top=refChart.top;
				iRect.bottom=refChart.bottom;
			}

			if (fSignifUsed)
			{
				dr = (Rectangle) iRect;
				return false;
			}
			else
			{
				dr = Rectangle.Empty;
				return iRect.Contains (pt);
			}
		}

		/// <summary>
		/// Tests axes, stripes, constant lines and the legend title in that order, returning the
		/// first hit or null. The axis, stripe and line tests are skipped for scatter charts or
		/// when bCnnglix is false; the legend is tested only when bOnlyVisibles is false.
		/// </summary>
		IUIObject HitTestChartObjects (PaintMarkPainter b,IGraphicsEx gx,bool bOnlyVisibles,bool bCnnglix)
		{
			Rectangle[] arcl = Scale.GetChartRects ();
			IUIObject co;

			if (bCnnglix && !b.IsTypeEx (ChartTypeEx.scatter))
			{
				co = OwnerChart.Axis.HitTestAxes (b,gx,arcl,-1,-1);

				if (co != null)
					return co;

				if (bOnlyVisibles)
				{
					if (OwnerChart.stripeList != null)
					{
						co = OwnerChart.stripeList.HitTestStripes (b,gx);
						if (co != null)
							return co;
					}
					if (OwnerChart.constantLines != null)
					{
						co = OwnerChart.constantLines.HitTestAll (b,gx,true);
						if (co != null)
							return co;
					}
				}
			}

			if (!bOnlyVisibles && OwnerChart.legend != null)
			{
				co = OwnerChart.legend.HitTestTitle (b,gx,arcl);
				if (co != null)
					return co;
			}

			return null;
		}

		/// <summary>
		/// Tests constant lines with the false setting of HitTestAll, and only when bOnlyVisibles
		/// is set; null means no hit.
		/// </summary>
		IUIObject HitTestExtraObjects(PaintMarkPainter b,IGraphicsEx gx,bool bOnlyVisibles,bool bCnnglix)
		{
			if (bOnlyVisibles)
			{
				if (OwnerChart.constantLines != null)
				{
					IUIObject co;

					co = OwnerChart.constantLines.HitTestAll (b,gx,false);

					if (co != null)
						return co;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the surface while the chart is suspended, so no painting work is done then.
		/// </summary>
		internal IUIObject GetObjectAt(int px,int py)
		{
			this.CurrentHitType = HitType.None;

			if (this.OwnerChart.GetSuspension () != ControlSuspension.none)
				return this;

			// Objects the 3-D view reports take precedence over series and points.
			IUIObject obj = OwnerChart.view3DSettings.HitTest (px, py);
			if (obj != null && obj.HitType != HitType.None)
				return obj;


			bool bInsideRect;
			Point pt = new Point(px,py);
			bInsideRect = Scale.m_rcChart.Contains (pt);
			Bitmap bmp1;
			Graphics gr;

			
			// The 1x1 white bitmap is translated by (-px,-py), so only drawing that covers the
			// pixel under the cursor lands on it; the painter receives it as m_bitmapDetect.
			bmp1 = new Bitmap (1,1);
			bmp1.SetPixel(0,0,Color.White);
			gr = Graphics.FromImage(bmp1);
			gr.TranslateTransform (-px,-py);

			
			IGraphicsEx gx   = new GraphicsEx(gr);

			PaintMarkPainter b = new PaintMarkPainter(OwnerChart,true,true);
			b.m_gx = gx;

			b.m_bitmapDetect = bmp1;

			if (bInsideRect && (Scale.m_dwTypeProp & GalleryProp.blocks) != 0)
			{
				CurrentHitType = HitType.chObject;
			}

			if (b.BeginPaint(true))
			{
				// The border pen is at least 3 pixels wide, which widens the hit area of thin
				// borders. It is created here and disposed after the test; the shared black brush
				// and pens are not disposed.
				b.m_penBorder = new Pen(Color.Black,(float)Math.Max(3, OwnerChart.Attributes.m_Border.m_nWidth));

				b.m_brushFill = Brushes.Black;
				b.m_penMarker = Pens.Black;
				b.m_penMarkerLeft = Pens.Black;

				// Galleries without blocks are tested per point; block galleries go through
				// HitTestBlockMarkers.
				if ((b.m_dwTypeProp & GalleryProp.blocks) == 0)
					obj = HitTestPoints (b,bInsideRect,px,py);
				else
					obj = HitTestBlockMarkers (b,bInsideRect,px,py,ref pt);
				
				b.m_penBorder.Dispose();
				
				b.EndPaint();
			}
			else
				obj = this;

			// Restore runs whether or not BeginPaint succeeded; the bitmap and graphics are
			// released afterwards.
			b.Restore ();
	
			bmp1.Dispose ();
			
			gr.Dispose ();

			return obj;

		}

		/// <summary>
		/// Returns false only when this click just opened the lens, so OnMouseDown stops. Any click
		/// while the lens is open closes it, restores DoubleBuffer from the TypeEx bit masked by 2,
		/// repaints and lets the click continue. The lens opens on a double click with both Shift
		/// and Ctrl held.
		/// </summary>
		bool HandleOverlayClick(MouseEventArgs e)
		{
			if (this.overlay != null)
			{
				this.overlay.Dispose ();
				SetStyle (ControlStyles.DoubleBuffer,((int) OwnerChart.TypeEx & 2) != 0);
				overlay = null;
				Refresh();
			}
			else if (e.Clicks==2 && ((ModifierKeys & (Keys.Shift | Keys.Control)) == (Keys.Shift | Keys.Control)))
			{
				SetStyle (ControlStyles.DoubleBuffer,true);
				overlay = new ZoomOverlay(this,OwnerChart.ColorManager,0x00000002);
				return false;
			}

			return true;
		}

		PropertyPage[] ISpecifyPages.GetPages (PropertyFrame frame,ref
			PropertyFrameInfo info)
		{
			// Three pages, general, series and axis, each loaded with its own resource set after
			// the chart prepares its state for editing.
			PropertyPage [] ppa = new PropertyPage[3];

			OwnerChart.PrepareForPropertyPages ();
			ppa[0] = new GeneralPropertyPage (OwnerChart.GetResourceSet ("UI.GeneralPage",typeof (ResourceAnchor)));
			ppa[1] = new SeriesPropertyPage (OwnerChart.GetResourceSet ("UI.SeriesPage",typeof (ResourceAnchor)));
			ppa[2] = new AxisPropertyPage (OwnerChart.GetResourceSet ("UI.AxisPage",typeof (ResourceAnchor)));

			return ppa;
		}

		/// <summary>
		/// Invalidates the band of value nVal, optionally inflated by add on each side. For any
		/// value but the first visible one, bAll widens it by one spacing: upward for horizontal
		/// charts, leftward for vertical ones (m_xyDist 20 turns X 100, width 21 into X 80, width
		/// 41). For the first visible value, bAll also invalidates the band of the last visible
		/// value.
		/// </summary>
		internal void InvalidateMarker (int nVal,GalleryProp dw,bool bAll,bool bCubes,int add)
		{
			PaintMarkPainter b;
			Rectangle dr;

			b = new PaintMarkPainter (OwnerChart,false,false);

			b.m_nCurVal = nVal;
			b.m_dwTypeProp  = dw;
			
			ComputeMarkerRect (b,new Point(0,0),true,out dr,bCubes);

			bool fLast = (nVal == Scale.m_nScrollPos);
			if (!fLast)
			{
				if (bAll)
				{
					if (Scale.m_bHorizontal)
						dr.Height += Scale.m_xyDist;
					else
					{
						dr.X -= Scale.m_xyDist;
						dr.Width += Scale.m_xyDist;
					}
						  
				}
			}
			if (add != 0)
				dr.Inflate (add,add);
			
			Invalidate(dr);

			if (fLast)
			{
				if (bAll)
				{
					b.m_nCurVal = Scale.m_nNumMark + Scale.m_nScrollPos -1;
					OwnerChart.PlotArea.ComputeMarkerRect (b,new Point (0,0),true,out dr,bCubes);
					if (add != 0)
						dr.Inflate (add,add);
					OwnerChart.PlotArea.Invalidate (dr);
				}
			}

			b.Restore ();

		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Focus goes to the owner chart because the surface is not selectable.
			OwnerChart.Focus ();

			if (!HandleOverlayClick(e))
				return;

			// A mouse extension that handles the press consumes it before hit testing.
			if (this.OwnerChart.extensionList != null)
			{
				if (this.OwnerChart.extensionList.InvokeHandlers (ItemKind.mouse,SysaVo.ChartFX.Extensions.IMouseXMethod.select,new object[] {e}))
					return;
			}

			IUIObject obj;
			obj = GetObjectAt(e.X,e.Y);

			MouseEventArgsX ee = new MouseEventArgsX (e,obj);

			// Single clicks raise MouseDown and further clicks raise DoubleClick; a handler
			// setting HandledFlag stops the default behaviour.
			if (e.Clicks == 1)
				OwnerChart.OnMouseDown (ee);
			else
				OwnerChart.OnDoubleClick (ee);

			if (ee.HandledFlag)
				return;

			MouseTarget = obj;
			TrackTarget = null;

			// Capture failures are ignored so the press is still processed.
			try
			{
				Capture = true;
			}
			catch 
			{}

			if (e.Button == MouseButtons.Left && e.Clicks == 1)
			{
				// In zoom-drag or crosshair mode an object that cannot be dragged is replaced by
				// the surface, so a drag can start anywhere.
				if (OwnerChart.zoomDrag || OwnerChart.CrossHairs)
				{
					if (!obj.MouseTrack(e.X,e.Y))
						MouseTarget = this;
				}

				if (MouseTarget.MouseTrack (e.X,e.Y))
				{
					// Any object whose MouseTrack returns true must implement IUIObjectTrack for
					// this cast. The cursor is set from the drag direction; other directions leave
					// it unchanged.
					TrackTarget = (IUIObjectTrack) MouseTarget;
					UITrackDirection dir = TrackTarget.BeginMouseTrack (e.X,e.Y);
					switch (dir)
					{
						case UITrackDirection.Horizontal:
							Cursor = Cursors.SizeWE;
							return;
						case UITrackDirection.Vertical:
							Cursor = Cursors.SizeNS;
							return;
						case UITrackDirection.Both:
							Cursor = Cursors.SizeAll;
							return;
					}

				}
			}
			
		}
		
		internal UIString UrlStringKey
		{get{return UIString.URL;}}

		/// <summary>
		/// A mouse extension can consume the release; a MouseUp handler setting HandledFlag stops
		/// the default behaviour.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (this.OwnerChart.extensionList != null)
			{
				if (this.OwnerChart.extensionList.InvokeHandlers (ItemKind.mouse,SysaVo.ChartFX.Extensions.IMouseXMethod.release,new object[] {e}))
					return;
			}

			MouseEventArgsX mea = new MouseEventArgsX(e,MouseTarget);

			OwnerChart.OnMouseUp (mea);

			if (mea.HandledFlag)
				return;

			if (MouseTarget == null)
				return;

			Capture = false;

			// The right button opens the target's context menu when context menus are on; -1 means
			// the target has none. When the target is not the surface, the surface's command
			// handler is passed along with the target.
			if (e.Button == MouseButtons.Right)
			{
				if (OwnerChart.ContextMenus)
				{
					int nCmdMenu = MouseTarget.GetCommandMenu (this,e.X,e.Y);
					if (nCmdMenu != -1)
					{
						CommandEventHandler ceh = (MouseTarget != this) ? new CommandEventHandler(((IUIObject) this).OnCommandEvent) : null;
						((ICommandBar) OwnerChart.Commands).ShowCommandMenu (null,nCmdMenu,this,new Point(e.X,e.Y),ceh,true,MouseTarget);
					}
				}
			}
			else if (TrackTarget != null)
			{
				// Ends the drag and restores the arrow cursor.
				TrackTarget.EndMouseTrack (e.X,e.Y);
				Cursor = Cursors.Arrow;

				TrackTarget = null;
			}
			else if ((OwnerChart.PendingRender & RenderFlags.HasUrls) != 0)
			{
				string strURL = MouseTarget.GetString (UrlStringKey);
				if (MouseTarget != this && strURL != null)
					OwnerChart.OnProcessURL (strURL,MouseTarget.GetString (UIString.Tag));
			}

			MouseTarget = null;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Tooltips see every move, even ones an extension consumes.
			Tooltips.HandleMouseMove (e);

			if (this.OwnerChart.extensionList != null)
			{
				if (this.OwnerChart.extensionList.InvokeHandlers (ItemKind.mouse,SysaVo.ChartFX.Extensions.IMouseXMethod.move,new object[] {e}))
				{
					suppressTips = true;
					return;
				}
			}
			suppressTips = false;

			MouseEventArgsX mea = new MouseEventArgsX(e,TrackTarget);

			OwnerChart.OnMouseMove (mea);

			if (mea.HandledFlag)
				return;

			// During a drag the move goes to the drag target. Without a drag, hit testing (which
			// repaints into a bitmap) runs only when the chart has URLs, to show a hand cursor
			// over linked objects.
			if (TrackTarget != null)
				TrackTarget.MouseTracking (e.X,e.Y);
			else if ((OwnerChart.PendingRender & RenderFlags.HasUrls) == 0)
				return;
			else
			{
				IUIObject obj = GetObjectAt(e.X,e.Y);
				String strUrl = obj.GetString (UrlStringKey);
				if (obj != this && strUrl != null)
					this.Cursor = Cursors.Hand;
				else
					this.Cursor = Cursors.Arrow;
			}
		}
		protected override void OnMouseEnter(EventArgs e)
		{
			OwnerChart.OnMouseEnter (e);
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			// Tooltip leave handling is skipped during a drag.
			if (TrackTarget == null)
				this.Tooltips.HandleMouseLeave(e);
			
			OwnerChart.OnMouseLeave (e);

		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			// The tooltip timer and the zoom lens are released with the window handle.
			Tooltips.DisposeTimer (e);

			if (this.overlay != null)
			{
				this.overlay.Dispose ();
				this.overlay = null;
			}
		}

		/// <summary>
		/// Returns the surface to its idle state: arrow cursor, tips allowed, no drag.
		/// </summary>
		internal void ResetInteraction()
		{
			Cursor = Cursors.Arrow;
			this.suppressTips=false;
			this.tracking = false;
			this.TrackTarget = null;
		}

		/// <summary>
		/// Zooms every axis to a rectangle given by two client corners. For horizontal charts each
		/// corner's x and y are swapped first, and the corners are then ordered so the later
		/// pixel-to-value conversion yields begin below end.
		/// </summary>
		internal void ZoomToRectangle (int x,int y, int xe,int ye)
		{
			double dblBegin;
			double dblEnd;
			IEnumerator enm;
			Axis kk;
			if (this.Scale.m_bHorizontal)
			{
				GraphicsUtil.SwapInts (ref x,ref y);
				GraphicsUtil.SwapInts (ref xe,ref ye);
			}
			if ((this.Scale.m_bHorizontal && x<xe ) || (!this.Scale.m_bHorizontal && x>xe)) {	
				GraphicsUtil.SwapInts (ref x,ref xe);
			}
			if ((this.Scale.m_bHorizontal && y<ye ) || (!this.Scale.m_bHorizontal && y>ye))  {	
				GraphicsUtil.SwapInts (ref y,ref ye);
			}
			enm = ((IEnumerable) OwnerChart.Axis).GetEnumerator ();
			while (enm.MoveNext ()) 
			{
				kk = (Axis)enm.Current;
				if (kk != null)
				{

					// Y axes use ye for the begin value and y for the end value, because pixel y
					// grows downward.
					if (kk.IsYAxis) 
					{
						dblBegin = kk.PixelToValue (ye);
						dblEnd = kk.PixelToValue (y);
					}
					else
					{
						dblBegin	= kk.PixelToValue (x);
						dblEnd		= kk.PixelToValue (xe);
						// Category axes without x data or data flow zoom to whole indices inside
						// the rectangle: 2.3 to 5.8 becomes 3 to 5.
						if (!Scale.m_bUseXData && ((kk.Style2 & AxisStyle.hasDataFlow) == 0))
						{
							dblBegin = Math.Ceiling(dblBegin);
							dblEnd   = Math.Floor(dblEnd);
						}
					}
					kk.Zoom (dblBegin,dblEnd);
				}
			}

		}

		/// <summary>
		/// The surface has no text, URL or tag, so every key yields an empty string.
		/// </summary>
		string IUIObject.GetString (UIString uiStr)
		{
			return String.Empty;
		}

		/// <summary>
		/// The main color is the inside color when the last hit was inside a block plot, otherwise
		/// the chart's back color; other keys give Color.Empty.
		/// </summary>
		Color IUIObject.GetColor (UIColor uiCol)
		{
			if (uiCol == UIColor.pColor)
			{
				if (CurrentHitType ==  HitType.chObject)
					return OwnerChart.InsideColor;

				return ((Control) OwnerChart).BackColor;
			}

			return Color.Empty;
		}

		
		/// <summary>
		/// Ignores commands whose extra object is the surface itself. After the controller handles
		/// a command, an afterSelect notification is forwarded to the extra object.
		/// </summary>
		void IUIObject.OnCommandEvent (Object sender,CommandsEventArgs e)
		{
			if (e.objExtra == this)
				return;

			if (!OwnerChart.commandController.HandleCommand (e))
				return;

			if (e.nNotify == CommandEventNotify.afterSelect)
			{
				IUIObject obj = e.objExtra as IUIObject;
				if (obj != null)
					obj.OnCommandEvent(sender,e);
			}

		}

		int IUIObject.GetCommandMenu (Object sender,int x,int y)
		{
			// Copy
			ICommandBar unk = this.Scale.OwnerChart.Commands;
			// Enables the command at position 30 according to the chart's copy-command style, then
			// returns menu 37.
			unk.GetCommandFromPos (30).Enabled =OwnerChart.GetStyle (ChartStyle.hasCopyCommand);
			return 37;
		}

		void IUIObjectTrack.MouseTracking (int x,int y)
		{
			// Keep the tracking point inside the plot area
			if (!Scale.m_rcControl.Contains (new Point (x,y)))
			{
				// Clamps the point into the control area; with left 10 and right 300, x 350
				// becomes 300.
				x = Math.Max (Math.Min (x,Scale.m_rcControl.right),Scale.m_rcControl.left);
				y = Math.Max (Math.Min (y,Scale.m_rcControl.bottom),Scale.m_rcControl.top);
			}

			// Reversible drawing works in screen coordinates and toggles pixels, so drawing the
			// previous feedback again erases it before the new one is drawn.
			Rectangle rcControl = RectangleToScreen ((Rectangle) Scale.m_rcControl);

			// Erase the previous feedback
			if (!trackRect.IsEmpty ())
				DrawTrackFeedback (RectangleToScreen ((Rectangle) trackRect),rcControl);

			trackRect.right = x;
			trackRect.bottom = y;

			if (!trackRect.IsEmpty ())
				DrawTrackFeedback (RectangleToScreen ((Rectangle) trackRect),rcControl);
		}

		/// <summary>
		/// In zoom-drag mode it zooms from the drag start to the release point; otherwise drawing
		/// the last crosshair again erases it.
		/// </summary>
		void IUIObjectTrack.EndMouseTrack (int x,int y)
		{
			if (OwnerChart.zoomDrag)
				ZoomToRectangle (trackRect.left,trackRect.top,x,y);
			else if (!trackRect.IsEmpty ())
				DrawCrossLines (RectangleToScreen ((Rectangle) trackRect),RectangleToScreen ((Rectangle) Scale.m_rcControl));

			tracking = false;
		}

		void DrawTrackFeedback (Rectangle rcTrack,Rectangle rcControl)
		{
			if (OwnerChart.zoomDrag)
				ControlPaint.DrawReversibleFrame (rcTrack,Color.Transparent,FrameStyle.Dashed);
			else
				DrawCrossLines (rcTrack,rcControl);
		}

		/// <summary>
		/// Draws a horizontal line across the control at the track bottom and a vertical line at
		/// the track right, in screen coordinates.
		/// </summary>
		static void DrawCrossLines (Rectangle rcTrack,Rectangle rcControl)
		{
			ControlPaint.DrawReversibleLine (new Point (rcControl.Left,rcTrack.Bottom),new Point (rcControl.Right,rcTrack.Bottom),Color.Transparent);
			ControlPaint.DrawReversibleLine (new Point (rcTrack.Right,rcControl.Top),new Point (rcTrack.Right,rcControl.Bottom),Color.Transparent);
		}

		/// <summary>
		/// Scrolls the plot by nDelta steps of the axis (its minor step when bUseStep, else 1);
		/// zero does nothing.
		/// </summary>
		internal void ScrollAxis (short nAxis,int nDelta,bool bAxisArea,bool bUseStep)
		{
			if (nDelta == 0)
				return;

			Axis axis = OwnerChart.Axis[nAxis];
			double dblStep = bUseStep ? Math.Abs (axis.MinorStep2) : 1.0;

			// For axis 2 the values legend and data editor are repainted, and the whole surface is
			// repainted instead of scrolled unless fast scroll is on in a 2-D chart without x
			// data.
			if (nAxis == 2)
			{
				if (OwnerChart.valuesLegend != null)
					OwnerChart.valuesLegend.Invalidate ();
				if (OwnerChart.dataEditor != null)
					OwnerChart.dataEditor.Invalidate ();

				if ((OwnerChart.Attributes.m_dwTypeMask & ChartType.fastScroll) == 0 || OwnerChart.Chart3D || Scale.m_bUseXData)
				{
					Invalidate ();
					return;
				}
			}

			try
			{
				ScrollRect rcScroll = new ScrollRect ();
				rcScroll.Left = Scale.m_rcChart.left;
				rcScroll.Top = Scale.m_rcChart.top;
				rcScroll.Right = Scale.m_rcChart.right;
				rcScroll.Bottom = Scale.m_rcChart.bottom;

				bool bBetween = (Scale.m_dwTypeProp & GalleryProp.marksBetweenAxes) != 0 && !Scale.m_bUseXData;
				int nHalfDist = bBetween ? Scale.m_xyDist / 2 : 0;
				// Pixel shift is -(delta x step x pixel factor): 3 steps of 1 at 20 pixels per
				// unit give -60.
				int nPixels = (int) (-(nDelta * dblStep * axis.PixelFactor));
				// Marks between axes cover one spacing less; with m_xyDist 20 and 10 marks the
				// extent is 180 instead of 200.
				int nExtent = bBetween ? Scale.m_xyDist * (Scale.m_nNumMark - 1) : Scale.m_xyDist * Scale.m_nNumMark;
				int nAxisSize;

				// The axis area is measured with a temporary graphics object when bAxisArea is
				// set; otherwise a 2-pixel margin is used.
				if (bAxisArea)
				{
					GraphicsEx gx = new GraphicsEx (CreateGraphics ());
					nAxisSize = axis.GetAxisSize (gx);
					gx.Dispose ();
				}
				else
					nAxisSize = 2;

				ScrollRect rcUpdate;

				// Flags: SW_INVALIDATE | SW_ERASE
				if (Scale.m_bHorizontal)
				{
					// Horizontal charts scroll vertically; the area grows left by the axis size
					// and is bounded to the marks' extent.
					rcScroll.Left -= nAxisSize;
					rcScroll.Bottom -= nHalfDist;
					rcScroll.Top = rcScroll.Bottom - nExtent + 1;
					ScrollWindowEx (Handle,0,-nPixels,ref rcScroll,ref rcScroll,IntPtr.Zero,out rcUpdate,6);
				}
				else
				{
					// Vertical charts scroll horizontally; the area grows down by the axis size
					// and starts half a spacing in.
					rcScroll.Bottom += nAxisSize;
					rcScroll.Left += nHalfDist + 1;
					rcScroll.Right = rcScroll.Left + nExtent - 1;
					ScrollWindowEx (Handle,nPixels,0,ref rcScroll,ref rcScroll,IntPtr.Zero,out rcUpdate,6);

					Rectangle rcInvalid = new Rectangle (rcScroll.Left,rcScroll.Top,rcScroll.Right - rcScroll.Left,rcScroll.Bottom - rcScroll.Top);

					// Repaint the markers cut at the scrolled edges
					int nMarker = ((Scale.m_dwTypeProp & GalleryProp.marks) != 0) ? OwnerChart.Attributes.m_nMarkerSize : 0;
					if (nMarker != 0)
					{
						rcInvalid.X = rcScroll.Left - nMarker;
						rcInvalid.Width = nMarker + 2;
						Invalidate (rcInvalid);

						rcInvalid.X = rcScroll.Right;
						rcInvalid.Width = nMarker + 2;
						Invalidate (rcInvalid);

						rcInvalid = new Rectangle (rcScroll.Left - nMarker - 1,rcScroll.Top - nMarker - 1,rcScroll.Right - rcScroll.Left + (nMarker + 1) * 2,(nMarker + 1) * 2);
						Invalidate (rcInvalid);

						if (!bAxisArea)
						{
							rcInvalid.Y = rcScroll.Bottom;
							Invalidate (rcInvalid);
						}
					}

					// Repaint the axis area outside the scrolled region
					if (bAxisArea)
					{
						rcInvalid.Y = Scale.m_rcChart.bottom;
						rcInvalid.Height = Scale.m_rcControl.bottom - Scale.m_rcChart.bottom;
						rcInvalid.X = Scale.m_rcControl.left;
						rcInvalid.Width = rcScroll.Left - rcInvalid.X + 1;
						Invalidate (rcInvalid);

						rcInvalid.X = rcScroll.Right;
						rcInvalid.Width = Scale.m_rcControl.right - rcScroll.Right;
						Invalidate (rcInvalid);
					}
				}
			}
			catch
			{
				// Any failure while scrolling falls back to a full repaint.
				Invalidate ();
			}
		}

		/// <summary>
		/// Field layout matches the Win32 RECT that ScrollWindowEx takes by reference, so the field
		/// order must stay as it is.
		/// </summary>
		public struct ScrollRect
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}
	}

}
