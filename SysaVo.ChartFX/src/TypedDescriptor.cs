using System;
using System.ComponentModel;

namespace SysaVo.ChartFX.Base
{
	/// <summary>
	/// Read-only column of a data provider whose type is known when the column is made. Used as
	/// is, it describes a record that is itself the value (a list of numbers or strings); the
	/// providers' own columns override GetValue to read their field of the record.
	/// </summary>
	internal class TypedDescriptor : PropertyDescriptor
	{
		protected Type m_type;

		public TypedDescriptor(string sName, Type type) : base(sName, null)
		{
			m_type = type;
		}

		public override Type PropertyType
		{
			get
			{
				return m_type;
			}
		}

		public override object GetValue(object component)
		{
			return component;
		}

		#region Read-only column
		public override Type ComponentType
		{
			get
			{
				return typeof(object);
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override void ResetValue(object component)
		{
			throw new NotSupportedException();
		}

		public override void SetValue(object component, object value)
		{
			throw new NotSupportedException();
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
		#endregion
	}

	/// <summary>
	/// Read-only column known only by its name; the provider's column reads its type from the
	/// source (a DataColumn) and its value from the record.
	/// </summary>
	internal abstract class BasicDescriptor : TypedDescriptor
	{
		public BasicDescriptor(string sName) : base(sName, typeof(object))
		{
		}
	}
}
