/*
 * Loads tabular data from a bound source into a chart. The DataSource setter stores the source.
 * When the source exposes an IBindingList through IListSource, the setter subscribes to
 * ListChanged; otherwise it calls RefreshData, which sets loading flags and runs Load. Load wraps
 * the source in an IDataProvider, classifies each column into a DataType and walks the rows with
 * MoveNext and Current. It writes values, X values, initial values, labels and legends between
 * OpenData and CloseData. A Refreshing flag keeps a Reset notification raised during a load from
 * starting a nested load.
 */
namespace SysaVo.ChartFX
{
   using System;
   using System.Collections;
   using System.Data;
   using System.Resources;
   using System.ComponentModel;
   using System.Text;
   using System.Windows.Forms;
   using SysaVo.ChartFX.Base;
   
   #region Internal Classes
   /// <summary>
   /// Adapts a BindingManagerBase to IDataProvider. Rows are visited by moving the manager's
   /// Position, so the manager's current item changes while rows are read. Load puts the position
   /// back afterwards.
   /// </summary>
   internal class BindingManagerProvider : IDataProvider
      {
      private BindingManagerBase m_bindMgr;
      /// <summary>
      /// Row count captured at construction. MoveNext stops at this count even if the list changes
      /// later, while Count reports the live value.
      /// </summary>
      private int m_count;
      /// <summary>
      /// True until the first MoveNext, which moves to row 0 instead of advancing.
      /// </summary>
      private bool m_blnFirstRow;

      public BindingManagerProvider(BindingManagerBase bindMgr)
      {
         m_bindMgr = bindMgr;
         m_count = m_bindMgr.Count;
         m_blnFirstRow = true;
      }
      
      #region IDataProvider Members

      PropertyDescriptorCollection IDataProvider.GetItemProperties() {
         return m_bindMgr.GetItemProperties();
      }
   
      object IDataProvider.Current {
         get { return m_bindMgr.Current; }
      }
   
      int IDataProvider.Position {
         get { return m_bindMgr.Position; }
         set { m_bindMgr.Position = value; }
      }
   
      int IDataProvider.Count {
         get { return m_bindMgr.Count; }
      }
   
      /// <summary>
      /// The first call moves to the first row, wherever the manager stood, and reports whether
      /// there is any row. Each later call advances by one and returns false once the last
      /// captured row is reached.
      /// </summary>
      bool IDataProvider.MoveNext() {
         if (m_blnFirstRow)
         {
            m_blnFirstRow = false;
            // An empty list leaves Position untouched, since there is no row 0 to move to.
            if (m_count != 0)
               m_bindMgr.Position = 0;
            return m_count != 0;
         }
         // Example: with 3 rows the calls land on positions 0, 1 and 2 and return true three
         // times. The fourth call sees Position 2 == 3 - 1 and returns false.
         if (m_bindMgr.Position == m_count - 1)
         {
            return false;
         }
         m_bindMgr.Position++;
         return true;
      }
   
      DataProviderFlags IDataProvider.Flags {
         // BlockUpdate makes the DataSource setter skip its immediate refresh when such a provider
         // is assigned directly. Descriptors lets Load write column names into labels.
         get { return DataProviderFlags.Descriptors | DataProviderFlags.BlockUpdate; }
      }

      #endregion
   }
   #endregion

   /// <summary>
   /// The DataSourceSettings class is a collection of methods and properties which reside at
   /// the top level of the Chart control object hierarchy and which facilitate data-binding to
   /// a chart.
   /// </summary>
   /// <seealso cref="Chart.DataSourceSettings">DataSourceSettings property</seealso>
   public sealed class DataSourceSettings
   {
   // private fields
      private object m_dataSource;
      private Chart m_chart;
      /// <summary>
      /// State bits for this object. Refreshing is set only while RefreshData runs Load.
      /// </summary>
      private enum DataSourceFlags
      {
         Refreshing = 1,
      }
      /// <summary>
      /// A single handler instance made in the constructor, so the -= in UnbindDataSource removes
      /// exactly the handler that HookDataSource added.
      /// </summary>
      private ListChangedEventHandler m_delegate;
      private DataSourceFlags m_dataChangeFlags;
      /// <summary>
      /// Created lazily by the DataType property. While it is null, Load uses only the inferred
      /// column types.
      /// </summary>
      private DataTypeCollection m_dataTypes;
      private DataStyle m_dataStyle;
      /// <summary>
      /// Inserted between the parts when several label or legend columns are joined into one
      /// caption.
      /// </summary>
      private string m_label;

