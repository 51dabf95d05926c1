// Stand-in for the namespace Syncfusion.Windows.Forms.Grid.Styles: the program names it only in a
// using directive and calls nothing in it, so it holds just this placeholder to exist.
namespace Syncfusion.Windows.Forms.Grid.Styles
{
	internal static class NamespacePlaceholder
	{
	}
}
