/*
 * Serves border resources from the file system, with every name resolved against the directory
 * that holds the path given to the constructor. Images and icons load straight from files. Text
 * values are read line by line from a data file, which must first be opened with OpenData; the
 * reader is held in a field until CloseData or Dispose releases it. Lines starting with ';' are
 * skipped as comments.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;

namespace SysaVo.ChartFX.Borders
{
	internal sealed class FileResourceProvider : IBorderSource, IDisposable
	{
	#region Fields
		StreamReader		           m_streamTextFile;
		/// <summary>
		/// Directory part of the constructor path; GetIcon, GetImage, OpenData and GetExtractor all
		/// combine their names with it.
		/// </summary>
		string m_sPathExtra;
	#endregion // Fields

	#region Constructors

	public FileResourceProvider(string sPath)
		{
		m_sPathExtra = Path.GetDirectoryName(sPath);
		}
	#endregion // Constructors

	#region Interface implementation
	/// <summary>
	/// Any failure to load, such as a missing or unreadable file, yields null instead of an
	/// exception.
	/// </summary>
	public Icon GetIcon(string sName)
		{
		try
			{
			return new Icon(Path.Combine(m_sPathExtra, sName));
			}
		catch
			{
			return null;
			}
		}

	public Image GetImage(string sName)
		{
		try
			{
			return Image.FromFile(Path.Combine(m_sPathExtra, sName));
			}
		catch
			{
			return null;
			}
		}

	/// <summary>
	/// Parses the next non-comment line of the open data file, so OpenData must have succeeded
	/// first.
	/// </summary>
	public int GetInteger()
		{
		return int.Parse(fgetleft());
		}

	public string GetString()
		{
		string sResult = fgetleft();
		// A leading '=' is dropped, so "=abc" yields "abc".
		if (sResult[0] == '=')
			return sResult.Substring(1);
		
		return sResult;
		}

	public bool OpenData(string sName)
		{
		// A reader left open by an earlier OpenData is closed first, so only one data file is held
		// at a time.
		CloseData();
		try
			{
			m_streamTextFile = new StreamReader(Path.Combine(m_sPathExtra, sName));
			}
		catch
			{
			return false;
			}

		return true;
		}

	public void CloseData()
		{
		if (m_streamTextFile != null)
			{
			m_streamTextFile.Close();
			m_streamTextFile = null;
			}
		}

	public string GetNameMask(string sBase, string sFull, string sExtension, BorderNameOptions flags)
		{
		string sFileName = Path.GetFileNameWithoutExtension(sFull);
		string sPath = Path.GetDirectoryName(sFull);

		StringBuilder strbFindMask = new StringBuilder(128);
		// Without UseFullPath the mask is built from the directory of sBase followed by the
		// directory of sFull; with it, only the file name is kept.
		if ((flags & BorderNameOptions.UseFullPath) == 0)
			{
			if (sBase != null)
				{
				string sPathBase = Path.GetDirectoryName(sBase);
				if (sPathBase != null && sPathBase != "")
					{
					strbFindMask.Append(sPathBase);
					strbFindMask.Append(Path.DirectorySeparatorChar);
					}
				}

			if (sPath != "")
				{
				strbFindMask.Append(sPath);
				strbFindMask.Append(Path.DirectorySeparatorChar);
				}
			}

		strbFindMask.Append(sFileName);
		// A trailing "01" is cut off so that a numbered pattern can follow. For example,
		// "border01.bmp" with Numbered gives "border{0:d2}.bmp".
		if ((flags & BorderNameOptions.KeepZeroSuffix) == 0 && sFileName.EndsWith("01"))
			strbFindMask.Length -= 2;

		if ((flags & BorderNameOptions.Numbered) != 0)
			strbFindMask.Append("{0:d2}");

		// A null sExtension keeps the extension of sFull.
		strbFindMask.Append(sExtension == null ? Path.GetExtension(sFull) : sExtension);
		return strbFindMask.ToString();
		}

	public IBorderSource GetExtractor(string sName)
		{
		if (sName == ".")
			return this;

		// The new provider's root is the directory part of the combined path, because its
		// constructor takes GetDirectoryName of what it is given.
		return new FileResourceProvider(Path.Combine(m_sPathExtra, sName));
		}
	#endregion

	#region Helpers
	/// <summary>
	/// Reads lines until one does not start with ';' and returns that line.
	/// </summary>
	string fgetleft()
		{
		string sResult;
		do
			{
			sResult = m_streamTextFile.ReadLine();
			}
		while (sResult.StartsWith(";"));

		return sResult;
		}
	#endregion

	#region IDisposable Members

	public void Dispose()
		{
		CloseData();
		}

	#endregion
	}
}
