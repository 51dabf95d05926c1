/*
 * Design-time helpers. DesignHelper finds an install directory from a machine-wide registry value
 * and builds file paths, or file-URL forms, under its bin folder. It also joins an assembly's
 * name, its assembly version and an installed file version into an ampersand-separated string.
 * EldevexDescriptionAttribute swaps a description key for property summary text from the XML
 * documentation file in that bin folder. It loads every summary once into a static dictionary.
 */
namespace SysaVo.ChartFX.Design
{
   using System;
   using System.IO;
   using System.ComponentModel;
   using System.ComponentModel.Design;
   using System.Windows.Forms.Design;
   using System.Windows.Forms;
   using System.Reflection;
   using System.Collections.Specialized;
   using System.Xml;
   using System.Diagnostics;
   
   internal struct DesignHelper 
   {
      internal const double MaxValue = double.MaxValue;

      private static string SubKey()
      {
         return "Software\\SysaVo, Inc.\\ChartFX for .NET\\6.0";
      }
      /// <summary>
      /// Gives an empty string when the registry key is missing. It gives fileName itself when the
      /// PathName value is absent, not a string or empty. Otherwise it gives bin\fileName under
      /// that path. With asTag, backslashes become forward slashes behind a file-scheme prefix.
      /// </summary>
      public static string GetInstallPath(string fileName, bool asTag)
      {
         Microsoft.Win32.RegistryKey myKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(DesignHelper.SubKey());
         if (myKey == null)
         {
            return string.Empty;
         }
         object valor = myKey.GetValue("PathName");
         string result = fileName;
         if (valor != null && valor is string)
         {
            result = (string)valor;
            if (result != String.Empty)
            {
               string path = System.IO.Path.Combine(System.IO.Path.Combine(result, "bin"), fileName);
               if (asTag)
               {
                  result = "file:///" + path.Replace("\\", "/");
               }
               else
               {
                  result = path;
               }
            }
         }
         myKey.Close();
         return result;
      }
      /// <summary>
      /// Gives the text after token up to the next delim, or up to the end if no delim follows. A
      /// null token starts at index 0, and a token that is not found gives an empty string.
      /// Example: "Name, Version=X, Culture=Y" with "Version=" and ',' gives "X".
      /// </summary>
      internal static string ExtractBetween(string source, string token, char delim)
      {
         int begin;
         if (token == null)
         {
            begin=0;       
         }
         else
         {
            begin = source.IndexOf(token);
            if (begin == -1)
            {
               return string.Empty;
            }
            begin += token.Length;
         }
         int end = source.IndexOf(delim, begin);
         if (end == -1)
         {
            return source.Substring(begin);
         }
         else
         {
            return source.Substring(begin, end - begin);
         }
      }
      /// <summary>
      /// The file version is read from fileName plus .dll in the install bin folder and joined as
      /// four dot-separated parts.
      /// </summary>
      internal static string GetVersionString(System.Reflection.Assembly assembly, string fileName)
      {
         string fullPath = DesignHelper.GetInstallPath(fileName, false);
         fullPath += ".dll";
         FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(fullPath);
         return string.Format("{0}.{1}.{2}.{3}", fvi.FileMajorPart, fvi.FileMinorPart, 
            fvi.FileBuildPart, fvi.FilePrivatePart);
      }
      /// <summary>
      /// Produces Assembly=&lt;simple name&gt;&amp;AssemblyVersion=&lt;version from the full
      /// name&gt;&amp;Version=&lt;installed file version&gt;. A null instance uses the executing
      /// assembly.
      /// </summary>
      internal static string GetAssemblyInfo(object instance)
      {
         Assembly assembly;
         if (instance == null)
         {
            assembly = System.Reflection.Assembly.GetExecutingAssembly();
         }
         else
         {
            assembly = instance.GetType().Assembly;
         }
         System.Text.StringBuilder sb = new System.Text.StringBuilder();
         string assemblyName = assembly.FullName;
         string strFileName = ExtractBetween(assemblyName, null, ',');
         sb.Append("Assembly=");
         sb.Append(strFileName);
         sb.Append("&AssemblyVersion=");
         sb.Append(ExtractBetween(assemblyName, "Version=", ','));
         sb.Append("&Version=");
         sb.Append(GetVersionString(assembly, strFileName));
         return sb.ToString();
      }
      /// <summary>
      /// UseShellExecute hands the string to the shell, so it opens with the default handler for
      /// its kind.
      /// </summary>
      internal static void OpenUrl(string strUrl) 
      {
         Process myproc=new Process();      
         myproc.StartInfo.FileName=strUrl;
         myproc.StartInfo.UseShellExecute=true;
         myproc.Start();
      }
      internal void ReferenceEnums()
      {
         Type imbt = Type.GetType("SysaVo.ChartFX.Borders.ImageBorderType, SysaVo.ChartFX.Borders");
         // ImageBorderType lives in the borders assembly, which builds on this one: named here.
         SelectionRules sr = (SelectionRules) 0;
         sr += 1;
      }
   }
   [AttributeUsage(AttributeTargets.Property)]
      public sealed class NoDocCollectionAttribute : Attribute
   {
      /// <summary>
      /// Initializes a new instance of the NoDocCollectionAttribute class.
      /// </summary>
      public NoDocCollectionAttribute() {}
   }

