/*
 * Supplies property descriptions from an XML documentation file. The first attribute created loads
 * that file once into a static dictionary keyed by "Type.Property", and each attribute then looks
 * up its argument, using the argument itself when no entry is found.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Specialized;
using System.Xml.Serialization;
using System.ComponentModel;

namespace SysaVo.ChartFX.Borders.Design
{
	#region EldevexDescriptionAttribute Class
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class EldevexDescriptionAttribute : DescriptionAttribute
	{
		#region Private Fields
		private static StringDictionary descriptions;
		#endregion

		public EldevexDescriptionAttribute(string s) 
		{
			DescriptionValue = GetDescription(s);
		}

		#region Internal Methods
		internal static void LoadDescriptions(StringDictionary dic)
		{
			string execAssemblyName = Assembly.GetExecutingAssembly().FullName;

			string sDocFileName = PathHelper.GetInstallPath(PathHelper.ExtractBetween(execAssemblyName, null, ',') + ".xml", false);

			if ( !File.Exists( sDocFileName ) )
			{
				return;
			}

			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.XmlResolver = null;

			doc.Load(sDocFileName);

			foreach (System.Xml.XmlNode node in doc.DocumentElement.ChildNodes)
			{
				if (node.Name != "members") continue;

				foreach (System.Xml.XmlNode child in node.ChildNodes)
				{
					string s = child.Attributes["name"].Value;

					// Only property entries, whose member names begin with "P:", are kept; types,
					// methods and fields are skipped.
					if (!s.StartsWith("P:")) continue;

					//P:CFX.ICFXAdornment.Width
					int j = s.IndexOf('(');
					j = s.LastIndexOf('.', j == -1 ? s.Length - 1 : j - 1);
					// Keeps the last two segments before any parameter list, so
					// "P:CFX.ICFXAdornment.Width" becomes "ICFXAdornment.Width". A name with only
					// one dot leaves j at -1 in the second search.
					j = s.LastIndexOf('.', j-1);

					s = s.Substring(j+1);

					// The first child node's text becomes the description. A key seen twice makes
					// Add throw, which ends loading early and keeps the entries added so far.
					dic.Add(s, child.ChildNodes[0].InnerText);
				}
				break;
			}
		}

		internal static string GetDescription(string s)
		{
			if (descriptions == null)
			{
				// The dictionary is assigned before loading. A missing file or a failed load
				// therefore leaves it as it is, and loading is not retried; lookups then return
				// the name unchanged.
				descriptions = new System.Collections.Specialized.StringDictionary();
				try
				{
					LoadDescriptions(descriptions);
				}
				catch
				{ }
			}

			string sDescr = descriptions[s];

			if (sDescr == null) 
				return s;

			return sDescr;
		}
		#endregion
	}
	#endregion EldevexDescriptionAttribute Class
}
