using System;

using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX.Borders
{
	#region BorderNameOptions Enum
	enum BorderNameOptions
	{
		/// <summary>
		/// The values are bit flags meant to be combined with |.
		/// </summary>
		Numbered					= 0x01,
		KeepZeroSuffix				= 0x02,
		Extra						= 0x04,
		/// <summary>
		/// The name's directories are dropped: the file provider resolves it in its own folder.
		/// </summary>
		UseFullPath					= Extra,
		/// <summary>
		/// A border's config file: the "01" is cut and no number pattern is added.
		/// </summary>
		Config						= 0x00
	}
	#endregion BorderNameOptions Enum

	#region IBorderSource Interface
	interface IBorderSource : IDisposable
	{
		System.Drawing.Icon GetIcon(string sName);
		System.Drawing.Image GetImage(string sName);
		Int32 GetInteger();
		string GetString();
		bool OpenData(string sName);
		void CloseData();
		string GetNameMask(string sBase, string sName, string sExtension, BorderNameOptions flags);
		IBorderSource GetExtractor(string sName);
	}
	#endregion IBorderSource Interface
}