   // public constructors
      /// <summary>
      /// Initializes a new instance of the DataSourceSettings class with specified Chart object.
      /// </summary>
      /// <param name="chart">Chart object to be attached to.</param>
      public DataSourceSettings(Chart chart)
         {
            m_chart = chart;
            m_delegate = new ListChangedEventHandler(this.OnListChanged);
            m_dataStyle = DataStyle.None;
            m_label = " - ";
         }

      /// <summary>
      /// Picks a provider in this order: the object itself if it already implements IDataProvider,
      /// then a reader-backed provider for an IDataReader, then the chart's binding manager for the
      /// stored source. The reader provider is created by reflection from an assembly-qualified
      /// name with throwOnError set, so a missing type raises an exception instead of giving null.
      /// </summary>
      internal IDataProvider CreateDataProvider(object dataSource)
      {
         IDataProvider dataProvider = dataSource as IDataProvider;

         if (dataProvider != null)
            return dataProvider;

         IDataReader dataReader = dataSource as IDataReader;

         if (dataReader !=null)
            return (IDataProvider)Activator.CreateInstance(Type.GetType("SysaVo.ChartFX.Data.DataReaderProvider, SysaVo.ChartFX.Data", true), dataReader);

         // The chart is used as a Control so its BindingContext can supply a binding manager for
         // the source.
         BindingContext bindCtx = ((Control)m_chart).BindingContext;
         BindingManagerBase bindMgr = bindCtx[m_dataSource];
         if (bindMgr != null)
         {
            return new BindingManagerProvider(bindMgr);
         }
         return null;
      }

   // public properties
      /// <summary>
      /// Data types collection.
      /// </summary>
      [Browsable(false)]
      public DataTypeCollection DataType
         {
            // Created on first access and then kept. Entries left at None are not applied by Load.
            get {return m_dataTypes == null ? (m_dataTypes = new DataTypeCollection()) : m_dataTypes;}
         }

      /// <summary>
      /// Specifies advanced behavior of system applied to data source when attached to chart.
      /// </summary>
      [
      DefaultValue(DataStyle.None), 
      DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
      Browsable(false)
      ]
      public DataStyle DataStyle 
      {
         get { return m_dataStyle; }
         set { m_dataStyle = value; }
      }

      /// <summary>
      /// Gets or sets the specified source used for data-binding.
      /// </summary>
      public object DataSource
         {
         // A value that already implements IDataProvider is stored and loaded at once, unless it
         // reports BlockUpdate. Any other value first detaches the old source's handler, then
         // either subscribes to change notifications or loads immediately.
         set
            {
               IDataProvider dataProvider = value as IDataProvider;
               // caller provide data provider
               if (dataProvider != null)
               {
                  m_dataSource = value;
                  if ((dataProvider.Flags & DataProviderFlags.BlockUpdate) == 0)
                     RefreshData();
                  return;
               }
            
               // Must run before m_dataSource is replaced, because UnbindDataSource finds the list
               // to detach through m_dataSource.
               UnbindDataSource();
               m_dataSource = value;
               // if the source support IBindingList then we are done.
               if (!HookDataSource())
               {  // we will laod the source
                  // No IBindingList was found, so no notification will ever arrive and the data is
                  // loaded now.
                  RefreshData();
               }
               else
               {
                  // A hooked source loads now only if its table already has rows, with a DataView
                  // checked through its Table. Any other bindable list loads nothing until a Reset
                  // notification arrives.
                  if (value is DataView)
                  {
                     value = ((System.Data.DataView)value).Table;
                  }
                  if (value is DataTable)
                  {
                     DataTable table = (DataTable)value;
                     if (table.Rows.Count != 0)
                     {
                       RefreshData();
                     }
                  }
               }
            }

         get { return m_dataSource; }
         }

      /// <summary>
      /// Determines the text that separates multiple table columns within the same axis.
      /// </summary>
      [
      System.ComponentModel.Browsable(false),
      DefaultValue(" - ")
      ]
      public string LabelSeparator
         {
            get
            {
               return m_label;
            }
            set
            {
               m_label = value;
            }
         }

   
   
