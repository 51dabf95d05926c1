/*
 * Resolves file paths under an installation folder that is read from the registry, and cuts a
 * substring that lies between a marker and an end character. It also supplies a type converter
 * that lets designer code serialization rebuild an object by calling the parameterless constructor
 * of its runtime type.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using System.IO;
using Microsoft.Win32;

namespace SysaVo.ChartFX.Borders.Design
{
	internal struct PathHelper
	{
		public static string GetInstallPath(string fileName, bool assumeURL)
		{
			// When the key is missing, the result is an empty string rather than fileName.
			RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\SysaVo, Inc.\\ChartFX for .NET\\6.0");
			if (key == null)
			{
				return string.Empty;
			}

			object val = key.GetValue("PathName");
			string file = fileName;

			if (val != null && val is string)
			{
				file = (string)val;
				if (file != string.Empty)
				{
					string path = Path.Combine(Path.Combine(file, "bin"), fileName);
					if (assumeURL)
					{
						file = "file:///" + path.Replace("\\", "/");
					}
					else
					{
						file = path;
					}
				}
			}
			key.Close();
			return file;
		}

		internal static string ExtractBetween(string resName, string pattern, char endmark)
		{
			// The result is the text after the first pattern and up to the next endmark. A null
			// pattern starts at 0, a missing pattern gives an empty string and a missing endmark
			// takes the rest. Example: "x[ab]y", "[", ']' gives "ab".
			int start;
			if (pattern == null)
			{
				start = 0;
			}
			else
			{
				start = resName.IndexOf(pattern);
				if (start == -1)
				{
					return string.Empty;
				}
				start += pattern.Length;
			}
			int end = resName.IndexOf(endmark, start);
			if (end == -1)
			{
				return resName.Substring(start);
			}
			return resName.Substring(start, end - start);
		}
	}

    /// <summary>
    /// Provides a type converter that describes an object through its parameterless constructor.
    /// </summary>
    public sealed class InstanceDescriptorConverter : TypeConverter 
    {
        /// <summary>
        /// Indicates whether a value can be converted to a different type.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType) {
            if (destinationType == typeof(InstanceDescriptor)) {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

	    /// <summary>
	    /// Converts the specified value to a specified type.
	    /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType) {
            if (destinationType == typeof(InstanceDescriptor)) {
                // isComplete is false, so the serializer still writes the remaining properties
                // after emitting the constructor call.
                Type t = value.GetType();
                ConstructorInfo c = t.GetConstructor(new Type[] {});
                return new InstanceDescriptor(c, new object[] {}, false);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
