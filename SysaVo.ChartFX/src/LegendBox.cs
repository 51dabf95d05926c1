using System;
using System.Drawing;
using System.ComponentModel;
using System.Resources;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Design;

namespace SysaVo.ChartFX {
	/// <summary>
	/// <para>The <c> LegendBoxBase</c>, <c> LegendBox</c> and <c>ValueLegend</c> classes provide
	/// the program interface to manipulate a <c> Legend Box</c> object. You can create a
	/// default <c>Legend</c> object from the Toolbox using Visual Studio.
	/// Rich<sub>CFX</sub> Next Generation™ automatically maintains this instance. To
	/// manipulate its properties, right-click its border and select
	/// <b>Properties</b> from the shortcut menu to bring up the Legend Box in
	/// the <c>Property Panel</c>.
	/// </para>
	/// <token class="surrogate">
	/// [Surrogate]
	/// </token>
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class LegendBoxBase : IBarClient, IRequiresDisplayInfo, IPersistable, IDisposable {
		const Int32 BorderMargin=10;

		internal Int32 VisibleCount,TotalCount,LabelOffset,ColumnCount,RowCount,ItemWidth,ItemHeight,SpacingWidth,MarkerSize,MaxColumns,MaxRows;
		internal LegendBoxFlag legendFlags=LegendBoxFlag.MenuOnRightClick;
		internal Color textColor;
		internal ToolAlignment alignment=ToolAlignment.CenterCenter;
		internal Orientation barState;
		internal Color backColor;
		internal Font font;
		internal LabelList labelValues,labelSeries;
		internal IBarImpl bar;
		internal ScaleInfo scaleInfo;
		Rectangle clientRect; 

		internal abstract Int32 GetScrollOffset(); 
		internal abstract String GetMaskName(); 
		internal abstract Boolean HasMarkerOverlay(); 
		internal abstract PaintMarkPainter BeginPaintSession(IGraphicsEx gx); 
		internal abstract void EndPaintSession(PaintMarkPainter painter); 
		internal abstract Boolean IsReversed(PaintMarkPainter painter); 
		internal abstract Boolean ShouldSkipEntry(PaintMarkPainter painter,Int32 index,String label); 
		internal abstract void SelectEntry(PaintMarkPainter painter,Int32 index); 
		internal abstract void DrawMarker(PaintMarkPainter painter,Int32 x,Int32 y,Int32 height); 
		internal abstract void LoadLabels();
		internal abstract Int32 GetItemCount(out Int32 visibleCount); 

		internal LegendBoxBase() {
		}

		void InitializeBar() {
			bar.DrawingArea=true;
			((IBarClient)bar).Docked=Docked.Left|Docked.Top|Docked.Vertical;
			((IBarClient)bar).AutoSize=true;
			bar.Compact=true;
			bar.ToolBorder=ToolBorder.None;
			bar.ExternalGap=12;
			((IBarClient)bar).BackColor=backColor=Color.Empty;
			((IBar)bar).Flags|=BarFlags.IgnoreAlign;
		}

		void IDisposable.Dispose() {
			if(font!=null) {
				font.Dispose();
				font=null;
			}
		}

		internal void SerializeSettings(bool mode,IPersistBase persist) {
			font=(Font)persist.SerializeAsFont("Font",font,ObjFlags.None);
			alignment=(ToolAlignment)persist.Serialize("Alignment",alignment,ToolAlignment.CenterCenter);
			// Compact sizing follows alignment: Disable turns it off, and the paint code then
			// stretches cells over the client area.
			bar.Compact=(alignment!=ToolAlignment.Disable);
			legendFlags=(LegendBoxFlag)persist.Serialize("Flags",legendFlags,LegendBoxFlag.MenuOnRightClick);
			persist.Serialize("BackColor",ref backColor,Color.Empty);
			persist.Serialize("TextColor",ref textColor,Color.Empty);
		}

		void IPersistable.Serialize(bool mode,IPersistBase persist) {
			SerializeSettings(mode,persist);
		}

		void IRequiresDisplayInfo.SetDisplayInfo(IDisplayInfo displayInfo) {
			scaleInfo=(ScaleInfo)displayInfo;
		}

		int IBarClient.BarEvent(BarEvent barEvent,Object data) {
			Int32 nRows,nCols;
			BarBestSize bestSize;
			Rectangle rect;
			Size szAvail;

			switch(barEvent) {
				case BarEvent.PaintCalc:
					// Sets the dirty bit together with the vertical bit. The Align event reads the
					// vertical bit to force one more layout.
					barState|=Orientation.Horizontal|Orientation.Vertical;
					break;
				case BarEvent.Create:
					bar=(IBarImpl)data;
					InitializeBar();
					break;
				case BarEvent.Size:
					if((Int32)data!=0)
						Invalidate();
					barState|=Orientation.Horizontal;
					break;
				case BarEvent.Align:
					if((Boolean)data || (barState&Orientation.Vertical)!=0) {
						barState|=Orientation.Horizontal;
						barState&=~Orientation.Vertical;
					}
					break;
				case BarEvent.InflateSize:
					bestSize=(BarBestSize)data;
					rect=new Rectangle(new Point(0,0),bestSize.sizeAvail);
					CalculateLayout(null,ref rect,false);
					// Row and column counts are only compared against the current grid when the
					// legend is a toolbar both now and in the requested position. The cheaper
					// direction to grow is chosen by comparing the extra pixels each would add.
					if((bestSize.nDockPos&Docked.Toolbar)!=0 && (bestSize.nCurrDockPos&Docked.Toolbar)!=0 && ColumnCount!=0 && RowCount!=0) {
						// Ceiling division: for 7 items in 3 columns, (7+2)/3=3 rows. ColumnCount
						// and RowCount must be nonzero here, or this divides by zero.
						nRows=(VisibleCount+ColumnCount-1)/ColumnCount;
						nCols=(VisibleCount+RowCount-1)/RowCount;
						if((nCols-ColumnCount)*ItemWidth>(nRows-RowCount)*ItemHeight) {
							bestSize.size.Width=ItemWidth*ColumnCount+BorderMargin;
							// The last third of an item height is dropped because cyItem includes
							// half a font height of padding below the text, which the final row
							// does not need.
							bestSize.size.Height=ItemHeight*nRows+BorderMargin-ItemHeight/3;
						}
						else {
							bestSize.size.Width=ItemWidth*nCols+BorderMargin;
							bestSize.size.Height=ItemHeight*RowCount+BorderMargin-ItemHeight/3;
						}
					}
					else {
						szAvail=bestSize.sizeAvail;
						szAvail.Width-=BorderMargin;
						szAvail.Height-=BorderMargin;
						ComputeGrid(bestSize.nDockPos,ref szAvail,out nRows,out nCols,false);
						bestSize.size.Width=nCols*ItemWidth+BorderMargin;
						if((bestSize.nDockPos&Docked.Horizontal)!=0)
							ComputeGrid(bestSize.nDockPos&~(Docked)BarState.DockLeftRightMask,ref bestSize.sizeAvail,out nRows,out nCols,false);
						bestSize.size.Height=nRows*ItemHeight+BorderMargin-ItemHeight/3;
					}
					// A changed grid marks the layout as dirty so the next paint recalculates it.
					if(nRows!=RowCount || nCols!=ColumnCount)
						barState|=Orientation.Horizontal;
					break;
				case BarEvent.ExternalGap:
					return bar.ExternalGap;
				case BarEvent.ContextMenu:
					if(scaleInfo.OwnerChart.ContextMenus && (legendFlags&LegendBoxFlag.MenuOnRightClick)!=0)
						GraphicsUtil.ShowDockMenu(scaleInfo.OwnerChart,bar,(Point)data,clientRect,new CommandEventHandler(OnCommand));
					break;
			}
			return 0;
		}

		void OnCommand(object sender,CommandsEventArgs e) {
			if(!scaleInfo.OwnerChart.commandController.HandleCommand(e))
				return;
			switch((CommandID)e.nID) {
			case CommandID.Dock:
				GraphicsUtil.SetDockedFromIndex(bar,e.nID2); 
				break;
			case CommandID.Font:
				Font=GraphicsUtil.ShowFontDialog(Font); 
				break;
			default:	
				break;
			}
		}

		bool IBarClient.PaintClient(PaintBar paintBar,ref PaintInfo info) {
			String stLabel=null;
			Boolean fReverse,fMarker;
			Int32 nItem,nIndex,nStep,nRow,nCol,nScroll,cx,cy,xMark,yMark,nEnd,nLast;
			DT dt;
			Rectangle rLabel,rNumber;
			String stVal,stNValFmt;
			Boolean fPrinting;
			Font fnt;
			Rectangle rClient;
			Int32 nOffset;
			PaintMarkPainter bdMain;
			Boolean fFixedLegMark;

			IGraphicsEx gxPaint=info.gx;

			fPrinting=(paintBar&(PaintBar.All|PaintBar.Foreground))!=0;

			clientRect=rClient=info.rClient;
			// The layout is recomputed only on background passes while the dirty bit is set.
			// CalculateLayout clears that bit.
			if((barState&Orientation.Horizontal)!=0 && (paintBar&PaintBar.Background)!=0)
				CalculateLayout(gxPaint,ref rClient,fPrinting,ref info.rMain);
			// An empty legend draws nothing. The check also keeps the divisions by RowCount and
			// ColumnCount below from dividing by zero.
			if(RowCount==0 && ColumnCount==0)
				return true;

			GraphicsUtil.ApplySmoothing(gxPaint,scaleInfo.OwnerChart.Attributes.m_nSmoothFlags);

			// Right-to-left cultures always use the fixed layout, which right-aligns the label and
			// places the marker or number after it.
			if(GraphicsUtil.IsRightToLeft(scaleInfo.OwnerChart.Culture))
				fFixedLegMark=true;
			else
				fFixedLegMark=(legendFlags&LegendBoxFlag.Fixed)!=0;

			fnt=CurrentFont;
			nOffset=scaleInfo.ScreenToPrinterX(5);
			rClient.Inflate(-nOffset,-nOffset);

			// When the legend stretches along its dock, or alignment is Disable, cells grow to
			// share the spare space, but they never shrink below the measured item size.
			cy=ItemHeight;
			if((Docked&Docked.Horizontal)!=0 || alignment==ToolAlignment.Disable)
				cy=Math.Max( cy,rClient.Height/RowCount );
			cx=ItemWidth;
			if((Docked&Docked.Vertical)!=0 || alignment==ToolAlignment.Disable)
				cx=Math.Max( cx,rClient.Width/ColumnCount );
			nScroll=GetScrollOffset();
			nEnd=VisibleCount+nScroll;
			nLast=TotalCount+nScroll;

			dt=(fFixedLegMark ? DT.Right : DT.Left);
			if((legendFlags&LegendBoxFlag.AboveMark)!=0)
				dt|=DT.Bottom;
			else
				dt|=DT.VCenter;

			// With no series labels, entries are numbered. The format pads the number to the width
			// of the largest index; for nEnd=120 it becomes "{0,-3:G}:" (or ":{0,-3:G}" in fixed
			// mode).
			if(labelSeries.Count==0) {
				if((dt&DT.Right)!=0)
					stNValFmt=String.Format(":{0}0,-{1}:G{2}",'{',nEnd.ToString().Length,'}');
				else
					stNValFmt=String.Format("{0}0,-{1}:G{2}:",'{',nEnd.ToString().Length,'}');
			}
			else
				stNValFmt="";

			rLabel=new Rectangle();
			rNumber=new Rectangle();
			rLabel.X=rClient.X;
			rLabel.Y=rClient.Y;
			if((dt&DT.Right)==0)
				rLabel.X+=LabelOffset;
			rLabel.Height=(Int32)Math.Min( cy,rClient.Bottom-rLabel.Y );
			if(alignment==ToolAlignment.Disable && (legendFlags&LegendBoxFlag.AboveMark)==0)
				rLabel.Y+=(cy-ItemHeight)/2;
			rNumber.Y=rLabel.Y;
			rNumber.Height=rLabel.Height;

			if(labelValues.Count==0)
				stLabel=GetMaskName();

			bdMain=BeginPaintSession(gxPaint);
			nIndex=nScroll;
			fReverse=IsReversed(bdMain);
			// In reverse order, nIndex starts at the last item (nScroll+TotalCount-1) and walks
			// down. The loop stops when nIndex leaves [nScroll, nLast): at nLast going forward,
			// below nScroll going back.
			if(fReverse) {
				nIndex=nLast-1;
				nStep=-1;
			}
			else
				nStep=1;

			nRow=nCol=0;
			Color colText=scaleInfo.OwnerChart.HasExtType(ChartTypeEx.BlackAndWhite) ? Color.Black : TextColor;
			DrawText dtxt=DrawText.FromDT(colText,dt);
			DrawText dtxtNumber=new DrawText(colText,StringAlignment.Near,StringAlignment.Near);
			// nItem counts only drawn entries. Skipped entries advance nIndex but not nItem, so
			// hidden series don't use up visible slots.
			for(nItem=nScroll;nItem<nEnd;) {
				if(rLabel.Y>rClient.Bottom || nIndex==nLast || nIndex<nScroll)
					break;
				if(labelValues.Count!=0)
					stVal=labelValues[nIndex];
				else
					stVal=String.Format(stLabel,nIndex+1);
				if(ShouldSkipEntry(bdMain,nIndex,stVal)) {
					nIndex+=nStep;
					continue;
				}
				// In fixed mode the label sits at the left of its cell and the number or marker
				// goes to its right, so LabelOffset is taken from the width instead of the X
				// position.
				if((dt&DT.Right)!=0)
					rLabel.Width=(Int32)Math.Min( cx,rClient.Right-rLabel.X )-LabelOffset+1;
				else
					rLabel.Width=(Int32)Math.Min( cx-LabelOffset,rClient.Right-rLabel.X )+1;
				SelectEntry(bdMain,nIndex);

				dtxt.DrawString(gxPaint,fnt,stVal,ref rLabel);

				fMarker=HasMarkerOverlay();
				if(fMarker) {
					if((dt&DT.Right)!=0)
						xMark=(Int32)Math.Max( rLabel.Right+SpacingWidth,rClient.X )+MarkerSize-SpacingWidth/4;
					else
						xMark=rLabel.X-LabelOffset+MarkerSize+SpacingWidth/4;
					yMark=rLabel.Y+MarkerSize;

					DrawMarker(bdMain,xMark,yMark,cy);
				}
				else {
					if(labelSeries.Count!=0) {
						if((dt&DT.Right)!=0)
							stVal=":"+labelSeries[nIndex];
						else {
							stVal=labelSeries[nIndex];
							stVal+=":";
						}
					}
					else {
						stVal=String.Format(stNValFmt,nIndex+1);
					}
					if((dt&DT.Right)!=0) {
						rNumber.X=rLabel.Right+SpacingWidth;
						rNumber.Width=(Int32)Math.Min( LabelOffset,rClient.Right-rNumber.X )-1-SpacingWidth/4;
					}
					else {
						rNumber.X=rLabel.X-LabelOffset+SpacingWidth/4;
						rNumber.Width=(Int32)Math.Min( LabelOffset,rClient.Right-rNumber.X )-1;
					}
					dtxtNumber.DrawString(gxPaint,fnt,stVal,ref rNumber);
				}
				// Items fill left to right, then wrap to the next row. Painting stops after
				// RowCount rows even if items remain.
				nCol++;
				if(nCol>=ColumnCount) {
					rLabel.X=rClient.X;
					if((dt&DT.Right)==0)
						rLabel.X+=LabelOffset;
					rLabel.Y+=cy;
					rLabel.Height=(Int32)Math.Min( cy,rClient.Bottom-rLabel.Y );
					rNumber.Y=rLabel.Y;
					rNumber.Height=rLabel.Height;
					nCol=0;
					nRow++;
					if(nRow>=RowCount)
						break;
				}
				else
					rLabel.X+=cx;

				nIndex+=nStep;
				nItem++;
			}
			EndPaintSession(bdMain);
			dtxt.Dispose();
			dtxtNumber.Dispose();
			return true;
		}

		bool IBarClient.ShowToolTips() {
			return false;
		}

		bool IBarClient.GetToolTipText(Point pt,ref String text) {
			return false;
		}

		void CalculateLayout(IGraphicsEx gx,ref Rectangle rect,bool printing) {
			Rectangle rMain=Rectangle.Empty;
			CalculateLayout(gx,ref rect,printing,ref rMain);
		}

		void CalculateLayout(IGraphicsEx gx,ref Rectangle rect,bool printing,ref Rectangle rMain) {
			String st;
			Int32 cyItem,cxLabel,cxIndex,cyFont;
			Font fnt;
			Size sz;
			Int32 cxOffset,nVisible,nTotal,cyMark;
			Rectangle rDisplay;
			Size szText;
			Int32 nMargin;
			Boolean fMarker,fScaled,fScaledSeries;
			Size szAvail;
			Boolean fDispose=false;

			if(scaleInfo==null)
				return;

			// Clears the dirty bit first, so even an early return below counts as a completed
			// layout.
			barState&=~Orientation.Horizontal;

			if(printing && !rMain.IsEmpty)
				scaleInfo.OwnerChart.LayoutInRect(gx,printing,ref rMain);
			else
				scaleInfo.OwnerChart.LayoutInPlotArea(gx,printing);

			LoadLabels();
			nTotal=GetItemCount(out nVisible);
			// With nothing visible, only VisibleCount is reset. The other metrics keep stale
			// values, and ComputeGrid relies on VisibleCount==0 to return an empty grid.
			if(nVisible==0) {
				VisibleCount=0;
				return;
			}

			// Without a caller's graphics, one is created from the bar and disposed at the end.
			// Every return after this point must go through that disposal.
			if(gx==null) {
				gx=new GraphicsEx(bar.CreateGraphics());
				fDispose=true;
			}
			fnt=CurrentFont;
			sz=gx.MeasureString("a",fnt).ToSize();
			SpacingWidth=sz.Width;
			cyMark=cyFont=gx.GetFontHeight(fnt);

			if(rect.IsEmpty)
				rDisplay=bar.DisplayRectangle;
			else
				rDisplay=rect;
			nMargin=scaleInfo.ScreenToPrinterX(BorderMargin);
			szAvail=new Size(rDisplay.Width-nMargin,rDisplay.Height-nMargin);

			sz=labelValues.GetTextExtent(gx,fnt,false,out fScaled);
			cxLabel=sz.Width;
			cyItem=Math.Max(cyFont,sz.Height);

			sz=labelSeries.GetTextExtent(gx,fnt,false,out fScaledSeries);
			fScaled|=fScaledSeries;
			cxIndex=sz.Width;

			// Series labels alone are promoted to the main labels, and an empty default list takes
			// their place. This keeps them from being drawn twice as both label and number.
			if(labelSeries.Count!=0 && labelValues.Count==0) {
				labelValues=labelSeries;
				labelSeries=LabelList.GetDefaultInstance();
				cxLabel=cxIndex;
				cxIndex=0;
			}
			string stMask;
			// With no labels, the width is measured from the mask formatted with the visible
			// count, assuming the largest number gives the widest text.
			if(labelValues.Count==0) {
				stMask=GetMaskName();
				st=String.Format(stMask,nVisible);
				szText=gx.MeasureString(st,fnt).ToSize();
				cxLabel=szText.Width;
			}
			else if(printing && !fScaled) {
				cxLabel=scaleInfo.ScreenToPrinterX(cxLabel);
				cxIndex=scaleInfo.ScreenToPrinterX(cxIndex);
			}
			// Adds half a font height of vertical padding to each item. The size formulas drop a
			// third of an item height to compensate for this on the last row.
			cyItem+=cyFont/2;

			fMarker=HasMarkerOverlay();
			// Without markers, the left offset reserves room for the index text plus a colon. With
			// markers it is one font height, and the marker is drawn at half that size.
			if(!fMarker) {
				if(labelSeries.Count==0)
					st=String.Format("{0}:",scaleInfo.OwnerChart.dataStore.PointCount);
				else
					st=":";
				szText=gx.MeasureString(st,fnt).ToSize();
				cxIndex+=szText.Width;
				cxOffset=cxIndex;
			}
			else
				cxOffset=cyMark;
			cxOffset+=SpacingWidth/2;
			cxLabel+=cxOffset;

			VisibleCount=nVisible;
			ItemWidth=cxLabel;
			ItemHeight=cyItem;
			Docked docked=((IBarClient)bar).Docked;
			// RowCount and ColumnCount are assigned here, after ItemWidth, ItemHeight and
			// VisibleCount, which ComputeGrid reads.
			ComputeGrid(docked,ref szAvail,out RowCount,out ColumnCount,true);
			LabelOffset=cxOffset;

			MarkerSize=cyMark/2;
			TotalCount=nTotal;
			
			if(fDispose)
				gx.Dispose();
		}

		void ComputeGrid(Docked docked,ref Size szAvail,out Int32 nRows,out Int32 nCols,bool fStore) {
			Int32 nMaxCols,nMaxRows;
			Int32 r,c;

			if(VisibleCount==0) {
				nRows=nCols=0;
				return;
			}

			// Column and row limits are clamped to at least 1 and at most VisibleCount, so a panel
			// narrower than one item still gets one column. Row capacity adds a third of an item
			// height because the last row's bottom padding (cyFont/2) is dropped from the size
			// estimates.
			nMaxCols=Math.Min(VisibleCount,Math.Max(1,szAvail.Width/ItemWidth));
			nMaxRows=Math.Min(VisibleCount,Math.Max(1,(szAvail.Height+ItemHeight/3)/ItemHeight));

			// A toolbar-docked legend is laid out as close to square as possible: for 10 items
			// r=ceil(sqrt(10))=4 and c=(10+3)/4=3. When storing, the column limit overrides this
			// and the rows are recomputed.
			if((docked&Docked.Toolbar)!=0) {
				r=(Int32)Math.Ceiling(Math.Sqrt(VisibleCount));
				c=(VisibleCount+r-1)/r;
				if(fStore && (nMaxCols<c || nMaxRows<r)) {
					c=nMaxCols;
					r=(VisibleCount+c-1)/c;
				}
			}
			else if((docked&Docked.Vertical)!=0) {
				c=(VisibleCount+nMaxRows-1)/nMaxRows;
				if(c<=nMaxCols)
					r=(VisibleCount+c-1)/c;
				else
					r=Math.Min(VisibleCount,nMaxRows);
			}
			else {
				r=(VisibleCount+nMaxCols-1)/nMaxCols;
				if(r<=nMaxRows) 
					c=(VisibleCount+r-1)/r;
				else
					c=Math.Min(VisibleCount,nMaxCols);
			}
			r=Math.Max(r,1);
			c=Math.Max(c,1);
			// Only a layout pass stores the limits and clamps to them. Size probes from
			// InflateSize pass false, so they report the unclamped grid.
			if(fStore) {
				MaxColumns=nMaxCols;
				MaxRows=nMaxRows;
				r=Math.Min( r,MaxRows );
				c=Math.Min( c,MaxColumns );
			}
			nRows=r;
			nCols=c;
		}

		void IBarClient.GetCompactDisplay(Docked docked,ref Rectangle rect,ref Size szBefore,ref Size szAfter) {
			Int32 nSize,nEnd;
			Int32 nMargin=scaleInfo.ScreenToPrinterX(BorderMargin);

			if((barState&Orientation.Horizontal)!=0)
				CalculateLayout(null,ref rect,false);

			// A horizontal dock shrinks the width to the grid and a vertical dock shrinks the
			// height. If the grid doesn't fit the offered rectangle, it is left unchanged.
			if((docked&Docked.Horizontal)!=0) {
				nSize=ColumnCount*ItemWidth+nMargin;
				if(nSize>rect.Width)
					return;
				nEnd=rect.Right;
				rect.Width=nSize;
			}
			else {
				nSize=RowCount*ItemHeight+nMargin-ItemHeight/3;
				if(nSize>rect.Height)
					return;
				nEnd=rect.Bottom;
				rect.Height=nSize;
			}

			// Alignment then positions the shrunk rectangle within the space. Disable and any
			// unlisted alignment keep it at its original origin.
			switch(alignment) {
				default:
					return;
				case ToolAlignment.LeftTop:
					if((docked&Docked.Horizontal)!=0)
						rect.X+=szBefore.Width;
					else
						rect.Y+=szBefore.Height;
					break;
				case ToolAlignment.CenterCenter:
					if((docked&Docked.Horizontal)!=0)
						rect.X+=(nEnd-rect.X-nSize)/2;
					else
						rect.Y+=(nEnd-rect.Y-nSize)/2;
					break;
				case ToolAlignment.RightBottom:
					if((docked&Docked.Horizontal)!=0)
						rect.X=nEnd-nSize-szAfter.Width;
					else
						rect.Y=nEnd-nSize-szAfter.Height;
					break;
			}
		}

		/// <summary>
		/// Indicates if the LegendBox Bounds determine its size or if ChartFX should
		/// determine the LegendBox size.
		/// </summary>
		/// <value>
		/// Specify <b>true</b> to indicate that the Bounds of the LegendBox determine its
		/// size. Specify <b>false</b> to indicate that ChartFX is free to set the
		/// LegendBox size based on requirements.
		/// </value>
		/// <copydoc target="SizeToFit()">* Bounds are <b>not</b> determined by properties. Instead, size is determined by ChartFX based on Chart properties.
		/// <br>* The Chart call this method automatically when rendering so you should rarely need to call it manually, see SizeToFit()</copydoc>
		[DefaultValue(true),NotifyParentProperty(true)]
		[EldevexDescription("LegendBoxBase.AutoSize")]
		public bool AutoSize { 
			get {
				return ((IBarClient)bar).AutoSize;
			}
			set {
				((IBarClient)bar).AutoSize=value;
			}
		}

		/// <summary>
		/// Specifies where the LegendBox should be located.
		/// </summary>
		/// <value>
		/// Bitwise combination of values which represents desired layout of the LegendBox. The default is <c>Left|Top|Vertical</c>.
		/// The following values are valid.
		/// <tab>
		/// <c>Name</c><c>Description</c>
		/// <c>Left</c><c><se>Docked to the left</se></c>
		/// <c>Top</c><c><se>Docked at the top</se></c>
		/// <c>Right</c><c><se>Docked to the right</se></c>
		/// <c>Bottom</c><c><se>Docked at the bottom</se></c>
		/// <c>Toolbar</c><c>Not a true docked locatoin but rather a toolbar-like dockable toolbox-like location.</c>
		/// </tab>
		/// </value>
		/// <footer>See Also: <se cref="SysaVo.ChartFX.LegendBoxBase.Bounds"/></footer>
		[NotifyParentProperty(true),DefaultValue(Docked.Left|Docked.Top|Docked.Vertical)]
		[EldevexDescription("LegendBoxBase.Docked")]
		public Docked Docked {
			get {
				return ((IBarClient)bar).Docked;
			}
			set {
				((IBarClient)bar).Docked=value;
			}
		}

		/// <summary>
		/// Determines the backdrop color for the LegendBox.
		/// </summary>
		/// <value>
		/// Specifies a <see cref="Color"/> value which represents the backdrop (or ground) color
		/// for the LegendBox.
		/// </value>
		/// <footer>See Also: <se cref="SysaVo.ChartFX.Chart3D.Light3D.Color"/></footer>
		[EldevexDescription("LegendBoxBase.BackColor")]
		[NotifyParentProperty(true)]
		public Color BackColor {
			get {
				return scaleInfo.GetElementColor(ElementColor.LegendBack,backColor);
			}
			set {
				backColor=value;
				Invalidate();
			}
		}

		/// <summary>
		/// Determines the width, in pixels, of the LegendBox.
		/// </summary>
		/// <value>
		/// Specifies an <see cref="Int32"/> value specifying the width of the LegendBox.
		/// </value>
		/// <footer>See Also: <se cref="SysaVo.ChartFX.LegendBoxBase.Bounds"/></footer>
		[EldevexDescription("LegendBoxBase.Width")]
		[NotifyParentProperty(true)]
		public int Width { 
			get {
				return ((IBarClient)bar).Width;
			}
			set {
				((IBarClient)bar).Width=value;
			}
		}

		/// <summary>
		/// Determines the height, in pixels, of the LegendBox.
		/// </summary>
		/// <value>
		/// Specifies an <see cref="Int32"/> value specifying the height of the LegendBox.
		/// </value>
		/// <footer>See Also: <se cref="SysaVo.ChartFX.LegendBoxBase.Bounds"/></footer>
		[EldevexDescription("LegendBoxBase.Height")]
		[NotifyParentProperty(true)]
		public int Height { 
			get {
				return ((IBarClient)bar).Height;
			}
			set {
				((IBarClient)bar).Height=value;
			}
		}

		/// <summary>
		/// Indicates if the LegendBox is visible.
		/// </summary>
		/// <value>
		/// Specify <b>true</b> to indicate that the LegendBox is visible. Otherwise, specify
		/// <b>false</b>.
		/// </value>
		[EldevexDescription("LegendBoxBase.Visible")]
		[DefaultValue(false),Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Visible { 
			get {
				return ((IBarClient)bar).Visible;
			}
			set {
				((IBarClient)bar).Visible=value;
			}
		}

		/// <summary>
		/// Tells the ChartControl to resize the legend box to fit the chart.
		/// </summary>
		public virtual void SizeToFit() {
			scaleInfo.ApplyProperties(SetPropFlag.Design | SetPropFlag.ResetBar);
		}

		/// <summary>
		/// Invalidates and (therefore) redraws the LegendBox.
		/// </summary>
		public void Invalidate() {
			((IBarClient)bar).Invalidate();
		}

		IBarImpl IBarClient.Bar {
			get {
				return bar;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackColor() {
			// An Empty color means unset, which GetElementColor resolves to the chart's theme
			// color.
			return backColor!=Color.Empty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeWidth() {
			return !((IBarClient)bar).AutoSize;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHeight() {
			return !((IBarClient)bar).AutoSize;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFont() {
			return font!=null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTextColor() {
			return textColor!=Color.Empty;
		}

		/// <summary>
		/// An explicitly set font wins, then the chart's font, and then a new default font. The
		/// default is created on each access.
		/// </summary>
		private Font CurrentFont {
			get {
				if(font!=null)
					return font;
				if(scaleInfo!=null)
					return scaleInfo.OwnerChart.Font;
				return GraphicsUtil.CreateDefaultFont();
			}
		}

		/// <summary>
		/// Returns the legend control <see cref="TitleCollection"/>.
		/// </summary>
		/// <value>
		/// Returns a <see cref="TitleCollection"/> consisting of all the titles attached to
		/// the legend.
		/// </value>
		[Editor("SysaVo.ChartFX.Designer.CfxCollectionEditor,ChartFX.Designer",typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),Browsable(false)]
		public TitleCollection Titles {
			get {
				return (TitleCollection)bar.TitleCollection;
			}
		}

		/// <summary>
		/// Determines the <see cref="Font"/> for the LegendBox.
		/// </summary>
		/// <value>
		/// Specifies a <c>System.Drawing.Font</c> object used to print legend box text.
		/// </value>
		[Browsable(false)]
		public Font Font {
			get {
				return CurrentFont;
			}
			set {
				font=value;
				bar.RecalcFrameLayout(true);
			}
		}

		/// <summary>
		/// Settings that determine LegendBox appearance.
		/// </summary>
		/// <value>
		/// Combination of one or more values representing the styles of the <c>LegendBox</c>.
		/// </value>
		[Editor("SysaVo.ChartFX.Designer.ExternalEditor,ChartFX.Designer",typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue(LegendBoxFlag.MenuOnRightClick)]
		[EldevexDescription("LegendBoxBase.Flags")]
		[NotifyParentProperty(true)]
		public LegendBoxFlag Flags {
			get {
				return legendFlags;
			}
			set {
				legendFlags=value;
				Invalidate();
			}
		}

		/// <summary>
		/// Determines the alignment of the Legend Box items.
		/// </summary>
		/// <value>
		/// A <c>ToolAlignment</c> value specifying how the items are aligned within the Legend Box.
		/// </value>
		[DefaultValue(ToolAlignment.CenterCenter)]
		[NotifyParentProperty(true)]
		[EldevexDescription("LegendBoxBase.Alignment")]
		public ToolAlignment Alignment {
			get {
				return alignment;
			}
			set {
				alignment=value;
				bar.Compact=(alignment!=ToolAlignment.Disable);
				barState|=Orientation.Horizontal;
				((IBarClient)bar).Invalidate();
			}
		}

		/// <summary>
		/// Determines the bevel style of the Legend Box.
		/// </summary>
		/// <value>
		/// Bitwise combination of values representing the bevel style of the LegendBox.
		/// </value>
		[DefaultValue(ToolBorder.None)]
		[NotifyParentProperty(true)]
		[EldevexDescription("LegendBoxBase.ToolBorder")]
		public ToolBorder ToolBorder {
			get {
				return bar.ToolBorder;
			}
			set {
				bar.ToolBorder=value;
				bar.RecalcFrameLayout(true);
			}
		}

		/// <summary>
		/// Determines the text color of the legend.
		/// </summary>
		/// <value>
		/// Specifies a <see cref="Color"/> value which represents the text color of the legend.
		/// </value>
		/// <footer>See Also: <se cref="SysaVo.ChartFX.LegendBoxBase.BackColor"/></footer>
		[NotifyParentProperty(true)]
		[EldevexDescription("LegendBoxBase.TextColor")]
		public Color TextColor {
			get {
				return scaleInfo.GetElementColor(ElementColor.LegendText,textColor);
			}
			set {
				textColor=value;
				((IBarClient)bar).Invalidate();
			}
		}
	}

	/// <summary>
	/// <para>The <c> LegendBoxBase</c>, <c> LegendBox</c> and <c>ValueLegend</c> classes
	/// provide the program interface to manipulate a <c> Legend Box</c>
	/// object. You can create a default <c>Legend</c> object from the
	/// Toolbox using Visual Studio.
	/// Rich<sub>CFX</sub> Next Generation™ automatically maintains
	/// this instance. To manipulate its properties, right-click its border and select
	/// <b>Properties</b> from the shortcut menu to bring up the Legend Box in the
	/// <c>Property Panel</c>.
	/// </para>
	/// <token class="surrogate">
	/// [Surrogate]
	/// </token>
	/// </summary>
	[ToolboxItem(false)]
	public sealed class LegendBox : LegendBoxBase {
		internal Boolean useValues;

		public LegendBox() {
		}

		public LegendBox(bool bValues) {
			useValues=bValues;
		}

		internal override Int32 GetScrollOffset() {
			if(!useValues)
				return 0;
			return scaleInfo.m_nScrollPos;
		}
		internal override String GetMaskName() {
			return scaleInfo.OwnerChart.ResourceString(useValues ? "LegMask.Values" : "LegMask.Series");
		}
		internal override Boolean HasMarkerOverlay() {
			// Markers are shown for series legends, or for value legends on chart types whose
			// property bit 0x1 is set, and for bubble charts. NoMarkers turns them off in every
			// case.
			return (!useValues || ((int)scaleInfo.m_dwTypeProp&0x1)!=0 || scaleInfo.OwnerChart.Attributes.IsType(ChartType.Bubble)) && (legendFlags&LegendBoxFlag.NoMarkers)==0;
		}
		internal override PaintMarkPainter BeginPaintSession(IGraphicsEx gx) {
			PaintMarkPainter painter=new PaintMarkPainter(scaleInfo.OwnerChart,false,true);
			painter.m_gx=gx;
			painter.BeginPaint(false);
			return painter;
		}
		internal override void EndPaintSession(PaintMarkPainter painter) {
			painter.EndPaint();
			painter.Restore();
		}
		internal override Boolean IsReversed(PaintMarkPainter painter) {
			// Stacked series in a single column are listed last-first by default, to match the
			// stacking order. ReverseOrder flips whichever order applies.
			bool fReverse=!useValues && ((int)painter.m_attributesThis.m_nStacked!=0 && ColumnCount==1);
			fReverse=fReverse && (legendFlags&LegendBoxFlag.ReverseOrder)==0 || !fReverse && (legendFlags&LegendBoxFlag.ReverseOrder)!=0;
			return fReverse;
		}
		internal override Boolean ShouldSkipEntry(PaintMarkPainter painter,Int32 index,String label) {
			// Series flagged NoLegend are skipped, and so are empty labels when NoEmptyLabels is
			// set.
			return !useValues && painter.IsMulti(MultiFlag.Visibility) && !scaleInfo.OwnerChart.GetSeriesAttr(index,MultiFlag.Visibility).Visible || (legendFlags&LegendBoxFlag.NoEmptyLabels)!=0 && label.Length==0;
		}
		internal override void SelectEntry(PaintMarkPainter painter,Int32 index) {
			if(!useValues) {
				painter.m_nCurSer=index;
				painter.SelectSeries(index);
			}
			else {
				painter.m_nCurVal=index;
				painter.SelectPoint(0,index);
			}
			painter.m_attributesThis.m_nMarkerSize=(short)MarkerSize;
			painter.SelectObjects();
		}
		internal override void DrawMarker(PaintMarkPainter painter,Int32 x,Int32 y,Int32 height) {
			painter.DrawPointMarker(x,y,MarkerSize,0);
		}
		
		internal override void LoadLabels() {
			if(useValues) {
				labelValues=scaleInfo.OwnerChart.AxisX.ValueLabels;
				labelSeries=scaleInfo.OwnerChart.AxisX.CustomLabels;
			}
			else {
				labelValues=scaleInfo.OwnerChart.serieLabels;
				labelSeries=scaleInfo.OwnerChart.serieKeys;
			}
			if(labelValues==null)
				labelValues=LabelList.GetDefaultInstance();
			if(labelSeries==null)
				labelSeries=LabelList.GetDefaultInstance();
		}
		internal override Int32 GetItemCount(out Int32 visibleCount) {
			Int32 nCount=labelValues.Count;
			if(useValues) {
				// A value legend shows no more entries than there are points. With no labels, it
				// shows all the points.
				nCount=Math.Min(nCount,scaleInfo.m_nNumMark);
				if(nCount==0)
					nCount=scaleInfo.m_nNumMark;
			}
			else if(nCount==0)
				nCount=scaleInfo.OwnerChart.dataStore.SeriesCount;
			if((legendFlags&LegendBoxFlag.NoEmptyLabels)!=0)
				visibleCount=Math.Min(nCount,labelValues.NonEmptyLabelCount);
			else
				visibleCount=nCount;
			// When some series are hidden from the legend, the visible count is capped at the
			// number of visible series, while the total stays at the full count.
			if(!useValues && scaleInfo.OwnerChart.AnySeriesHas(null,MultiFlag.Visibility))
				visibleCount=Math.Min(visibleCount,scaleInfo.m_nVisibleSeries);
			return nCount;
		}
	}
}
