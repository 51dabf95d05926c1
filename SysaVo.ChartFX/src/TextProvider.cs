/*
 * Reads comma- or tab-separated text as an IDataProvider. GetItemProperties must be called first.
 * It reads the first line, plus the second when the first holds names, to build one
 * TextColumnDescriptor per cell with a type guessed from the cell text, and it keeps one line read
 * ahead. MoveNext turns that look-ahead line into the current row and reads the next one. Current
 * splits the row into the shared fields array, which the descriptors parse with the provider's
 * culture and date format.
 */
namespace SysaVo.ChartFX
{
   using System;
   using System.Collections;
   using System.ComponentModel;
   using System.Globalization;
   using System.IO;
   using System.Text;
   using SysaVo.ChartFX.Base;
   
   /// <summary>
   /// Data provider that reads delimited text data.
   /// </summary>
   public class TextProvider : IDataProvider
      {
   // private data
      private TextReader m_reader;
      /// <summary>
      /// Any of these characters ends a cell when it is outside quotes.
      /// </summary>
      private char[] m_separators;
      /// <summary>
      /// The line read ahead. It is null once the reader is exhausted, which MoveNext reports as
      /// the end.
      /// </summary>
      private string m_line;
      /// <summary>
      /// Raw text of the current row, split again each time Current is read.
      /// </summary>
      private string m_expression;
      private StringBuilder m_strBuilder;
      /// <summary>
      /// Text of the cell most recently parsed by NextExpression2.
      /// </summary>
      private string m_nextExpression;
      /// <summary>
      /// Column count fixed by GetItemProperties. Current fills exactly this many fields.
      /// </summary>
      private int m_exprCount;
      /// <summary>
      /// Set when the first lines are taken as column names. It drives the Descriptors flag.
      /// </summary>
      private bool m_hasDescriptors;
      /// <summary>
      /// Counted as a numeric character when a cell is classified. It follows Culture.
      /// </summary>
      private char m_decimalSeparator;
      /// <summary>
      /// True only when the reader was opened here from a path, so MoveNext closes it at the end. A
      /// reader passed in by the caller is left open.
      /// </summary>
      private bool m_owning;
      internal CultureInfo culture;
      internal string dateFormat;
      /// <summary>
      /// Cells of the current row as text, reused for every row. Null marks cells missing at the
      /// end of a short line.
      /// </summary>
      internal string[] fields;

   // private methods
   
      private void Initialize()
      {
         m_separators = new Char[] {',', '\t'};
         m_strBuilder = new StringBuilder();
         m_hasDescriptors = false;
         m_decimalSeparator = '.';
         // en-US matches the default '.' decimal separator until Culture is set.
         culture = new CultureInfo("en-US");
         }

   // constructors
   /// <summary>
   /// Initializes a new instance of the TextProvider class with specified path to the file that contains data.
   /// </summary>
   /// <param name="strFile"></param>
   public TextProvider(string strFile)
      {
      m_reader = File.OpenText(strFile);
      m_owning = true;
      Initialize();
      }

   /// <summary>
   /// Initializes a new instance of the TextProvider class with specified TextReader that contains data.
   /// </summary>
   /// <param name="reader"></param>
   public TextProvider(TextReader reader)
      {
      m_reader = reader;
      m_owning = false;
      Initialize();
      }

   // public properties
    /// <summary>
    /// Specifies current row. 
    /// </summary>
   object IDataProvider.Current 
      {
      // Splits the current row into fields and returns the provider itself, since each descriptor
      // reads its cell from fields. Cells past the end of a short line are set to null. Example:
      // with 3 columns, the row "a,1" gives a, 1 and null.
      get
         {
         int startPosition = 0;  // posición inicial
         int lineLength = m_expression.Length;

         for (int i = 0; i < m_exprCount; i++)
         {
            SeriesFlags exprInfo;

            exprInfo = NextExpression2(m_expression, lineLength, ref startPosition, false);
            fields[i] = m_nextExpression;

            if ((exprInfo & SeriesFlags.Grid) != 0)
            {
               for (i++; i<m_exprCount; i++)
               {
                  fields[i] = null;
               }
               break;
            }
         }

         return this;
         }
      }

