/*
 * Reads and writes values under one fixed subkey through the shared baseRegistryKey field, which
 * each getter or setter first points at the current-user or local-machine hive before calling Read
 * or Write. Value names are uppercased on both paths, so lookups match what Write stored. Failures
 * become defaults instead of exceptions.
 */
using System;
using Microsoft.Win32;
namespace VeldeVan.Dradevo
{
	public class CRegistry
	{
		string subKey = "SOFTWARE\\VeldeVan\\DradeVoPro";
		RegistryKey baseRegistryKey = Registry.LocalMachine;

		public CRegistry()
		{

		}
		
		public bool GetCurrentDataResetAlways()
		{
			try
			{
				// A missing subkey, a missing value or text that does not parse all fall back to
				// true.
				baseRegistryKey = Registry.CurrentUser;
				bool bError;
				string Ret = Read("ResetCurrentData", out bError);
				if ((Ret==null)||(bError==true))
					return true;
				return Boolean.Parse(Ret);
			}
			catch
			{
				return true;
			}
		}
		public bool SetCurrentDataResetAlways(bool bValue)
		{
			try
			{
				baseRegistryKey = Registry.CurrentUser;
				// SetValue stores a bool as its string form, which Boolean.Parse reads back in the
				// getter.
				return Write("ResetCurrentData", bValue);
			}
			catch
			{
				return false;
			}
		}
		public string GetCompany()
		{
            baseRegistryKey = Registry.LocalMachine;
			bool pbError;
			string ret = Read("CompanyName", out pbError);
			if ((ret == null)||(pbError==true))
				return "";
			else
				return ret;

		}
		
		public string GetUserName()
		{
			
			baseRegistryKey = Registry.LocalMachine;
			bool pbError;
			string ret = Read("UserName", out pbError);
			if ((ret == null)||(pbError==true))
				return "";
			else
				return ret;
		}
		public string GetSerialNumber()
		{
			
			baseRegistryKey = Registry.LocalMachine;
			bool pbError;
			string ret = Read("SerialNum", out pbError);
			// Unlike the other getters, the fallback here is a message rather than an empty
			// string.
			if ((ret == null)||(pbError==true))
				return "Unable to confirm SerialNum";
			else
				return ret;
		}
		


		/// <summary>
		/// A missing subkey sets bError and returns null, and a missing value returns null with
		/// bError false. A value that is not a string makes the cast throw, which also sets bError.
		/// </summary>
		private string Read(string KeyName, out bool bError)
		{
			bError = false;
			RegistryKey rk = baseRegistryKey ;
			// Open a subKey as read-only
			RegistryKey sk1 = rk.OpenSubKey(subKey);
			// If the RegistrySubKey doesn't exist -> (null)
			if (sk1 == null)
			{
				bError = true;
				return null ;
			}
			else
			{
				try
				{
					return (string)sk1.GetValue(KeyName.ToUpper());
				}
				catch (System.Exception)
				{
					bError = true;
					return null;
				}
			}
		}
		/// <summary>
		/// Writes under whatever hive the last getter or setter left in baseRegistryKey, which is
		/// LocalMachine on a fresh instance. CreateSubKey opens the subkey or creates it, and any
		/// exception returns false.
		/// </summary>
		public bool Write(string KeyName, object Value)
		{
			try
			{
				// Setting
				RegistryKey rk = baseRegistryKey ;
				RegistryKey sk1 = rk.CreateSubKey(subKey);
				// Save the value
				sk1.SetValue(KeyName.ToUpper(), Value);

				return true;
			}
			catch (System.Exception)
			{
				return false;
			}
		}
		

	}
}
