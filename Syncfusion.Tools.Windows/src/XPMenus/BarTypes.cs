using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	#region Enums
	/// <summary>
	/// The style of a Bar. Where two names stand for one flag, the second is the name the
	/// designer of a form may have written.
	/// </summary>
	[Flags]
	public enum BarStyle
	{
		/// <summary>The user may show and hide the bar's items from the bar.</summary>
		AllowQuickCustomizing = 1,
		AllowQuickCustomize = AllowQuickCustomizing,
		Visible = 2,
		/// <summary>The bar is drawn with a grip to drag it by.</summary>
		DrawDragBorder = 4,
		/// <summary>The bar turns its items when docked on a side.</summary>
		RotateWhenVertical = 8,
		/// <summary>The bar is the form's main menu; a manager has only one.</summary>
		IsMainMenu = 16,
		MainMenu = IsMainMenu,
		/// <summary>The bar may dock on the left side.</summary>
		DockLeft = 32,
		/// <summary>The bar may dock on the top side.</summary>
		DockTop = 64
	}

	/// <summary>
	/// How an item shows in bars: Default shows image and text, TextOnly the text alone.
	/// </summary>
	public enum PaintStyle
	{
		Default,
		TextOnly
	}

	public enum BarControlBindingChangeType
	{
		/// <summary>A control now shows the bar on the form.</summary>
		Added,
		/// <summary>The control showing the bar was taken off the form.</summary>
		Removed
	}
	#endregion

	#region Delegates and event data
	public delegate void BarControlBindingChangedEventHanlder(object sender, BarControlBindingChangedArgs args);

	public delegate void BarItemClickedEventHandler(object sender, BarItemClickedEventArgs args);

	public delegate void DockBarPaintEventHandler(object sender, DockBarPaintEventArgs args);

	/// <summary>
	/// Painting of the area behind a docked bar.
	/// </summary>
	public class DockBarPaintEventArgs : PaintEventArgs
	{
		public DockBarPaintEventArgs(Graphics graphics, Rectangle clipRect) : base(graphics, clipRect)
		{
		}
	}
	#endregion

	#region Interfaces
	/// <summary>
	/// A bar or parent item: an ordered list of items of which some begin a group.
	/// </summary>
	public interface IBarItemContainer
	{
		BarItems Items { get; }
		void BeginGroupAt(BarItem item);
		void RemoveGroupAt(BarItem item);
		bool IsGroupBeginning(BarItem item);
	}

	/// <summary>
	/// A store of bars and items, with their categories and images.
	/// </summary>
	public interface IBarItemsRepository
	{
		Bars Bars { get; }
		ArrayList Categories { get; }
		BarItems Items { get; }
		ImageList ImageList { get; }
		ImageList LargeImageList { get; }
	}

	/// <summary>
	/// The designer of a BarManager.
	/// </summary>
	public interface IBarManagerDesigner
	{
		IDesignerHost DesignerHost { get; }
		void SetDirty();
	}

	/// <summary>
	/// An item shown through a control whose value it holds.
	/// </summary>
	public interface IRequiresControl
	{
		object Value { get; set; }
	}

	/// <summary>
	/// A form that is part of the customization UI; input to it goes through while customizing.
	/// </summary>
	public interface IAmACustomizationForm
	{
	}
	#endregion
}