   PropertyDescriptorCollection IDataProvider.GetItemProperties()
      {
         SeriesFlags exprInfo;
         int valueCount = 0;
         bool hasDescriptors = false;
         if (dateFormat == null)
            dateFormat = culture.DateTimeFormat.ShortDatePattern;
         // first line: descriptors or first row
         m_line = m_reader.ReadLine();

         // A name row is recognized by a separator as its very first character, and its empty
         // first cell becomes a string column named Legend.
         char firstChar = (char)m_line[0];
         foreach (char separator in m_separators)
         {
            if (firstChar == separator)
            {
               hasDescriptors = m_hasDescriptors = true;
               break;
            }
         }
         ArrayList propList = new ArrayList();

         int startPosition = 0;
         int lineLength = m_line.Length;

         if (hasDescriptors)
         {  // Is the firstChar. We don't need to count it.
            startPosition += 1;
            propList.Add(new TextColumnDescriptor(0, "Legend", typeof(string)));
            valueCount++;
         }


         System.Type valueType;
         // Identify data types: First (non empty) Row.
         bool allStringDescriptor = true;
         // Reads cells until NextExpression2 reports the end of the line. Each cell becomes a
         // column named by its text and typed from that text.
         do
         {
            exprInfo = NextExpression2(m_line, lineLength, ref startPosition, true);
            valueType = TypeForExpr(exprInfo);
            propList.Add(new TextColumnDescriptor(valueCount, m_nextExpression, valueType));
            if (valueType != typeof(string))
                 allStringDescriptor = false;
            if ((exprInfo & SeriesFlags.Grid) != 0)
               break;
            valueCount++;
         } while(true);
         m_exprCount = propList.Count;
         fields = new string[m_exprCount];

         // Second line: Is this line an empty legend or is this a data line with name-mixed values?
         if (allStringDescriptor || m_hasDescriptors)
         {
            // A name row or an all-text first line cannot show real types, so the second line is
            // read and each column's type is taken from it again, keeping the names. Example:
            // ",Jan,Feb" then "North,5,7" gives Legend as string and Jan and Feb as double. That
            // second line stays in m_line as the first data row.
            m_line = m_reader.ReadLine();

            lineLength = m_line == null ? 0 : m_line.Length;
            startPosition = 0;
            valueCount = 0;

            if (hasDescriptors)
            {  // Is the firstChar. We don't need to count it.
               NextExpression2(m_line, lineLength, ref startPosition, true);
               valueCount++;
            }

            while(valueCount < m_exprCount)
            {
               exprInfo = NextExpression2(m_line, lineLength, ref startPosition, true);
               valueType = TypeForExpr(exprInfo);
               TextColumnDescriptor descriptor, propAt;
               propAt = (TextColumnDescriptor)propList[valueCount];
               descriptor = new TextColumnDescriptor(valueCount, propAt.Name, valueType);
               propList[valueCount] = descriptor;
               valueCount++;
            }

            // From here on, Flags reports Descriptors, so the loader writes these names as labels.
            m_hasDescriptors = true;
         }

         PropertyDescriptor[] result = (PropertyDescriptor[])propList.ToArray(typeof(PropertyDescriptor));
         return new PropertyDescriptorCollection(result);
      }
      
   /// <summary>
   /// Not used.
   /// </summary>
   int IDataProvider.Position 
      {
      get { return -1; }
      set { }
      } 

   // not known, skip
   /// <summary>
   /// Not used.
   /// </summary>
   int IDataProvider.Count
      {
         get { return -1; }  // just unknown
      }
   
