// Stands in for Syncfusion.Licensing.FusionLicenseProvider of the vendor's licensing assembly: the
// provider that 011's components name in their LicenseProvider attributes and that answers
// LicenseManager.Validate at design time.
using System;
using System.ComponentModel;

namespace Syncfusion.Licensing
{
	/// <summary>
	/// Licence provider of the tools components. A licence would come as a key saved in the
	/// application's licence context; this stand-in has no key format to check one against, so it
	/// grants no licence: every request is refused.
	/// </summary>
	public class FusionLicenseProvider : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			if (allowExceptions)
				throw new LicenseException(type, instance, "No valid licence for " + type.FullName + " was found.");
			return null;
		}
	}
}
