/*
 * Wraps an RSACryptoServiceProvider to sign and verify data with SHA-1. The key comes from a fresh
 * provider, an XML key file or an XML key string; signing yields Base64 text, optionally preceded
 * by the Base64 data and a CRLF, the layout LicenseResolver.ValidateLicenseKey splits apart.
 * VerifySignature returns 0 for a match, 2 for a parsed signature that does not match, and 1 for
 * any other failure, with the reason in nLicError.
 */
namespace SysaVo.ChartFX.Base
{
	using System;
	using System.IO;
	using System.Security;

	using System.Security.Cryptography;

	internal sealed class SignatureVerifier : IDisposable
	{
		private RSACryptoServiceProvider m_RSA;
		internal static String ContainerName = "SysaVo_ChartFX";

		/// <summary>
		/// Tries the default provider first and falls back to the named machine-store container,
		/// returning null if both fail; PersistKeyInCsp is turned off so the key is not kept in a
		/// container, and failure to set it is ignored.
		/// </summary>
		private static RSACryptoServiceProvider NewRSAKey()
		{
			CspParameters cspParams = new CspParameters();
			cspParams.KeyContainerName = ContainerName;
			cspParams.Flags = CspProviderFlags.UseMachineKeyStore;

			RSACryptoServiceProvider rsa;
			try {
				rsa = new RSACryptoServiceProvider();
			} catch (Exception e) {
				try {
					rsa = new RSACryptoServiceProvider(cspParams);
				} catch (Exception e2) {
					return null;
				}
			}

			try {
				rsa.PersistKeyInCsp = false;
			} catch (Exception e) {
			}
			return rsa;
		}

		private static String LoadStreamNoClose(String	szFile)
		{
			StreamReader	sr = File.OpenText(szFile);
			String	szString	= sr.ReadToEnd();
			sr.Close();

			return szString;
		}

		/// <summary>
		/// Returns null when the XML does not parse, and also when NewRSAKey gave null, because
		/// that call then throws inside the try.
		/// </summary>
		private static RSACryptoServiceProvider FromStringRSAKey(String sKey)
		{
			RSACryptoServiceProvider rsa = NewRSAKey();
			try {
				rsa.FromXmlString(sKey);
				return rsa;
			} catch (Exception e) {
				return null;
			}
		}

		private static RSACryptoServiceProvider FromFileRSAKey(String szFile)
		{
			String	szKey = LoadStreamNoClose(szFile);
			return FromStringRSAKey(szKey);
		}

		/// <summary>
		/// file0 gets only the public parameters; file1 also gets the private ones.
		/// </summary>
		private static void SaveToXMLNoClose(RSACryptoServiceProvider _this, String file0, String file1)
		{
			StreamWriter	sw;

			sw = File.CreateText(file0);
			sw.Write(_this.ToXmlString(false));
			sw.Close();

			sw = File.CreateText(file1);
			sw.Write(_this.ToXmlString(true));
			sw.Close();
		}

		public void Dispose()
		{
			if (m_RSA != null)
				m_RSA.Clear();
		}

		public SignatureVerifier()
		{
			m_RSA = NewRSAKey();
		}

		public SignatureVerifier(String sFull)
		{
			m_RSA = FromFileRSAKey(sFull);
		}

		/// <summary>
		/// nUnused only separates this XML-string overload from the file-path one.
		/// </summary>
		public SignatureVerifier(String sXML, int nUnused)
		{
		  m_RSA = FromStringRSAKey(sXML);
		}

		public void SaveKeyPair(String file0, String file1)
		{
		  SaveToXMLNoClose(m_RSA, file0, file1);
		}

		/// <summary>
		/// Example: with bAppend the result is Base64(original), CRLF, Base64(signature); without
		/// it, just the signature.
		/// </summary>
		public String ComputeSignature(byte[] original, bool bAppend)
		{
			SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
			byte[] signature = m_RSA.SignData(original, sha1);

			StringWriter textWriter = new StringWriter();

			String signString = Convert.ToBase64String(signature);
			if (bAppend) {
			  String originalString = Convert.ToBase64String(original);

			  textWriter.Write(originalString);
			  textWriter.Write("\r\n");
			}

			textWriter.Write(signString);
			textWriter.Close();

			sha1.Clear();

			return textWriter.ToString();
		}

		/// <summary>
		/// Reads the whole stream from position 0 into one buffer, its length cast to int.
		/// </summary>
		public String ComputeStreamSignature(System.IO.Stream stream, bool bAppendOriginal)
		{
		  int size = (int)(stream.Length);
		  byte[] stuff = new byte[size];

		  stream.Position = 0;
		  stream.Read(stuff, 0, size);

		  return ComputeSignature(stuff, bAppendOriginal);
		}

		/// <summary>
		/// Parsing, hash creation and a missing key all return 1 before verification; only a
		/// completed verification that fails returns 2, which is what triggers the alternate-key
		/// retry.
		/// </summary>
		public int VerifySignature(String sOriginal, String sSignature, ref ChartOptions nLicError)
		{
			byte[]	original;
			byte[]	signature;
			try {
				original = Convert.FromBase64String(sOriginal);
				signature = Convert.FromBase64String(sSignature);
			} catch (Exception e) {
				nLicError = ChartOptions.NOPARSE; // couldn't parse the license
				return 1;
			}

			SHA1CryptoServiceProvider sha1;
			try {
			  sha1 = new SHA1CryptoServiceProvider();
			} catch (Exception e) {
			  nLicError = ChartOptions.NOHASH;
			  return 1;
			}

			if (m_RSA == null) {
			  nLicError = ChartOptions.NOKEY;
			  return 1; // trying to verify without a public key?
			}

			bool verified;

			try {
			  verified = m_RSA.VerifyData(original, sha1, signature);
			  sha1.Clear();
			  if (verified) {
			    return 0;
			  }
			  nLicError = ChartOptions.LICCREDERR; // credentials are invalid
			  return 2;
			} catch (Exception e) {
			  // An exception from VerifyData is reported as BADADDR with code 1, so no
			  // alternate-key retry follows.
			  nLicError = ChartOptions.BADADDR;
			  return 1; // can't verify that license because...
			}
		} // VerifySignature
	};
}