   /// <summary>
   /// Position to next row.
   /// </summary>
   /// <returns></returns>
   bool IDataProvider.MoveNext()
      {
      // Makes the look-ahead line the current row and reads the next one. The row is split only
      // when Current is read. At the end, an owned reader is closed and dropped.
      m_expression = m_line;

      if (m_expression == null)
         {
         if (m_owning)
         {
            m_reader.Close();
            m_reader = null;
         }
         return false;
         }
      
      m_line = m_reader.ReadLine();
      return true;
      }
   
   /// <summary>
   /// Information on this provider.
   /// </summary>
   DataProviderFlags IDataProvider.Flags
   {
      get 
      { 
         DataProviderFlags result = 0;
         if (m_hasDescriptors)
         {
            result |= DataProviderFlags.Descriptors;
         }
         return result;
      }
   }

   /// <summary>
   /// Gets or sets current separators (multiple characters) fior the TextProvider.
   /// </summary>
   public string Separators
   {
      get {return new string(m_separators);}
      // Replaces the whole set, and each character separates on its own: ",;" splits on either
      // one.
      set {m_separators = value.ToCharArray();}
   }

   /// <summary>
   /// Gets or sets the format for date columns in the text file.
   /// </summary>
   public string DateFormat
   {
      get {return dateFormat;}
      // When null, GetItemProperties fills in the culture's short date pattern.
      set {dateFormat = value;}
   }

   /// <summary>
   /// Gets or sets the culture for the text file.
   /// </summary>
   public CultureInfo Culture
   {
      get 
      {
         return culture;
      }
      set
      {
         culture = value;
         // Only the first character of the decimal separator is used. Set Culture before
         // GetItemProperties for it to affect type detection.
         m_decimalSeparator = culture.NumberFormat.NumberDecimalSeparator[0];
      }
   }
   
   #region Parsing Methods
   /// <summary>
   /// Reads one cell starting at startPosition, leaves its text in m_nextExpression and moves
   /// startPosition past the separator that ended it. SeriesFlags bits serve as markers. Title
   /// means the cell holds only digits, '-' and the decimal separator. Legend means any other text.
   /// Grid means the cell ran to the end of the line.
   /// </summary>
   private SeriesFlags NextExpression2(string line, int lineLength, ref int startPosition, bool accountExpressionType)
      {
      char ch;
      int textPosition = 0;
      bool inQuotes = false;
      bool isNumeric = true;
      bool isEscaped = false;
      SeriesFlags result = 0;
      bool finished = false;
      m_strBuilder.Length = 0;

      // Example: a,"b,c",1 gives a, then b,c, then 1 with Grid. Quotes are dropped and the comma
      // inside them is kept. A trailing separator also counts as the end, so no empty last cell is
      // produced.
      while (!finished && startPosition < lineLength) 
         {
         ch = line[startPosition];
         bool plainChar = false;
         switch (ch)
            {
            case '\\': /* escape character */
               if (inQuotes)
                  { // nothing to handle
                  // Inside quotes a backslash is copied literally and escapes nothing.
                  m_strBuilder.Append("\\");  // c# remove slashes when building StringBuilder
                  textPosition++;
                  }
               else
                  {
                  // Outside quotes, backslash-n becomes CR LF, backslash-t a tab and
                  // backslash-quote a quote. Two backslashes give one backslash, and any other
                  // escaped character keeps its backslash.
                  isEscaped = !isEscaped;
                  if (isEscaped) 
                     { // add escaped char to our string:
                     m_strBuilder.Append('\\');
                     textPosition++;
                     isNumeric = false;
                     }
                  }
               startPosition++;
               continue;

            case '\"':
               if (isEscaped && !inQuotes) 
                  { //replace escaped char
                  m_strBuilder[textPosition-1] = '"';
                  }
               else 
                  {
                  inQuotes = !inQuotes;
                  }
               isNumeric = false;
               break;

            case 'n':
               if (isEscaped) 
                  { //replace escaped char
                  m_strBuilder[textPosition-1] = '\r';
                  m_strBuilder.Append('\n');
                  }
               else
                  {
                  m_strBuilder.Append('n');
                  }
               textPosition++;
               isNumeric = false;
               break;

            case 't':
               if (isEscaped) 
                  { //replace escaped char
                  m_strBuilder[textPosition - 1] = '\t';
                  }
               else
                  {
                  m_strBuilder.Append('t');
                  textPosition++;
                  }
               isNumeric = false;
               break;

            case '\0': // EOL
               finished = true;
               break;

            case '\n': // EOL
               // A newline at the very start of a cell is skipped.
               plainChar = textPosition != 0;
               break;

            default:
               plainChar = true;
               break;
            }

         if (plainChar)
            {
            bool copyChar = true;
            if (ch < '0' || ch > '9') 
               { 
               if (ch != m_decimalSeparator && ch != '-') 
                  {
                  foreach(char separator in m_separators)
                     {
                     if (ch == separator)
                        {
                         // A separator inside quotes is kept as text. Outside quotes it ends the
                         // cell without being copied.
                         copyChar = inQuotes;
                         finished = !inQuotes;
                         break;
                        }
                     }
                  if (!finished)
                        isNumeric = false;
                  }
               }

            if (copyChar) 
               {
               m_strBuilder.Append(ch);
               textPosition++;
               }
            }

         isEscaped = false;
         startPosition++;
         }

      m_nextExpression = m_strBuilder.ToString();

      if (accountExpressionType)
         if (isNumeric)
            result |= SeriesFlags.Title;
         else
            result |= SeriesFlags.Legend;

      // Callers stop reading cells when they see Grid.
      if (startPosition == lineLength)
         result |= SeriesFlags.Grid;

      return result;
      }

