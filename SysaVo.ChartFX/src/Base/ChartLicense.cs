/*
 * Holds the state of one component license: a signed key is checked through
 * LicenseResolver.ValidateLicenseKey, its Base64 payload is read field by field with a
 * BinaryReader, and the outcome is kept in the features and errors flag sets and the trial,
 * expiry, edition and key fields. Both key-setting paths end in DecodeKey, which, once the payload
 * parses, calls ApplyValidation to weigh the trial and expiry windows against the current date.
 * After one successful hardware match, later DecodeKey calls in the process skip that check
 * because bKeyAlert is static.
 */
namespace SysaVo.ChartFX.Base
{
	using System;
	using System.IO;
	using System.ComponentModel;

	internal sealed class ChartLicense : License
	{
		private LicenseProvider owner;
		private Type type;
		private String sLic;

		internal ChartOptions features;
		internal ChartOptions	errors;		// licensing error
		private DateTime	m_lic_date;
		internal int quantity;
		internal int trialDays;
		internal int expiryDays;
		internal char edition;
		internal String resolvedKey;
		internal DetailLevel usageMode;
		internal String	fullKey;
		internal String trialKey;

		/// <summary>
		/// Chains to the one-argument constructor for defaults first, so a nonzero licError is
		/// OR-ed in beside the NOLIC flag it sets.
		/// </summary>
		public ChartLicense(LicenseProvider owner, Type type, String sLic, bool bFullCheck, ChartOptions licError) : this(type)
		{
			this.owner = owner;
			this.sLic = sLic;
			if (licError != 0)
			  errors |= licError;
			DecodeKey(bFullCheck);
		}

		/// <summary>
		/// Defaults describe an unlicensed 30-day trial with edition 'T' and both demo and design
		/// allowed; DecodeKey overwrites trialDays and usageMode once a payload parses.
		/// </summary>
		public ChartLicense(Type type)
		{
			this.type = type;
			errors = ChartOptions.NOLIC;
			trialDays = 30;
			edition = 'T';
			usageMode = DetailLevel.ENABLE_DEMO | DetailLevel.ENABLE_DESIGN;
		}

		public void LoadFromStream(System.IO.Stream license)
		{
		  StreamReader sr = new StreamReader(license);
		  String sLicLine;

		  bool bFailed = false;

		  // Lines are read and dropped up to and including the first empty one; the rest of the
		  // stream is the key. A read failure skips SetLicenseKey, so sLic is left as it was.
		  do {
		    try {
		      sLicLine = sr.ReadLine();
		    } catch (Exception e) {
		      bFailed = true;
		      break;
		    }
		  } while (sLicLine.Length != 0); // eat comments

		  if (!bFailed) {
		    String Tmp = sr.ReadToEnd();
		    SetLicenseKey(Tmp);
		  }

		  sr.Close();
		}

		public void SetLicenseKey(String sString)
		{
			this.sLic = sString;
			DecodeKey(false);
		}

		public override String LicenseKey
		{
			get { return sLic;}
		}

		public override void Dispose()
		{
		}

