/*
 * Turns a flat row source into a crosstab for the chart. Each distinct row-heading key becomes a
 * point, each distinct column-heading value becomes a series, and the Value column gives the
 * number where they cross. Column roles are set by source property index in DataType before the
 * first GetItemProperties call. That call checks the roles, records each column's type code and
 * returns four or five fixed descriptors. The chart then calls MoveNext and Current for each
 * source row. Current decodes the row into the internal fields seriesIndex, pointIndex,
 * labelValue, valueNumber and iniValueNumber and returns the provider itself, which
 * CrosstabDescriptor reads; a later GetItemProperties call returns one descriptor per column
 * heading seen, in series order.
 */
using System;
using SysaVo.ChartFX.Base;
using System.ComponentModel;
using System.Data;
using System.Collections;
using System.Globalization;
using System.Text;

namespace SysaVo.ChartFX.Data
{
	/// <summary>
	/// A Crosstab Data Provider for Chart FX.
	/// </summary>
	public class CrosstabDataProvider : IDataProviderEx	
	{

		/// <summary>
		/// Used to format row-key parts and to default the date format; en-US unless Culture is
		/// set.
		/// </summary>
		private CultureInfo _culture;
		private string _dateFormat;
		private IDataProvider _dataProvider;
		/// <summary>
		/// Number of source properties, looped over by Current; set by the first GetItemProperties
		/// call.
		/// </summary>
		private int _coutProperties;
		private CrosstabDataTypeCollection _crosstabdataType;
		private PropertyDescriptorCollection _properties;
		private string _separater;
		/// <summary>
		/// These internal fields hold the decoded form of the last row read by Current, and
		/// CrosstabDescriptor.GetValue reads them back, so they describe one source row at a time.
		/// </summary>
		internal double valueNumber;
		internal double iniValueNumber;
		internal object labelValue;
		/// <summary>
		/// String form of the previous row key; a new point starts only when the current key's
		/// string differs from it.
		/// </summary>
		private string _rowValue;
		/// <summary>
		/// Starts at -1, as does pointIndex, so the first row key makes point 0.
		/// </summary>
		internal int seriesIndex;
		internal int pointIndex;
		/// <summary>
		/// Maps each column-heading value to its series index, in order of first appearance; a null
		/// heading is stored under DBNull.Value.
		/// </summary>
		private Hashtable _colDicInt;
		private TypeCode _valueTC;
		private TypeCode _IniValueTC;
		/// <summary>
		/// Type code of each source property, by property index, filled by the first
		/// GetItemProperties call.
		/// </summary>
		private TypeCode[] _PropertieTC;
		/// <summary>
		/// False until the first GetItemProperties call, which then switches that method from
		/// crosstab descriptors to series descriptors.
		/// </summary>
		private bool _isInit;
		/// <summary>
		/// True when more than one column has the RowHeading role; the key parts are then joined
		/// into one string.
		/// </summary>
		private bool _isMultipleKey;
		private TypeCode _SortTC;
		/// <summary>
		/// Cached role array handed out by GetObjectEx.
		/// </summary>
		private DataType[] _crosstabAxis;
		private bool _xValue;
		private string _nullColumnHdr;
		/// <summary>
		/// Set when the Value cell is null or DBNull, so the descriptor returns null instead of the
		/// number left from an earlier row.
		/// </summary>
		internal bool valueIsNull;
		internal bool iniValueIsNull;
		/// <summary>
		/// Set by _checkCrosstabTypes when any column has the IniValue role; decides between four
		/// and five descriptors.
		/// </summary>
		private bool _bIniValueSpecified;

		/// <summary>
		/// ctor.
		/// </summary>
		public CrosstabDataProvider()
		{
			_culture = new CultureInfo("en-US");
			_dateFormat = null;
			_xValue = false;
			_dataProvider = null;
			_coutProperties = 0;
			_crosstabdataType = null;
			_properties = null;
			_separater = null;
			valueNumber = 0;
			iniValueNumber = 0;
			labelValue = null;
			_rowValue = null;
			seriesIndex = -1;
			pointIndex = -1;
			_colDicInt = new Hashtable();
			_isInit = false;
			_PropertieTC = null;
			_isMultipleKey = false;
			_crosstabAxis = null;
			_nullColumnHdr = "Other";
			valueIsNull = false;
			iniValueIsNull = false;
			_bIniValueSpecified = false;
		}

