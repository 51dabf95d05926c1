/*
 * Bridges the .NET LicenseProvider model to ChartLicense: ResolveLicense either reuses a key saved
 * in the LicenseContext or loads one through the provider's IObjectLoader, and ValidateLicenseKey
 * checks that key's RSA signature against public keys read from a ResourceSet. The Resources
 * setter must be assigned before any lookup, since GetResource reads s_resourceSet directly.
 */
namespace SysaVo.ChartFX.Base
{
	using System;
	using System.Resources;
	using System.ComponentModel;

	internal struct LicenseResolver
	{
		public static License ResolveLicense(LicenseContext context, Type type, Object instance, bool bAllowExceptions, LicenseProvider lp)
		{
			bool bFullCheck = true;
			LicenseUsageMode usageMode = LicenseUsageMode.Runtime; // default runtime
			if (context != null)
				usageMode = context.UsageMode;
			// Only design time forces the full check; at run time a key saved in the context is
			// used, and a missing one falls back to the full check.
			bFullCheck = (usageMode == LicenseUsageMode.Designtime);

			String	key = null;

			if (!bFullCheck)
			{
				if (context != null)
					key = context.GetSavedLicenseKey(type, null);
				if (key == null)
					bFullCheck = true;
			}
			else
				key = null;

			if (bFullCheck)
			{
				ChartOptions nLicError = 0;
				String msgErr;
				String keyLic = LoadLicenseKey(type, lp as IObjectLoader, out msgErr, ref nLicError);

				if (keyLic != null) {
				  // Saving the validated key lets later run-time resolution in the same context
				  // skip reloading it.
				  if (context != null)
				    context.SetSavedLicenseKey(type, keyLic);
				  return new ChartLicense(lp, type, keyLic, bFullCheck, 0);
				}

				if (bAllowExceptions) {
				  String usage;
				  if (usageMode == LicenseUsageMode.Designtime)
				    usage = "Design Time";
				  else
				    usage = "Run Time";
				  throw new LicenseException(type, instance, "Couldn't get " + usage + " license for '" + type.FullName + "'");
				}

				return null;
			} else {
			  // The saved key is decoded without the full check, so DecodeKey skips hardware
			  // matching.
			  return new ChartLicense(lp, type, key, bFullCheck, 0);
			}
		} // ResolveLicense

		private static ResourceSet s_resourceSet;

		public static ResourceSet Resources { set { s_resourceSet = value; } }

		public static Object GetResource(String szName)
		{
			return s_resourceSet.GetObject(szName);
		}

		/// <summary>
		/// Looks up the resource named type FullName plus "." plus a, or a alone when type is null,
		/// and casts it to String.
		/// </summary>
		public static String BuildResourceKey(Type type, String a)
		{
			String ret;
			if (type != null)
				ret = type.FullName + "." + a;
			else
				ret = a;

			return (String)GetResource(ret);
		} // BuildResourceKey

		/// <summary>
		/// Passes on the verifier's code: 0 valid, 1 failure, 2 signature mismatch.
		/// </summary>
		private static int ComputeSignedResource(String szName, Type type, String sData, String sSignature, ref ChartOptions nLicError)
		{
			String rsaKey = BuildResourceKey(type, szName);
			SignatureVerifier rsa = new SignatureVerifier(rsaKey, 0);
			int verified = rsa.VerifySignature(sData, sSignature, ref nLicError);
			rsa.Dispose();

			return verified;
		} // ComputeSignedResource

		/// <summary>
		/// Expects Base64 payload, CRLF, Base64 signature. A mismatch against the type's own key
		/// retries with a shared alternate key and sets bIsAlternate. Returns the whole key on
		/// success, otherwise null.
		/// </summary>
		internal static String ValidateLicenseKey(Type T, String sBase64, out String sData, out bool bIsAlternate, ref ChartOptions nLicError)
		{
			bIsAlternate = false;
			int nSeparator = sBase64.IndexOf("\r\n");
			if (nSeparator == -1) {
				nLicError = ChartOptions.BADFORMAT;
				sData = null;
				return null;
			}

			sData = sBase64.Substring(0, nSeparator);
			String sSignature = sBase64.Substring(nSeparator + 2);
			int verified = ComputeSignedResource("License.xml", T, sData, sSignature, ref nLicError);
			if (verified == 2) {
				nLicError = 0;
				bIsAlternate = true; // try to verify against the alternate license key
				verified = ComputeSignedResource("SysaVo.AlternateLicense.xml", null, sData, sSignature, ref nLicError);
			}

			if (verified != 0)
				return null;

			return sBase64;
		} // ValidateLicenseKey

		internal static String LoadLicenseKey(Type type, IObjectLoader rp, out String sData, ref ChartOptions lic)
		{
			bool dummy;
			// The loader returns the raw key, or null with lic set to the reason.
			String sBase64License = rp.CreateObject(type, ref lic);
			if (sBase64License == null) {
			  sData = null;
			  return null;
			}
			return ValidateLicenseKey(type, sBase64License, out sData, out dummy, ref lic);
		} // LoadLicenseKey
	} // LicenseResolver
}
