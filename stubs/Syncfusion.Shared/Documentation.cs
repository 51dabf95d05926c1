// Stands in for Syncfusion.Documentation.DocumentationExcludeAttribute of the shared Syncfusion
// assembly: the mark 011 puts on members that its reference documentation leaves out.
using System;

namespace Syncfusion.Documentation
{
	/// <summary>
	/// Marks a type or member that the generated reference documentation leaves out.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	public sealed class DocumentationExcludeAttribute : Attribute
	{
	}
}
