namespace SysaVo.ChartFX.UI
{
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using System.Resources;
	using SysaVo.ChartFX.Base;


	// ===============================================
	/// <summary> The PropertyPage class is the base class for all parts of <see cref="PropertyFrame"/>.</summary>
	/// <remarks>
	/// <para>Derive from this class to create new pages for the PropertyFrame class.</para>
	/// <p>For examples, see the code for ChartFX pages: 
	/// <a href="PropDataGrid.cs">data page</a>, 
	/// <a href="PropElement.cs">element page</a>, and
	/// <a href="PropGallery.cs">gallery page</a>
	/// </p>
	/// </remarks>
	public class PropertyPage : TabPage
	{
		/// <summary> Called when a user pressed the Apply button </summary>
		public virtual void Apply(){}

		/// <summary> Returns whether the page can apply currently settings </summary>
		public virtual bool CanApply()
		{
			// By default a page can always apply.
			return true;
		}

		/// <summary> This method is calld for every page whenevr a new object is selected.
		/// The object is either set by the user by calling <see cref="PropertyFrame.InitPropPages"/>
		/// or by a user interface element, such as the ChartFX User Dialog.
		/// </summary>
		public virtual void SetPageInfo( object obj, IUIObject objHit, PropertyFrame frame ){}
	}
	// ===============================================
}
