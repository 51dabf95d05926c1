namespace SysaVo.ChartFX
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Reflection;
	using System.Runtime.Serialization;
	using SysaVo.ChartFX.Base;

	// represents our serialization reader
	sealed internal class BinaryPersistReader : PersistBase, IPersistBase
	{
		#region Instance Variable

		private BinaryReader m_br;    // the file to read
		private ObjectManager m_om;   // our object manager for resolving references
		private string m_sAssembly;
		private string m_sNamespace;
		private string m_sAssemblyPrefix;
		private Assembly m_cAssembly;

		#endregion // Instance Variable

		#region Construction

		public BinaryPersistReader (Stream stream)
		{
			// reading
			m_br = new BinaryReader (stream);
			m_om = new ObjectManager (null, Context);
		}

		#endregion // Construction

		#region IPersistBase Members

		// serialize a boolean
		public bool Serialize (string sName, ref bool b, bool bDefault)
		{
			b = m_br.ReadBoolean ();
			return true;
		}

		// serialize an integer
		public bool Serialize (string sName, ref int n, int nDefault)
		{
			n = m_br.ReadInt32 ();
			return true;
		}

		// serialize a short integer
		public bool Serialize (string sName, ref short n, short nDefault)
		{
			n = m_br.ReadInt16 ();
			return true;
		}

		// serialize a floating point value
		public bool Serialize (string sName, ref double d, double dDefault)
		{
			d = m_br.ReadDouble ();
			return true;
		}

		// serialize a floating point value
		public bool Serialize (string sName, ref float f, float fDefault)
		{
			f = m_br.ReadSingle ();
			return true;
		}

		// serialize a string
		public bool Serialize (string sName, ref string s, string sDefault)
		{
			byte bVal = m_br.ReadByte ();

			if (bVal == (byte)0)
				s = null;
			else
				s = m_br.ReadString ();
			return true;
		}

		// serialize a color
		public bool Serialize (string sName, ref Color clr, Color clrDefault)
		{
			clr = (Color)InnerSerializeObject (sName, clr, "A", 0, 0);
			return true;
		}

		// serialize an image as metafile, bitmap or filename
		public bool Serialize (string sName, ref Image img, ObjFlags flags)
		{
			// read the length
			int nLen = m_br.ReadInt32 ();

			if (img != null)
				img.Dispose ();
			img = null;

			// is it an image
			if (nLen != 0)
			{
				// read the image
				byte[] ab = new byte[nLen];
				m_br.Read (ab, 0, nLen);

				// create a memory stream from the bytes
				MemoryStream mem = new MemoryStream (ab);

				// create the image
				img = Image.FromStream (mem);
			}
			return true;
		}

		// serialize a font
		public object SerializeAsFont (string sName, object objFont, ObjFlags flags)
		{
			object objRes;
			long lRef;
			bool bCreate;			

			// check for a reference
			objRes = InnerFindReference (out bCreate, out lRef);
			if (!bCreate)
				return objRes;

			// standard serialize font
			string[] asFaces;
			float	fSize;
			FontStyle objStyle;
			int		i, nNames;
			
			// read the member variables
			nNames = 0;
			fSize = 8.0f;
			objStyle = 0;
			
			Serialize (sName, ref nNames, 1);
			asFaces = new string [nNames];
			for (i = 0; i < nNames; i++)
			{
				// read it
				string s = null;
				Serialize (sName, ref s, null);
				asFaces[i] = s;
			}
			Serialize (sName, ref fSize, 8.0f);
			objStyle = (FontStyle)Serialize (sName, objStyle, FontStyle.Regular);

			Font font = new Font (asFaces[0], fSize, objStyle, GraphicsUnit.Point);
			m_om.RegisterObject (font, lRef);
			return font;
		}

		// serialize an enum
		public Enum Serialize (string sName, Enum obj, Enum objDefault)
		{
			// read
			uint nVal = m_br.ReadUInt32 ();
			return (Enum)Enum.ToObject (obj.GetType (), nVal);
		}

		// serialize an object
		public object Serialize (string sName, object obj, string sType, ObjFlags flags)
		{
			object objRes;
			long lRef;
			bool bCreate;

			// check for a reference
			objRes = InnerFindReference (out bCreate, out lRef);
			if (!bCreate)
				return objRes;

			// standard serialize object
			if (sType != null)
				flags |= ObjFlags.ExplicitType;
			return InnerSerializeObject (sName, obj, sType, flags, lRef);
		}

		// called before - we read and confirm the signature
		public bool Start (object objMain, string sSignature, PersFlags flagsInit)
		{
			// save the namespace for deserialization - it is resolved
			// on the fly with the object we will end up creating
			// This is based on the Assumption that the main object is in
			// the right assembly
			int		i;
			int		nLen = sSignature.Length;
			byte[]	ab = m_br.ReadBytes (nLen);

			// ensure correct file
			for (i = 0; i < nLen; i++)
			{
				if (ab[i] != (byte)sSignature[i])
					return false;
			}

			m_cAssembly = objMain.GetType().Assembly;
			m_sNamespace = objMain.GetType().Namespace;

			// skip uninteresting info
			m_br.ReadByte ();
			m_br.ReadByte ();
			m_br.ReadInt32 ();

			// read the assembly and namespace names, since they may have changed
			m_sAssembly = m_br.ReadString ();
			m_sAssemblyPrefix = m_br.ReadString ();

			return true;
		}

		// called after - no cleanup necessary
		public void End ()
		{
		}

		public bool CanSerialize (string sName)
		{
			return false;
		}

		#endregion // IPersistBase Members


		#region Internals

		// find a reference in the file
		private object InnerFindReference (out bool bCreate, out long lRef)
		{
			bCreate = true;
			lRef = m_br.ReadInt64 ();
			if (lRef == 0L)
			{
				bCreate = false;
				return null;
			}

			// get the reference from the manager
			object objRef = m_om.GetObject (lRef);
			if (objRef != null)
			{
				bCreate = false;
				return objRef;
			}

			return null;
		}

		// serialize the type of the object
		private Type InnerSerializeType (object objReg, string sName, out bool bCreate, out long lRef)
		{
			// assume tyep is to be created
			bCreate = true;

			// read the type
			lRef = m_br.ReadInt64 ();
			if (lRef == 0L)
				return null;

			Type t = (Type)m_om.GetObject (lRef);
			bool bAssembly = m_br.ReadBoolean ();

			// resolve the type		
			if (t == null)
			{
				if (bAssembly)
				{
					// read reference for the assembly
					long lRefAssembly = m_br.ReadInt64 ();
					Assembly cData = (Assembly)m_om.GetObject (lRefAssembly);

					// resolve the assembly reference
					if (cData == null)
					{
						// read the assembly name
						string sData = m_br.ReadString ();

						// resolve assembly from its simple name
						if (sData == string.Empty || sData == m_sAssembly)
							cData = m_cAssembly;
						else
						{
							cData = AssemblyLoader.LoadAssemblyByName (sData, false, (PersistFlags & PersFlags.NoVersioning) != 0);
							if (cData == null)
								return null;
						}

						// register the data with the manager
						m_om.RegisterObject (cData, lRefAssembly);
					}

					// read the class namespace
					string sNamespace = m_br.ReadString ();

					// read the class name
					string sName2 = m_br.ReadString ();

					// map the stored namespace prefix to the current namespace
					if (cData == m_cAssembly)
						sNamespace = sNamespace.Replace (m_sAssemblyPrefix, m_sNamespace);

					// create the type from among the types the assembly knows
					t = cData.GetType (sNamespace + sName2);
				}
				else if (objReg != null)
					// use the type of the object itself
					t = objReg.GetType ();
				else
					// use the existing type with the same name
					t = m_cAssembly.GetType (m_sNamespace + "." + sName);

				// register the data with the manager
				m_om.RegisterObject (t, lRef);
				bCreate = true;
			}
			else
				bCreate = false;

			return t;
		}

		// serialize the type of the object
		private Type InnerSerializeType ()
		{
			bool bDummy;
			long lDummy;
			return InnerSerializeType (null, null, out bDummy, out lDummy);
		}

		// serialize the items in a collection
		private void SerializeCollectionArg (object objMain)
		{
			System.Collections.IList objMainList = objMain as System.Collections.IList;

			// check for plain list
			if (objMainList != null)
			{
				// read the key type
				TypeCode typeKey = (TypeCode)m_br.ReadInt16 ();

				// start from scratch
				objMainList.Clear ();

				// serialize each item of the IList
				for (;;)
				{
					object objArg;

					// check for more items
					if (m_br.ReadByte () == 0)
						break;

					// get the item
					if (typeKey != TypeCode.Object)
						objArg = InnerSerializeBasicObject (null, null, typeKey, false);
					else
						objArg = this.Serialize (null, null, null, 0);

					// add to list
					objMainList.Add (objArg);
				}
				return;
			}

			// check for a custom list
			IListPersist objMainListPersist = objMain as IListPersist;
			if (objMainListPersist == null)
				return;

			// read the key type
			TypeCode typeKeyPersist = (TypeCode)m_br.ReadInt16 ();

			// start doing this from scratch
			objMainListPersist.Clear ();

			// serialize each item of the IListPersist
			for (;;)
			{
				object objArg;
				int[] anIndex;

				// check for more items
				if (m_br.ReadByte () == 0)
					break;

				// get the item
				anIndex = (int[])this.Serialize (null, null, null, ObjFlags.PersistArray);
				if (typeKeyPersist != TypeCode.Object)
					objArg = InnerSerializeBasicObject (null, null, typeKeyPersist, false);
				else
					objArg = this.Serialize (null, null, null, 0);

				// add to list
				objMainListPersist.AddNewItem (anIndex, objArg);
			}
		}

		// serialize an array of objects
		private object SerializeArray (Array objMain, ObjFlags flags)
		{
			// find out whether base type should be serialized
			bool bBase = m_br.ReadBoolean ();

			// serializing a base type
			Type tBase;
			TypeCode typeBase;
			if (bBase)
			{
				typeBase = (TypeCode)m_br.ReadInt16 ();
				if (typeBase == TypeCode.Object)
				{
					tBase = InnerSerializeType ();
					typeBase = Type.GetTypeCode (tBase);
				}
				else
					tBase = TypeFromCode (typeBase);
			}
			else
			{
				tBase = null;
				typeBase = TypeCode.Object;
			}

			// size of array
			int nSetLength;
			m_br.ReadInt32 ();

			// create the final object (set length is the length of the array, which may be different)
			nSetLength = m_br.ReadInt32 ();
			Array objNew = Array.CreateInstance (tBase, nSetLength);

			// read the objects
			switch (typeBase)
			{
				case TypeCode.Int32:
				{
					// optimized code for integers in array
					int[] anNew = (int[])objNew;
					for (int i = 0; i < nSetLength; i++)
						anNew [i] = m_br.ReadInt32 ();
					break;
				}
				case TypeCode.Double:
				{
					// optimized code for doubles in array
					double[] anNew = (double[])objNew;
					for (int i = 0; i < nSetLength; i++)
						anNew [i] = m_br.ReadDouble ();
					break;
				}
				default:
				{
					for (int i = 0; i < nSetLength; i++)
					{
						object objMemb = null;
						if ((flags & ObjFlags.ReuseItems) != 0 &&
							objMain != null && i < objMain.Length)
							objMemb = objMain.GetValue (i);
						objNew.SetValue (InnerSerializeBasicObject (objMemb, null, TypeCode.Empty, true), i);
					}
					break;
				}
			}
			return objNew;
		}

		//------------------------------------------------
		// Optimized serialization for certain basic types
		//------------------------------------------------
		private Color InnerSerializeColor ()
		{
			// optimized for custom colors
			short sCustom = m_br.ReadInt16 ();
			byte a, r, g, b;  
			switch (sCustom)
			{
				case (short)-2:	// Color.Empty
					return Color.Empty;
				
				case (short)-1:
					a = m_br.ReadByte();   
					r = m_br.ReadByte();
					g = m_br.ReadByte();
					b = m_br.ReadByte();
					if (a <= 0)
						return Color.Transparent;
					return Color.FromArgb (a, r, g, b);

				default:
					return Color.FromKnownColor ((KnownColor)sCustom);
			} // switch
		}

		// optimized serialization for Point
		private Point InnerSerializePoint ()
		{
			// x and y coordinates
			int nX = m_br.ReadInt32 ();
			int nY = m_br.ReadInt32 ();
			return new Point (nX, nY); 
		}

		// serialize an object
		private object InnerSerializeObject (string sName, object objReg, string sType, ObjFlags flags, long lRef)
		{
			long lRefType;
			bool bCreate;

			// serialize a byte to determine what to do
			byte b = m_br.ReadByte ();

			switch (b)
			{
				// preexisting in graph
				case 5:
				{
					// we must have an existing type given for this to be correct
					return objReg;
				}

				// optimized basic objects
				case 1:
				{
					// deserialize the type
					byte bw = m_br.ReadByte ();
					switch (bw)
					{
						case 1:		// color
							return InnerSerializeColor ();

						case 4:		// point
							return InnerSerializePoint ();

						default:
							return null;
					} // switch
				}

				// array optimized
				case 4:
				{
					// serialize as an array
					return SerializeArray (objReg as Array, flags);
				}

				default:
				{
					// serialize the type
					Type t = InnerSerializeType (objReg, sType, out bCreate, out lRefType);
					if (t == null && objReg == null)
						return null;

					// also create if the flags say so
					object objSer;
					if (objReg == null || (flags & ObjFlags.ForceCreation) != 0)
					{
						// create instance of class to serialize itself
						objSer = AssemblyLoader.CreateInstance (t);
						if (objSer == null)
							throw new Exception ("Can't create serialized class: " + t.ToString ());
					}
					else
						objSer = objReg;
					if (objSer == null && objReg != null)
						objSer = objReg;
						
					// save in manager
					if (lRef != 0L)
						m_om.RegisterObject (objSer, lRef);

					// serialize the collection items
					if (b == 2)
					{
						SerializeCollectionArg (objSer);

						// read the next byte = custom content
						b = m_br.ReadByte ();
					}

					// determine the serialization type
					switch (b)
					{
						// custom serialization
						case 0:
						{
							IPersistable objCustom = objSer as IPersistable;
							if (objCustom != null)
							{
								// call custom serialization
								objCustom.Serialize (false, this);
							}
							break;
						} // case

						// custom collection arguments
						case 2:
						{
							System.Collections.IList objSerialListSer = objSer as System.Collections.IList;
							if (objSerialListSer != null)
							{
								// serialize each one of them
								int nIndex = 0;
								for (;;)
								{
									// check next
									byte bNext = m_br.ReadByte ();
									if (bNext == 0)
										break;

									// read the item
									object obj = Serialize (nIndex.ToString (), null, null, 0);
									objSerialListSer.Add (obj);
									++nIndex;
								} // for
								return objSer;
							} // if
							break;
						} // case
					} // switch

					// if it is an IDeserializationCallback, notify it
					IDeserializationCallback objDeser = objSer as IDeserializationCallback;
					if (objDeser != null)
						objDeser.OnDeserialization (null);

					return objSer;
				} // case default
			} // switch
		}

		//------------------------------------------------------------------------
		// Basic deserialization where types are either serialized or non existent
		//------------------------------------------------------------------------
		private object InnerSerializeBasicObject (object objReg, string sName, TypeCode type, bool bContent)
		{
			// check for a header
			if (bContent)
				type = (TypeCode)m_br.ReadInt16 ();

			// handle special types
			if (type == TypeCode.Object)
			{
				// determine if object is an enum, regular object, array or point
				byte b = m_br.ReadByte ();
				switch (b)
				{
					// enum
					case 0:
					{
						// deserialize the enum type followed by its value
						bool bCreate;
						long lDummy;
						Type t = InnerSerializeType (objReg, null, out bCreate, out lDummy);
						return Enum.ToObject (t, InnerSerializeBasicObject (null, sName, TypeCode.Empty, true));
					}

					// object
					case 1:
					{
						// serialize the object
						return InnerSerializeObject (sName, objReg, null, 0, 0);
					}

					// array
					case 3:
					{
						// serialize the elements
						return SerializeArray (null, 0);
					} // case ARRAY

					// point
					case 4:
					{
						// deserialize a point
						return InnerSerializePoint ();
					} // case POINT
					default:
					{
						// use regular serialization for null type
						return Serialize (sName, objReg, null, 0);
					}
				} // switch
			} // if

			switch (type)
			{
				case TypeCode.Boolean:
					return m_br.ReadBoolean ();
				case TypeCode.Byte:
					return m_br.ReadByte ();
				case TypeCode.Char:
					return m_br.ReadChar ();
				case TypeCode.DateTime:
				{
					double dt = m_br.ReadDouble ();
					return ChartHelpers.DateFromOle (dt);
				}
				case TypeCode.Decimal:
					return m_br.ReadDecimal ();
				case TypeCode.DBNull:
					return null;
				case TypeCode.Double:
					return m_br.ReadDouble ();
				case TypeCode.Empty:
					return null;
				case TypeCode.Int16:
					return m_br.ReadInt16 ();
				case TypeCode.Int32:
					return m_br.ReadInt32 ();
				case TypeCode.Int64:
					return m_br.ReadInt64 ();
				case TypeCode.SByte:
					return m_br.ReadSByte ();
				case TypeCode.Single:
					return m_br.ReadSingle ();
				case TypeCode.String:
					return m_br.ReadString ();
				case TypeCode.UInt16:
					return m_br.ReadUInt16 ();
				case TypeCode.UInt32:
					return m_br.ReadUInt32 ();
				case TypeCode.UInt64:
					return m_br.ReadUInt64 ();
				default:
					return null;
			}
		}

		#endregion // Internals
	}
}
