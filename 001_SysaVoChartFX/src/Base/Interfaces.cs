using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Windows.Forms;

namespace SysaVo.ChartFX.Base
{
	#region Drawing
	/// <summary>
	/// The drawing surface every painter draws on: a Graphics with the chart's smoothing
	/// switches (GraphicsEx wraps a System.Drawing.Graphics).
	/// </summary>
	public interface IGraphicsEx : IDisposable
	{
		Graphics Graphics { get; }
		SmoothFlags Smooth { get; set; }
		object CurrentObject { get; set; }
		GraphicsExCaps Caps { get; }

		void DrawLine(Pen pen, int x1, int y1, int x2, int y2);
		void DrawArc(Pen pen, int x, int y, int width, int height, double startAngle, double sweepAngle);
		void DrawRectangle(Pen pen, int x, int y, int width, int height);
		void DrawRectangle(Pen pen, Rectangle rect);
		void DrawEllipse(Pen pen, int x, int y, int width, int height);
		void DrawPolygon(Pen pen, Point[] points);
		void DrawPath(Pen pen, GraphicsPath path);
		void FillRectangle(Brush brush, int x, int y, int width, int height);
		void FillRectangle(Brush brush, Rectangle rect);
		void FillRectangles(Brush brush, Rectangle[] rects);
		void FillEllipse(Brush brush, int x, int y, int width, int height);
		void FillPolygon(Brush brush, Point[] points);
		void FillPath(Brush brush, GraphicsPath path);
		void DrawImage(Image image, Rectangle rect);
		void DrawImage(Image image, int x, int y);
		void DrawString(string s, Font font, Brush brush, float x, float y, StringFormat format);
		void DrawString(string s, Font font, Brush brush, RectangleF rect, StringFormat format);
		SizeF MeasureString(string s, Font font);
		int GetFontHeight(Font font);
	}

	/// <summary>
	/// The 3-D projection every gallery paints through (View3D).
	/// </summary>
	public interface IView3D
	{
		bool Show3D { get; set; }
		bool Show3DView { get; set; }
		int AngleX { get; set; }
		int AngleY { get; set; }
		int Perspective { get; set; }
		Shadow Shadow { get; set; }

		Point Proyect(ref Point3D p3D);
		void Transform(ref Point3D p3D);
		void Resize(ref RECT r, int z, int zf, int nViews);
		void SelectView(ref RECT rWorld, ref RECT rScene, int z, int zf);
		bool IsVisible(int x, int y, int z, out Point3D p3DNormal);
		bool IsPlaneVisible(ref Point3D[] pPlane, out Point3D p3DNormal);
		void SelectColor(IGraphicsEx gx, Brush brush, Color clr, BorderEffect borderEffect);
		void Plane(IGraphicsEx gx, Point3D[] p3D, int nPoints, Brush brush, Pen pen);
		void Polygon3D(IGraphicsEx gx, Point3D[] p3D, int nPoints, Brush brush, Pen pen);
		void DrawLine(IGraphicsEx gx, Pen pen, int x1, int y1, int z1, int x2, int y2, int z2);
		void MoveTo3D(IGraphicsEx gx, int x1, int y1, int z1);
		void LineTo3D(IGraphicsEx gx, Pen pen, int x2, int y2, int z2);
		void SelectMarker(IGraphicsEx gx, object obj);
		void SelectMarker(IGraphicsEx gx, int n1, int n2);
		void Cube(IGraphicsEx gx, Point3D p3D1, Point3D p3D2, Brush brush, Pen pen, Brush brushClip,
			Face wFace, Flag3D flag3D, int cyLeftBottom, int cyRightTop);
		void Cylinder(IGraphicsEx gx, Point3D p3D1, Point3D p3D2, Brush brush, Pen pen, Brush brushClip,
			int nFaces, Face wFace, Flag3D flag3D, int nVirtualHeight, int cyVirtualOffset);
		void Sphere(IGraphicsEx gx, Point3D p3DCenter, int nRadius, Brush brush, Pen pen);
		void PieSlice(IGraphicsEx gx, ref Rectangle r, double dStartAngle, double dSweepAngle, Brush brush, Pen pen,
			Flag3D flag3D, int nThick, ref Rectangle rHole, bool bSides, bool b2DShadows);
		void EraseBkgnd(IGraphicsEx gx, Color clr);
		IView3D Clone();
	}
	#endregion

	#region Persistence
	/// <summary>
	/// An object that reads and writes its own settings through a persister.
	/// </summary>
	public interface IPersistable
	{
		void Serialize(bool bSaving, IPersistBase pBase);
	}

