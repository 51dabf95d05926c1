/*
 * Three IPersistBase implementations that follow the same call pattern as the binary writer.
 * DefaultPersister sets every value to its supplied default and walks IPersistable children with
 * false, which resets a graph in place. InfoPersister copies each named value into a
 * SerializationInfo. InfoReader reads those values back and returns false with the default when an
 * entry is missing. Both Info classes pass images and fonts through the object overload with an
 * explicit type name.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.Serialization;
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	//-----------------------------------------------------------------//
	internal sealed class DefaultPersister : IPersistBase
	{
		/// <summary>
		/// Each ref overload overwrites the caller's value with the default, so a persistable's own
		/// Serialize call resets its fields.
		/// </summary>
		public bool Serialize(string sName, ref bool b, bool bDefault) { b = bDefault; return true; }
		public bool Serialize(string sName, ref int n, int nDefault) { n = nDefault; return true; }
		public bool Serialize(string sName, ref short n, short nDefault) { n = nDefault; return true; }
		public bool Serialize(string sName, ref double d, double dDefault) { d = dDefault; return true; }
		public bool Serialize(string sName, ref float f, float fDefault) { f = fDefault; return true; }
		public bool Serialize(string sName, ref string s, string sDefault) { s = sDefault; return true; }
		public bool Serialize(string sName, ref Color clr, Color clrDefault) { clr = clrDefault; return true; }
		/// <summary>
		/// Images and fonts are left as they are; enums come back as the default.
		/// </summary>
		public bool Serialize(string sName, ref System.Drawing.Image img, ObjFlags flags) { return true; }
		public object SerializeAsFont(string sName, object objFont, ObjFlags flags) { return objFont; }
		public System.Enum Serialize(string sName, System.Enum obj, System.Enum objDefault) { return objDefault; }
		public object Serialize(string sName, object obj, string sType, ObjFlags flags) 
		{
			// Nested IPersistable objects are visited with false, so defaults reach the whole
			// graph; other objects pass through untouched.
			if (obj != null) {
				IPersistable persObj = obj as IPersistable;
				if (persObj != null)
					persObj.Serialize(false, this);
			}
			return obj; 
		}

		/// <summary>
		/// Starts as BaseEquals; mask and version start at zero.
		/// </summary>
		private PersFlags flags = PersFlags.BaseEquals;
		public PersFlags Flags { get { return flags; } set { flags = value; } }
	
		private uint fileMask = 0;
		public uint FileMask { get { return fileMask; } set { fileMask = value; } }

		private int fileVersion = 0;
		public int FileVersion { get { return fileVersion; } set { fileVersion = value; } }

		public bool Start(object objMain, string sSignature, PersFlags flagsInit) { return true; }
		public void End() { }
		public bool CanSerialize(string sName) { return true; }
	}

	//-----------------------------------------------------------------//
	internal sealed class InfoPersister : IPersistBase
	{
		private SerializationInfo info;
		private StreamingContext context;
		private PersFlags flags;
		private uint fileMask;
		private int fileVersion;

		public InfoPersister(SerializationInfo info, StreamingContext context)
		{
			this.info = info;
			this.context = context;
		}

		/// <summary>
		/// Each value is added under its name and the default is ignored;
		/// SerializationInfo.AddValue throws if a name is added twice, so names must be unique
		/// within one info.
		/// </summary>
		public bool Serialize(string sName, ref bool b, bool bDefault) { info.AddValue(sName, b); return true; }
		public bool Serialize(string sName, ref int n, int nDefault) { info.AddValue(sName, n); return true; }
		public bool Serialize(string sName, ref short n, short nDefault) { info.AddValue(sName, n); return true; }
		public bool Serialize(string sName, ref double d, double dDefault) { info.AddValue(sName, d); return true; }
		public bool Serialize(string sName, ref float f, float fDefault) { info.AddValue(sName, f); return true; }
		public bool Serialize(string sName, ref string s, string sDefault) { info.AddValue(sName, s); return true; }
		public bool Serialize(string sName, ref Color clr, Color clrDefault) { info.AddValue(sName, clr); return true; }
		/// <summary>
		/// Image and font are stored as plain objects under their names; the type string matters
		/// only to InfoReader.
		/// </summary>
		public bool Serialize(string sName, ref System.Drawing.Image img, ObjFlags flags) { Serialize(sName, img, "System.Drawing.Image", flags); return true; }
		public object SerializeAsFont(string sName, object objFont, ObjFlags flags) { Serialize(sName, objFont, "System.Drawing.Font", flags); return objFont; }

		public System.Enum Serialize(string sName, System.Enum obj, System.Enum objDefault)
		{
			info.AddValue(sName, obj);
			return obj;
		}

		public System.Enum SelectEnum(string name, System.Enum value, System.Enum defaultValue, bool isDefault)
		{
			// Returns the value unchanged whatever isDefault says.
			return value;
		}

		public object Serialize(string sName, object obj, string sType, ObjFlags flags)
		{
			info.AddValue(sName, obj);
			return obj;
		}

		public PersFlags Flags { get { return flags; } set { flags = value; } }
		public uint FileMask { get { return fileMask; } set { fileMask = value; } }
		public int FileVersion { get { return fileVersion; } set { fileVersion = value; } }

		public bool Start(object objMain, string sSignature, PersFlags flagsInit) { return true; }
		public void End() { }
		public bool CanSerialize(string sName) { return true; }
	}

	//-----------------------------------------------------------------//
	internal sealed class InfoReader : IPersistBase
	{
		private SerializationInfo info;
		private StreamingContext context;

		private Assembly assembly;

		public InfoReader(SerializationInfo info, StreamingContext context)
		{
			this.info = info;
			this.context = context;
			// The assembly holding this class, which the object overload searches first.
			assembly = Assembly.GetExecutingAssembly();
		}

		public bool Serialize(string sName, ref bool b, bool bDefault)
		{
			// Each typed getter throws SerializationException when the name is absent. That case
			// yields the default and false, so callers can tell stored values from defaulted ones.
			try {
				b = info.GetBoolean(sName);
				return true;
			}
			catch(SerializationException) {
				b = bDefault;
				return false;
			}
		}
		public bool Serialize(string sName, ref int n, int nDefault)
		{
			try {
				n = info.GetInt32(sName);
				return true;
			}
			catch(SerializationException) {
				n = nDefault;
				return false;
			}
		}
		public bool Serialize(string sName, ref short n, short nDefault)
		{
			try {
				n = info.GetInt16(sName);
				return true;
			}
			catch(SerializationException) {
				n = nDefault;
				return false;
			}
		}
		public bool Serialize(string sName, ref double d, double dDefault)
		{
			try {
				d = info.GetDouble(sName);
				return true;
			}
			catch(SerializationException) {
				d = dDefault;
				return false;
			}
		}
		public bool Serialize(string sName, ref float f, float fDefault)
		{
			try {
				f = info.GetSingle(sName);
				return true;
			}
			catch(SerializationException) {
				f = fDefault;
				return false;
			}
		}
		public bool Serialize(string sName, ref string s, string sDefault)
		{
			try {
				s = info.GetString(sName);
				return true;
			}
			catch(SerializationException) {
				s = sDefault;
				return false;
			}
		}
		public bool Serialize(string sName, ref Color clr, Color clrDefault)
		{
			try {
				// Read back as the runtime type of the default, which is Color.
				clr = (Color)info.GetValue(sName, clrDefault.GetType());
				return true;
			}
			catch(SerializationException) {
				clr = clrDefault;
				return false;
			}
		}
		public bool Serialize(string sName, ref System.Drawing.Image img, ObjFlags flags) {
			// A missing image gives null, yet true is returned, unlike the scalar overloads.
			img = (System.Drawing.Image)Serialize(sName, img, "System.Drawing.Image", flags);
			return true;
		}
		public object SerializeAsFont(string sName, object objFont, ObjFlags flags) { return Serialize(sName, objFont, "System.Drawing.Font", flags); }
		public System.Enum Serialize(string sName, System.Enum obj, System.Enum objDefault)
		{
			try {
				// Read as the runtime type of obj, so obj must be non-null; a missing entry gives
				// objDefault.
				return (System.Enum)info.GetValue(sName, obj.GetType());
			}
			catch(SerializationException) {
				return objDefault;
			}
		}
		/// <summary>
		/// sType is resolved first inside this assembly's SysaVo.ChartFX namespace, then as a full
		/// name in the System.Drawing assembly. An unknown type returns null without reading, and a
		/// missing entry returns null.
		/// </summary>
		public object Serialize(string sName, object obj, string sType, ObjFlags flags)
		{
			Type type = assembly.GetType("SysaVo.ChartFX." + sType);
			if (type == null)
				type = typeof(System.Drawing.Image).Assembly.GetType(sType);
			if (type == null)
				return null;
			// obj is not read; the caller gets the stored object or null.
			try {
				return info.GetValue(sName, type);
			}
			catch(SerializationException) {
				return null;
			}
		}

		private PersFlags flags;
		public PersFlags Flags { get { return flags; } set { flags = value; } }

		private uint fileMask;
		public uint FileMask { get { return fileMask; } set { fileMask = value; } }

		private int fileVersion;
		public int FileVersion { get { return fileVersion; } set { fileVersion = value; } }

		public bool Start(object objMain, string sSignature, PersFlags flagsInit) { return true; }
		public void End() { }
		/// <summary>
		/// False here, while the other persisters return true.
		/// </summary>
		public bool CanSerialize(string sName) { return false; }
	}
}
