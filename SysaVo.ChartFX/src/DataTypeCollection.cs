namespace SysaVo.ChartFX
{
   using System;
   using System.Collections;

   /// <summary>
   /// A collection of data types.
   /// </summary>
   public sealed class DataTypeCollection
   {
   // private data
      private ArrayList m_list;

   // constructors
      /// <summary>
      /// Initializes a new instance of the DataTypeCollection class.
      /// </summary>
      public DataTypeCollection()
         {
            m_list = new ArrayList();
         }

   // public properties
      /// <summary>
      /// Gets or sets the DataType at the specified index.
      /// </summary>
      public DataType this[int n]
         {
            get
            {
               return n < m_list.Count ? (DataType)m_list[n] : DataType.Ignore;
            }
            set
            {
               if (n >= m_list.Count)
               {
                  for (int i=m_list.Count; i<=n; i++)
                  {
                     m_list.Add(DataType.None);
                  }
               }
               m_list[n] = value;
            }
         }

   // internal
      internal DataType[] ToArray()
         {
            return (DataType[])m_list.ToArray(typeof(DataType));
         }

      internal int Count {get {return m_list.Count;}}
   }
}