		/// <summary>
		/// Gets or sets the date string format used when converting objects to strings.
		/// </summary>
		public string DateFormat
		{
			get
			{
				return _dateFormat;
			}
			set
			{
				_dateFormat = value;
			}
		}

        /// <summary>
        /// Gets or sets the culture-specific information used when converting objects to strings.
        /// </summary>
        public System.Globalization.CultureInfo Culture
        {
            get
            {
                return _culture;
            }
            set
            {
                _culture = value;
            }
        }

		/// <summary>
		/// Whether this provider should gather XValues from the data source.
		/// </summary>
		public bool XValue
		{
			get
			{
				return _xValue;
			}
			set
			{
				_xValue = value;
			}
		}

		/// <summary>
		/// Column header to be used for otherwise missing column values.
		/// </summary>
		public string NullColumnHeading
		{
			get
			{
				return _nullColumnHdr;
			}
			set
			{
				_nullColumnHdr = value;
			}
		}

		/// <summary>
		/// Sets the data provider to be the source of the crosstab data.
		/// </summary>
		public IDataProvider DataSource
		{
			get
			{
				return _dataProvider;
			}
			set
			{
				_dataProvider = value;
			}
		}

		/// <summary>
		/// Gets the CrosstabDataTypeCollection associated with this provider.
		/// </summary>
		public CrosstabDataTypeCollection DataType
		{
			get
			{
				// Created on first access so roles can be assigned by index at once;
				// GetItemProperties reads this collection, so it must be filled before that call.
				if (_crosstabdataType == null)
				{
					_crosstabdataType = new CrosstabDataTypeCollection();
				}
				return _crosstabdataType;
			}
		}

		/// <summary>
		/// The crosstab row heading value separator.
		/// <remarks>It is used to seperate the crosstab row heading values when there are multiple keys.</remarks>
		/// </summary>
		public string Separator
		{
			get
			{
				return _separater;
			}
			set
			{
				_separater = value;
			}
		}

		#region IDataProvider Members