      /// <summary>
      /// Maps a CLR type code to a column role. Boolean and every integer, floating and decimal
      /// code become Numeric. Char, DateTime and String become String labels. Anything else becomes
      /// Ignore, which Load's switch does not handle, so that column is skipped.
      /// </summary>
      private static DataType GetDataType(TypeCode typeCode)
      {
         switch(typeCode)
         {
            case TypeCode.Boolean:
            case TypeCode.Byte:
            case TypeCode.Int16:
            case TypeCode.Int32:
            case TypeCode.Int64:
            case TypeCode.SByte:
            case TypeCode.UInt16:
            case TypeCode.UInt32:
            case TypeCode.UInt64:
            case TypeCode.Decimal:
            case TypeCode.Double:
            case TypeCode.Single:
               return SysaVo.ChartFX.DataType.Numeric;

            case TypeCode.Char:
            case TypeCode.DateTime:
            case TypeCode.String:
               return SysaVo.ChartFX.DataType.String;

            default:
               return SysaVo.ChartFX.DataType.Ignore;
         }
      }

      /// <summary>
      /// Infers one DataType and one TypeCode per column from the property descriptors and returns
      /// the column count in count. With no descriptors, the single column is the whole current
      /// item, typed from the runtime type of Current. The AllAsLabels and ColumnLabels styles turn
      /// every other numeric column, starting with the first, into XValue or IniValue.
      /// </summary>
      private DataType[] GetDataTypes(IDataProvider dataProvider, PropertyDescriptorCollection props, out TypeCode[] typeCodes, out int count, out bool hasDescriptors)
      {
         DataType[] dataTypes;

         int i;
         int l = 0;  // number of numeric columns

         count = props.Count;
         if (count == 0)
         {
            count = 1;
            hasDescriptors = false;
            dataTypes = new DataType[1];
            typeCodes = new TypeCode[1];
            // Current must already be on a row here. Load calls this only after MoveNext has
            // returned true.
            TypeCode typeCode = System.Type.GetTypeCode(dataProvider.Current.GetType());
            typeCodes[0] = typeCode;
            dataTypes[0] = GetDataType(typeCode);
         }
         else
         {
            hasDescriptors = true;
            dataTypes = new DataType[count];
            typeCodes = new TypeCode[count];
            for (i=0; i<count; i++) 
            {
               PropertyDescriptor descriptor = props[i];
               TypeCode typeCode = System.Type.GetTypeCode(descriptor.PropertyType);
               DataType dataType = GetDataType(typeCode);
               if (dataType == SysaVo.ChartFX.DataType.Numeric)
               {
                  if ((m_dataStyle & DataStyle.AllAsLabels) != 0)
                  {
                     // l counts only the numeric columns seen so far. With numeric columns A, B, C
                     // and D, A and C are converted while B and D stay Numeric, and string columns
                     // in between do not shift the pattern.
                     if ((l & 1) == 0)
                     {
                           dataType = SysaVo.ChartFX.DataType.XValue;
                     }
                  }
                  else if ((m_dataStyle & DataStyle.ColumnLabels) != 0)
                  {
                     if ((l & 1) == 0)
                     {
                        dataType = SysaVo.ChartFX.DataType.IniValue;
                     }
                  }
                  l += 1;
               }
               typeCodes[i] = typeCode;
               dataTypes[i] = dataType;
            }
         }
        
         return dataTypes;
      }

      private static double GetNumericValue(TypeCode typeCode, object value)
      {
         switch (typeCode)
         {
            case TypeCode.Boolean:
               bool b = (bool)value;
               return b ? 1 : 0;

            case TypeCode.Byte:
               byte by = (byte)value;
               return by;
            
            case TypeCode.Char:
               char c = (char)value;
               return c;

            case TypeCode.DateTime:
               DateTime date = (DateTime)value;
               return GraphicsUtil.ToOleDate(ref date);
            
            case TypeCode.Decimal:
               decimal d = (decimal)value;
               return decimal.ToDouble(d);
            
            case TypeCode.Double:
               double db = (double)value;
               return db;
            
            case TypeCode.Int16:
               short sh = (short)value;
               return sh;
            
            case TypeCode.Int32:
               int i = (int)value;
               return i;
            
            case TypeCode.Int64:
               long l = (long)value;
               return l;

            case TypeCode.SByte:
               sbyte sb = (sbyte)value;
               return sb;
            
            case TypeCode.Single:
               float f = (float)value;
               return f;
            
         case TypeCode.String:
            string s = (string)value;
            return System.Convert.ToDouble(s);

            case TypeCode.UInt16:
               ushort us = (ushort)value;
               return us;
            
            case TypeCode.UInt32:
               uint ui = (uint)value;
               return ui;
            
            case TypeCode.UInt64:
               ulong ul = (ulong)value;
               return ul;

            default:
               return 0;
         }
      }

