/*
 * Exposes an IList as a row source in one of two modes, chosen in GetItemProperties by the first
 * item. If that item is itself a list, each inner list is a field, Current returns the row index,
 * and ListItemDescriptor reads that index from its list. Otherwise each item is a row, read
 * through its public properties or, for simple types, as one field. GetItemProperties must run
 * before Current, Count or MoveNext, as it sets the mode and the count.
 */
using System;
using SysaVo.ChartFX.Base;
using System.ComponentModel;
using System.Collections;
using System.Reflection;

namespace SysaVo.ChartFX.Data
{
	/// <summary>
	/// A list based IDataProvider.
	/// </summary>
	public sealed class ListProvider : IDataProvider
	{
		IList _list;
		int _nPosition;
		int _nCount;
		bool _bArrayOfStructures;
		public ListProvider(IList list)
		{
			_list = list;
			// Starts before the first item so the first MoveNext lands on index 0.
			_nPosition = -1;
			_bArrayOfStructures = false;
		}

		#region IDataProvider Members

		object IDataProvider.Current
		{
			get
			{
				if(! _bArrayOfStructures)
				{
					return _list[_nPosition];
				}
				else
				{
					// In inner-list mode a row is just an index into every inner list.
					return _nPosition;
				}
			}
		}

		PropertyDescriptorCollection IDataProvider.GetItemProperties()
		{
			PropertyDescriptor[] properties;
			// Needs at least one item; the first item decides the mode for the whole list.
			object item = _list[0];
			IList itemAsList = item as IList;
			if( itemAsList != null)
			{
				properties = new PropertyDescriptor[_list.Count];
				int n = 0;
				int nMaxCount = 0;
				foreach(object oItem in _list)
				{
					IList oItemAsList = oItem as IList;
					if( oItemAsList != null)
					{
						// The name uses n after the increment, so the first field is Field1,
						// stored at slot 0; its type comes from the inner list's first element.
						properties[n++] = new ListItemDescriptor(string.Format("Field{0}",n),oItemAsList[0].GetType(),oItemAsList);
						nMaxCount = Math.Max(nMaxCount, oItemAsList.Count);
					}
				}
				_bArrayOfStructures = true;
				// The row count is the longest inner list: lists of 3 and 5 items give 5 rows, and
				// the shorter list reads null past its end.
				_nCount = nMaxCount;
			}
			else
			{
				Type type = item.GetType();
				// Objects expose their public properties; primitives and strings become a single
				// Field0 column.
				if( System.Type.GetTypeCode(type) == TypeCode.Object )
				{
					PropertyInfo[] propertyInfos = type.GetProperties();
					int nCount = propertyInfos.Length;
					properties = new PropertyDescriptor[nCount];
					for( int n = 0; n < nCount; n++ )
					{
						properties[n] = new PropertyInfoDescriptor(propertyInfos[n]);
					}
				}
				else
				{
					properties = new PropertyDescriptor[1];
					properties[0] = new TypedDescriptor("Field0", type);
				}
				_nCount = _list.Count;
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
			}
		}

		int IDataProvider.Count
		{
			get
			{
				return _nCount;
			}
		}

		bool IDataProvider.MoveNext()
		{
			_nPosition++;
			// Stops once the position reaches the count set by GetItemProperties.
			if (_nPosition == _nCount)
			{
				return false;
			}
			return true;
		}

		DataProviderFlags IDataProvider.Flags
		{
			get
			{
				return DataProviderFlags.None;
			}
		}

		#endregion
	}

	internal sealed class ListItemDescriptor : TypedDescriptor
	{
		IList _list;
		public ListItemDescriptor(string sName, Type type, IList list) : base(sName, type)
		{
			_list = list;
		}

		public override object GetValue(object component)
		{
			int n = (int) component;
			// Past the end of a shorter inner list the value is null.
			if( n >= _list.Count )
			{
				return(null);
			}
			return(_list[n]);
		}

	}
	internal sealed class PropertyInfoDescriptor : TypedDescriptor
	{
		PropertyInfo _propertyInfo;
		public PropertyInfoDescriptor(PropertyInfo propInfo) : base(propInfo.Name, propInfo.PropertyType)
		{
			_propertyInfo = propInfo;
		}

		public override object GetValue(object component)
		{
			// Reads the property from the item that Current returned.
			return (_propertyInfo.GetValue(component, null));
		}
	}
}