   /// <summary>
   /// Description attribute whose text is read from the installed XML documentation.
   /// </summary>
   [AttributeUsage(AttributeTargets.Property)]
   public sealed class EldevexDescriptionAttribute : DescriptionAttribute
   {
      /// <summary>
      /// Shared by all instances and filled on the first GetDescription call, never again. A
      /// missing or unreadable file leaves it empty or partly filled.
      /// </summary>
      static private StringDictionary m_descriptions;

      public EldevexDescriptionAttribute(string s) : base(GetDescription(s)) 
      {
      }

      internal static void LoadDescriptions(StringDictionary dictionary)
      {
         string assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
         string path = DesignHelper.GetInstallPath(DesignHelper.ExtractBetween(assemblyName, null, ',') + ".xml", false);
         if (!File.Exists(path))
         {
            return;
         }
         XmlDocument doc = new XmlDocument();
         doc.Load(path);
         foreach(XmlNode node in doc.DocumentElement.ChildNodes)
         {
            if (node.Name == "members")
            {
               string name;
               foreach(XmlNode child in node.ChildNodes)
               {
                  name = child.Attributes["name"].Value;
                  if (name.StartsWith("P:"))
                  {
                     int paren = name.IndexOf('(');
                     // Keeps the last two dot-separated parts of the member name. The search
                     // starts before any parenthesis, so dots inside the parameter list are
                     // skipped. Example: P:N.List.Item(System.Int32) gives
                     // List.Item(System.Int32). The stored text is the first child element of the
                     // member. A duplicate key makes Add throw, and GetDescription swallows that
                     // exception.
                     int begin = name.LastIndexOf('.', paren == -1 ? name.Length - 1 : paren - 1);
                     begin = name.LastIndexOf('.', begin-1);
                     name = name.Substring(begin+1);
                     dictionary.Add(name, child.ChildNodes[0].InnerText);
                  }
               }
               break;
            }
         }
      }

      /// <summary>
      /// Keys are Class.Property strings, matched case-insensitively by StringDictionary. An
      /// unknown key is returned unchanged, so the attribute still shows text.
      /// </summary>
      internal static string GetDescription(string strIn)
      {
         if (m_descriptions == null)
         {
            m_descriptions = new StringDictionary();
            try
            {
               LoadDescriptions(m_descriptions);
            }
            catch
            {
            }
         }

         string result2 = m_descriptions[strIn];
         if (result2 == null)
         {
            return strIn;
         }
         return result2;
      }
   }
}