      /// <summary>
      /// Builds label text from a cell. Strings pass through. A DateTime uses the axis default
      /// format when its FormatType is ShortDate or a later AxisFormat member, and the short date
      /// pattern otherwise. Other types go through string.Format. axis is read only for DateTime
      /// cells, and Load passes a non-null axis whenever label or legend columns exist.
      /// </summary>
      private static string GetStringValue(TypeCode typeCode, object value, Axis axis)
      {
         switch (typeCode)
         {
            case TypeCode.String:
               return (string)value;

            case TypeCode.DateTime:
               DateTime date = (DateTime)value;
               ValueFormat vf = axis.DefaultFormat;
               if (vf.FormatType >= AxisFormat.ShortDate)
               {
                  return vf.FormatDateTime(date);
               }
               return date.ToShortDateString();
         }
          return string.Format("{0}", value);
      }

   
      /// <summary>
      /// Gives the IBindingList behind an IListSource source such as a DataTable or DataSet. It
      /// gives null for any other source, including an IBindingList that is not an IListSource, and
      /// for a list that is not an IBindingList.
      /// </summary>
      private IBindingList BindingList
         {
            get
            {
               if (m_dataSource == null)
                  return null;
               IListSource listSrc = m_dataSource as IListSource;
               if (listSrc == null)
                  return null;
               IList list = listSrc.GetList();
               if (list == null)
                  return null;
               return list as IBindingList;
            }
         }

   
      private void OnListChanged(object sender, ListChangedEventArgs e)
         {
            // Only Reset triggers a reload. Item-level notifications such as ItemAdded or
            // ItemChanged are ignored.
            if (e.ListChangedType == ListChangedType.Reset && (m_dataChangeFlags & DataSourceFlags.Refreshing) == 0)
            {
               RefreshData(); // if Refreshing, changes will be detected within RefreshData.
            }
         }

   
      private void UnbindDataSource()
         {
            IBindingList bindList = BindingList;
            if (bindList != null)
            {
               bindList.ListChanged -= m_delegate;
            }
         }

   
      /// <summary>
      /// True means change notifications will reach OnListChanged, which lets the DataSource setter
      /// defer loading.
      /// </summary>
      private bool HookDataSource()
         {
            IBindingList bindList = BindingList;
            if (bindList != null)
            {
               // empty list is bindable
               bindList.ListChanged += m_delegate;
               return true;
            }
            return false;
         }


   // public methods
      internal void RefreshData()
         {
            
            // The DataLoading flag and the Refreshing flag are cleared even when Load throws.
            m_chart.PendingRender |= RenderFlags.DataLoading;

            m_dataChangeFlags |= DataSourceFlags.Refreshing;

            try
            {
               Load();
            }
            finally
            {
               m_dataChangeFlags &= ~DataSourceFlags.Refreshing;

               m_chart.PendingRender &= ~RenderFlags.DataLoading;
            }
            // Reached only after Load returns normally. If Load throws, the exception propagates
            // and the chart is not told about new data. When present, the command controller then
            // refreshes its command states.
            m_chart.SetPropChanged(SetPropFlag.DataInit);
            if (m_chart.commandController != null)
               m_chart.commandController.UpdateCommandStates(SetPropFlag.InitialSettings);
         }

