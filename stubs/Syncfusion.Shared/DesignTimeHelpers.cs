// Stands in for Syncfusion.Windows.Forms.DesignTimeHelpers of the shared Syncfusion assembly: the
// helpers whose calls in 011's static constructors load the designer and licensing assemblies named
// in the components' attributes when those are installed.
using System;
using System.IO;
using System.Reflection;

namespace Syncfusion.Windows.Forms
{
	public sealed class DesignTimeHelpers
	{
		#region Assembly names
		// The assemblies that 011's Designer/TypeConverter and LicenseProvider attributes name.
		private const string DesignerAssemblyName = "Syncfusion.Tools.Design, Version=1.5.1.1, Culture=neutral, PublicKeyToken=3d67ed1f87d44c89";
		private const string LicenseAssemblyName = "_FusionLic, Version=1.0.0.0, Culture=neutral, PublicKeyToken=632609b4d040f6b4";
		#endregion

		private DesignTimeHelpers()
		{
		}

		public static void LoadDesignerAssembly()
		{
			LoadIfPresent(DesignerAssemblyName);
		}

		public static void LoadLicenseAssembly()
		{
			LoadIfPresent(LicenseAssemblyName);
		}

		/// <summary>
		/// An assembly that is not installed is simply not loaded.
		/// </summary>
		private static void LoadIfPresent(string assemblyName)
		{
			try
			{
				Assembly.Load(assemblyName);
			}
			catch (FileNotFoundException)
			{
			}
			catch (FileLoadException)
			{
			}
		}
	}
}
