using System;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;

namespace SysaVo.ChartFX
{
	//-----------------------------------------------------------------//
	internal sealed class AssemblyLoader
	{
		public static Type FindType(Assembly assembly, string typeName)
		{
			return assembly.GetType(typeName);
		}
	
		public static object CreateInstance(Type type)
		{
			// Looks up a parameterless constructor, public or not; a type without one yields null
			// instead of throwing.
			ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (constructor == null)
				return null;

			return constructor.Invoke(new object[0]);
		}
	
		/// <summary>
		/// Optionally drops everything after the first comma, so a qualified name loads by simple
		/// name only. The two framework assemblies come from types they define rather than
		/// Assembly.Load. Beside them only the chart's own assemblies (SysaVo.ChartFX and
		/// SysaVo.ChartFX.*) are loaded; a file naming any other assembly is refused.
		/// </summary>
		public static Assembly LoadAssemblyByName(string name, bool stripQualifier, bool useKnown)
		{
			if (stripQualifier) {
				int comma = name.IndexOf(',');
				if (comma != -1)
					name = name.Substring(0, comma);
			}

			if (name == "System.Drawing") {
				Color color = Color.Empty;
				return color.GetType().Assembly;
			}
			if (name == "System.Windows.Forms") {
				AnchorStyles anchor = AnchorStyles.None;
				return anchor.GetType().Assembly;
			}
			string chartName = typeof(AssemblyLoader).Assembly.GetName().Name;
			string simpleName = new AssemblyName(name).Name;
			if (simpleName != chartName && !simpleName.StartsWith(chartName + "."))
				throw new System.IO.FileLoadException(name);
			return Assembly.Load(name);
		}
	}
}