   /// <summary>
   /// A cell is a date if it matches dateFormat exactly under the culture. Otherwise a numeric
   /// cell gives double; anything else falls back to string.
   /// </summary>
   private System.Type TypeForExpr(SeriesFlags info)
      {
      try 
         {
            DateTime.ParseExact(m_nextExpression, dateFormat, culture);
            return typeof(DateTime);
         }
      catch 
         {
            // An empty cell counts as numeric here, so an empty cell in the sample row makes its
            // column double.
            if ((info & SeriesFlags.Title) != 0)
               {
                  return typeof(double);
               }
            return typeof(string);
         }
      }
   #endregion
   }

   #region Internal classes
   /// <summary>
   /// Reads one column from the provider's fields by position and converts the text to the column
   /// type with the provider's culture and date format. An empty or missing cell gives null, which
   /// the loader treats as a missing value.
   /// </summary>
   internal class TextColumnDescriptor : TypedDescriptor
   {
      /// <summary>
      /// Index into TextProvider.fields, fixed when the descriptor is created.
      /// </summary>
      private int nPosition;

      public TextColumnDescriptor(int nPos, string sName, System.Type type) : base(sName, type)
         {
            nPosition = nPos;
         }

      public override object GetValue(object instance)
      {
         TextProvider txtProvider = (TextProvider)instance;

         string value = txtProvider.fields[nPosition];

         if (value == null || value == System.String.Empty)
         {
            return null;
         }

         switch(System.Type.GetTypeCode(m_type)) 
         {
            case TypeCode.String :
               return value;
            case TypeCode.Int32 :
               return int.Parse(value, txtProvider.culture);
            case TypeCode.Double:
               // A cell that does not parse as the column's type throws, for example text in a
               // column typed double from the sample row.
               return double.Parse(value, txtProvider.culture);
            case TypeCode.DateTime:
               return DateTime.ParseExact(value, txtProvider.dateFormat, txtProvider.culture);
            default:
               return value;
         }
      }
   }
   #endregion
}
