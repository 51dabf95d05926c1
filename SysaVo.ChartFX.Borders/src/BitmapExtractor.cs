using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Resources;
using System.Globalization;
using System.Collections;

using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Borders.Design;

namespace SysaVo.ChartFX.Borders
{
    #region Helper Class
    internal sealed class ResourceBorderSource : IBorderSource
    {
        #region Private Fields
        private BinaryReader reader;
        private ResourceManager resourceManager;
        private ResourceSet resourceSet;
        private byte[] dataArray;
        private string prefix;
        #endregion Private Fields

        #region Constructor
        public ResourceBorderSource(string sPrefix, string sName)
        {
            prefix = sPrefix;

            // With no prefix, sName is opened as a resource file path rather than a manifest
            // resource, and no ResourceManager is kept, so GetExtractor can then only hand back
            // this source for ".".
            if (prefix == null)
            {
                resourceSet = new ResourceSet(sName);
                return;
            }
            
            // The base name becomes the Borders namespace plus prefix plus sName, looked up in
            // this assembly.
            resourceManager = BorderHelper.CreateResourceManager(prefix + sName);
            // Loads the invariant set only, creating it if needed and falling back to parent
            // cultures, so every border reads the same culture-neutral data.
            resourceSet = resourceManager.GetResourceSet(
                                        CultureInfo.InvariantCulture, true, true);
        }
        #endregion Constructor

        #region Public Methods

        #region GetIcon(string sName)
        /// <summary>
        /// Retrieves the icon data from the bordering stream.
        /// </summary>
        public Icon GetIcon(string sName)
        {
            // Lookup ignores case. A missing name returns null, which lets CompositeBorderSource
            // try the next source.
            return (Icon)resourceSet.GetObject(sName, true);
        }
        #endregion GetIcon(string sName)

        #region GetImage(string sName)
        /// <summary>
        /// Retrieves the image data from the bordering stream.
        /// </summary>
        public Image GetImage(string sName)
        {
            return (Image)resourceSet.GetObject(sName, true);
        }
        #endregion GetImage(string sName)

        #region GetInteger()
        /// <summary>
        /// Retrieves the integer data from the bordering stream.
        /// </summary>
        public int GetInteger()
        {
            // Reads two bytes and sign-extends them, so stored values are limited to
            // -32768..32767.
            return reader.ReadInt16();
        }
        #endregion GetInteger()

        #region GetString()
        /// <summary>
        /// Retrieves the string data from the bordering stream.
        /// </summary>
        public string GetString()
        {
            // Expects the length-prefixed string layout that BinaryWriter.Write(string) produces.
            return reader.ReadString();
        }
        #endregion GetString()

        #region OpenData(string/Stream sName)
        /// <summary>
        /// Opens data for reading from the bordering stream.
        /// </summary>
        public bool OpenData(string sName)
        {
            // The resource must be a string. A missing name gives null and a false result.
            string sValue = (string)resourceSet.GetObject(sName, true);
            
            if (sValue == null)
            	return false;

            // The resource text is Base64. Malformed text throws FormatException rather than
            // returning false.
            dataArray = Convert.FromBase64String(sValue); 
            MemoryStream mst;
            // A read-only stream over the decoded bytes. GetInteger and GetString then read from
            // it in order.
            mst = new MemoryStream(dataArray, false);
            reader = new BinaryReader(mst);

            return true;
        }
        #endregion OpenData(string/Stream sName)

        #region CloseData()
        /// <summary>
        /// Closes the currently opened data stream.
        /// </summary>
        public void CloseData()
        {
            // Safe to call more than once or before OpenData.
            if (reader != null)
            {
                reader.Close();
                reader = null;
            }
        }
        #endregion CloseData()

        #region GetNameMask(string sBase, string sFull, string sExtension, BorderNameOptions flags)
        /// <summary>
        /// Converts a file name to an enumerating file mask.
        /// </summary>
        public string GetNameMask(string sBase, string sFull, string sExtension, BorderNameOptions flags)
        {
            // Only the file name of sFull is used. Its directory is replaced by the directory of
            // sBase.
            string sNameExt = Path.GetFileNameWithoutExtension(sFull);
            StringBuilder strbld = new StringBuilder(128);

            string s = Path.GetDirectoryName(sBase);
            if (s != null && s != "")
            {
                strbld.Append(s);
                strbld.Append(Path.DirectorySeparatorChar);
            }

            strbld.Append(sNameExt);
            
            // A trailing "01" marks the first of a numbered series and is removed unless
            // KeepZeroSuffix is set. For example, sBase "dir\a.xml", sFull "x\Frame01.bmp" and
            // Numbered give "dir\Frame{0:d2}.bmp".
            if ((flags & BorderNameOptions.KeepZeroSuffix) == 0 && sNameExt.EndsWith("01"))
            {
                strbld.Length -= 2;                
            }

            // The two-digit placeholder is for string.Format, so index 3 becomes "03".
            if ((flags & BorderNameOptions.Numbered) != 0)
                strbld.Append("{0:d2}");     

            // A null sExtension keeps the extension of sFull, including its dot. An explicit one
            // is appended as given.
            strbld.Append(sExtension == null ? Path.GetExtension(sFull) : sExtension);
            return strbld.ToString();
        }
        #endregion GetNameMask(string sBase, string sFull, string sExtension, BorderNameOptions flags)