	/// <summary>
	/// A persister: the same calls save (writers) or load (readers) a value under a name. The
	/// default argument is what an absent value stands for.
	/// </summary>
	public interface IPersistBase
	{
		bool Serialize(string sName, ref bool b, bool bDefault);
		bool Serialize(string sName, ref int n, int nDefault);
		bool Serialize(string sName, ref short n, short nDefault);
		bool Serialize(string sName, ref double d, double dDefault);
		bool Serialize(string sName, ref float f, float fDefault);
		bool Serialize(string sName, ref string s, string sDefault);
		bool Serialize(string sName, ref Color clr, Color clrDefault);
		bool Serialize(string sName, ref Image img, ObjFlags flags);
		object SerializeAsFont(string sName, object objFont, ObjFlags flags);
		Enum Serialize(string sName, Enum obj, Enum objDefault);
		object Serialize(string sName, object obj, string sType, ObjFlags flags);

		PersFlags Flags { get; set; }
		uint FileMask { get; set; }
		int FileVersion { get; set; }

		bool Start(object objMain, string sSignature, PersFlags flagsInit);
		void End();
		bool CanSerialize(string sName);
	}

	/// <summary>
	/// A list that persists its items with index attributes.
	/// </summary>
	public interface IListPersist
	{
		object AddNewItem(int[] indexes);
		void AddNewItem(int[] indexes, object item);
		void Clear();
		void EnumaratedItemToIndex(object value, out int[] ind, out object item);
		int GetIndexes(out string[] names);
	}

	public interface ICollectionEditable
	{
		void EndEdit();
	}
	#endregion

	#region Display information
	/// <summary>
	/// The layout context (fonts, margins, colours, printer scale) handed to the chart's parts.
	/// </summary>
	public interface IDisplayInfo
	{
		Font Font { get; }
		object FontInfo { get; }
		Color GetElementColor(ElementColor elem, Color color);
		void GetMargins(ref Size prop, ref Size max);
		void Repaint();
		void UpdateMargin(SetPropFlag sp);
		int XScrToPrn(int x);
	}

	public interface IRequiresDisplayInfo
	{
		void SetDisplayInfo(IDisplayInfo info);
	}
	#endregion

	#region Data
	/// <summary>
	/// A data source the chart reads row by row.
	/// </summary>
	public interface IDataProvider
	{
		int Count { get; }
		object Current { get; }
		DataProviderFlags Flags { get; }
		int Position { get; set; }
		PropertyDescriptorCollection GetItemProperties();
		bool MoveNext();
	}

	public interface IDataProviderEx : IDataProvider
	{
		object GetObjectEx(DataProviderEx value);
	}

	/// <summary>
	/// The chart's value buffer as the galleries read it.
	/// </summary>
	public interface IData
	{
		double[] Buffer { get; }
		int Points { get; }
		int GetDataIndex(int nSeries, int nValue);
		double NoHiddenValue(int nSeries, int nPoint);
	}
	#endregion

	#region Galleries
	/// <summary>
	/// A gallery (chart type) plug-in.
	/// </summary>
	public interface IGalleryType
	{
		void Reset();
		int GetNumSeries(int nGallery);
		GalleryProp GetProperties(int nGallery);
		object GetAttr(int nGallery, GalleryAttribute nAttr, int nIndex, PaintMarkBase paintMark);
		void Paint(int nGallery, PaintMarkBase paintMark, out int nSeriesJump, out int nExtraSeries);
	}

	/// <summary>
	/// A gallery that is told when it becomes or stops being the gallery of a series, and that
	/// can give the data it really paints.
	/// </summary>
	public interface IGalleryTypeEx
	{
		bool CanActivate(int nGallery, int nSeries);
		void Activate(int nGallery, bool bActivate, int nSeries);
		void GetRealData(int nGallery, ref int nSeries, ref int nStart, ref int nPoints, COD options, int nFlags);
		/// <summary>True when the gallery converted the data itself.</summary>
		bool ConvertData(int nGallery, COD options);
		/// <summary>True when the gallery gave the label size itself.</summary>
		bool GetAxisLabelSize(int nGallery, AxisBase axis, IGraphicsEx gx, ref Size size);
		void GetAxisStep(int nGallery, AxisBase axis, IGraphicsEx gx, bool bMajor, ref double flStep, ref double flLabelOffset, ref double flLabelValue, ref object tag, ref string sLabel);
	}

	public interface IGalleryTypeDetect
	{
		bool HitTest(int nGallery, PaintMarkBase paintMark, int x, int y);
	}

	public interface IGalleryDesign
	{
		void GetRandomData(double[] dArr, Random random);
		double SetRange(double min, double max);
	}
	#endregion

