using System;
using System.Drawing;

namespace SysaVo.ChartFX.Base
{
	#region Persistence
	/// <summary>
	/// An object that reads and writes its own settings through a persister.
	/// </summary>
	public interface IPersistable
	{
		void Serialize(bool bSaving, IPersistBase pBase);
	}

	/// <summary>
	/// A persister: the same calls save (writers) or load (readers) a value under a name. The
	/// default argument is what an absent value stands for.
	/// </summary>
	public interface IPersistBase
	{
		bool Serialize(string sName, ref bool b, bool bDefault);
		bool Serialize(string sName, ref int n, int nDefault);
		bool Serialize(string sName, ref short n, short nDefault);
		bool Serialize(string sName, ref double d, double dDefault);
		bool Serialize(string sName, ref float f, float fDefault);
		bool Serialize(string sName, ref string s, string sDefault);
		bool Serialize(string sName, ref Color clr, Color clrDefault);
		bool Serialize(string sName, ref Image img, ObjFlags flags);
		object SerializeAsFont(string sName, object objFont, ObjFlags flags);
		Enum Serialize(string sName, Enum obj, Enum objDefault);
		object Serialize(string sName, object obj, string sType, ObjFlags flags);

		PersFlags Flags { get; set; }
		uint FileMask { get; set; }
		int FileVersion { get; set; }

		bool Start(object objMain, string sSignature, PersFlags flagsInit);
		void End();
		bool CanSerialize(string sName);
	}

	/// <summary>
	/// A list that persists its items with index attributes.
	/// </summary>
	public interface IListPersist
	{
		object AddNewItem(int[] indexes);
		void AddNewItem(int[] indexes, object item);
		void Clear();
		void EnumaratedItemToIndex(object value, out int[] ind, out object item);
		int GetIndexes(out string[] names);
	}

	public interface ICollectionEditable
	{
		void EndEdit();
	}
	#endregion
}
