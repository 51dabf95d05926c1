// Stand-in for FlexCel.Render and FlexCel.Report: the program names these namespaces only in using
// directives and calls nothing in them, so each holds just this placeholder to exist.
namespace FlexCel.Render
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace FlexCel.Report
{
	internal static class NamespacePlaceholder
	{
	}
}
