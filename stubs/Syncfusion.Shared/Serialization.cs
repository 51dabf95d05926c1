// Stands in for Syncfusion.Runtime.Serialization.AppStateSerializer of the shared Syncfusion
// assembly: the store in which 011's MainFrameBarManager keeps the user's bar customizations and
// bar positions between runs.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Syncfusion.Runtime.Serialization
{
	/// <summary>
	/// Where application state is kept.
	/// </summary>
	public enum SerializeMode
	{
		/// <summary>Values under a key of the current user's registry.</summary>
		Registry
	}

	/// <summary>
	/// Keeps objects by name: each one binary-serialized into a value of a registry key of the
	/// current user. Storing null deletes the value; reading a missing value gives null.
	/// </summary>
	public class AppStateSerializer
	{
		#region Fields
		private static Hashtable s_htBindings = new Hashtable();
		private static AppStateSerializer s_instance;
		private string m_strKeyPath;
		#endregion

		private AppStateSerializer(string keyPath)
		{
			m_strKeyPath = keyPath;
		}

		#region Static members
		/// <summary>
		/// Names an assembly for the types whose saved assembly name starts with the given name,
		/// so state saved by an earlier build of that assembly reads back into the loaded one.
		/// </summary>
		public static void SetBindingInfo(string assemblyName, Assembly assembly)
		{
			s_htBindings[assemblyName] = assembly;
		}

		/// <summary>
		/// The store of this application: the key Software\company\product\AppState.
		/// </summary>
		public static AppStateSerializer GetInstance()
		{
			if (s_instance == null)
				s_instance = new AppStateSerializer("Software\\" + Application.CompanyName + "\\" + Application.ProductName + "\\AppState");
			return s_instance;
		}

		/// <summary>
		/// Stores under the registry key path given as persistPath instead of the application's.
		/// </summary>
		public static void SerializeIsolatedObject(SerializeMode mode, object persistPath, string key, object value)
		{
			new AppStateSerializer((string)persistPath).SerializeObject(key, value);
		}

		public static object DeserializeIsolatedObject(SerializeMode mode, object persistPath, string key)
		{
			return new AppStateSerializer((string)persistPath).DeserializeObject(key);
		}
		#endregion

		#region Instance members
		public void SerializeObject(string key, object value)
		{
			using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(m_strKeyPath))
			{
				if (value == null)
				{
					regKey.DeleteValue(key, false);
					return;
				}
				using (MemoryStream stream = new MemoryStream())
				{
					new BinaryFormatter().Serialize(stream, value);
					regKey.SetValue(key, stream.ToArray());
				}
			}
		}

		public object DeserializeObject(string key)
		{
			using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(m_strKeyPath))
			{
				byte[] data = (regKey == null) ? null : regKey.GetValue(key) as byte[];
				if (data == null)
					return null;
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Binder = new BindingInfoBinder();
				using (MemoryStream stream = new MemoryStream(data))
					return formatter.Deserialize(stream);
			}
		}
		#endregion

		/// <summary>
		/// Resolves saved types through the assemblies named with SetBindingInfo; any other type
		/// is left to the formatter's own lookup.
		/// </summary>
		private class BindingInfoBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				foreach (DictionaryEntry entry in s_htBindings)
				{
					if (assemblyName.StartsWith((string)entry.Key))
						return ((Assembly)entry.Value).GetType(typeName);
				}
				return null;
			}
		}
	}
}