	#region Axes
	public interface IValueFormat
	{
		int Decimals { get; set; }
		string FormatNumber(double d);
	}

	public interface ILabelList
	{
		string this[int i] { get; set; }
		Size GetTextExtent(IGraphicsEx gx, Font font, bool bSetFont, out bool pbFresh);
	}

	/// <summary>
	/// An axis as the painter and the galleries see it.
	/// </summary>
	public interface IAxisBase
	{
		int AxisPos { get; }
		double Factor { get; }
		int FirstLabel { get; }
		LineInfo Grid { get; }
		LineInfo Line { get; }
		LineInfo MinorGrid { get; }
		double Step { get; }
		double MinorStep { get; }
		Font MyFont { get; }
		AxisStyle Style { get; }
		Color TextColor { get; set; }
		bool Visible { get; set; }
		bool Gridlines { get; set; }
		int ValueToPixel(double dValue);
		void CalculateStep(PaintMarkBase b, int nLength);
		void FitNewValue(double flValue);
		void GetAxisLabel(ref string sLabel);
		ILabelList GetILabelList(out int n);
		void GetMinMax(out double dMin, out double dMax, bool b);
		bool GetPointLabel(ref string sLabel, int nSeries, int nPoint);
		IValueFormat GetValueFormat(bool b);
		void ShowPointLabel(PaintMarkBase b, double flValue, ref Point ptVal, ref DrawText sz);
	}
	#endregion

	#region User interface objects
	/// <summary>
	/// A chart element the mouse can hit: it names itself, gives its colours and strings and
	/// takes its context-menu commands.
	/// </summary>
	public interface IUIObject
	{
		HitType HitType { get; }
		Color GetColor(UIColor uc);
		int GetCommandMenu(object sender, int x, int y);
		string GetString(UIString us);
		bool MouseTrack(int x, int y);
		void OnCommandEvent(object sender, CommandsEventArgs e);
	}

	/// <summary>
	/// A chart element that can be dragged.
	/// </summary>
	public interface IUIObjectTrack : IUIObject
	{
		UITrackDirection BeginMouseTrack(int x, int y);
		void MouseTracking(int x, int y);
		void EndMouseTrack(int x, int y);
	}
	#endregion

	#region Frame, bars and adornments
	/// <summary>
	/// A border or background that draws around or behind a frame or bar.
	/// </summary>
	public interface IAdornment
	{
		Color Color { get; set; }
		AdornmentFlags Flags { get; }
		IAdornmentHost Host { get; set; }
		AdornmentFlags Draw(AdornmentItem item, IGraphicsEx graph, ref Rectangle rectFull, ref AdornmentInfo info, ref PaintInfo pi);
		void GetInternalOffset(IAdornment adorn, InternalBorder intrBorder, out int iPos, out int iSize);
		void RecalcLayout(AdornmentItem item, ref Rectangle orig, ref Rectangle cont, int nParam);
	}

	/// <summary>
	/// Marks an adornment that paints a background.
	/// </summary>
	public interface IBackAdornment
	{
	}

	/// <summary>
	/// Marks an adornment that paints a border.
	/// </summary>
	public interface IBorderAdornment
	{
	}

	/// <summary>
	/// What holds an adornment: it gives the ambient colours and paints backgrounds.
	/// </summary>
	public interface IAdornmentHost
	{
		IFrameAmbient FrameAmbient { get; }
		void OnAdornmentDirty(bool bLayout, bool bRepaint);
		void PaintBackground(ref PaintInfo info, ref Rectangle r, ToolBorder border);
		void RecalcLayout(bool bForce);
	}

	public interface IFrameAmbient
	{
		Color GetElementColor(ElementColor elem, Color color);
	}

	/// <summary>
	/// The chart's outer frame with its docked bars.
	/// </summary>
	public interface IFrame
	{
		IAdornment Adornment { get; set; }
		IFrameAmbient Ambient { get; }
		bool FullBorder { get; }
		int IgnoreLayout { get; set; }
		IAdornment GetAdornmentInfo(ref AdornmentInfo info);
		void RecalcLayout(IGraphicsEx gx, LayoutFlag flags);
	}

	/// <summary>
	/// What a frame lays out and paints around: the chart.
	/// </summary>
	public interface IFrameClient : IFrameAmbient
	{
		IDisplayInfo DisplayInfo { get; }
		IBar CreateKnownBar(int id);
		void GetAdornmentInfo(ref AdornmentInfo info);
		void Invalidate();
		void LayoutClient(BarLayoutEventArgs args, LayoutClientState state);
		void PaintClient(PaintBar flags, IGraphicsEx gx, ref Rectangle rect);
	}