		object IDataProvider.Current
		{
			get
			{
				// The source row must already be positioned by MoveNext.
				object current = _dataProvider.Current;
				StringBuilder sbRowHeader = new StringBuilder(256);
				sbRowHeader.Length = 0;
				object rowHeader = null;
				object colHeader = null;
				object valueObj = null;
				object obj = null;
				int iColNumber = 0;
				object objValue = null;

				// Reset for every row so a null from the previous row does not carry over.
				valueIsNull = false;
				iniValueIsNull = false;
				// Columns beyond the end of the role collection read as NotUsed and are skipped.
				for (iColNumber = 0; iColNumber < _coutProperties; iColNumber++)
				{
					PropertyDescriptor property = _properties[iColNumber];
					objValue = property.GetValue(current);

					switch (_crosstabdataType[iColNumber])
					{
						case CrosstabDataType.Value:
							valueObj = objValue;
							break;
						case CrosstabDataType.ColumnHeading:
							colHeader = objValue;
							break;
						case CrosstabDataType.RowHeading:
							if (_isMultipleKey)
							{
								
								// Build up crosstab row key string from multiple properties
								if (objValue == null || objValue == System.DBNull.Value)
								{
									break;
								}

								// A null key part is left out together with its separator, so with
								// separator "-" the parts "East", null, 5 give "East-5".
								if (sbRowHeader.Length != 0 && _separater != null && _separater != "")
									sbRowHeader.Append(_separater);
								// Each part is formatted by its column's type code with the
								// culture and date format.
								sbRowHeader.Append(_objStr(objValue, iColNumber));
							}
							else
								rowHeader = objValue;	
							break;
						case CrosstabDataType.IniValue:
							obj = objValue;
							break;
						case CrosstabDataType.NotUsed:
							break;
						default:
							break;
					}
				}

				// Now combine the row key string if have multiple keys
				if (_isMultipleKey)
				{
					// If every key part was null the row has no key and Current throws.
					if (sbRowHeader.Length == 0)
						throw new Exception("RowHeading data is required");
					else
					{
						string strRowHeader = sbRowHeader.ToString();
						_getColPointInt(strRowHeader);
					}
				}
				else 
				{
					// With a single key column, a null or DBNull key also throws.
					if ((rowHeader == null) || (rowHeader == System.DBNull.Value))
						throw new Exception("RowHeading data is required");
					_getColPointInt(rowHeader);
				}

				// Crosstab column heading
				_getColInt(colHeader);

				// Crosstab Value
				if (valueObj == null || valueObj == System.DBNull.Value)
				{
					// valueNumber keeps its old number here; the flag makes the descriptor report
					// null.
					valueIsNull = true;
				}
				else
				{
					// Converted by the Value column's type code recorded in GetItemProperties; the
					// boxed value must match that type.
					valueNumber = _convertToDouble(_valueTC, valueObj);
				}

				// Crosstab IniValue
				if (_bIniValueSpecified && (obj == null || obj == System.DBNull.Value))
				{
					// Only reached as null when an IniValue column exists.
					iniValueIsNull = true;
				}
				else
				{
					// With no IniValue column, obj stays null and _IniValueTC is TypeCode.Empty,
					// so the conversion takes its default branch and yields 0.
					iniValueNumber = _convertToDouble(_IniValueTC, obj);
				}
				

				// The chart passes this object to each CrosstabDescriptor, which reads the fields
				// set above.
				return this;
			}
		}

		PropertyDescriptorCollection IDataProvider.GetItemProperties()
		{
			// The first call builds the crosstab layout; any later call, made after the rows are
			// read, returns the series names.
			if (!_isInit)
			{
				if (this._dateFormat == null)
				{
					// The default date format is the culture's short date pattern, used when
					// formatting DateTime key parts.
					this._dateFormat = _culture.DateTimeFormat.ShortDatePattern;
				}

				// Throws unless RowHeading, ColumnHeading and Value each have at least one column.
				_checkCrosstabTypes();

				// Role index i in DataType refers to source property i here.
				_properties = _dataProvider.GetItemProperties();
				int coutProperties = _properties.Count;
				_coutProperties = _properties.Count;

				_PropertieTC = new TypeCode[coutProperties];

				bool bRowKeyFound = false;
				Type rowKeyType = null;

				// Found out the datatype of column Value and RowHeading. 
				for (int i = 0; i < coutProperties; i++)
				{
					PropertyDescriptor prop = _properties[i];
					_PropertieTC[i] = System.Type.GetTypeCode(prop.PropertyType);
					if (_crosstabdataType[i] == CrosstabDataType.Value)
					{
						_valueTC = _PropertieTC[i]; 
					}

					if (_crosstabdataType[i] == CrosstabDataType.IniValue)
					{
						_IniValueTC = _PropertieTC[i]; 
					}


					if (_crosstabdataType[i] == CrosstabDataType.RowHeading)
					{
						if (bRowKeyFound == true)
						{   // Multiple RowHeading column
							// A second RowHeading column switches to joined string keys.
							_isMultipleKey = true;
						}
						else
						{
							_SortTC = _PropertieTC[i];
							// The first row-heading column's type becomes the label descriptor
							// type when there is a single key.
							rowKeyType = System.Type.GetType(prop.PropertyType.ToString());
							bRowKeyFound = true;
						}
					}
				}

				// Build up crosstab PropertyDescriptor array
				PropertyDescriptor[] properties = new PropertyDescriptor[_bIniValueSpecified?5:4];
				// Descriptor order must match the slots of GetDataType: 0 Series, 1 Point, 2
				// Value, 3 label, 4 IniValue.
				properties[0] = new CrosstabDescriptor("Series",typeof(int));
				properties[1] = new CrosstabDescriptor("Point",typeof(int));
				properties[2] = new CrosstabDescriptor("Value",typeof(double));
				// The XValue name is used only with XValue on and a single key; joined keys are
				// strings and always go out as Label.
				properties[3] = new CrosstabDescriptor(_xValue && _isMultipleKey == false?"XValue":"Label",	_isMultipleKey?typeof(string):rowKeyType);
				if (_bIniValueSpecified)
				{
					properties[4] = new CrosstabDescriptor("IniValue",typeof(double));
				}
				// Set only after the layout is built, so the next call takes the series branch.
				_isInit = true;
				return new PropertyDescriptorCollection(properties);
			}
			else
			{
				// Each heading goes into the slot of its series index, so descriptor i names
				// series i; headings "Q1", null, "Q2" give "Q1", "Other", "Q2" with the default
				// NullColumnHeading.
				PropertyDescriptor[] properties = new PropertyDescriptor[_colDicInt.Count];
				int colInt;
				foreach (object key in _colDicInt.Keys)
				{
					colInt = (int)_colDicInt[key];
					properties[colInt] = new CrosstabDescriptor(key != null && key != System.DBNull.Value?key.ToString():_nullColumnHdr,typeof(string));
				}
				return new PropertyDescriptorCollection(properties);
			}
	
		}

