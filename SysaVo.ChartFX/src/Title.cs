/*
 * Holds a chart title's text, colors, alignment, font, dock side and flags, and draws it into the
 * border rectangle of its dock side. After drawing, it shrinks that border by the measured title
 * size, so the next title on the same side stacks beside it. TitleCollection creates TitleDockable
 * items and draws them in list order over one shared border array. It also sums their thickness
 * into margins and hit-tests by re-running the same drawing in detection mode. Setters call back
 * into the IDisplayInfo: changes that affect size recompute the margin for the dock side, while
 * appearance-only changes just repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Design;

namespace SysaVo.ChartFX
{
	#region class Title
	[DefaultProperty("Text")]
	public class Title:IRequiresDisplayInfo, IPersistable, IUIObject, IPositionable, IDisposable
	{
		/// <summary>
		/// Only the explicitly assigned font is released; a font obtained through ResolvedFont from
		/// the display info or the default factory is not touched here.
		/// </summary>
		void IDisposable.Dispose()
		{
			if(FontValue!=null)
			{
				FontValue.Dispose();
				FontValue=null;
			}
		}

		void IRequiresDisplayInfo.SetDisplayInfo(IDisplayInfo di)
		{
			DisplayInfo=di;
		}

		/// <summary>
		/// The same calls both load and save depending on pb, each passing the current value and
		/// the default used when the entry is absent.
		/// </summary>
		void IPersistable.Serialize(bool bSaving, IPersistBase pb)
		{
			pb.Serialize("Text", ref TextValue, string.Empty);
			pb.Serialize("Color", ref TextColorValue, Color.Empty);
			pb.Serialize("BackColor", ref BackColorValue, Color.Transparent);
			DockAreaValue=(DockArea)pb.Serialize("Area", DockAreaValue, DockArea.Top);
			AlignmentValue=(StringAlignment)pb.Serialize("Alignment", AlignmentValue, StringAlignment.Center);
			LineAlignmentValue=(StringAlignment)pb.Serialize("LineAlignment", LineAlignmentValue, StringAlignment.Far);
			FontValue=(Font)pb.SerializeAsFont("Font", FontValue, ObjFlags.None);
			FlagsValue=(TitleFlag)pb.Serialize("Flags", FlagsValue, TitleFlag.Inset);
			pb.Serialize("Postback", ref m_fPostBack, false);

			if((pb.Flags & PersFlags.Analysis)!=0)
			{
				// In analysis mode the Inset bit is also exchanged under a separate "DrawingArea"
				// entry, so its result overrides the bit that came from "Flags".
				FlagsValue=(TitleFlag)(int)GraphicsUtil.SerializeFlag(pb, "DrawingArea", (uint)FlagsValue, (uint)TitleFlag.Inset, true, true);
			}
		}

		int IPositionable.Position
		{
			set{

				m_nIndex=value;
			}
		}

		/// <summary>
		/// Name yields the title text and URL the link; any other request returns null.
		/// </summary>
		string IUIObject.GetString(UIString us)
		{
			switch(us)
			{
				case UIString.Name:
					return TextValue;
				case UIString.URL:
					return UrlValue;
			}
			return null;
		}

		/// <summary>
		/// The requested color kind is ignored; every request gets the resolved text color.
		/// </summary>
		Color IUIObject.GetColor(UIColor uc)
		{
			return TextColor;
		}

		/// <summary>
		/// Every command needs the owning chart (palette, focus, plot area), so nothing happens
		/// unless the display info is a ScaleInfo.
		/// </summary>
		void IUIObject.OnCommandEvent(object sender, CommandsEventArgs cea)
		{
			ScaleInfo si=DisplayInfo as ScaleInfo;
			if(si==null)
				return;

			switch((CommandID)cea.nID)
			{
				case CommandID.TitleFont:
					Font=GraphicsUtil.ShowFontDialog(Font);
				break;

				case CommandID.TitleColor:
					// nID2 indexes the chart's color palette.
					TextColor=si.OwnerChart.ColorManager.Colors[cea.nID2];
				break;

				case CommandID.EditTitle:
					// m_rcLast is the unrotated on-screen rectangle, so for left/right docking it
					// is tall and narrow; the textbox swaps it to lie horizontally, e.g.
					// (0,50,20,200) on the Left gives a 200x20 box at left 0, top 150.
					bool bVert=(DockAreaValue==DockArea.Left) || (DockAreaValue==DockArea.Right);

					TextBox tboxEdit=new TextBox();
					tboxEdit.Text=TextValue;
					tboxEdit.BorderStyle=BorderStyle.FixedSingle;
					tboxEdit.ForeColor=TextColor;
					Color cr=BackColor;
					try
					{
						// A color that is not fully opaque falls back to the chart background, and
						// the assignment is guarded so a color the TextBox rejects leaves its
						// default.
						tboxEdit.BackColor=cr.A==255 ? cr : si.OwnerChart.BackColor;
					}
					catch{;}
					tboxEdit.RightToLeft=AlignmentValue==StringAlignment.Far ? RightToLeft.Yes : RightToLeft.Inherit;
					if(bVert)
					{
						tboxEdit.Left=DockAreaValue==DockArea.Left ? m_rcLast.X : m_rcLast.Right-m_rcLast.Height;
						tboxEdit.Top=(m_rcLast.Y+m_rcLast.Bottom)/2;
						tboxEdit.Size=new Size(m_rcLast.Height, m_rcLast.Width);
					}
					else
					{
						tboxEdit.Left=m_rcLast.X;
						tboxEdit.Top=m_rcLast.Y;
						tboxEdit.Size=new Size(m_rcLast.Width, m_rcLast.Height);
					}
					tboxEdit.Font=Font;

					// The textbox lives in the plot area, so the position from m_rcLast is taken
					// in that control's coordinates.
					tboxEdit.Parent=si.OwnerChart.PlotArea;
					tboxEdit.Show();
					try
					{
						tboxEdit.Focus();
						tboxEdit.SelectAll();

						// Committing the edit is driven by LostFocus; the key handler only moves
						// focus away.
						tboxEdit.LostFocus+=new EventHandler(tboxEdit_LostFocus);
						tboxEdit.KeyDown+=new KeyEventHandler(tboxEdit_KeyDown);
					}
					catch{;}
				break;
			}
		}

		int IUIObject.GetCommandMenu(object target, int x, int y)
		{
			return (int)CommandMenu.MenuTitle;
		}

		SysaVo.ChartFX.Base.HitType IUIObject.HitType
		{
			get{return SysaVo.ChartFX.Base.HitType.Chart;}
		}

		bool IUIObject.MouseTrack(int x, int y)
		{
			return false;
		}

		/// <summary>
		/// Enter moves focus to the chart, which fires LostFocus and commits the typed text; Escape
		/// first restores the current title text, so the commit writes back an unchanged value.
		/// </summary>
		void tboxEdit_KeyDown(object sender, KeyEventArgs e)
		{
			ScaleInfo si=DisplayInfo as ScaleInfo;
			if(e.KeyCode==Keys.Enter)
			{
				si.OwnerChart.Focus();
			}
			else if(e.KeyCode==Keys.Escape)
			{
				TextBox tboxEdit=(TextBox)sender;
				tboxEdit.Text=Text;
				si.OwnerChart.Focus();
			}
		}

		/// <summary>
		/// Commits through the Text setter so the margin is recomputed, then detaches and disposes
		/// the textbox; each edit command creates a new one.
		/// </summary>
		void tboxEdit_LostFocus(object sender, EventArgs e)
		{
			TextBox tboxEdit=(TextBox)sender;
			ScaleInfo si=DisplayInfo as ScaleInfo;
			Text=tboxEdit.Text;
			si.OwnerChart.Focus();
			tboxEdit.Hide();
			tboxEdit.Parent=null;
			tboxEdit.Dispose();
		}

		#region internal properties
		#region ResolvedFont
		/// <summary>
		/// An explicitly set font wins, then the display info's font, then a newly created default.
		/// </summary>
		internal Font ResolvedFont
		{
			get
			{
				if(FontValue!=null)
					return FontValue;

				if(DisplayInfo!=null)
					return DisplayInfo.Font;

				return GraphicsUtil.CreateDefaultFont();
			}
		}
		#endregion
		#endregion

		#region internal methods

		#region DrawTitle
		/// <summary>
		/// With bWithoutDrawingArea false, both Hidden and HiddenWithDA suppress the title.
		/// rcBorders is indexed by the DockArea value. A zero-width drawingarea means "use the dock
		/// side's border"; without Inset, the extent along the edge is replaced by that of entry 4.
		/// </summary>
		internal void DrawTitle(PaintMarkPainter detector, IGraphicsEx ge, Rectangle[] rcBorders, ref Rectangle drawingarea, bool bWithoutDrawingArea)
		{
			TitleFlag flagMask=bWithoutDrawingArea ? TitleFlag.Hidden : TitleFlag.Hidden | TitleFlag.HiddenWithDA;
			if((FlagsValue & flagMask)!=0)
				return;

			ge.CurrentObject=this;
			int n=(int)DockAreaValue;
			bool bVert=(DockAreaValue==DockArea.Left) || (DockAreaValue==DockArea.Right);
		// determine rectangle that title would take when we don’t crop any extra space for drawing area
			Rectangle rc;
			if(drawingarea.Width==0)
			{
				rc=new Rectangle(rcBorders[n].X, rcBorders[n].Y, rcBorders[n].Width, rcBorders[n].Height);
				if((FlagsValue & TitleFlag.Inset)==0)
				{
					if(bVert)
					{
						rc.Y=rcBorders[4].Top;
						rc.Height=rcBorders[4].Height;
					}
					else
					{
						rc.X=rcBorders[4].Left;
						rc.Width=rcBorders[4].Width;
					}
				}
			}
			else
				rc=drawingarea;

			// Expanded measurement swaps width and height for left/right docking, so the thickness
			// across the dock edge is always in the matching axis.
			Size size=MeasureTitle(ge, true);

		// angle of drawing
			int nAngle= DockAreaValue==DockArea.Left ? 900 :
						DockAreaValue==DockArea.Right ? 2700 : 0;

		// determine rectangle of text - rotated
			Rectangle rcText=GraphicsUtil.AlignRectangle(ref rc, ref size, bVert ? LineAlignmentValue : AlignmentValue, bVert ? AlignmentValue : LineAlignmentValue, DockAreaValue==DockArea.Top || DockAreaValue==DockArea.Left, false);
			// Only the thickness across the edge comes from the aligned text rectangle; the length
			// along the edge stays full, so the background fills the whole strip.
			if(bVert)
			{
				rc.Width=rcText.Width;
				rc.X=rcText.X;
			}
			else
			{
				rc.Height=rcText.Height;
				rc.Y=rcText.Y;
			}

			Color cr=TextColor;
			Color crBack=BackColor;
			// In 3D mode a colored background is forced to black with white text, and a
			// transparent one gets black text.
			if(detector!=null && detector.IsTypeEx(ChartTypeEx.ThreeD))
			{
				if(crBack!=Color.Transparent)
				{
					crBack=Color.Black;
					cr=Color.White;
				}
				else
					cr=Color.Black;
			}
			// While detecting, only the text rectangle is filled with the detector brush; nothing
			// is painted and m_rcLast keeps the last real position.
			if(detector!=null && detector.m_bDetecting)
			{
				ge.FillRectangle(detector.m_brushFill, rcText);
			}
			else
			{
				if(crBack!=Color.Transparent)
				{
					Brush brush=new SolidBrush(crBack);
					if(brush!=null)
					{
						ge.FillRectangle(brush, rc);
						brush.Dispose();
					}
				}

				// Saved before rotation; the edit command relies on this unrotated rectangle.
				m_rcLast=rc;
				if(bVert)		// vertical text is drawn as rotated horz text
					GraphicsUtil.RotateRectangle(ref rc);

				DrawText dt=new DrawText(cr, AlignmentValue, StringAlignment.Center, DT.SingleLine, nAngle, nAngle, true);
				dt.DrawString(ge, ResolvedFont, TextValue, ref rc);
				dt.Dispose();
			}
			// Far moves the inner edge past the title, e.g. a Top border (0,0,400,60) with a
			// 20-high title becomes (0,20,400,40); Near mirrors this; Center leaves the border
			// unchanged.
			if(rcBorders!=null)
			{
				bool bXInvert=LineAlignmentValue==StringAlignment.Far;
				if(bXInvert)
				{
					switch(DockAreaValue)
					{
						case DockArea.Left:
							rcBorders[n].X+=size.Width;
							rcBorders[n].Width-=size.Width;
							break;
						case DockArea.Top:
							rcBorders[n].Y+=size.Height;
							rcBorders[n].Height-=size.Height;
							break;
						case DockArea.Right:
							rcBorders[n].Width-=size.Width;
							break;
						case DockArea.Bottom:
							rcBorders[n].Height-=size.Height;
							break;
					}
				}
				else if(LineAlignmentValue==StringAlignment.Near)
				{
					switch(DockAreaValue)
					{
						case DockArea.Left:
							rcBorders[n].Width-=size.Width;
							break;
						case DockArea.Top:
							rcBorders[n].Height-=size.Height;
							break;
						case DockArea.Right:
							rcBorders[n].X+=size.Width;
							rcBorders[n].Width-=size.Width;
							break;
						case DockArea.Bottom:
							rcBorders[n].Y+=size.Height;
							rcBorders[n].Height-=size.Height;
							break;
					}
				}
			}
			ge.CurrentObject=null;
		}
		#endregion

		/// <summary>
		/// Text size plus the gap converted from screen to printer units on both axes, e.g. 100x14
		/// text with a 2x2 gap at 1:1 gives 102x16, or 16x102 when expanded for a Left dock.
		/// </summary>
		internal Size MeasureTitle(IGraphicsEx ge, bool bExpand)
		{
			Size sizeText=ge.MeasureString(TextValue, ResolvedFont).ToSize();
			if(DisplayInfo!=null)
			{
				sizeText.Width+=DisplayInfo.XScrToPrn(GapSize.Width);
				sizeText.Height+=DisplayInfo.XScrToPrn(GapSize.Height);
			}
			if(bExpand && (DockAreaValue==DockArea.Left || DockAreaValue==DockArea.Right))		// horizontal LineAlignment (top, middle, bottom) is aligned along vertical dimension
				GraphicsUtil.SwapSize(ref sizeText);

			return sizeText;
		}

		/// <summary>
		/// Unswapped, so this is the text line height plus line gap, which is the thickness across
		/// the edge for every dock side because vertical titles are rotated.
		/// </summary>
		internal int GetTitleHeight(IGraphicsEx ge)
		{
			return MeasureTitle(ge, false).Height;
		}
		#endregion

		#region protected methods

		/// <summary>
		/// Used by setters that change the title's size; asks the display info to recompute only
		/// the margin on this title's dock side.
		/// </summary>
		protected void UpdateMargin()
		{
			if(DisplayInfo!=null)
				DisplayInfo.UpdateMargin(GraphicsUtil.DockAreaToFlag(DockAreaValue));
		}
		protected void UpdateDisplay()
		{
			if(DisplayInfo!=null)
				DisplayInfo.Repaint();
		}
		#endregion

		#region public properties
		#region TextColor
		[EldevexDescription("Title.TextColor"), NotifyParentProperty(true)]
		public Color TextColor
		{
			get{
				// The stored value is passed through the display info's element color lookup,
				// while serialization tests the raw stored value.
				return DisplayInfo!=null ? DisplayInfo.GetElementColor(ElementColor.TitleText, TextColorValue) : TextColorValue;
			}
			set{
				TextColorValue=value;
				UpdateDisplay();
			}
		}

		#region ShouldSerializeTextColor
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTextColor()
		{
			return TextColorValue!=Color.Empty;
		}
		#endregion
		#endregion
		#region Text
		[EldevexDescription("Title.Text"), NotifyParentProperty(true), DefaultValue("")]
		public string Text
		{
			get
			{	
				return TextValue;
			}
			set
			{	
				TextValue=value;
				UpdateMargin();
			}
		}
		#endregion
		#region BackColor
		[EldevexDescription("Title.BackColor"), NotifyParentProperty(true)]
		public Color BackColor
		{
			get
			{	
				return BackColorValue;
			}
			set
			{	
				BackColorValue=value;
				UpdateDisplay();
			}
		}

		#region ShouldSerializeBackColor
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackColor()
		{
			// Any fully transparent color, whatever its RGB, is treated as default and not
			// persisted.
			return BackColorValue.A!=0;
		}
		#endregion
		#endregion
		#region Alignment
		[EldevexDescription("Title.Alignment"), NotifyParentProperty(true), DefaultValue(StringAlignment.Center)]
		public StringAlignment Alignment
		{
			get
			{	
				return AlignmentValue;
			}
			set
			{	
				AlignmentValue=value;
				UpdateDisplay();
			}
		}
		#endregion
		#region Font
		[EldevexDescription("Title.Font"), NotifyParentProperty(true)]
		public Font Font
		{
			get
			{
				return ResolvedFont;
			}
			set
			{
				FontValue=value;
				UpdateMargin();
			}
		}

		#region ShouldSerializeFont
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFont()
		{
			return FontValue!=null;
		}
		#endregion
		#endregion
		#region URL
		[EldevexDescription("Title.URL"), NotifyParentProperty(true), DefaultValue(null)]
		public string URL
		{
			get{
				return UrlValue;
			}
			set
			{
				// Marks the owning chart for a posting render before storing the link.
				if(DisplayInfo is ScaleInfo)
					((ScaleInfo)DisplayInfo).OwnerChart.PendingRender|=RenderFlags.Posting;
				UrlValue=value;
			}
		}		
		#endregion
		#region Flags
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TitleFlag Flags
		{
			get
			{
				return FlagsValue;
			}
			set
			{
				FlagsValue=value;
				UpdateDisplay();
			}
		}
		#endregion
		#region DrawingArea

		/// <summary>
		/// A view over the Inset bit of the flags; clearing it lets the title span the extent of
		/// border entry 4 when drawn.
		/// </summary>
		[EldevexDescription("Title.DrawingArea"), NotifyParentProperty(true), DefaultValue(true)]
		public bool DrawingArea
		{
			get
			{
				return (FlagsValue & TitleFlag.Inset)!=0;
			}
			set
			{
				if(value)
					FlagsValue|=TitleFlag.Inset;
				else
					FlagsValue&=~TitleFlag.Inset;
				UpdateDisplay();
			}
		}
		#endregion
		#region LineGap

		/// <summary>
		/// LineGap is the height part of GapSize and changes the margin; Gap below is the width
		/// part and only repaints.
		/// </summary>
		[EldevexDescription("Title.LineGap"), NotifyParentProperty(true), DefaultValue(2)]
		public int LineGap
		{
			get
			{
				return GapSize.Height;
			}
			set
			{
				GapSize.Height=value;
				UpdateMargin();
			}
		}
		#endregion
		#region Gap
		[EldevexDescription("Title.Gap"), NotifyParentProperty(true), DefaultValue(2)]
		public int Gap
		{
			get
			{
				return GapSize.Width;
			}
			set
			{
				GapSize.Width=value;
				UpdateDisplay();
			}
		}
		#endregion
		#endregion
	
		public override string ToString()
		{
			return TextValue;
		}

		#region member variables
		internal string			TextValue;
		internal Color			TextColorValue;
		internal Color			BackColorValue;
		internal StringAlignment	AlignmentValue;
		internal StringAlignment	LineAlignmentValue;
		/// <summary>
		/// Compared against by ShouldSerializeLineAlignment and ShouldSerializeDockArea in
		/// TitleDockable.
		/// </summary>
		internal StringAlignment	DefaultLineAlignment;
		internal DockArea			DockAreaValue;
		internal DockArea			DefaultDockArea;
		internal Font			FontValue;
		internal TitleFlag			FlagsValue;
		internal Size			GapSize;
		internal string			UrlValue;
		/// <summary>
		/// Position of the last real draw, in unrotated screen orientation, used to place the edit
		/// box.
		/// </summary>
		Rectangle			m_rcLast;
		int					m_nIndex;
		bool				m_fPostBack;
		internal IDisplayInfo		DisplayInfo;
		#endregion
	}
	#endregion

	#region class TitleDockable
	[TypeConverter("SysaVo.ChartFX.Designer.InstanceDescriptorConverter,ChartFX.Designer")]
	[DefaultProperty("Text")]
	public class TitleDockable : Title
	{
		#region public properties

		#region DockArea
		[EldevexDescription("TitleDockable.DockArea"), NotifyParentProperty(true)]
		public DockArea DockArea
		{
			get
			{	
				return DockAreaValue;
			}
			set
			{	
				// With FixedDA set, assignments are silently ignored.
				if((FlagsValue & TitleFlag.FixedDA)!=0)
					return;

				DockAreaValue=value;
				UpdateMargin();
			}
		}
		#region ShouldSerializeDockArea
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeDockArea()
		{
			return DockAreaValue!=DefaultDockArea;
		}
		#endregion
		#endregion
		#region LineAlignment
		[EldevexDescription("TitleDockable.LineAlignment"), NotifyParentProperty(true)]
		public StringAlignment LineAlignment
		{
			get
			{	
				return LineAlignmentValue;
			}
			set
			{	
				LineAlignmentValue=value;
				UpdateDisplay();
			}
		}

		#region ShouldSerializeLineAlignment
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeLineAlignment()
		{
			return LineAlignmentValue!=DefaultLineAlignment;
		}
		#endregion
		#endregion
		#endregion
	}
	#endregion

	#region class TitleCollection
	public sealed class TitleCollection : CollectionBaseDisplay, IDisposable
	{
		void IDisposable.Dispose()
		{
			foreach(IDisposable title in List)
				title.Dispose();
		}

		protected override SysaVo.ChartFX.Base.IRequiresDisplayInfo NewItem()
		{
			return new TitleDockable();
		}

		#region internal methods

		#region DrawTitles
		/// <summary>
		/// One zero-width drawingarea is shared, so each title starts from its side's border;
		/// because DrawTitle shrinks rcBorders, titles on the same side stack in list order.
		/// </summary>
		internal void DrawTitles(PaintMarkPainter detector, IGraphicsEx ge, Rectangle[] rcBorders)
		{
			if(Count==0)
				return;

			Rectangle drawingarea=new Rectangle(0, 0, 0, 0);
			foreach(TitleDockable title in List)
			{
				title.DrawTitle(detector, ge, rcBorders, ref drawingarea, false);
			}
		}
		#endregion

		/// <summary>
		/// For each title whose dock side is in sp and that has neither hidden flag, the margin
		/// grows by the title's thickness on that side.
		/// </summary>
		internal void ApplyMargins(SetPropFlag sp, ref Rectangle margin, IGraphicsEx ge)
		{
			foreach(TitleDockable title in List)
			{
				SetPropFlag _margin=GraphicsUtil.DockAreaToFlag(title.DockAreaValue);

				if(title!=null && (_margin & sp)!=0 && (title.FlagsValue & (TitleFlag.Hidden | TitleFlag.HiddenWithDA))==0)
				{
					GraphicsUtil.AdjustRectangle(ref margin, _margin, title.GetTitleHeight(ge));
				}
			}
		}

		/// <summary>
		/// Returns the first title in list order on that side with none of the given flags set, or
		/// null.
		/// </summary>
		internal TitleDockable FindByDockArea(DockArea da, TitleFlag titleflag)
		{
			foreach(TitleDockable title in List)
			{
				if(title.DockAreaValue==da && (title.FlagsValue & titleflag)==0)
					return title;
			}
			return null;
		}

		/// <summary>
		/// Repeats the drawing in detection mode with the same border shrinking, so each title is
		/// tested where it was drawn; the first hit in list order wins.
		/// </summary>
		internal IUIObject HitTestTitle(PaintMarkPainter detector, IGraphicsEx ge, Rectangle[] rcBorders)
		{
			if(Count==0)
				return null;

			Rectangle drawingarea=new Rectangle(0, 0, 0, 0);
			foreach(TitleDockable title in List)
			{
				title.DrawTitle(detector, ge, rcBorders, ref drawingarea, false);
				if(detector.DetectCheck())
					return title;
			}
			return null;
		}
		#endregion

		#region indexer
		public TitleDockable this[int n]
		{
			get
			{
				EnsureItems(n);
				return (TitleDockable)List[n];
			}
		}
		#endregion
		#region AddRange
		public void AddRange(TitleDockable[] items)
		{
			AddItems(items);
			if(displayInfo!=null)
				displayInfo.UpdateMargin(SetPropFlag.All);
		}
		#endregion

		#region Add
		/// <summary>
		/// Routes single additions through AddRange so the full margin update runs.
		/// </summary>
		public void Add(TitleDockable title)
		{
			TitleDockable[] this_array=new TitleDockable[1];
			this_array[0]=title;
			AddRange(this_array);
		}
		
		#endregion

		#region OnItemRemoved
		/// <summary>
		/// Removing a title recomputes the margin only for the side it was docked on.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			if(displayInfo!=null)
			{
				TitleDockable title=value as TitleDockable;
				displayInfo.UpdateMargin(GraphicsUtil.DockAreaToFlag(title.DockAreaValue));
			}
		}
		#endregion
		#region OnItemInserted
		/// <summary>
		/// Inserting does the same for the new title's side.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			if(displayInfo!=null)
			{
				TitleDockable title=value as TitleDockable;
				displayInfo.UpdateMargin(GraphicsUtil.DockAreaToFlag(title.DockAreaValue));
			}
		}
		#endregion
	}
	#endregion
}
