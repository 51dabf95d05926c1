using System;
using System.Drawing;

namespace SysaVo.ChartFX.Base
{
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
	/// What holds an adornment: it gives the ambient colours, paints backgrounds and draws the
	/// elements a border's data places on it (a null gx only asks for the element's bounds).
	/// </summary>
	public interface IAdornmentHost
	{
		void DrawElement(IGraphicsEx gx, AdornmentElement element, ref Rectangle rect);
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
		int ID { get; set; }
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
}