		int IDataProvider.Position
		{
			get
			{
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
			try
			{
				// An exception from the source ends the read as if no rows remained.
				return _dataProvider.MoveNext();
			}
			catch
			{
				return false;
			}
		}


		DataProviderFlags IDataProvider.Flags
		{
			get
			{
				// The source is read forward only; sorting is left to the chart engine, which is
				// why Position and Count report -1. Descriptors and Repeat make the chart ask for
				// the descriptors again after the rows and name the series from them.
				return DataProviderFlags.Descriptors | DataProviderFlags.FastSeries | DataProviderFlags.Repeat | DataProviderFlags.SortSeries | DataProviderFlags.SortPoints;
			}
		}

		#endregion

		#region IDataProviderEx Members

		object IDataProviderEx.GetObjectEx(DataProviderEx value)
		{
			// Only the DataType query is answered; any other request gets null.
			switch (value)
			{
				case DataProviderEx.DataType:
					return GetDataType();
				default:
					return null;
			}
		}
		private DataType [] GetDataType()
		{
			// Allocated once with its size fixed by the IniValue setting, then refilled on every
			// call.
			if (_crosstabAxis == null)
				_crosstabAxis = new DataType[_bIniValueSpecified?5:4];
			_crosstabAxis[0] = SysaVo.ChartFX.DataType.Series;
			_crosstabAxis[1] = SysaVo.ChartFX.DataType.Point;
			_crosstabAxis[2] = SysaVo.ChartFX.DataType.Value;
			// Slot 3 carries x values only for a single key with XValue on; otherwise it carries
			// string labels.
			if (_xValue && _isMultipleKey == false)
			{
				_crosstabAxis[3]  = SysaVo.ChartFX.DataType.XValue;
			}
			else
			{
				_crosstabAxis[3]  = SysaVo.ChartFX.DataType.String;
			}
			if (_bIniValueSpecified)
			{
				_crosstabAxis[4] = SysaVo.ChartFX.DataType.IniValue;
			}

			return _crosstabAxis;
		}
		#endregion

		#region Private Methods

		private void _getColPointInt(object rowValue)
		{		
			// Keys are compared by string form against the previous row only: keys A, A, B, A give
			// points 0, 0, 1, 2, so rows must arrive grouped by key to get one point per key.
			if (rowValue.ToString() != _rowValue) 
			{
				pointIndex ++;
				_rowValue = rowValue.ToString();
				// The label keeps the key object itself, typed as the row-heading column for a
				// single key.
				labelValue = rowValue;
			}
		}

		private void _getColInt(object colValue)
		{
			// Hashtable does not accept a null key, and the mapping also makes null and DBNull
			// share one series.
			if (colValue == null)
				colValue = System.DBNull.Value;
			if (_colDicInt.ContainsKey(colValue))
			{
				seriesIndex = (int)_colDicInt[colValue];
			}
			else
			{
				// A new heading gets the next index: headings "Q1", "Q2", "Q1" give series 0, 1,
				// 0.
				seriesIndex = _colDicInt.Count;
				_colDicInt.Add(colValue, seriesIndex);
			}
		}

		private void _checkCrosstabTypes()
		{
			bool bRow = false;
			bool bColumn = false;
			bool bValue = false;
			bool bIniValue = false;
			// Reads the role collection, so DataType must have been accessed and filled before
			// this runs.
			int count = _crosstabdataType.Count;
			for (int wk = 0; wk < count; wk++)
			{
				if (_crosstabdataType[wk] == CrosstabDataType.RowHeading)
				{
					bRow = true;
					continue;
				}

				if (_crosstabdataType[wk] == CrosstabDataType.ColumnHeading)
				{
					bColumn = true;
					continue;
				}
				if (_crosstabdataType[wk] == CrosstabDataType.Value)
				{
					bValue = true;
					continue;
				}
				if (_crosstabdataType[wk] == CrosstabDataType.IniValue)
				{
					bIniValue = true;
					continue;
				}

			}

			if (bRow == false)
			{
				throw new Exception("RowHeading datatype has not been defined");
			}
			if (bColumn == false)
			{
				throw new Exception("ColumnHeading datatype has not been defined");
			}
			if (bValue == false)
			{
				throw new Exception("Value datatype has not been defined");
			}
			// IniValue is optional; its presence is recorded for the descriptor count and the role
			// array.
			_bIniValueSpecified = bIniValue;
		}

		/// <summary>
		/// Unboxes by exact type code, so the boxed value must be of that type; true becomes 1 and
		/// false 0.
		/// </summary>
		private static double _convertToDouble(TypeCode type, object obj) 
		{
			switch (type)
			{
				case TypeCode.Boolean:
					return (bool)obj?1:0;
				case TypeCode.Byte:
					return (byte)obj;
				case TypeCode.Char:
					return (char)obj;
				case TypeCode.DateTime:
					// A DateTime becomes its OLE Automation date number.
					return ((System.DateTime)obj).ToOADate();
				case TypeCode.Decimal:
					return decimal.ToDouble((decimal)obj);
				case TypeCode.Double:
					return (double)obj;
				case TypeCode.Int16:
					return (short)obj;
				case TypeCode.Int32:
					return (int)obj;
				case TypeCode.Int64:
					return (long)obj;
				case TypeCode.SByte:
					return (sbyte)obj;
				case TypeCode.Single:
					return (float)obj;
				case TypeCode.String:
					// Parsed with the current thread culture, not the Culture property.
					return double.Parse((string)obj);
				case TypeCode.UInt16:
					return (ushort)obj;
				case TypeCode.UInt32:
					return (uint)obj;
				case TypeCode.UInt64:
					return (ulong)obj;
				default:
					// Any other type code, such as Empty, Object or DBNull, gives 0.
					return 0;
			}
		}

		private string _objStr(object obj, int iCol)
		{
			// Numeric parts use the Culture property; strings and unlisted types use plain
			// ToString.
			switch (_PropertieTC[iCol])
			{
				case TypeCode.String:
					return obj.ToString();
				case TypeCode.Int32:
					int intValue = (int)obj;
					return intValue.ToString(_culture);
				case TypeCode.Double:
					double doubleValue = (double)obj;
					return doubleValue.ToString(_culture);
				case TypeCode.Int16:
					short shotValue = (short)obj;
					return shotValue.ToString(_culture);
				case TypeCode.Single:
					float singleValue = (float)obj;
                   return singleValue.ToString(_culture);
				case TypeCode.Byte:
					byte byteValue = (byte)obj;
					return byteValue.ToString(_culture);
				case TypeCode.Boolean:
                    bool booleanValue = (bool)obj;
					// A Boolean's text does not depend on the culture.
					return booleanValue.ToString();
				case TypeCode.DateTime:
					DateTime dateTimeValue = (DateTime)obj;
					// Dates use DateFormat, defaulted in GetItemProperties, together with the
					// culture.
					return dateTimeValue.ToString(_dateFormat, _culture);
				default:
					return obj.ToString();
			}
		}

		#endregion

		#region Types

		/// <summary>
		/// A class for creating the Crosstab datatype collection.
		/// </summary>
		public sealed class CrosstabDataTypeCollection
		{
			/// <summary>
			/// Roles indexed by source property index.
			/// </summary>
			ArrayList _crosstabDataType;
			/// <summary>
			/// ctor.
			/// </summary>
			public CrosstabDataTypeCollection()
			{
				_crosstabDataType = new ArrayList();
			}

			/// <summary>
			/// An object with a CrosstabDataType, indexed by an int32.
			/// </summary>
			/// <param name="index"></param>
			/// <returns>A crosstab datatype.</returns>
			public CrosstabDataType this[int index] 
			{
				get 
				{
					// Reading past the end gives NotUsed, so unassigned columns are ignored.
					if (index < _crosstabDataType.Count)
					{
						return (CrosstabDataType)_crosstabDataType[index];
					}
					return CrosstabDataType.NotUsed;
				}
				set 
				{
					// Setting index 3 on an empty collection adds four entries, the first three
					// NotUsed.
					if (index >= _crosstabDataType.Count)
					{
						for (int i = _crosstabDataType.Count; i <= index; i++)
						{
							_crosstabDataType.Add(CrosstabDataType.NotUsed);
						}
					}	
					_crosstabDataType[index] = value;
				}
			}

			internal CrosstabDataType[] ToArray()
			{
				return (CrosstabDataType[]) _crosstabDataType.ToArray(typeof(CrosstabDataType));
			}

			internal int Count
			{
				get
				{
					return _crosstabDataType.Count;
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// A fixed crosstab descriptor whose name picks which provider field it reads.
	/// </summary>
	internal class CrosstabDescriptor : TypedDescriptor
	{
		string name;
		DataType dtType;
		public CrosstabDescriptor(string sName, Type type) : base(sName,type)
		{
			this.name = sName;
			switch (name)
			{
				case "Series" :
					dtType = DataType.Series;
					break;
				case "Point" :
					dtType = DataType.Point;
					break;
				case "Value" :
					dtType = DataType.Value;
					break;
				case "IniValue" :
					dtType = DataType.IniValue;
					break;
				// Label and XValue both read labelValue; the x-value role comes from the array
				// that GetDataType returns.
				case "Label" :
				case "XValue" :
					dtType = DataType.String;
					break;
			}
		}

		public override object GetValue(object component)
		{

			// The component is the provider that Current returned.
			CrosstabDataProvider accessor = (CrosstabDataProvider) component;

			switch (dtType)
			{
				case DataType.Series:
					return accessor.seriesIndex;
				case DataType.Point:
					return accessor.pointIndex;
				case DataType.Value:
					if (accessor.valueIsNull)
					{
						// A null Value cell is reported as null rather than as a number.
						return null;
					}
					return accessor.valueNumber;
				case DataType.IniValue:
					if (accessor.iniValueIsNull)
					{
						return null;
					}
					return accessor.iniValueNumber;
				case DataType.String:
					return accessor.labelValue;
				default:
					throw (new Exception("Invalid Crosstab datatype"));
			}
		}

	}

	/// <summary>
	/// The role of a column in a crosstab.
	/// </summary>
	public enum CrosstabDataType
	{
		/// <summary>
		/// The column is ignored.
		/// </summary>
		NotUsed = 0,
		/// <summary>
		/// The column provides the crosstab column headings.
		/// </summary>
		ColumnHeading = 1,
		/// <summary>
		/// The column provides the crosstab row headings.
		/// </summary>
		RowHeading = 2,
		/// <summary>
		/// The column provides the values.
		/// </summary>
		Value = 4,
		/// <summary>
		/// The column provides the initial values.
		/// </summary>
		IniValue = 8,
	}

}
