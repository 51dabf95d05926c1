using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A calendar placed in a DateTimePickerExt custom popup. The picker hands it its colours,
	/// fonts, culture and date range, and listens to its date choices.
	/// </summary>
	public interface IDateTimePickerExtCalendar
	{
		/// <summary>Only an active calendar closes the popup and sets the picker's value.</summary>
		bool Active { get; }
		DateTime Value { get; set; }
		DateTime MinDate { set; }
		DateTime MaxDate { set; }
		string Culture { set; }
		Font CalendarFont { set; }
		Color CalendarForeColor { set; }
		Color CalendarMonthBackground { set; }
		Color TitleBackColor { set; }
		Color TitleForeColor { set; }
		Color TrailingForeColor { set; }
		event DateTimePickerExt.NullButtonEventHandler NullButtonDown;
		event DateTimePickerExt.SelectDateEventHandler SelectDate;
		event DateTimePickerExt.DateChangedEventHandler DateChange;
	}

	/// <summary>
	/// A control in a custom popup that holds a calendar for the picker.
	/// </summary>
	public interface IDateTimePickerCalendarSource
	{
		IDateTimePickerExtCalendar GetCalendar();
	}

	/// <summary>
	/// The drop-down of DateTimePickerExt that holds its MonthCalendarExt, and opens the
	/// calendar's month menu.
	/// </summary>
	public class CalendarPopup : Syncfusion.Windows.Forms.PopupControlContainer
	{
		#region Fields
		private MonthCalendarExt m_calendar;
		private PopupMenu m_monthMenu = new PopupMenu();
		#endregion

		/// <summary>
		/// The calendar shown; it opens its month menu through this popup.
		/// </summary>
		public MonthCalendarExt Calendar
		{
			get { return m_calendar; }
			set
			{
				m_calendar = value;
				if (m_calendar != null)
					m_calendar.PopupParent = this;
			}
		}

		/// <summary>
		/// Shows the items of parentBarItem as a menu at the screen point, or closes that menu when
		/// it is open.
		/// </summary>
		public void TogglePopup(Point screenLocation, ParentBarItem parentBarItem)
		{
			if (m_monthMenu.IsShowing())
			{
				m_monthMenu.Hide();
				return;
			}
			m_monthMenu.ParentBarItem = parentBarItem;
			m_monthMenu.Show(this, PointToClient(screenLocation));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_monthMenu.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// Picks a culture by display name from the installed cultures, in a drop-down list.
	/// </summary>
	public class DateTimePickerExtCultureEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = (provider == null) ? null : provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if (service == null)
				return value;

			ListBox list = new ListBox();
			foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures))
				list.Items.Add(culture.DisplayName);
			list.SelectedItem = value;
			list.Click += delegate { service.CloseDropDown(); };
			service.DropDownControl(list);
			object result = (list.SelectedItem == null) ? value : list.SelectedItem;
			list.Dispose();
			return result;
		}
	}

	/// <summary>
	/// The culture editor of MonthCalendarExt.Culture.
	/// </summary>
	public class MonthCalendarExtCultureEditor : DateTimePickerExtCultureEditor
	{
	}
}
