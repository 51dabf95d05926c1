using System;
using SysaVo.ChartFX.Base;
using System.ComponentModel;
using System.Data;
using System.Collections;

namespace SysaVo.ChartFX.Data
{
	/// <summary>
	/// A data table based IDataProvider.
	/// </summary>
	public sealed class DataTableProvider : IDataProvider
	{
		DataTable _dataTable;
		int _nPosition;
		IEnumerator _dataRowEnumerator;

		/// <summary>
		/// ctor.
		/// </summary>
		/// <param name="dt">A data table.</param>
		public DataTableProvider(DataTable dt)
		{
			_dataTable = dt;
			_nPosition = 0;

			// The row enumerator is made once; setting Position to 0 resets it so the table can be
			// read again.
			_dataRowEnumerator = _dataTable.Rows.GetEnumerator();
		}

		#region IDataProvider Members

		object IDataProvider.Current
		{
			get
			{
				return _dataRowEnumerator.Current;
			}
		}

		PropertyDescriptorCollection IDataProvider.GetItemProperties()
		{
			DataColumnCollection dataColumns = _dataTable.Columns;
			int nColumnCount = dataColumns.Count;
			PropertyDescriptor[] properties = new PropertyDescriptor[nColumnCount];
			for( int n = 0; n < nColumnCount; n++ )
			{
				properties[n] = new DataColumnDescriptor(dataColumns[n],n);
			}
			return new PropertyDescriptorCollection(properties);
		}
	
		int IDataProvider.Position
		{
			get
			{
				return _nPosition;
			}
			set
			{
				_nPosition = value;
				// Only position 0 resets the enumerator; other values are stored and do not move
				// it.
				if( _nPosition == 0 )
				{
					_dataRowEnumerator.Reset();
				}
			}
		}

		int IDataProvider.Count
		{
			get
			{
				// Rows deleted but not yet accepted are left out, as MoveNext passes over them.
				int nCount = 0;
				foreach( DataRow dr in _dataTable.Rows )
					if( dr.RowState != DataRowState.Deleted )
						nCount++;
				return nCount;
			}
		}

		bool IDataProvider.MoveNext()
		{
			// A row deleted but not yet accepted stays in Rows; it is passed over, as a DataView does.
			while( _dataRowEnumerator.MoveNext() )
				if( ((DataRow)_dataRowEnumerator.Current).RowState != DataRowState.Deleted )
					return true;
			return false;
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

	internal sealed class DataColumnDescriptor : BasicDescriptor
	{
		DataColumn _dataColumn;
		int _nColumn;
		public DataColumnDescriptor(DataColumn dataColumn, int nColumn) : base(dataColumn.ColumnName)
		{
			_dataColumn = dataColumn;
			_nColumn = nColumn;
		}

		public override object GetValue(object component)
		{
			DataRow dr = (DataRow) component;
			return (dr[_nColumn]);
		}

		public override Type PropertyType
		{
			get
			{
				return (_dataColumn.DataType);
			}
		}

	}
}
