/*
 * Supplies license keys from the Windows registry: GetLicense hands off to
 * LicenseResolver.ResolveLicense with this object as the IObjectLoader, and CreateObject reads the
 * default value of a subkey under HKEY_CLASSES_ROOT\Licenses named by a resource lookup.
 */
namespace SysaVo.ChartFX.Base
{
	using System;
	using System.Security;
	using Microsoft.Win32;
	using System.ComponentModel;

	public sealed class RegistryLicenseProvider : LicenseProvider, IObjectLoader
	{
		public override License GetLicense(LicenseContext context, Type type, Object instance, bool bAllowExceptions)
		{
			return LicenseResolver.ResolveLicense(context, type, instance, bAllowExceptions, this);
		}

		String IObjectLoader.CreateObject(Type type, ref ChartOptions nLicError)
		{
		  String licName = LicenseResolver.BuildResourceKey(type, "License.txt");
		  RegistryKey key = null;
	
		  // Each failure returns null with its own nLicError: SecurityException gives
		  // ACCESSDENIED, other open errors NOACCESSRIGHTS, a missing key NOREGLIC, an unreadable
		  // value REGREADERR.
		  try {
		    key = Registry.ClassesRoot.OpenSubKey("Licenses\\" + licName, false);
		  } catch (Exception e) {
		    if (e is SecurityException)
		      nLicError = ChartOptions.ACCESSDENIED;
		    else
		      nLicError = ChartOptions.NOACCESSRIGHTS;
		    return null;
		  }
		  if (key == null) {
		    nLicError = ChartOptions.NOREGLIC;
		    return null;
		  }

		  String license;
		  try {
		    license = (String)key.GetValue(null); // Get the default value
		    // A missing default value still returns null, flagged EMPTYLIC.
		    if (license == null)
		      nLicError = ChartOptions.EMPTYLIC;
		    return license;
		  } catch (Exception e) { // In case we don't have access rights to the Registry
		    nLicError = ChartOptions.REGREADERR;
		    return null;
		  }
		} // IObjectLoader.CreateObject

		public RegistryLicenseProvider()
		{
		}
	} // RegistryLicenseProvider
}
