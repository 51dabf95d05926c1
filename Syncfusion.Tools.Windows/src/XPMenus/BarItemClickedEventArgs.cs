using System;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// Specifies the data associated with the OnItemClicked event.
	/// </summary>
	public class BarItemClickedEventArgs : EventArgs
	{
		/// <summary>
		/// Set only in the constructor and never checked, so it can be null.
		/// </summary>
		BarItem itemClicked;

		/// <summary>
		/// Creates a new instance of BarItemClickedEventArgs class with the BarItem that has been
		/// clicked.
		/// </summary>
		/// <param name="itemClicked">The BarItem which has been clicked by user</param>
		public BarItemClickedEventArgs(BarItem itemClicked)
		{
			this.itemClicked = itemClicked;
		}

		/// <summary>
		/// Gets the BarItem which has been clicked.
		/// </summary>
		public BarItem ClickedBarItem
		{
			get
			{
				return itemClicked;
			}
		}
	}
}