		public void DecodeKey(bool bKey)
		{
		  String szKey = null;

		  // Starts pessimistic: NOLIC and LICINVALID are set first, so every early return below
		  // leaves errors marking the license invalid; only a fully parsed payload clears errors.
		  features |= ChartOptions.NOLIC;
		  errors |= ChartOptions.LICINVALID;

		  if (sLic == null)
		    return;

		  String sData;
		  bool bIsAlternate;

		  ChartOptions	licError = 0;
		  if (LicenseResolver.ValidateLicenseKey(this.type, sLic, out sData, out bIsAlternate, ref licError) == null)
		    return;

		  byte[] Data;
		  try {
		    Data = Convert.FromBase64String(sData); // deserialize the license received
		  } catch (Exception e) {
		    return;
		  }
		  MemoryStream MStream = new MemoryStream(Data, false);
		  BinaryReader Reader = new BinaryReader(MStream);

		  // Field order must match the writer exactly: each optional field is present only when
		  // its bit is set in the mask read next, and skipping one read would misalign every later
		  // field.
		  Reader.ReadInt32();	/*name length*/

		  features |= (ChartOptions)Reader.ReadInt32();     // Which items are in this license
		  if ((features & ChartOptions.EXPIRED) != 0)
		    m_lic_date = DateTime.FromOADate(Reader.ReadDouble());
		  if ((features & ChartOptions.QUANTITY) != 0)
		    this.quantity = Reader.ReadInt32();
		  // An absent TRIALDAYS field resets trialDays to 0, replacing the constructor's default
		  // of 30.
		  if ((features & ChartOptions.TRIALDAYS) != 0)
		    this.trialDays = Reader.ReadInt32();
		  else
		    this.trialDays = 0;
		  if ((features & ChartOptions.MACHINE) != 0)
		    Reader.ReadInt32();
		  if ((features & ChartOptions.USER) != 0)
		    Reader.ReadString();
		  if ((features & ChartOptions.COMPANY) != 0)
		    Reader.ReadString();
		  if ((features & ChartOptions.FILE) != 0)
		    Reader.ReadString();
		  if ((features & ChartOptions.PRODUCT_CODE) != 0)
		    Reader.ReadInt32();
		  if ((features & ChartOptions.EDITION) != 0) {
		    String cod = Reader.ReadString();
		    edition = cod[0];
		  }
		  if ((features & ChartOptions.EXPIRYDAYS) != 0)
		    this.expiryDays = Reader.ReadInt32();
		  else
		    this.expiryDays = 0;
		  if ((features & ChartOptions.PRIVATEKEY) != 0) {
		    Reader.ReadString();
		    Reader.ReadInt32();
		  }
		  if ((features & ChartOptions.HEADING) != 0)
		    Reader.ReadString();
		  if ((features & ChartOptions.OEM) != 0)
		    Reader.ReadString();
		  if ((features & ChartOptions.HARDWAREID) != 0)
		    szKey = Reader.ReadString();
		  if ((features & ChartOptions.DISTRIBUTOR) != 0)
		    Reader.ReadString();
		  if ((features & ChartOptions.USAGEMODE) != 0)
		    usageMode = (DetailLevel)Reader.ReadInt32();
		  else
		    usageMode = 0;
		  if ((features & ChartOptions.FULLKEY) != 0)
		    this.fullKey = Reader.ReadString();
		  if ((features & ChartOptions.TRIALKEY) != 0)
		    this.trialKey = Reader.ReadString();

		  // A key verified by the alternate public key gets both EXPIRED and TRIALDAYS, so
		  // ApplyValidation checks a 60-day window from m_lic_date.
		  if (bIsAlternate) {
		    this.trialDays = 60;			// Alternate licenses have exactly 60 days eval length
		    features |= (ChartOptions.EXPIRED | ChartOptions.TRIALDAYS);
		  }

		  errors = 0;
		  // LICINVALID is set again here because ApplyValidation only does its work while that bit
		  // is present.
		  features |= (ChartOptions.LICENABLED | ChartOptions.LICINVALID);
		  Reader.Close();
		  MStream.Close();

		  // Runs only when the caller asked for the full check, the payload carried a hardware ID
		  // and no earlier match succeeded; a mismatch adds HARDWAREID to errors and skips
		  // ApplyValidation.
		  if (bKey && szKey != null && !bKeyAlert) {
		    if (!HardwareIdentity.MatchesHardwareId(szKey, ref errors)) {
			errors |= ChartOptions.HARDWAREID;
			return;
		    }
		    bKeyAlert = true;
		  }

		  ApplyValidation();
		} // DecodeKey

		/// <summary>
		/// Clears LICINVALID while working; an elapsed trial returns with it still cleared and
		/// errors set to EXPIRED alone, so a later call returns at once. Example: trialDays 60 with
		/// m_lic_date ten days ago passes; 61 days ago fails.
		/// </summary>
		public void ApplyValidation()
		{
		  if ((features & ChartOptions.LICINVALID) == 0) // Computation not required
		    return;
		  features &= ~ChartOptions.LICINVALID;
		  if (((features & (ChartOptions.EXPIRED|ChartOptions.TRIALDAYS)) == (ChartOptions.EXPIRED|ChartOptions.TRIALDAYS)) && !IsWithinDays(this.trialDays)) {
		    this.errors = ChartOptions.EXPIRED;
		    return;
		  }

		  // Once expired, the trial key replaces the full key; LICENABLED survives expiry only if
		  // usageMode allows design, and survives non-expiry only if it allows demo.
		  bool bExpiry = this.IsExpired;
		  if ((features & ChartOptions.FULLKEY) != 0)
		    this.resolvedKey = this.fullKey;
		  if (bExpiry)
		    this.resolvedKey = this.trialKey;
		  if(bExpiry) {
		    if ((usageMode & DetailLevel.ENABLE_DESIGN) == 0)
		      features &= ~ChartOptions.LICENABLED;
		  } else if ((usageMode & DetailLevel.ENABLE_DEMO) == 0)
		    features &= ~ChartOptions.LICENABLED;
		  features |= ChartOptions.LICINVALID;
		  errors = 0;
		} // ApplyValidation

		/// <summary>
		/// Inclusive window from m_lic_date to m_lic_date plus nDays in local time; a license date
		/// still in the future also fails.
		/// </summary>
		public bool IsWithinDays(int nDays)
		{
		    System.DateTime CurDate = System.DateTime.Now;
		    return (CurDate >= this.m_lic_date && CurDate <= this.m_lic_date.AddDays((double)nDays));
		}

		/// <summary>
		/// expiryDays of 0 means no expiry; otherwise this is the same window test as the trial,
		/// measured from m_lic_date.
		/// </summary>
		public bool IsExpired
		{
			get {
			  if (expiryDays == 0) // no expiry?
			    return false;
			  return !IsWithinDays(this.expiryDays);
			}
		}

		private static bool bKeyAlert = false;
	} // ChartLicense
}
