using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace SysaVo.ChartFX.UI
{
	/// <summary>
	/// Sets up the controls of a property page or frame from a resource set, the way a
	/// localizable form does: the entry "name.Property" gives the property of the control named
	/// name. Without the page's set, the resources compiled in for the page's type are used; a
	/// caption (label, button, box, form) the resources hold no text for shows its name.
	/// </summary>
	internal sealed class ResourceLocalizer
	{
		private ResourceSet m_resources;

		public ResourceLocalizer(ResourceSet resources, Type type)
		{
			m_resources = resources;
			if (m_resources == null)
			{
				try
				{
					m_resources = new ComponentResourceManager(type).GetResourceSet(CultureInfo.CurrentUICulture, true, true);
				}
				catch (MissingManifestResourceException)
				{
				}
			}
		}

		/// <summary>
		/// Sets every property of target the resources hold for name.
		/// </summary>
		public void ApplyResources(object target, string name)
		{
			bool bText = false;
			if (m_resources != null)
			{
				string prefix = name + ".";
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(target);
				IDictionaryEnumerator entry = m_resources.GetEnumerator();
				while (entry.MoveNext())
				{
					string key = (string)entry.Key;
					if (!key.StartsWith(prefix))
						continue;
					PropertyDescriptor property = properties[key.Substring(prefix.Length)];
					if (property == null || property.IsReadOnly || (entry.Value != null && !property.PropertyType.IsInstanceOfType(entry.Value)))
						continue;
					property.SetValue(target, entry.Value);
					bText |= property.Name == "Text";
				}
			}
			if (!bText && (target is System.Windows.Forms.Label || target is System.Windows.Forms.ButtonBase || target is System.Windows.Forms.GroupBox || target is System.Windows.Forms.Form))
			{
				PropertyDescriptor text = TypeDescriptor.GetProperties(target)["Text"];
				if (text != null)
					text.SetValue(target, name);
			}
		}

		/// <summary>
		/// The string under key, or the key itself when the resources do not hold it.
		/// </summary>
		public string GetString(string key)
		{
			string s = (m_resources != null) ? m_resources.GetString(key) : null;
			return (s != null) ? s : key;
		}
	}
}
