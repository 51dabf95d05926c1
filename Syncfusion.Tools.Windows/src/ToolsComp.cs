using System;
using System.ComponentModel;
using System.Resources;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// The type whose licence covers the tools components: their design-time checks validate it.
	/// </summary>
	[LicenseProvider(typeof(Syncfusion.Licensing.FusionLicenseProvider))]
	public sealed class ToolsComp
	{
		private ToolsComp()
		{
		}
	}

	/// <summary>
	/// The tools' strings by key, from the SR resources of this assembly. Those resources are not
	/// shipped: a key that is not found comes back as the key itself.
	/// </summary>
	internal sealed class SR
	{
		private static ResourceManager s_resources = new ResourceManager("Syncfusion.Windows.Forms.Tools.SR", typeof(SR).Assembly);

		private SR()
		{
		}

		public static string GetString(string name)
		{
			string strValue = Lookup(name);
			return (strValue == null) ? name : strValue;
		}

		/// <summary>
		/// The string found is a format that takes args.
		/// </summary>
		public static string GetString(string name, object[] args)
		{
			string strValue = Lookup(name);
			return (strValue == null) ? name : string.Format(strValue, args);
		}

		private static string Lookup(string name)
		{
			try
			{
				return s_resources.GetString(name);
			}
			catch (MissingManifestResourceException)
			{
				return null;
			}
		}
	}

	/// <summary>
	/// Tab control of the tools; the bar managers take their toolbox icons from its assembly.
	/// </summary>
	public class TabControlExt : System.Windows.Forms.TabControl
	{
	}
}