        #region GetExtractor(string sFullName)
        /// <summary>
        /// Creates a new border source from the name.
        /// </summary>
        public IBorderSource GetExtractor(string sFullName)
        {
            // "." means the current source itself.
            if (sFullName == ".")
                return this;
            
            if (resourceManager == null)
                return null;

            string sDir = Path.GetDirectoryName(sFullName);
            // Only the directory part names the new resource. One leading "..\" is removed, so
            // "..\Metal\x.bmp" opens "Metal" under the same prefix.
            if (sDir.StartsWith("..\\")) 
                sDir = sDir.Substring(3);

            return new ResourceBorderSource(prefix, sDir);
        }
        #endregion GetExtractor(string sFullName)

        #region Dispose()
        public void Dispose()
        {
            CloseData();
            resourceManager = null;
            if (resourceSet != null)
            {
                resourceSet.Dispose();
                resourceSet = null;
            }
        }
        #endregion Dispose()
        #endregion Public Methods
    }
    #endregion
    #region Helper Class: CompositeBorderSource
    /// <summary>
    /// Provides a chain of multiple border sources for locating files inside of
    /// libraries and between directories.
    /// </summary>
    internal sealed class CompositeBorderSource : IBorderSource
    {
        #region Private Fields
        /// <summary>
        /// Sources are queried in the order they were added.
        /// </summary>
        private ArrayList chain;
        #endregion Private Fields

        #region Constructor
        public CompositeBorderSource()
        {
            chain = new ArrayList();
        }

        internal void AddSource(IBorderSource extractor)
        {
            chain.Add(extractor);
        }
        #endregion Constructor

        #region Public Methods

        #region GetIcon(string sName)
        /// <summary>
        /// Retrieves the icon data from the bordering stream.
        /// </summary>
        public Icon GetIcon(string sName)
        {
            // The first source that returns a non-null icon wins.
            foreach (IBorderSource extractor in chain)
            {
                Icon icon = extractor.GetIcon(sName);
                if (icon != null) 
                    return icon;
            }
            return null;
        }
        #endregion GetIcon(string sName)

        #region GetImage(string sName)
        /// <summary>
        /// Retrieves the image data from the bordering stream.
        /// </summary>
        public Image GetImage(string sName)
        {
            // The first source that returns a non-null image wins.
            foreach (IBorderSource extractor in chain)
            {
                Image image = extractor.GetImage(sName);
                if (image != null) 
                    return image;
            }
            return null;
        }
        #endregion GetImage(string sName)

        #region GetInteger()
        /// <summary>
        /// Retrieves the integer data from the bordering stream.
        /// </summary>
        public int GetInteger()
        {
            // Data reads, name masks and nested extractors always go to the first source only. An
            // empty chain throws here.
            return ((IBorderSource)chain[0]).GetInteger();
        }
        #endregion GetInteger()

        #region GetString()
        /// <summary>
        /// Retrieves the string data from the bordering stream.
        /// </summary>
        public string GetString()
        {
            return ((IBorderSource)chain[0]).GetString();
        }
        #endregion GetString()

        #region OpenData(string/Stream sName)
        /// <summary>
        /// Opens data for reading from the bordering stream.
        /// </summary>
        public bool OpenData(string sName)
        {
            return ((IBorderSource)chain[0]).OpenData(sName);
        }
        #endregion OpenData(string/Stream sName)

        #region CloseData()
        /// <summary>
        /// Closes the currently opened data stream.
        /// </summary>
        public void CloseData()
        {
            ((IBorderSource)chain[0]).CloseData();
        }
        #endregion CloseData()

        #region GetNameMask(string sBase, string sFull, string sExtension, BorderNameOptions flags)
        /// <summary>
        /// Converts a file name to an enumerating file mask.
        /// </summary>
        public string GetNameMask(string sBase, string sFull, string sExtension, BorderNameOptions flags)
        {
            return((IBorderSource)chain[0]).GetNameMask(sBase, sFull, sExtension, flags);
        }
        #endregion

        #region GetExtractor(string sFullName)
        /// <summary>
        /// Creates a new border source from the name.
        /// </summary>
        public IBorderSource GetExtractor(string sFullName)
        {
            return ((IBorderSource)chain[0]).GetExtractor(sFullName);
        }
        #endregion GetExtractor(string sFullName)

        #region Dispose()
        public void Dispose()
        {
            // The composite owns every source in the chain and disposes all of them.
            foreach (IBorderSource extractor in chain)
            {
                extractor.Dispose();
            }
        }
        #endregion Dispose()
        #endregion Public Methods
    }
    #endregion Helper Class: CompositeBorderSource
}
