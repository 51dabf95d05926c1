// Stands in for the Syncfusion.Windows.Forms.Design part of the shared Syncfusion assembly: the
// design-time attribute and editor that 011's XPTaskBar and Bar name.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Syncfusion.Windows.Forms.Design
{
	/// <summary>
	/// Names the type of child control a designer adds to the container by default.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DefaultChildTypeAttribute : Attribute
	{
		private Type m_type;

		public DefaultChildTypeAttribute(Type type)
		{
			m_type = type;
		}

		public Type Type
		{
			get { return m_type; }
		}
	}

	/// <summary>
	/// Edits a flags enum value as a drop-down list of check boxes, one per non-zero flag.
	/// </summary>
	public class EnumFlagsEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = (provider == null) ? null : provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if (service == null || value == null)
				return value;

			Type enumType = value.GetType();
			long lCurrent = Convert.ToInt64(value);
			CheckedListBox list = new CheckedListBox();
			list.CheckOnClick = true;
			foreach (object flag in Enum.GetValues(enumType))
			{
				long lFlag = Convert.ToInt64(flag);
				if (lFlag != 0)
					list.Items.Add(flag, (lCurrent & lFlag) == lFlag);
			}
			service.DropDownControl(list);

			long lResult = 0;
			foreach (object flag in list.CheckedItems)
				lResult |= Convert.ToInt64(flag);
			list.Dispose();
			return Enum.ToObject(enumType, lResult);
		}
	}
}
