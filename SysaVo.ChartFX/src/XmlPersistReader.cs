namespace SysaVo.ChartFX
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Reflection;
	using System.Collections;
	using System.Drawing;
	using System.ComponentModel;
	using SysaVo.ChartFX.Base;

	// represents our xml-based serialization
	sealed internal class XmlPersistReader : IPersistBase
	{
		#region Instance Variables

		private XmlDocument	m_doc;
		private XmlNode		m_node;
		private Assembly	m_cAssembly;
		private string		m_sNamespace;
		private DefaultPersister	m_cCallback;
		private PersFlags	m_eFlags;
		private string		m_sBase;
		private uint		m_uFileMask;
		private Stack		m_stackAssemblies;
		private int			m_nFileVersion;

		#endregion // Instance Variables

		#region Construction

		public XmlPersistReader (Stream stream, object obj)
		{
			// serializing for xml - build the xml tree
			Type tMain = obj.GetType ();

			// build the namespace
			m_sNamespace = tMain.Namespace;
			// Bare type names are prefixed with this. For example, namespace "A.B" and type "Axis"
			// give "A.B.Axis".
			m_sNamespace += ".";

			// get the assembly
			m_cAssembly = tMain.Assembly;

			// prepare the stack
			m_stackAssemblies = new Stack ();

			// create the document
			m_doc = new XmlDocument ();
			// External resources named in the document are never fetched while it loads, because
			// no resolver is set.
			m_doc.XmlResolver = null;
			try
			{
				m_doc.Load (stream);
				m_node = m_doc.DocumentElement;

				// create serialization callback wrapper
				m_cCallback = new DefaultPersister ();

				// setup serialization variables
				m_sBase = null;
				m_eFlags = PersFlags.OnlySerialized;
			}
			catch
			{
				// If loading fails, the document stays null. FindNode then finds nothing, so every
				// read falls back to its default and returns false.
				m_doc = null;
			}
		}

		#endregion // Construction

		#region IPersistBase Implementation

		// serialize a boolean
		public bool Serialize (string sName, ref bool b, bool bDefault)
		{
			// find node
			string s = FindNodeContent (sName);
			if (s == null)
			{
				// With AlwaysSerialize set, a missing element leaves the caller's value untouched.
				// Otherwise the default replaces it.
				if ((m_eFlags & PersFlags.AlwaysSerialize) == 0)
					b = bDefault;
				return false;
			}

			// store
			b = Boolean.Parse (s);
			return true;
		}

		// serialize an integer
		public bool Serialize (string sName, ref int n, int nDefault)
		{
			// find node
			string s = FindNodeContent (sName);
			if (s == null)
			{
				if ((m_eFlags & PersFlags.AlwaysSerialize) == 0)
					n = nDefault;
				return false;
			}

			// store
			n = Int32.Parse (s);
			return true;
		}

		// serialize a short integer
		public bool Serialize (string sName, ref short n, short nDefault)
		{
			// find node
			string s = FindNodeContent (sName);
			if (s == null)
			{
				if ((m_eFlags & PersFlags.AlwaysSerialize) == 0)
					n = nDefault;
				return false;
			}

			// store
			n = Int16.Parse (s);
			return true;
		}

		// serialize a floating point value
		public bool Serialize (string sName, ref double d, double dDefault)
		{
			// find node
			string s = FindNodeContent (sName);
			if (s == null)
			{
				if ((m_eFlags & PersFlags.AlwaysSerialize) == 0)
					d = dDefault;
				return false;
			}

			// store
			d = double.Parse (s);
			return true;
		}

		// serialize a floating point value
		public bool Serialize (string sName, ref float f, float fDefault)
		{
			// find node
			string s = FindNodeContent (sName);
			if (s == null)
			{
				if ((m_eFlags & PersFlags.AlwaysSerialize) == 0)
					f = fDefault;
				return false;
			}

			// store
			f = float.Parse (s);
			return true;
		}

		// serialize a string
		public bool Serialize (string sName, ref string s, string sDefault)
		{
			// find node
			string s2 = FindNodeContent (sName);
			if (s2 == null)
			{
				if ((m_eFlags & PersFlags.AlwaysSerialize) == 0)
					s = sDefault;
				return false;
			}

			// store
			s = s2;
			return true;
		}

		// serialize a color
		public bool Serialize (string sName, ref Color clr, Color clrDefault)
		{
			// find node
			string s = FindNodeContent (sName);
			if (s == null)
			{
				if ((m_eFlags & PersFlags.AlwaysSerialize) == 0)
					clr = clrDefault;
				return false;
			}

			// store
			clr = ChartHelpers.ParseColor (s);
			return true;
		}

		// serialize an image as metafile, bitmap or filename
		public bool Serialize (string sName, ref Image img, ObjFlags flags)
		{
			string sFile = null;
			bool bFile = Serialize (sName, ref sFile, null);
			if (bFile)
			{
				// store
				if (img != null)
					img.Dispose ();
				img = Image.FromFile (sFile);
			}
			return false;
		}

		// serialize a font
		public object SerializeAsFont (string sName, object objFont, ObjFlags flags)
		{
			// serialize font as xml
			XmlNode nodeFont = FindNode (sName);
			if (nodeFont == null)
				return objFont;
			
			// go serialize the members of the class normall (so font is serialized the .NET way)
			XmlNode nodeOld = m_node;
			// Member lookups below are relative to the font element. The reader's position is
			// restored right after.
			m_node = nodeFont;

			// read members
			float fSize = 8f;
			bool bBold, bItalic, bUnderline, bStrikeout;

			bBold = bItalic = bUnderline = bStrikeout = false;
			// sName is reused here to hold the face name. The element was already found, so
			// overwriting it is harmless.
			Serialize ("Name", ref sName, "Arial");
			Serialize ("Size", ref fSize, 8);
			Serialize ("Bold", ref bBold, false);
			Serialize ("Italic", ref bItalic, false);
			Serialize ("Underline", ref bUnderline, false);
			Serialize ("Strikeout", ref bStrikeout, false);
			m_node = nodeOld;

			// create font
			FontStyle	fStyle = 0;
			if (bBold)
				fStyle |= FontStyle.Bold;
			if (bItalic)
				fStyle |= FontStyle.Italic;
			if (bUnderline)
				fStyle |= FontStyle.Underline;
			if (bStrikeout)
				fStyle |= FontStyle.Strikeout;             
			return new Font (sName, fSize, fStyle, GraphicsUnit.Point);
		}

		// serialize an enum
		public Enum Serialize (string sName, Enum obj, Enum objDefault)
		{
			// find node
			string s = FindNodeContent (sName);
			if (s == null)
			{
				if ((m_eFlags & PersFlags.AlwaysSerialize) == 0)
					return objDefault;
				return obj;
			}

			// store
			return (Enum)Enum.Parse (obj.GetType (), s, true);
		}

		// serialize an object
		public object Serialize (string sName, object obj, string sType, ObjFlags flags)
		{
			// serialize it
			return SerializeObject (sName, obj, sType, flags, null);
		}

		// gets/sets flags that control the persistance
		public PersFlags Flags
		{
			get { return m_eFlags; }
			set { m_eFlags = value; }
		}
		
		// gets/sets the mask for persist int arrays in the file format
		public uint FileMask
		{
			get { return m_uFileMask; }
			set { m_uFileMask = value; }															 
		}

		// gets/sets the persist file version
		public int FileVersion
		{
			get { return m_nFileVersion; }
			set { m_nFileVersion = value; }
		}

		// called before - nothing to prepare
		public bool Start (object objMain, string sSignature, PersFlags flagsInit)
		{
			// flagsInit is not applied here, so Flags must be set separately.
			return true;
		}

		// called after - no cleanup necessary
		public void End ()
		{
		}

		// only what is present can be serialized
		public bool CanSerialize (string sName)
		{
			// This is true only when an element with this name (plus any inline prefix) exists.
			return FindNodeContent (sName) != null;
		}

		#endregion // IPersistBase Implementation

		#region Internals

		// find node and select it as current
		public bool EnterNode (string s)
		{
			// find node
			XmlNode node = FindNode (s);
			if (node == null)
				return false;

			// select now as current
			m_node = node;
			return true;
		}
		public void ExitNode ()
		{
			// Pairs with a successful EnterNode. Calling it without one moves the position above
			// the current element.
			m_node = m_node.ParentNode;
		}

		// serialize an object
		public object SerializeObject (string sName, object objReg, string sType, ObjFlags flags, object objBaseArg)
		{
			XmlNode node, nodeParent;
			bool bAssemblyPushed = false;

			// check for persistance options
			if ((flags & (ObjFlags.PersistInline | ObjFlags.PersistAsChild)) == 0)
			{
				node = FindNode (sName);
				if (node == null)
				{
					// serialize child in case its a base class
					if (objReg != null && (m_eFlags & PersFlags.AlwaysSerialize) == 0)
					{
						IPersistable objCust = objReg as IPersistable;
						if (objCust != null)
							objCust.Serialize (false, m_cCallback);
					}
					return objReg;
				}
				nodeParent = m_node;
			}
			else
			{
				// for inline objects and children, we use the selected node as the node, and the parent node
				// so we push the child, and don't search for it. 
				node = m_node;
				// Inline objects and children read from the current element itself, with no name
				// lookup.
				nodeParent = m_node;
			}

			// create element if necessary
			Type tInit;
			if (objReg == null)
			{
				// check for ID of object type which was not serialized and must be serialized now
				if (sType == null)
				{
					// read explicit type from serialization data
					sType = GetAttributeValue (node, "type");

					// in case its a different assembly - save original
					string sAssembly = GetAttributeValue (node, "assembly");
					if (sAssembly != null)
					{
						// The current assembly is saved so it can be restored once this object is
						// done. Nested objects then resolve types in the named assembly.
						m_stackAssemblies.Push (m_cAssembly);
						m_cAssembly = AssemblyLoader.LoadAssemblyByName (sAssembly, false, (m_eFlags & PersFlags.NoVersioning) != 0);
						bAssemblyPushed = true;
					}
				}
				else
				{
					// assume type is in same assembly
					sType = m_sNamespace + sType;
				}
				tInit = AssemblyLoader.FindType (m_cAssembly, sType);
				if (tInit != null)
					objReg = AssemblyLoader.CreateInstance (tInit);
			}
			else
				tInit = null;

			// only go on when there is an object to fill
			bool bValid = objReg != null;

			// see if serialization is to be performed as contents or as array
			object objArg;
			string sEntry;

			if (bValid && (flags & ObjFlags.PersistContents) != 0)
			{
				// cast to list
				IListPersist objRegListPersist = objReg as IListPersist;
				System.Collections.IList objRegList = objReg as System.Collections.IList;

				// add child elements
				if (objRegListPersist != null)
				{
					// do it
					int nIndexes = objRegListPersist.GetIndexes (out string[] asIndexes);
					// One buffer is reused for every element. t counts how many index attributes
					// were found, and an element missing any of them is skipped.
					int[] anIndex = new int[nIndexes];

					// loop through the xml elements
					foreach (XmlNode nodeContents in node)
					{
						// get the indexes
						int t = 0;
						foreach (string sIndex in asIndexes)
						{
							// get the value and index
							string sIndexVal = GetAttributeValue (nodeContents, sIndex);
							if (sIndexVal == null)
								break;
							anIndex[t++] = Int32.Parse (sIndexVal);
						} // foreach

						// check whether indexes are all there
						if (t != nIndexes)
							continue;

						// push the xml element
						m_node = nodeContents;

						// create the item
						objArg = objRegListPersist.AddNewItem (anIndex);

						// serialize into item
						this.Serialize (null, objArg, null, ObjFlags.PersistAsChild);
					} // foreach
				} // if
				else
				{
					// get the type of the returned incoming item
					if (tInit == null)
						tInit = objReg.GetType ();
					PropertyInfo prop = tInit.GetProperty ("Item");
					if (prop == null)
						bValid = false;
					else
					{
						// The indexer's type decides the item kind. Object means a nested
						// instance, and anything else is parsed from text. The list is cleared, so
						// its contents are replaced rather than appended to.
						Type tItem = prop.PropertyType;
						TypeCode typeItem = Type.GetTypeCode (tItem);

						// start from scratch
						objRegList.Clear ();

						// loop through the xml elements
						foreach (XmlNode nodeContents in node)
						{
							// create the item
							if (typeItem == TypeCode.Object)
							{
								// push the xml element
								m_node = nodeContents;

								// look whether there is an explicit type
								string sItemType = GetAttributeValue (nodeContents, "type");
								if (sItemType != null)
									// we have one - use it
									objArg = AssemblyLoader.CreateInstance (AssemblyLoader.FindType (m_cAssembly, sItemType));
								else
									// create object using item type - use type of item
									objArg = AssemblyLoader.CreateInstance (tItem);

								// serialize into item
								objArg = this.SerializeObject (null, objArg, null, ObjFlags.PersistAsChild, objBaseArg);
							} // if
							else
							{
								// create item by parsing (e.g. string, enums etc.) 
								sEntry = GetContent (nodeContents);
								// Type codes with no case in ConvertString yield null, and such
								// items are left out of the list.
								objArg = ConvertString (typeItem, sEntry);
							} // else

							// add item
							if (objArg != null)
								objRegList.Add (objArg);
						} // foreach
					}
				} // else
			}  // if
			else if (bValid && (flags & ObjFlags.PersistArray) != 0)
			{
				// serialize as array
				Type tVar;
				// With no child elements nMax stays -1, so the array is never resized.
				int nMax = -1;
				Array objRegArray = objReg as Array;
				if (objRegArray == null)
					bValid = false;
				else
				{
					// keep track of the old positions - necessary to copy array in case objReg is null
					tVar = objRegArray.GetType ().GetElementType ();
					ArrayList alist = new ArrayList ();
					ArrayList alistIndex = new ArrayList ();

					// serialize XML file index elements
					int i;
					foreach (XmlNode nodeContents in node)
					{
						// get the index
						try
						{
							// A missing or unparsable index throws and is caught, so that entry
							// goes to slot 0.
							i = Int32.Parse (GetAttributeValue (nodeContents, "index"));
						}
						catch
						{
							// error reading index - discard
							i = 0;
						}

						// keep track
						if (i > nMax)
							nMax = i;
						alistIndex.Add (i);

						// push the xml element
						m_node = nodeContents;

						// check whether there it exists already - else create it
						objArg = null;
						// An existing element is reused when its index is in range. Otherwise a
						// fresh instance is created.
						if (i < objRegArray.Length)
							objArg = objRegArray.GetValue (i);

						// deal with passed in object
						if (objArg == null)
							objArg = AssemblyLoader.CreateInstance (tVar);

						// check for a value type
						if (tVar.IsValueType)
						{
							// get from the converter
							TypeConverter cArg = TypeDescriptor.GetConverter (tVar);
							string sInst = GetContent (nodeContents);
							// Value types are rebuilt from text by their converter. Any existing
							// element value is ignored.
							objArg = cArg.ConvertFrom (sInst);
						} // if
						else if (objArg is String)
						{
							// store directly
							objArg = GetContent (nodeContents);
						} // else if
						else
						{
							// class - serialize it
							objArg = this.SerializeObject (null, objArg, null, ObjFlags.PersistAsChild, objBaseArg);
						}

						// add to list
						alist.Add (objArg);
					}

					// check the size of the array - if passed in array not big enough, grow and pass back
					if (nMax >= objRegArray.Length)
					{
						// create a new array that's bigger
						Array objNew = Array.CreateInstance (tVar, nMax + 1);

						// copy the old array
						objRegArray.CopyTo (objNew, 0);
						// Example: a length-3 array with a highest index of 5 becomes length 6,
						// with the old three copied in. The caller must use the returned object,
						// because the original array is not grown.
						objRegArray = objNew;

						// pass back new object
						objReg = objRegArray;
					}

					// set the items into the array
					int nPos = 0;
					foreach (object obj in alist)
					{
						// Values are stored in document order, so with duplicate indexes the last
						// one wins.
						objRegArray.SetValue (obj, (int)alistIndex[nPos]);
						++nPos;
					}
				}
			} // else if

			if (bValid)
			{
				// serialize members
				IPersistable objCustom = objReg as IPersistable;
				if (objCustom != null)
				{
					// The object reads its members relative to its own element. The reader then
					// returns to the parent.
					m_node = node;

					// prepend base name when persisting inline
					string sBase;
					// Inline names accumulate into a prefix for lookups. For example, base "Axis"
					// plus "Grid" makes the member "Color" be looked up as "AxisGridColor". The
					// previous prefix is restored afterwards.
					if ((flags & ObjFlags.PersistInline) != 0)
					{
						sBase = m_sBase;
						if (m_sBase != null)
							m_sBase += sName;
						else
							m_sBase = sName;
					}
					else
						sBase = null;

					// serialize this object
					objCustom.Serialize (false, this);

					// restore base
					if ((flags & ObjFlags.PersistInline) != 0)
						m_sBase = sBase;
				}

				// restore previous node
				m_node = nodeParent;
			}

			// pop the assemblies - restore original assembly
			if (bAssemblyPushed)
				m_cAssembly = (Assembly)m_stackAssemblies.Pop ();
			// For arrays this may be a new, larger instance and not the one passed in.
			return objReg;
		}

		// find node using name
		private XmlNode FindNode (string sName)
		{
			// exit if no document
			if (m_doc == null)
				return null;

			// build name
			string sFull;
			if (m_sBase != null)
				sFull = m_sBase + sName;
			else
				sFull = sName;

			// find node using name - exit if not present
			foreach (XmlNode node2 in m_node)
			{
				// Element names match without regard to case, and the first match wins.
				if (String.Compare (sFull, node2.Name, true) == 0)
					return node2;
			}
			return null;
		}

		// find node using name
		private string FindNodeContent (string sName)
		{
			XmlNode node = FindNode (sName);
			if (node == null)
				return null;
			return GetContent (node);
		}

		// extract the passed in node's value
		private string GetContent (XmlNode node)
		{
			// InnerText includes all descendant text, and surrounding whitespace is ignored.
			return node.InnerText.Trim ();
		}

		// gets the passed in attribute value
		private string GetAttributeValue (XmlNode node, string sAttribute)
		{
			XmlAttribute attrib = node.Attributes[sAttribute];
			if (attrib != null)
				return attrib.Value;
			return null;
		}

		// converts a string to an item (used for collections and arrays)
		private object ConvertString (TypeCode tc, string s)
		{
			switch (tc)
			{
				case TypeCode.Boolean:
					return Boolean.Parse (s);
				case TypeCode.Byte:
					return Byte.Parse (s);
				case TypeCode.Char:
					return Char.Parse (s);
				case TypeCode.DateTime:
					return DateTime.Parse (s);
				case TypeCode.Decimal:
					return Decimal.Parse (s);
				case TypeCode.Double:
					return Double.Parse (s);
				case TypeCode.Int16:
					return Int16.Parse (s);
				case TypeCode.Int32:
					return Int32.Parse (s);
				case TypeCode.Int64:
					return Int64.Parse (s);
				case TypeCode.SByte:
					return SByte.Parse (s);
				case TypeCode.Single:
					return Single.Parse (s);
				case TypeCode.String:
					return s;
				case TypeCode.UInt16:
					return UInt16.Parse (s);
				case TypeCode.UInt32:
					return UInt32.Parse (s);
				case TypeCode.UInt64:
					return UInt64.Parse (s);
				default:
					return null;
			}
		}

		#endregion // Internals
	}
}
