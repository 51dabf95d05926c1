/*
 * Exposes an IDataReader as a forward-only row source. Descriptors come from the reader's schema
 * table, MoveNext advances with Read, and Current hands back the reader itself. Each
 * DataReaderDescriptor then reads its column of the current record by ordinal.
 */
using System;
using SysaVo.ChartFX.Base;
using System.ComponentModel;
using System.Data;

namespace SysaVo.ChartFX.Data
{
	/// <summary>
	/// A data reader based IDataProvider.
	/// </summary>
	public sealed class DataReaderProvider : IDataProvider
	{
		IDataReader _dataReader;
		int _nPosition;

		/// <summary>
		/// ctor.
		/// </summary>
		/// <param name="dataReader">An IDataReader.</param>
		public DataReaderProvider(IDataReader dataReader)
		{
			_dataReader = dataReader;
		}

		#region IDataProvider Members

		object IDataProvider.Current
		{
			get
			{
				return _dataReader;
			}
		}

		PropertyDescriptorCollection IDataProvider.GetItemProperties()
		{
			int n = 0;
			DataTable schemaTable = _dataReader.GetSchemaTable();
			// One descriptor per schema row, in schema order, so n equals the column ordinal.
			PropertyDescriptor[] properties = new PropertyDescriptor[schemaTable.Rows.Count];
			foreach( DataRow schemaRow in schemaTable.Rows )
			{
				properties[n] = new DataReaderDescriptor((string)schemaRow["ColumnName"],n,(Type)schemaRow["DataType"]);
				n++;
			}
			return new PropertyDescriptorCollection(properties);
		}
	
		int IDataProvider.Position
		{
			get
			{
				// A reader cannot report or seek a position, so it reports -1, as Count does.
				return -1;
			}
			set
			{
			}
		}

		int IDataProvider.Count
		{
			get
			{
				return -1;
			}
		}

		bool IDataProvider.MoveNext()
		{
			_nPosition++;
			// Current is valid only while Read has returned true.
			return _dataReader.Read();
		}

		DataProviderFlags IDataProvider.Flags
		{
			get
			{
				return DataProviderFlags.Descriptors;
			}
		}

		#endregion
	}

	internal sealed class DataReaderDescriptor : TypedDescriptor
	{
		int _nColumn;
		public DataReaderDescriptor(string sName, int nColumn, Type type) : base(sName, type)
		{
			_nColumn = nColumn;
		}

		public override object GetValue(object component)
		{
			IDataReader dataReader = (IDataReader) component;
			// Reads the current record by ordinal, so the reader must be positioned on a row.
			return (dataReader.GetValue(_nColumn));
		}

	}
}