	/// <summary>
	/// A bar docked in a frame (legend, data editor, tool bar).
	/// </summary>
	public interface IBar : IBarClient
	{
		int ID { get; }
		BarFlags Flags { get; set; }
		IFrame Frame { get; }
		void AddToFrame(IFrame frame, bool bSetParent);
		bool Paint(PaintBar s, ref PaintInfo info);
		bool PaintTest(PaintBar s);
		void RecalcLayout(BarLayoutEventArgs args);
	}

	/// <summary>
	/// The content of a bar (legend box, data editor); the bar itself is its IBarImpl.
	/// </summary>
	public interface IBarClient
	{
		IBarImpl Bar { get; }
		Color BackColor { get; set; }
		int Height { get; set; }
		int Width { get; set; }
		bool Visible { get; set; }
		Docked Docked { get; set; }
		bool AutoSize { get; set; }
		int BarEvent(BarEvent e, object objExtra);
		void GetCompactDisplay(Docked nCtrlPosValue, ref Rectangle rBar, ref Size sizeGap, ref Size sizeInt);
		bool GetToolTipText(Point pt, ref string s);
		void Invalidate();
		bool PaintClient(PaintBar s, ref PaintInfo info);
		bool ShowToolTips();
	}

	public interface IBarClientMouse
	{
		bool OnMouseDown(MouseButton button, int x, int y, int nCount, int hitCode);
		bool OnMouseMove(MouseButton button, int x, int y, int nCount, int hitCode);
		bool OnMouseUp(MouseButton button, int x, int y, int nCount, int hitCode);
		void OnMouseEnter();
		void OnMouseLeave();
	}

	/// <summary>
	/// The control that shows a bar.
	/// </summary>
	public interface IBarImpl
	{
		bool AutoSize { get; set; }
		IAdornment BorderObject { get; set; }
		bool Capture { get; set; }
		bool Compact { get; set; }
		object Control { get; }
		Rectangle DisplayRectangle { get; }
		Docked Docked { get; set; }
		bool DrawingArea { get; set; }
		int ExternalGap { get; set; }
		BarFlags Flags { get; set; }
		int Height { get; set; }
		Size InternalGap { get; set; }
		Font MyFont { get; }
		object TitleCollection { get; }
		ToolBorder ToolBorder { get; set; }
		bool Visible { get; set; }
		int Width { get; set; }
		Graphics CreateGraphics();
		void Invalidate();
		void RecalcFrameLayout(bool partialDeflate);
	}
	#endregion

	#region Commands
	/// <summary>
	/// A command as the menus and tool bars show it.
	/// </summary>
	public interface ICommand
	{
		int ID { get; }
		bool Checked { get; set; }
		bool Enabled { get; set; }
		CommandState State { get; set; }
		CommandStyle Style { get; set; }
		ICommandList List { get; }
	}

	public interface ICommandList : IEnumerable
	{
		int Count { get; }
	}

	/// <summary>
	/// Shows context menus for commands.
	/// </summary>
	public interface ICommandUI
	{
		bool IsClient { get; }
		Size MenuCheckSize { get; }
		Font MenuFont { get; }
		void ShowMenu(object host, Point pt, ICommandBar cmds, ICommand cmd, CommandEventHandler handler, bool externalHandler, CommandEventHandler handlerSetup, object extraInfo);
	}

	/// <summary>
	/// A bar of commands (main menu, tool bar, context menus).
	/// </summary>
	public interface ICommandBar
	{
		bool IgnoreDirty { get; set; }
		/// <summary>
		/// Loads the commands from the resources; ids run from nFirstID to nLastID and those from
		/// nFirstReserved on are handed out by GetNextReservedID.
		/// </summary>
		void Init(ResourceSet resources, int nImageSize, int nFirstID, int nLastID, int nFirstReserved);
		ICommand GetCommandFromPos(int nPos);
		int GetCommandPosFromID(int nID);
		int GetNextReservedID();
		void OnCommandChange(object sender, int nID, int nPos, int nID2, int nFlags);
		void ShowCommandMenu(object sender, int nMenu, object control, Point pt, CommandEventHandler handler, bool bExternalHandler, object objExtra);
		void PushCommand(object sender, int nPos, ICommand cmd, bool bNotify);
		void PushCommand(object sender, int nPos, ICommand cmd, Point pt, CommandEventHandler handler);
		int ProcessPush(object sender, int nPos, ICommand cmd, out int nSubItem);
	}

	public interface IToolBar
	{
		void Init(int[] ids);
	}
	#endregion
}
