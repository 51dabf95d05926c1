/*
 * Reads a chart table from an XML document. The root element must contain a COLUMNS element whose
 * children declare each column with NAME, TYPE and an optional DESCRIPTION attribute. The rows are
 * the sibling nodes that follow COLUMNS, each holding its values as attributes named after the
 * columns. Current returns the provider, and each XmlColumnDescriptor parses its attribute on
 * currentNode according to the declared type, using the culture and date format.
 */
using System;
using SysaVo.ChartFX.Base;
using System.ComponentModel;
using System.Xml;
using System.Globalization;

namespace SysaVo.ChartFX.Data
{
	/// <summary>
	/// DataProvider based on XmlDocuments.
	/// </summary>
	public class XmlDataProvider : IDataProvider
	{
		XmlDocument _xmlDocument;
		internal XmlNode currentNode;
		internal CultureInfo culture;
		internal string dateFormat;

		/// <summary>
		/// ctor.
		/// </summary>
		public XmlDataProvider()
		{
			_xmlDocument = new XmlDocument();
			// External references such as DTDs are not fetched when the document loads.
			_xmlDocument.XmlResolver = null;
			culture = new CultureInfo("en-US");
			dateFormat = null;
		}

		/// <summary>
		/// Gets or sets the date string format used when converting objects to strings.
		/// </summary>
		public string DateFormat
		{
			get
			{
				return dateFormat;
			}
			set
			{
				dateFormat = value;
			}
		}

        /// <summary>
        /// Gets or sets the culture-specific information used when converting objects to strings.
        /// </summary>
		public System.Globalization.CultureInfo Culture
		{
			get
			{
				return culture;
			}
			set
			{
				culture = value;
			}
		}

		/// <summary>
		/// Loads an Xml string.
		/// </summary>
		/// <param name="sXML">An Xml string.</param>
		public void LoadXml(string sXML)
		{
			_xmlDocument.LoadXml(sXML);
		}

		/// <summary>
		/// Loads an xml file.
		/// </summary>
		/// <param name="sPath"></param>
		public void Load(string sPath)
		{
			_xmlDocument.Load(sPath);
		}

		/// <summary>
		/// Load an xml stream.
		/// </summary>
		/// <param name="stream"></param>
		public void Load(System.IO.Stream stream)
		{
			_xmlDocument.Load(stream);
		}

		#region IDataProvider Members

		object IDataProvider.Current
		{
			get
			{
				return this;
			}
		}

		PropertyDescriptorCollection IDataProvider.GetItemProperties()
		{
			if (this.dateFormat == null)
			{
				// The default date format is the culture's short date pattern, used to parse date
				// columns.
				this.dateFormat = culture.DateTimeFormat.ShortDatePattern;
			}

			int n;
			// Throws if the root has no COLUMNS child.
			XmlNode columnNodeRoot = _xmlDocument.DocumentElement["COLUMNS"];
			PropertyDescriptor[] properties = new PropertyDescriptor[columnNodeRoot.ChildNodes.Count];
			XmlAttributeCollection attCol;
			string sName, sType, sDescription;
			XmlAttribute description;
			n = 0;
			foreach (XmlNode childNode in columnNodeRoot )
			{
				attCol = childNode.Attributes;
				try
				{
					// A missing NAME or TYPE attribute is reported as invalid column attributes.
					sName = attCol["NAME"].Value;
					sType = attCol["TYPE"].Value;
				}
				catch
				{
					throw(new Exception("Invalid Column Attributes"));
				}
				description = attCol["DESCRIPTION"];
				if (description != null)
				{
					sDescription = description.Value;
				}
				else
				{
					sDescription = null;
				}
				properties[n++] = new XmlColumnDescriptor(sName, ParseColumnType(sType), sDescription);
			}
			// Starting at COLUMNS makes the first MoveNext land on the first row after it.
			this.currentNode = columnNodeRoot;
			return new PropertyDescriptorCollection(properties);
		}
	
		int IDataProvider.Position
		{
			get
			{
				return -1;
			}
			set
			{
			}
		}

		int IDataProvider.Count
		{
			get
			{
				return -1;
			}
		}

		bool IDataProvider.MoveNext()
		{
			try
			{
				// Each following sibling is one row; the read ends when there are no more
				// siblings.
				currentNode = currentNode.NextSibling;
				if (currentNode == null)
				{
					return false;
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		DataProviderFlags IDataProvider.Flags
		{
			get
			{
				return DataProviderFlags.Descriptors;
			}
		}

		#endregion

		#region Private methods

		internal Type ParseColumnType(string s)
		{
			// Matching is case-insensitive, so "Integer" and "integer" both give Int32; any other
			// type name throws.
			switch (s.ToLower())
			{
				case "string" :
					return typeof(System.String);
				case "integer" :
					return typeof(System.Int32);
				case "double" :
					return typeof(System.Double);
				case "short" :
					return typeof(System.Int16);
				case "float" :
					return typeof(System.Single);
				case "boolean" :
					return typeof(System.Boolean);
				case "byte" :
					return typeof(System.Byte);
				case "date" :
					return typeof(System.DateTime);
			}
			throw(new Exception("Invalid Column Type"));
		}

		#endregion
	}

	internal class XmlColumnDescriptor : TypedDescriptor
	{
		string _name;
		string _description;
		TypeCode _TC;

		public XmlColumnDescriptor(string sName, Type type, string sDescription) : base(sName,type)
		{
			_name = sName;
			_description = sDescription;
			_TC = System.Type.GetTypeCode(type);
		}

		/// <summary>
		/// Shows the column's DESCRIPTION when one was given, otherwise its NAME.
		/// </summary>
		public override string DisplayName
		{
			get
			{
				if (_description != null)
				{
					return(_description);
				}
				return _name;
			}
		}

		public override object GetValue(object component)
		{
			XmlDataProvider accessor = (XmlDataProvider) component;
			// A row without an attribute for this column gives null.
			XmlAttribute columnAttribute = accessor.currentNode.Attributes[_name];
			if (columnAttribute == null)
			{
				return null;
			}
			string valueStr = columnAttribute.Value;
			// An empty attribute gives null for every type except string, which keeps the empty
			// text.
			if (valueStr == "" && _TC != TypeCode.String )
			{
				return null;
			}
			switch (_TC)
			{
				case TypeCode.String :
					return valueStr;
				case TypeCode.Int32 :
					return int.Parse(valueStr, accessor.culture);
				case TypeCode.Double :
					return double.Parse(valueStr, accessor.culture);
				case TypeCode.Int16 :
					return short.Parse(valueStr, accessor.culture);
				case TypeCode.Boolean :
					// Boolean text is parsed without the culture, as "True" or "False" in any
					// case.
					return bool.Parse(valueStr);
				case TypeCode.Single :
					return float.Parse(valueStr, accessor.culture);
				case TypeCode.Byte :
					return byte.Parse(valueStr, accessor.culture);
				case TypeCode.DateTime :
					// Dates must match the date format exactly.
					return System.DateTime.ParseExact(valueStr, accessor.dateFormat, accessor.culture);
				default :
					return valueStr;
			}
		}

	}
}
