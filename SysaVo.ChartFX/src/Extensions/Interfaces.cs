using System;
using System.Windows.Forms;

namespace SysaVo.ChartFX.Extensions
{
	/// <summary>
	/// What an extension is attached to (the chart).
	/// </summary>
	public interface IContainerX
	{
	}

	/// <summary>
	/// An object added to the chart's extension collection; Attach(null) detaches it.
	/// </summary>
	public interface IExtensionX
	{
		void Attach(IContainerX container);
	}

	/// <summary>
	/// An extension that takes part in painting.
	/// </summary>
	public interface IPaintX
	{
	}

	/// <summary>
	/// An extension that sees the chart's mouse. ExtensionCollection.InvokeHandlers calls these
	/// methods by the names of IMouseXMethod, so names must match; returning true stops the
	/// chart's own handling.
	/// </summary>
	public interface IMouseX
	{
		bool select(MouseEventArgs e);
		bool release(MouseEventArgs e);
		bool move(MouseEventArgs e);
	}

	/// <summary>
	/// An extension that sees the chart's keyboard.
	/// </summary>
	public interface IKeyboardX
	{
	}

	/// <summary>
	/// The IMouseX methods by name.
	/// </summary>
	public enum IMouseXMethod
	{
		select,
		release,
		move,
	}
}
