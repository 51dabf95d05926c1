namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	

	#region SubMenuPaintEventHandler
	/// <summary>
	/// Represents the method that handles the painting of a sub menu.
	/// </summary>
	[Syncfusion.Documentation.DocumentationExcludeAttribute]

	public delegate void SubMenuPaintEventHandler(object sender, SubMenuPaintEventArgs args);
	#endregion
}
