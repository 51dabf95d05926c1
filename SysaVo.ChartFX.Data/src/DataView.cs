/*
 * Exposes a DataView as a row source. The view's enumerator yields DataRowView items in the view's
 * sort and filter order, and each DataRowViewDescriptor reads one column of the current item by
 * ordinal. Descriptors are built from the underlying table's columns, so ordinal n is the table's
 * column n.
 */
using System;
using SysaVo.ChartFX.Base;
using System.ComponentModel;
using System.Data;

namespace SysaVo.ChartFX.Data
{
	/// <summary>
	/// A dataview based IDataProvider.
	/// </summary>
	internal sealed class DataViewProvider : IDataProvider
	{
		System.Data.DataView _dataView;
		int _nPosition;
		System.Collections.IEnumerator _dataRowEnumerator;
		public DataViewProvider(System.Data.DataView dv)
		{
			_dataView = dv;
			_nPosition = 0;

			// Created once and rewound only through Position.
			_dataRowEnumerator = _dataView.GetEnumerator();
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
			DataColumnCollection dataColumns = _dataView.Table.Columns;
			int nColumnCount = dataColumns.Count;
			PropertyDescriptor[] properties = new PropertyDescriptor[nColumnCount];
			for( int n = 0; n < nColumnCount; n++ )
			{
				properties[n] = new DataRowViewDescriptor(dataColumns[n],n);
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
				// Only setting 0 rewinds the enumerator; any other value is merely stored.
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
				// Counts the rows visible through the view's filter, not all rows of the table.
				return _dataView.Count;
			}
		}

		bool IDataProvider.MoveNext()
		{
			return _dataRowEnumerator.MoveNext();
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

	internal sealed class DataRowViewDescriptor : BasicDescriptor
	{
		DataColumn _dataColumn;
		int _nColumn;
		public DataRowViewDescriptor(DataColumn dataColumn, int nColumn) : base(dataColumn.ColumnName)
		{
			_dataColumn = dataColumn;
			_nColumn = nColumn;
		}

		public override object GetValue(object component)
		{
			DataRowView dr = (DataRowView) component;
			// Indexes the row view by column ordinal, matching the table column order.
			return (dr[_nColumn]);
		}

		public override Type PropertyType
		{
			get
			{
				return(_dataColumn.DataType);
			}
		}

	}
}
