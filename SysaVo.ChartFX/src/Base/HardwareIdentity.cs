/*
 * Reads hardware and OS details through WMI into one '?'-delimited string, and checks whether a
 * stored string of that form still fits this machine. BuildHardwareId runs four queries through
 * RunQuery, which appends chosen properties per row and lets a row handler skip rows or return a
 * value. The OS query's handler supplies the Windows directory, whose drive names the disk for the
 * last query. MatchesHardwareId accepts any shared adapter address, else compares the remaining
 * fields in order.
 */
using System;
using System.Management;
using System.Text;

namespace SysaVo.ChartFX.Base
{
	/// <summary>
	/// Builds a fingerprint of the machine's hardware and compares it with a stored one.
	/// </summary>
	internal struct HardwareIdentity
	{
		#region Types
		private class WmiRowEventArgs : EventArgs
		{
			internal ManagementObject	Row;
			internal bool				Skip;
			internal object				Result;

			public WmiRowEventArgs()
			{
			}
		}

		private enum QueryOptions : int
		{
			None		= 0,
			FirstOnly	= 1,
			Trim		= 2,
		}

		private delegate void WmiRowHandler(WmiRowEventArgs e);
		#endregion
		#region Implementation
		/// <summary>
		/// Each call appends exactly one '?', even when reading the property fails, so field
		/// positions stay aligned; a null value with Trim set throws inside the try and leaves only
		/// the '?'.
		/// </summary>
		private static void AppendProperty(ManagementObject row, string property, StringBuilder sb, QueryOptions options)
		{
			try
			{
				string value = (string)row[property];
				if ((options & QueryOptions.Trim) != 0)
					value = value.Trim();
				sb.Append(value);
			}
			catch
			{
			}
			sb.Append("?");
		}

		private static object RunQuery(string query, string property, string property2, StringBuilder sb, QueryOptions options, WmiRowHandler handler)
		{
			ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\cimv2", query);
			WmiRowEventArgs args = null;
			if (handler != null)
				args = new WmiRowEventArgs();

			foreach (ManagementObject row in searcher.Get())
			{
				if (handler != null)
				{
					// One args object serves every row, so each handler call must set Skip itself,
					// and Result keeps what the last handler call stored.
					args.Row = row;
					handler(args);
					if (args.Skip)
						continue;
				}
				AppendProperty(row, property, sb, options);
				if (property2 != null)
					AppendProperty(row, property2, sb, options);
				// Without FirstOnly the loop stops after the first appended row; with it, every
				// unskipped row is appended and one extra '?' closes the list, which leaves an
				// empty entry after splitting.
				if ((options & QueryOptions.FirstOnly) == 0)
					break;
			}

			if ((options & QueryOptions.FirstOnly) != 0)
				sb.Append("?");

			searcher.Dispose();
			if (handler != null)
				return args.Result;
			return null;
		}

		private static void FilterNetworkAdapter(WmiRowEventArgs e)
		{
			string manufacturer, macAddress;
			try
			{
				manufacturer = (string)e.Row["Manufacturer"];
				macAddress = (string)e.Row["MACAddress"];
			}
			catch
			{
				e.Skip = true;
				return;
			}
			e.Skip = manufacturer == null || manufacturer == "" || macAddress == null || macAddress == "";
		}

		private static void ReadWindowsDirectory(WmiRowEventArgs e)
		{
			try
			{
				e.Result = (string)e.Row["WindowsDirectory"];
			}
			catch
			{
			}
		}
		#endregion
		#region Methods
		internal static string BuildHardwareId()
		{
			StringBuilder sb = new StringBuilder();
			string windowsDir = null;
			try
			{
				RunQuery("select MACAddress,Manufacturer from win32_networkadapter where Manufacturer<>'Microsoft'", "MACAddress", null, sb, QueryOptions.FirstOnly, new WmiRowHandler(FilterNetworkAdapter));
				RunQuery("select Manufacturer,Model from win32_computersystem", "Manufacturer", "Model", sb, QueryOptions.Trim, null);
				windowsDir = (string)RunQuery("select WindowsDirectory,SerialNumber,InstallDate from win32_operatingsystem", "SerialNumber", "InstallDate", sb, QueryOptions.None, new WmiRowHandler(ReadWindowsDirectory));
				if (windowsDir != null)
				{
					// The first two characters of the Windows directory, for example "C:" from
					// "C:\Windows", name the system drive.
					string query = string.Format("select VolumeSerialNumber from win32_logicaldisk where DriveType=3 and Name='{0}{1}'", windowsDir[0], windowsDir[1]);
					RunQuery(query, "VolumeSerialNumber", null, sb, QueryOptions.None, null);
				}
			}
			catch
			{
				// Any WMI failure yields null, which MatchesHardwareId counts as a match.
				return null;
			}
			return sb.ToString();
		}

		internal static bool MatchesHardwareId(string storedId, ref ChartOptions options)
		{
			string currentId = BuildHardwareId();
			if (currentId == null || currentId == storedId)
				return true;

			string[] stored = storedId.Split('?');
			string[] current = currentId.Split('?');
			// Each string ends with '?', so the last split entry is empty and is left out of both
			// counts.
			int storedCount = stored.Length - 1;
			int currentCount = current.Length - 1;
			int storedSeparator = 0;
			int currentSeparator = 0;

			// the adapter addresses end at the first empty entry
			for (int i = 0; i < storedCount; i++)
			{
				if (stored[i] == "")
				{
					storedSeparator = i;
					break;
				}
			}
			for (int i = 0; i < currentCount; i++)
			{
				if (current[i] == "")
				{
					currentSeparator = i;
					break;
				}
			}

			// any common adapter address is a match
			for (int i = 0; i < storedSeparator; i++)
			{
				string address = stored[i];
				for (int j = 0; j < currentSeparator; j++)
				{
					if (address == current[j])
						return true;
				}
			}

			// Fields after the adapter list are compared pairwise until the shorter list ends;
			// mismatch numbers them from 1, so a differing Manufacturer sets 1 << 20 in options
			// and a differing Model sets 2 << 20, then false is returned.
			int mismatch = 1;
			int nStored = storedSeparator + 1;
			int nCurrent = currentSeparator + 1;
			while (nStored < storedCount && nCurrent < currentCount)
			{
				if (stored[nStored] != current[nCurrent])
				{
					options = (ChartOptions)((int)options | mismatch << 20);
					return false;
				}
				nStored++;
				nCurrent++;
				mismatch++;
			}
			return true;
		}
		#endregion
	}
}
