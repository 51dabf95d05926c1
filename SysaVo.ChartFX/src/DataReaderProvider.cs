/*
 * Adapts an IDataReader to IDataProvider for the chart loader. Descriptors come from the reader's
 * schema table. Each DataReaderColumnDescriptor reads its cell by ordinal from the reader, which
 * is returned as the current item. Reading is forward-only: MoveNext calls Read, and Position and
 * Count both report -1.
 */
namespace SysaVo.ChartFX
{
   using System;
   using System.Data;
   using System.ComponentModel;
   using SysaVo.ChartFX.Base;
   
   #region Internal Classes
   internal sealed class DataReaderProvider : IDataProvider
   {
      private IDataReader m_reader;
      private int m_count;

      public DataReaderProvider(IDataReader dataReader)
      {
         m_reader = dataReader;
      }

      #region IDataProvider Members

      object IDataProvider.Current 
      {
         // The reader stands for the current row, so values read through it change with each Read.
         get { return m_reader; } 
      }

      PropertyDescriptorCollection IDataProvider.GetItemProperties()
         {
            int colNumber = 0;
            DataTable table = m_reader.GetSchemaTable();
            // One descriptor per schema row, carrying the column's ordinal, name and CLR type.
            PropertyDescriptor[] descriptors = new PropertyDescriptor[table.Rows.Count];

            foreach (DataRow row in table.Rows)
            {
               descriptors[colNumber] = new DataReaderColumnDescriptor((string)row["ColumnName"],
                                                               (short)colNumber,
                                                               (Type)row["DataType"]);
               colNumber++;
            }

            return new PropertyDescriptorCollection(descriptors);
         }


      int IDataProvider.Position 
      {
         get { return -1; }  // could be removed! So we will say it is non seekable
         set { }
      }
   
      int IDataProvider.Count
      {
         get { return -1; }  // just unknown
      }
   
      bool IDataProvider.MoveNext()
      {
         m_count++;
         return m_reader.Read();
      }
   
      DataProviderFlags IDataProvider.Flags
      {
         get {return DataProviderFlags.Descriptors;}
      }

      #endregion
      }

   internal sealed class DataReaderColumnDescriptor : TypedDescriptor
   {
      private int m_nCol;

      public DataReaderColumnDescriptor(string sName, int nColumn, Type type) : 
         base(sName, type)
      {
         m_nCol = nColumn;
      }

      /// <summary>
      /// obj must be an IDataReader that is positioned on a row.
      /// </summary>
      public override object GetValue(object obj) 
      {
         IDataReader dataReader = (IDataReader)obj;
         return dataReader.GetValue(m_nCol);
      }
   }
   #endregion 
}
