using System;
using System.Drawing;

namespace SysaVo.ChartFX.Base
{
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
}