      /// <summary>
      /// Fills the chart from the current source in one pass. It classifies the columns, counts
      /// them per role and opens the value, X-value and initial-value buffers. It then writes each
      /// row's cells and, at the end, writes column names as labels and closes the buffers. By
      /// default each row is one point and each numeric column one series; LegendsAs3rdAxis swaps
      /// this. A null source or provider returns before anything is cleared.
      /// </summary>
      private void Load()
         {
            if (m_dataSource == null)
               return;

            IDataProvider dataProvider = null;
         
            dataProvider = CreateDataProvider(m_dataSource);
            if (dataProvider == null)
               return;

            DataProviderFlags flags = dataProvider.Flags;
            // Cleared before the first row is read, so an empty source leaves the chart with these
            // parts cleared.
            m_chart.ClearData(ClearDataFlag.Value | ClearDataFlag.XValue | ClearDataFlag.LabelsAndLegends);

            // Called before MoveNext. TextProvider reads its header and type-sample lines in this
            // call.
            PropertyDescriptorCollection props = dataProvider.GetItemProperties();
            // The position is taken before the first row is read, so a binding manager goes back
            // to where it stood; the rows are read before their types, which a source without
            // descriptors takes from its first row.
            int initialPos = dataProvider.Position;
            // empty data binding
            if (!dataProvider.MoveNext())
               return;

            TypeCode[] types;

            int refColumn;
            bool bUseDescriptors;

            // refColumn receives the column count. bUseDescriptors is false when the item has no
            // properties and the item itself is the only cell.
            DataType[] dataTypes = GetDataTypes(dataProvider, props, out types, out refColumn, out bUseDescriptors);
            IDataProviderEx exDataProvider = dataProvider as IDataProviderEx;
            if (exDataProvider != null)
            {
               // An extended provider replaces the inferred types entirely with its own array.
               dataTypes = (DataType[])exDataProvider.GetObjectEx(DataProviderEx.DataType);
            }
            // Types set through DataType override the inferred ones column by column, except None
            // entries, and only up to the column count. A FreeTypes provider ignores them.
            // Example: setting DataType[2] = DataType.XValue on a five-column source changes only
            // column 2, because the indexer pads indexes 0 and 1 with None.
            if (m_dataTypes != null && ( (flags & DataProviderFlags.FreeTypes) == 0))
            {
               int n = Math.Min(refColumn, m_dataTypes.Count);
               for (int index = 0; index < n; index++)
               {
                  if ( m_dataTypes[index] != SysaVo.ChartFX.DataType.None)
                  {
                     dataTypes[index] = m_dataTypes[index];
                  }
               }
            }

            //
            bool bLegendsAs3rdAxis = (m_dataStyle & DataStyle.LegendsAs3rdAxis) != 0;
            COD closeDataFlags = COD.NoClear;
            if ((m_dataStyle & DataStyle.FirstRowAsLabels) != 0 || (flags & DataProviderFlags.NullAsEmpty) != 0)
            {
               closeDataFlags |= COD.NoTypeCheck;
            }
            // A NonIndexable provider keeps every numeric cell of a row at the same first index. i
            // and x then move only through Series and Point columns and at the end of each row.
            bool bUseRefs = (flags & DataProviderFlags.NonIndexable) == 0;
            int valueRef, xValueRef, labelCount, legendCount, iniValueRef;
            valueRef = xValueRef = labelCount = legendCount = iniValueRef = 0;
            int z;

            // around with 1st dimension
            for (z=0; z<refColumn; z++)
            {
               // Counts each role. Series, Point and Ignore columns are not counted, so they take
               // no slot in the buffers.
               switch (dataTypes[z])
               {
                  case SysaVo.ChartFX.DataType.XValue:
                     ++xValueRef; 
                     break;
                  case SysaVo.ChartFX.DataType.Numeric:
                     ++valueRef; 
                     break;
                  case SysaVo.ChartFX.DataType.String:
                     ++labelCount;
                     break;
                  case SysaVo.ChartFX.DataType.LegendY:
                     ++legendCount;
                     break;
                  case SysaVo.ChartFX.DataType.IniValue:
                     ++iniValueRef;
                     break;
               }
            }
            // With one X column shared by several value columns, legends stay on the normal axis.
            // The row loop then copies that X value into every value column's slot.
            if (xValueRef == 1 && valueRef > 1)
            {
               bLegendsAs3rdAxis = false;
            }

            
            if ((m_dataStyle & DataStyle.NoAxes) == 0)
            {
               // Scales are reset unless NoAxes is set. The argument tells whether X-value columns
               // exist.
               m_chart.Axis.ResetScales(xValueRef != 0);
            }


            // first-time init
            ChartDataObj chartData = m_chart.Value;
            //
            LabelList groupLegends = null;
            LabelList labels = null;
            Axis axis;
            // axis is needed only to format date labels, so it stays null when no String or
            // LegendY column exists.
            if (labelCount > 0 || legendCount > 0)
            {
               axis = m_chart.AxisX;
               // With LegendsAs3rdAxis, row labels go to SerLeg and column names (xLabels) go to
               // Legend; otherwise these are swapped.
               labels = bLegendsAs3rdAxis ? m_chart.SerLeg : m_chart.Legend;
               groupLegends = bLegendsAs3rdAxis ? m_chart.SerKey : m_chart.KeyLeg;
            }
            else
            {
               axis = null;
            }
            LabelList xLabels = bLegendsAs3rdAxis ? m_chart.Legend : m_chart.SerLeg;

            // open data
            int yCount = dataProvider.Count;
            // OpenData takes the size of the first index (i) and then the second (x). Normally
            // these are the numeric-column count and the row count; LegendsAs3rdAxis swaps them.
            // An unknown Count of -1 is passed on as -1, or becomes 1 in swapped mode. Example: 4
            // rows and 3 numeric columns give OpenData(..., 3, 4), or (..., 4, 3) when swapped.
            if (bLegendsAs3rdAxis)
            {
               int rowCount = (yCount == -1) ? 1 : yCount;
               yCount = valueRef;
               valueRef = rowCount;
            }
            else if (yCount == -1)
            {
               yCount = -1;
            }
         
            m_chart.OpenData(COD.Values | closeDataFlags, valueRef, yCount);
            ChartDataObj xValue;
            if (xValueRef > 0)
            {
               m_chart.OpenData(COD.XValues | closeDataFlags, valueRef, yCount);
               xValue = m_chart.XValue;
            }
            else
            {
               xValue = null;
            }
            ChartDataObj iniValue;
            if (iniValueRef > 0)
            {
               m_chart.OpenData(COD.InitialValues | closeDataFlags, valueRef, yCount);
               iniValue = m_chart.IniValue;
            }
            else
            {
               iniValue = null;
            }
            //
            int i, j, x, y;
            // i and x index the value buffer, and y and j index the X-value buffer.
            // LegendsAs3rdAxis decides which of each pair advances per column and which per row.
            i = j = x = y = 0;

            DBNull dbNull = (DBNull)System.DBNull.Value;
            TypeCode dbNullType = System.Type.GetTypeCode(dbNull.GetType());
            // building the caption of the labels
            StringBuilder idLabExt = new StringBuilder(128);
            StringBuilder idLegExt = new StringBuilder(128);

            do
            {
               // Current is read once per row. For TextProvider this read is what splits the line
               // into cells.
               object objRecord = dataProvider.Current;
               for (z=0; z<refColumn; z++)
               {
                  object dataController;
                  if (bUseDescriptors)
                  {
                     PropertyDescriptor descriptor = props[z];
                     // For the reader and text providers, the row object is the reader or the
                     // provider itself, and each descriptor pulls its own cell from it.
                     dataController = descriptor.GetValue(objRecord);
                  }
                  else
                  {
                     dataController = objRecord;
                  }

                  // Null and DBNull both count as missing. A missing cell becomes 1e108 for values
                  // and separate X values, and 0 for initial values and a shared X value. Missing
                  // label and legend cells are skipped.
                  bool bIsValueTypeNull = dataController == null 
                     || System.Type.GetTypeCode(dataController.GetType()) == dbNullType;
                  switch (dataTypes[z])
                  {
                     // Example with numeric columns A and B: in normal mode row 2 writes
                     // chartData[0,2] and [1,2]. In swapped mode row 2 writes [2,0] and [2,1],
                     // because x advances instead of i.
                     case SysaVo.ChartFX.DataType.Numeric:   // Value
                        chartData[i, x] = bIsValueTypeNull ? 1e108 : GetNumericValue(types[z], dataController);
                        if (bUseRefs)
                        {
                           if (bLegendsAs3rdAxis) { x++; } else { i++; }
                        }
                        break;

                     // Uses the current i and x without advancing them, so an IniValue column
                     // shares its slot with the numeric column that follows it.
                     case SysaVo.ChartFX.DataType.IniValue:
                        iniValue[i, x] = bIsValueTypeNull ? 0 : GetNumericValue(types[z], dataController);
                        break;

                     case SysaVo.ChartFX.DataType.XValue:   // XValue
                        if (xValueRef == 1 && valueRef > 1)
                        {
                           for (y = 0; y < valueRef ; y++) 
                           {
                              xValue[y, j] = bIsValueTypeNull ? 0 : GetNumericValue(types[z], dataController);
                           }
                        }
                        else
                        {
                           // Separate X columns use their own counters: y advances per X column in
                           // normal mode, and j in swapped mode.
                           xValue[y, j] = bIsValueTypeNull ? 1e108 : GetNumericValue(types[z], dataController);
                           if (bUseRefs)
                           {
                              if (bLegendsAs3rdAxis) { j++; } else { y++; }
                           }
                        }
                        break;

                     case SysaVo.ChartFX.DataType.String:      // Label
                        if (!bIsValueTypeNull)
                        {
                           // A single label column is written straight into the label list at x.
                           // Several label columns are joined and written once the row ends.
                           string label = GetStringValue(types[z], dataController, axis);
                           if (labelCount == 1)
                           {
                              labels[x] = label;
                           }
                           else // (labelCount > 1)
                           {
                              // Example: label cells North and East give "North - East" with the
                              // default separator.
                              if (idLabExt.Length> 0)
                                 idLabExt.Append(m_label);
                              idLabExt.Append(label);
                           }
                        }
                        break;

                     case SysaVo.ChartFX.DataType.LegendY:   // LegendY
                        if (!bIsValueTypeNull)
                        {
                           string legendLabel = GetStringValue(types[z], dataController, axis);
                           if (legendCount == 1)
                           {
                              groupLegends[x] = legendLabel; 
                           }
                           else // (legendCount > 1)
                           {
                              if (idLegExt.Length> 0)
                                 idLegExt.Append(m_label);
                              idLegExt.Append(legendLabel);
                           }
                        }
                        break;

                     case SysaVo.ChartFX.DataType.Series:
                        // The cell picks the first index for the rest of this row and must hold a
                        // boxed int, or the cast throws.
                        i = y = (int)dataController;
                        break;

                     case SysaVo.ChartFX.DataType.Point:
                        // The cell picks the second index for the rest of this row and must hold a
                        // boxed int, or the cast throws.
                        x = j = (int)dataController;
                        break;
                  }// switch (dataTypes[z])
               }

               // if there are more than 1 label columns 			
               if (labelCount > 1)
               {
                  // Written at x before the row-end step below moves x on.
                  labels[x] = idLabExt.ToString();
                  idLabExt.Length= 0;
               }

               // if there are more than 1 legend column 			
               if (legendCount > 1)  
               {
                  groupLegends[x] = idLegExt.ToString(); 
                  idLegExt.Length= 0;
               }		

               // At the end of a row, swapped mode moves to the next first index and restarts the
               // column counters at 0. Normal mode moves to the next point and resets the column
               // counters.
               if (bLegendsAs3rdAxis)
               {
                  i++;
                  y++;
                  x = j = 0;
               }
               else
               {
                  x++;
                  j++;
                  y = i = 0;
               }
            } while (dataProvider.MoveNext());
            // Only a provider that reports a real position is put back. The reader and text
            // providers here report -1.
            if (initialPos != -1)
            {
               dataProvider.Position = initialPos;
            }

            // Column names become labels only for Descriptors providers and when NoLabels is off.
            // Normally only columns typed Numeric are named, in order, so the names line up with
            // the value indexes. A Repeat provider reads its properties again and names every
            // column.
            if ((m_dataStyle & DataStyle.NoLabels) == 0 && ( (flags & DataProviderFlags.Descriptors) != 0 ))
            {
               z = 0;
               // Cleared first so that names from an earlier load with more columns do not remain.
               xLabels.Clear();
               // set column names from dataSource
               bool bAcceptOther = false;
               if ((flags & DataProviderFlags.Repeat) != 0)
               {
                  props = dataProvider.GetItemProperties();
                  bAcceptOther = true;
               }
               for (i=0; i<props.Count; i++) 
               {
                  if (bAcceptOther || dataTypes[i] == SysaVo.ChartFX.DataType.Numeric)
                  {
                     PropertyDescriptor propDesc = props[i];
                     xLabels[z] = propDesc.DisplayName;
                     z++;
                  }
               }
            }
            m_chart.CloseData(COD.Values | closeDataFlags);
            if (xValueRef > 0)
            {
               m_chart.CloseData(COD.XValues | closeDataFlags);
            }
         }
   }
}
