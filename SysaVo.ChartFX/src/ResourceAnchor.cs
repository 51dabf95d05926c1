namespace SysaVo.ChartFX
{
	/// <summary>
	/// The type the chart's user interface resources are named after: a resource set looked up
	/// next to it ("UI.PropertyFrame", "UI.GeneralPage", ...) is SysaVo.ChartFX.UI.PropertyFrame
	/// and so on in this assembly.
	/// </summary>
	internal sealed class ResourceAnchor
	{
		private ResourceAnchor()
		{
		}
	}
}
