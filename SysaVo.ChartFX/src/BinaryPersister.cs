/*
 * Writes a chart object graph to a stream in a compact binary layout through a BinaryWriter. Start
 * writes a header and records the root object's assembly. IPersistable objects then push their
 * fields through the Serialize overloads, which write raw values with no names or defaults.
 * Objects, types and assemblies draw ids from one ObjectIDGenerator, so the first reference to one
 * writes its body or name and later references write only the id. WriteObject, WriteList,
 * WriteArray and WriteValue call one another recursively, and each puts a marker byte or a
 * TypeCode before its payload.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Reflection;
using SysaVo.ChartFX.Base;
using System.Drawing;
using System.Drawing.Imaging;

namespace SysaVo.ChartFX
{
	//-----------------------------------------------------------------//
	internal class PersistBase
	{
		protected const long NullLongValue = 0;
		protected const byte KindPrimitive = 1;
		protected const byte KindNone = 0;
		protected const byte KindZero = 0;
		protected const byte KindOne = 1;
		protected const byte KindTwo = 2;
		protected const byte KindThree = 3;
		protected const byte MarkerNone = 0;
		protected const byte MarkerOne = 1;
		protected const byte MarkerTwo = 2;
		protected const byte MarkerThree = 3;
		protected const byte MarkerFour = 4;
		protected const byte MarkerFive = 5;
		protected const byte FlagNone = 0;
		protected const byte FlagOne = 1;
		protected const byte FlagFour = 4;

		/// <summary>
		/// Lazily filled two-entry cache holding the runtime types of SerializationInfo and
		/// StreamingContext, built on the first read of SerializationTypes.
		/// </summary>
		protected Type[] CachedTypes;

		private Type[] SerializationTypes
		{
			get
			{
				if (CachedTypes == null) {
					CachedTypes = new Type[2];
					// A throwaway SerializationInfo for this object's type is built only to take
					// its Type; Context.GetType() gives StreamingContext whatever value the field
					// holds.
					SerializationInfo info = new SerializationInfo(GetType(), FormatterConverterInstance);
					CachedTypes[0] = info.GetType();
					CachedTypes[1] = Context.GetType();
				}
				return CachedTypes;
			}
		}

		protected FormatterConverter Converter;

		private IFormatterConverter FormatterConverterInstance
		{
			get
			{
				// Created on first use and reused for every later request.
				if (Converter == null) {
					Converter = new FormatterConverter();
				}
				return Converter;
			}
		}

		protected StreamingContext Context;

		/// <summary>
		/// Of these flags, only WantQualified is read in this class, by AssemblyName.
		/// </summary>
		protected PersFlags PersistFlags;

		public PersFlags Flags
		{
			get
			{
				return PersistFlags;
			}
			set
			{
				PersistFlags = value;
			}
		}

		protected uint FileMaskBits;

		public uint FileMask
		{
			get
			{
				return FileMaskBits;
			}
			set
			{
				FileMaskBits = value;
			}
		}

		protected int Version;

		public int FileVersion
		{
			get
			{
				return Version;
			}
			set
			{
				Version = value;
			}
		}

		/// <summary>
		/// Maps a TypeCode to its CLR type for the listed codes only; any other code, such as
		/// String, Single or Object, yields null.
		/// </summary>
		protected Type TypeFromCode(TypeCode code)
		{
			switch (code) {
				case TypeCode.Boolean:
					return typeof(bool);
				case TypeCode.Byte:
					return typeof(byte);
				case TypeCode.Char:
					return typeof(char);
				case TypeCode.DateTime:
					return typeof(DateTime);
				case TypeCode.Decimal:
					return typeof(decimal);
				case TypeCode.Double:
					return typeof(double);
				case TypeCode.Int16:
					return typeof(short);
				case TypeCode.Int32:
					return typeof(int);
				case TypeCode.Int64:
					return typeof(long);
			}
			return null;
		}

		/// <summary>
		/// Returns the full display name when WantQualified is set, otherwise only the text before
		/// the first comma; e.g. "Name, Version=..., Culture=..." becomes "Name".
		/// </summary>
		protected string AssemblyName(Assembly assembly)
		{
			string name = assembly.FullName;
			if ((PersistFlags & PersFlags.WantQualified) == 0) {
				int comma = name.IndexOf(',');
				if (comma != -1)
					name = name.Substring(0, comma);
			}
			return name;
		}
	}

	//-----------------------------------------------------------------//
	internal sealed class BinaryPersister : PersistBase, IPersistBase
	{
		private BinaryWriter writer;
		/// <summary>
		/// One generator numbers objects, types and assemblies alike, so all three share one id
		/// sequence and each is written in full only on first sight.
		/// </summary>
		private ObjectIDGenerator idGenerator;
		/// <summary>
		/// Set by Start; WriteType writes an empty string in place of this assembly's name.
		/// </summary>
		private Assembly mainAssembly;

		public BinaryPersister(Stream stream) 
		{
			writer = new BinaryWriter(stream);

			idGenerator = new ObjectIDGenerator();
		}

		/// <summary>
		/// The scalar overloads write the value raw in BinaryWriter's fixed-size little-endian
		/// form; name and default are ignored and the ref value is not changed.
		/// </summary>
		public bool Serialize(string sName, ref bool b, bool bDefault) { writer.Write(b); return true; }
		public bool Serialize(string sName, ref int n, int nDefault) { writer.Write(n); return true; }
		public bool Serialize(string sName, ref short n, short nDefault) { writer.Write(n); return true; }
		public bool Serialize(string sName, ref double d, double dDefault) { writer.Write(d); return true; }
		public bool Serialize(string sName, ref float f, float fDefault) { writer.Write(f); return true; }

		public bool Serialize(string sName, ref string s, string sDefault)
		{
			// One presence byte, 0 for null or 1 otherwise, then the length-prefixed string only
			// when non-null, so null and empty strings stay distinct.
			byte kind = KindNone;
			if (s != null)
				kind = KindOne;

			writer.Write(kind);

			if (s != null)
				writer.Write(s);

			return true;
		}

		public bool Serialize(string sName, ref Color clr, Color clrDefault)
		{
			// Two leading bytes of 1, then a short selector: -2 for Color.Empty, the KnownColor
			// code for system colors, or -1 followed by A, R, G, B bytes. For example,
			// FromArgb(255, 10, 20, 30) writes -1, 255, 10, 20, 30; named non-system colors such
			// as Color.Red also take the ARGB form.
			writer.Write((byte)1);
			writer.Write((byte)1);
			if (clr == Color.Empty)
				writer.Write((short)-2);
			else if (clr.IsSystemColor)
				writer.Write((short)clr.ToKnownColor());
			else {
				writer.Write((short)-1);
				writer.Write(clr.A);
				writer.Write(clr.R);
				writer.Write(clr.G);
				writer.Write(clr.B);
			}

			return true;
		}

		public bool Serialize(string sName, ref Image img, ObjFlags flags)
		{
			// Encodes the image into memory in its own format, retrying as PNG if that save
			// throws, then writes an int byte count and the bytes; null writes a count of 0.
			if (img != null) {
				MemoryStream stm = new MemoryStream();

				try {
					img.Save(stm, img.RawFormat);
				}
				catch(Exception) {
					img.Save(stm, ImageFormat.Png);
				}

				byte[] bytes = stm.ToArray();

				writer.Write(bytes.Length);
				writer.Write(bytes);
			}
			else
				writer.Write(0);

			return true;
		}

		public object SerializeAsFont(string sName, object objFont, ObjFlags flags)
		{
			// The fields follow the id only the first time this font instance is seen, so a shared
			// font is stored once: a version int of 1, the face name, the size in points as a
			// float, and the style through the enum overload.
			if (WriteObjectId(objFont)) {
				Font fnt = (Font)objFont;
				FontStyle nStyle = fnt.Style;
				string sName2 = fnt.Name;
				float fSize = fnt.SizeInPoints;

				int nVersion = 1;

				this.Serialize(sName, ref nVersion, 1);
				this.Serialize(sName, ref sName2, null);
				this.Serialize(sName, ref fSize, 8);
				this.Serialize(sName, nStyle, FontStyle.Regular);
			}
			return objFont;
		}

		public System.Enum Serialize(string sName, System.Enum obj, System.Enum objDefault)
		{
			// The enum's numeric value, taken from its "D" string, is written as a four-byte uint;
			// e.g. FontStyle.Bold | FontStyle.Italic gives "3" and writes 3.
			string s = obj.ToString("D");
			writer.Write(uint.Parse(s));
			return obj;
		}

		public object Serialize(string sName, object obj, string sType, ObjFlags flags)
		{
			// Object id first, then the body only on first sight. A non-null sType marks the type
			// as explicit, so WriteType records only its id and no name.
			if (WriteObjectId(obj)) {
				if (sType != null)
					flags |= ObjFlags.ExplicitType;
				WriteObject(sName, obj, flags);
			}

			return obj;
		}

		public bool Start(object objMain, string sSignature, PersFlags flagsInit)
		{
			byte	nFlags = 0;
			byte	nApp = 0;
			int		nRev = 0;

			// Header: the signature characters with no length prefix, a zero flags byte, a zero
			// app byte and a zero int revision, then the root's assembly name and namespace. Start
			// has to run before any object is written, because WriteType compares against
			// mainAssembly.
			writer.Write(sSignature.ToCharArray());
			writer.Write(nFlags);
			writer.Write(nApp);
			writer.Write(nRev);

			mainAssembly = objMain.GetType().Assembly;
			writer.Write(AssemblyName(mainAssembly));
			writer.Write(objMain.GetType().Namespace);

			return true;
		}

		public void End() {}
		public bool CanSerialize(string sName) { return true; }

		private bool WriteObjectId(object obj)
		{
			// Writes 0 for null and returns false. Otherwise it writes the generator's id and
			// returns true only the first time this instance is seen, which is what lets callers
			// write each body once.
			if (obj == null) {
				writer.Write(NullLongValue);
				return false;
			}

			long id;
			bool firstTime = false;

			id = idGenerator.GetId(obj, out firstTime);
			writer.Write(id);

			return firstTime;
		}

		private bool WriteType(Type type, out long id, ObjFlags flags)
		{
			long assemblyId;
			bool firstTime;
			bool writeName;
			bool assemblyFirstTime;

			// Writes the type id and a bool telling whether a name follows; the name data itself
			// appears only on the type's first sighting and only when ExplicitType is clear. The
			// return value reports that first sighting.
			id = idGenerator.GetId(type, out firstTime);
			writer.Write(id);
			if (id == NullLongValue) {
				return true;
			}

			writeName = (flags & ObjFlags.ExplicitType) == 0;
			writer.Write(writeName);

			if (firstTime) {
				if (writeName) {
					Assembly assembly = type.Assembly;

					assemblyId = idGenerator.GetId(assembly, out assemblyFirstTime);
					writer.Write(assemblyId);

					// The assembly id is always written, but its name only on first sight, and as
					// an empty string for the main assembly.
					if (assemblyFirstTime) {
						if (assembly == mainAssembly)
							writer.Write(string.Empty);
						else
							writer.Write(AssemblyName(assembly));
					}

					string nameSpace = type.Namespace;
					writer.Write(nameSpace);

					// Keeps the leading dot and any nested part: FullName "Ns.Outer+Inner" in
					// namespace "Ns" writes ".Outer+Inner".
					string typeName = type.FullName.Substring(nameSpace.Length);
					writer.Write(typeName);
				}
			}
			return firstTime;
		}

		private bool WriteTypeOnly(Type type)
		{
			long id;
			return WriteType(type, out id, (ObjFlags)0);
		}

		private void WriteList(Type type, object obj)
		{
			IEnumerable items = obj as IEnumerable;
			IListPersist listPersist = obj as IListPersist;

			if (items != null) {
				Type itemType;
				TypeCode itemCode;

				// The item TypeCode comes from an int indexer named Item, or Object when there is
				// none. Each item is preceded by a 1 byte, and a 0 byte follows the last. A
				// non-enumerable obj writes nothing, not even the code.
				PropertyInfo itemProperty = type.GetProperty("Item", new Type[]{typeof(int)});
				if (itemProperty != null) {
					itemType = itemProperty.PropertyType;
					itemCode = Type.GetTypeCode(itemType);
				}
				else {
					itemType = null;
					itemCode = TypeCode.Object;
				}
				writer.Write((short)itemCode);
			
				int count = 0;
				object value;
				int[] indexes;

				foreach (object item in items) {
					writer.Write(FlagOne);
					value = item;
					// An IListPersist owner may turn the enumerated item into index coordinates
					// plus the value to store; those indexes go out as a persisted int array
					// before the value.
					if (listPersist != null) {
						listPersist.EnumaratedItemToIndex(item, out indexes, out value);
						if (indexes != null)
							Serialize(null, indexes, null, ObjFlags.PersistArray);
					}

					// Object-typed items go through the id path with their ordinal as the name;
					// typed items are written raw with no TypeCode, since the list header already
					// carries it.
					if (itemCode == TypeCode.Object)
						Serialize(count.ToString(), value, null, ObjFlags.None);
					else
						WriteValue(value, itemType, null, false);
				
					count++;
				}
				writer.Write(FlagNone);
			}
		}

		private void WriteArray(Type type, object obj)
		{
			Type elementType;
			TypeCode elementCode;
			int i, length;

			Array array = (Array)obj;

			// Layout: a has-element-type bool, the element TypeCode (plus the element type when it
			// is Object), a rank fixed at 1, the first-dimension length, then the elements.
			bool hasElementType = type.HasElementType;
			writer.Write(hasElementType);
			if (hasElementType) {
				elementType = type.GetElementType();
				elementCode = Type.GetTypeCode(elementType);
				writer.Write((short)elementCode);
				if (elementCode == TypeCode.Object)
					WriteTypeOnly(elementType);
			}
			else {
				elementType = null;
				elementCode = TypeCode.Object;
			}

			length = 1;
			writer.Write(length);

			length = array.GetLength(0);
			writer.Write(length);

			int[] intValues;
			double[] doubleValues;
			// Int and double arrays take a fast path through a direct cast. Other elements go
			// through WriteValue, which writes a TypeCode per element only when the element type
			// was recorded.
			switch (elementCode) {
				case TypeCode.Int32:
					intValues = (int[])obj;
					for (i = 0; i < length; i++)
						writer.Write(intValues[i]);
					break;

				case TypeCode.Double:
					doubleValues = (double[])obj;
					for (i = 0; i < length; i++)
						writer.Write(doubleValues[i]);
					break;

				default:
					foreach (object element in array)
						WriteValue(element, elementType, null, hasElementType);
					break;
			}
		}

		private void WriteObject(string name, object obj, ObjFlags flags)
		{
			long typeId;
			bool isObjectAlreadyInList = false;

			Type type = obj.GetType();
			// AsList writes marker 2, the type and the list items, then carries on, so an
			// IPersistable list also writes its own fields without repeating the type.
			if ((flags & ObjFlags.AsList) != 0) {
				writer.Write(KindTwo);
				WriteType(type, out typeId, flags);
				isObjectAlreadyInList = true;
				WriteList(type, obj);
			}

			// PersistArray writes marker 4 and the array, then stops.
			if ((flags & ObjFlags.PersistArray) != 0) {
				writer.Write(FlagFour);
				WriteArray(type, obj);
				return;
			}

			IPersistable pers = obj as IPersistable;

			// IPersistable gets marker 0, its type and its own fields through Serialize(true,
			// this). A non-persistable list ends with 3; anything else writes only 5 and carries
			// no data.
			if (pers != null) {
				writer.Write(KindNone);

				if (!isObjectAlreadyInList)
					WriteType(type, out typeId, flags);

				pers.Serialize(true, this);
			}
			else if ((flags & ObjFlags.AsList) != 0) {
				writer.Write(KindThree);
			}
			else {
				writer.Write(MarkerFive);
			}
		}

		private void WriteValue(object value, Type type, string name, bool writeCode)
		{
			TypeCode code;

			// Null maps to TypeCode.Empty and writes only the code, if asked. A non-null type
			// argument wins over the value's runtime type.
			if (value == null) {
				code = TypeCode.Empty;
			}
			else {
				if (type == null)
					type = value.GetType();
				code = Type.GetTypeCode(type);
			}

			if (writeCode) 
				writer.Write((short)code);

			switch (code) {
				case TypeCode.Object:
					// Enums write marker 0, the enum type, then the value under the underlying
					// type, writing the code again if writeCode is set.
					if (type.IsEnum) {
						writer.Write(FlagNone);
						WriteTypeOnly(type);
						WriteValue(value, type.GetEnumUnderlyingType(), name, writeCode);
					}
					else if (type.IsValueType) {
						// Color and Point get compact forms: marker 1 plus the Color overload, or
						// marker 4 plus X and Y ints. Other structs write marker 1 followed by
						// WriteObject.
						if (value is Color) {
							Color color = (Color)value;
							writer.Write(FlagOne);
							this.Serialize(name, ref color, Color.Empty);
						}
						else if (value is Point) {
							Point point = (Point)value;
							writer.Write((byte)FlagFour);
							writer.Write(point.X);
							writer.Write(point.Y);
						}
						else {
							writer.Write((byte)FlagOne);
							WriteObject(name, value, ObjFlags.None);
						}
					}
					else if (type.IsArray) {
						// Arrays write marker 3 and go inline; reference types write marker 2 and
						// go through the id path, so a repeated reference writes only its id.
						writer.Write((byte)KindThree);
						WriteArray(type, value);
					}
					else {
						writer.Write((byte)KindTwo);
						this.Serialize(name, value, null, ObjFlags.None);
					}
					break;

				case TypeCode.Boolean:
					writer.Write((bool)value);
					break;

				case TypeCode.Byte:
					writer.Write((byte)value);
					break;

				case TypeCode.Char:
					writer.Write((char)value);
					break;

				case TypeCode.DateTime:
					DateTime date = (DateTime)value;
					// Stored as whatever ChartHelpers.DateToOle returns for the date, not as the
					// DateTime itself.
					writer.Write(ChartHelpers.DateToOle(ref date));
					break;

				case TypeCode.Decimal:
					writer.Write((decimal)value);
					break;

				case TypeCode.Double:
					writer.Write((double)value);
					break;

				case TypeCode.Int16:
					writer.Write((short)value);
					break;

				case TypeCode.Int32:
					writer.Write((int)value);
					break;

				case TypeCode.Int64:
					writer.Write((long)value);
					break;

				case TypeCode.SByte:
					writer.Write((sbyte)value);
					break;

				case TypeCode.Single:
					writer.Write((float)value);
					break;

				case TypeCode.String:
					writer.Write((string)value);
					break;

				case TypeCode.UInt16:
					writer.Write((ushort)value);
					break;

				case TypeCode.UInt32:
					writer.Write((uint)value);
					break;

				case TypeCode.UInt64:
					writer.Write((ulong)value);
					break;
			}
		}
	}
}
