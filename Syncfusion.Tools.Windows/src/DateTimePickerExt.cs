/*
 * Extends the standard date picker by laying its own editing controls over the base control. In
 * Long format these are a day spinner, a month name list stored in reverse and a year spinner,
 * placed left to right. In Custom format the custom format string is parsed into a row of
 * spinners, name lists and labels. Most edits go through SetValue, which writes base.Value, clears
 * the null state and refreshes the visible fields. A drop button opens either the built-in popup,
 * which holds a month calendar and a None button, or a user-supplied popup whose calendars are
 * wired for select, change and null events. A close of any type other than Normal restores the
 * value and null state saved when the popup opened.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;
using Syncfusion.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools{	
	[LicenseProvider("Syncfusion.Licensing.FusionLicenseProvider, _FusionLic, Version=1.0.0.0, Culture=neutral, PublicKeyToken=632609b4d040f6b4")]
	[ToolboxBitmap(typeof(DateTimePickerExt), "ToolboxIcons.DateTimePickerExt.ico")]
	public class DateTimePickerExt:System.Windows.Forms.DateTimePicker, IThemedControl, ISupportInitialize
	{
		/// <summary>
		/// Drawn as a combo button in dropButton_Paint; pressing it opens or closes the active
		/// popup.
		/// </summary>
		private Button dropButton;
		private Button NullButton;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The built-in popup; InitDefaultPopup fills it with NullButton and monthCalendar, and it
		/// is used whenever customDrop is false or no custom popup is set.
		/// </summary>
		private CalendarPopup popupWindow;
		private MonthCalendarExt monthCalendar;

		/// <summary>
		/// Pushed between mouse down and mouse up on the drop button, and Inactive once it is
		/// painted while disabled; passed to whichever routine draws the button.
		/// </summary>
		private ButtonState buttonState=ButtonState.Normal;

		private bool themesEnabled;
		
		/// <summary>
		/// Created only when the OS is themed, a theme is active and ThemesEnabled is true;
		/// dropButton_Paint uses it only under the same three checks.
		/// </summary>
		private ThemedDropDownButtonDrawing tddbd;
    
		private bool customDrop;
		private string nullString="Null";
		private PopupControlContainer customPopupWindow=null;
		/// <summary>
		/// Calendars of the custom popup that receive null, select and change events; filled by
		/// WireCalendarEvents and OnCustomControlAdded and read by index through GetCalendar.
		/// </summary>
		private ArrayList iCalendars=new ArrayList();
		
		/// <summary>
		/// culturesInfo and cultures run in parallel: cultures[i] is the DisplayName of
		/// culturesInfo[i], so the index that Culture finds by name also selects the CultureInfo
		/// through cultureIndex.
		/// </summary>
		CultureInfo[] culturesInfo;
		string culture="";
		ArrayList cultures;
		DateTimeDomainUpDown monthUpDown;
		DateTimeNumericUpDown dayUpDown;
		DateTimeNumericUpDown yearUpDown;
		int cultureIndex;
		/// <summary>
		/// Width of the widest month name in the current culture, measured with monthUpDown's font;
		/// CalculateMonthPos sizes the month field from it.
		/// </summary>
		int maxMonthWidth;
		/// <summary>
		/// Added to field widths only while spin buttons are shown; it starts at 0.
		/// </summary>
		int spinWidth=0;
		/// <summary>
		/// Added to each field's width, and taken off the next field's x while spin buttons are
		/// hidden, so neighbouring fields overlap by this amount.
		/// </summary>
		int spacing=16;

		/// <summary>
		/// Left margin of the first field; ShowCheckBox sets it to the check box width and puts it
		/// back to 2 when the box is hidden.
		/// </summary>
		int xOffset=2;
		int yOffset=2;
		/// <summary>
		/// wasNull keeps isNull from the moment the popup opens, so a canceled popup can bring the
		/// null text back.
		/// </summary>
		bool isNull=false;
		bool wasNull=false;

		private bool showUpDown;
		private bool showUpDownOnFocus;
		Panel hidingPanel;
		Label nullLabel;
		bool useCurrentCulture=false;
		int digitYear=1900;
		/// <summary>
		/// Value saved when the popup opens; popupWindow_CloseUp writes it back when the close type
		/// is not Normal.
		/// </summary>
		DateTime oldValue;

		/// <summary>
		/// Field controls built by ParseCustomString for Custom format, in format order;
		/// CalculateControlPositions lays them out in this same order.
		/// </summary>
		ArrayList customControls=new ArrayList();

		CheckBox checkBox;

		/// <summary>
		/// Set when Format changes so the next SetValue updates which fields are visible; SetValue
		/// clears it at its end.
		/// </summary>
		bool formatChanged=true;


		/// <summary>
		/// Used by ValidateYear to complete years entered with fewer than four digits; the setter
		/// ignores values outside 0 to 9999.
		/// </summary>
		[Category("Behavior"),Description("Specifies the year to complete the year field if it doesn`t contain a 4 digit year.")]
		[DefaultValue(1900)]
		public int DigitYear{
			get{return digitYear;}
			set{
				if(value<0 || value>9999) return;
				digitYear=value;
			}
		}

		/// <summary>
		/// With a custom drop and a custom popup set, the font goes to every registered calendar;
		/// otherwise it goes to monthCalendar. The five calendar color properties below follow the
		/// same pattern.
		/// </summary>
		public new Font CalendarFont{
			get{return base.CalendarFont;}
			set{
				base.CalendarFont=value;
				if(customDrop&&customPopupWindow!=null)
				{
					for(int i=0;i<iCalendars.Count;i++)
					{
						IDateTimePickerExtCalendar ical=GetCalendar(i);
						if(ical!=null)
						{
							ical.CalendarFont=value;
						}
					}
				}
				else
				{
					monthCalendar.Font=value;
				}
			}
		}

		public new Color CalendarForeColor{
			get{return base.CalendarForeColor;}
			set{
				base.CalendarForeColor=value;
				if(customDrop&&customPopupWindow!=null)
				{
					for(int i=0;i<iCalendars.Count;i++)
					{
						IDateTimePickerExtCalendar ical=GetCalendar(i);
						if(ical!=null)
						{
							ical.CalendarForeColor=value;
						}
					}
				}
				else
				{
					monthCalendar.ForeColor=value;
				}
			}
		}

		public new Color CalendarMonthBackground{
			get{return base.CalendarMonthBackground;}
			set{
				base.CalendarMonthBackground=value;
				if(customDrop&&customPopupWindow!=null)
				{
					for(int i=0;i<iCalendars.Count;i++)
					{
						IDateTimePickerExtCalendar ical=GetCalendar(i);
						if(ical!=null)
						{
							ical.CalendarMonthBackground=value;
						}
					}
				}
				else
				{
					monthCalendar.BackColor=value;
				}
			}
		}

		public new Color CalendarTitleBackColor{
			get{return base.CalendarTitleBackColor;}
			set{
				base.CalendarTitleBackColor=value;
				if(customDrop&&customPopupWindow!=null)
				{
					for(int i=0;i<iCalendars.Count;i++)
					{
						IDateTimePickerExtCalendar ical=GetCalendar(i);
						if(ical!=null)
						{
							ical.TitleBackColor=value;
						}
					}
				}
				else
				{
					monthCalendar.TitleBackColor=value;
				}
			}
		}

		public new Color CalendarTitleForeColor{
			get{return base.CalendarTitleForeColor;}
			set{
				base.CalendarTitleForeColor=value;
				if(customDrop&&customPopupWindow!=null)
				{
					for(int i=0;i<iCalendars.Count;i++)
					{
						IDateTimePickerExtCalendar ical=GetCalendar(i);
						if(ical!=null)
						{
							ical.TitleForeColor=value;
						}
					}
				}
				else
				{
					monthCalendar.TitleForeColor=value;
				}
			}
		}

		public new Color CalendarTrailingForeColor{
			get{return base.CalendarTrailingForeColor;}
			set{
				base.CalendarTrailingForeColor=value;
				if(customDrop&&customPopupWindow!=null)
				{
					for(int i=0;i<iCalendars.Count;i++)
					{
						IDateTimePickerExtCalendar ical=GetCalendar(i);
						if(ical!=null)
						{
							ical.TrailingForeColor=value;
						}
					}
				}
				else
				{
					monthCalendar.TrailingForeColor=value;
				}
			}
		}

		/// <summary>
		/// Setting false only runs SetValue, which clears the null state. Setting true covers the
		/// fields with the panel showing nullString, and keeps the drop button above the panel so
		/// it can still be pressed.
		/// </summary>
		[Category("Behavior")]	
		public bool IsNullDate{
			get{return isNull;}
			set{
				// SetValue resets isNull to false, so the flag and null text are set afterwards.
				SetValue(base.Value,ChangeType.All);
				isNull=value;
				if(value)
				{
					nullLabel.Text=this.nullString;
					hidingPanel.Visible=true;
					hidingPanel.BringToFront();
					dropButton.BringToFront();
				}
			}
		}

		/// <summary>
		/// The embedded check box is kept in step with base.Checked. The inequality guard ends the
		/// round trip through checkBox_CheckedChanged, which assigns Checked again.
		/// </summary>
		public new bool Checked{
			get{return base.Checked;}
			set{
				if(base.Checked!=value)
				{
					base.Checked=value;
                    checkBox.Checked=value;
				}
			}
		}

		
		/// <summary>
		/// A null value is ignored; any other value is stored and its calendars are wired at once.
		/// </summary>
		[Category("Behavior"),Description("The custom popup window that will popup when the drop button is clicked if CustomDrop is true."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),Browsable(false)]
		public Syncfusion.Windows.Forms.PopupControlContainer CustomPopupWindow{
			get{return customPopupWindow;}
			set{
				if(value==null)return;
				customPopupWindow=value;
				WireCalendarEvents();
			}
		}

		/// <summary>
		/// Rebuilds iCalendars from the popup's direct children that implement
		/// IDateTimePickerCalendarSource. Only calendars reporting Active are subscribed and
		/// listed. Runs from the CustomPopupWindow setter and from EndInit.
		/// </summary>
		private void WireCalendarEvents()
		{
			if(customPopupWindow!=null){
				customPopupWindow.ParentControl=this;
				customPopupWindow.ControlAdded+=new ControlEventHandler(OnCustomControlAdded);
				customPopupWindow.CloseUp+=new PopupClosedEventHandler(popupWindow_CloseUp);
				iCalendars.Clear();
				for(int i=0;i<customPopupWindow.Controls.Count;i++){
					
					System.Windows.Forms.Control control=customPopupWindow.Controls[i];
					
					if(control is IDateTimePickerCalendarSource)
					{
						//set event handlers.
						IDateTimePickerExtCalendar ical=((IDateTimePickerCalendarSource)control).GetCalendar();
						if(ical.Active)
						{
							ical.NullButtonDown+=new NullButtonEventHandler(OnNullButtonDown);
							ical.SelectDate+=new SelectDateEventHandler(OnSelectDate);
							ical.DateChange+=new DateChangedEventHandler(OnDateChanged);
							iCalendars.Add(ical);
						}
					}
				}
			}
		}

		/// <summary>
		/// Most paths also need a non-null CustomPopupWindow before the custom popup is used.
		/// Without one they fall back to the built-in popup. The Culture setter and the Escape key
		/// check this flag alone.
		/// </summary>
		[Category("Behavior"),Description("Determines if the DateTimePickerExt will drop a custom window when the drop button is pressed.")]
		public bool CustomDrop{
			get{return customDrop;}
			set{customDrop=value;}
		}

		/// <summary>
		/// True hides the month calendar's own Today button and Today panel.
		/// </summary>
		bool useDefaultToday=false;
		[Category("Appearance"),Description("Determines if the old today button will be visible.")]
		public bool UseDefaultToday{
			get{return useDefaultToday;}
			set{
				useDefaultToday=value;
				monthCalendar.TodayButton.Visible=!value;
				monthCalendar.TodayPanel.Visible=!value;
			}
		}

        [Category("Appearance"),Description("The imagelist of the months menu in the drop-down calendar.")]
        public ImageList MonthImageList
        {
            set{
                this.monthCalendar.MonthImageList=value;
            }
            get{
                return this.monthCalendar.MonthImageList;
            }
        }

		/// <summary>
		/// In Custom format the font is pushed to every custom field and the fields are laid out
		/// again. Month names are then measured again in the current culture so the month and year
		/// fields can be placed again.
		/// </summary>
		public new Font Font{
			get{return base.Font;}
			set{
				
				if(base.Font!=value)
				{
					base.Font=value;
					if(this.Format==DateTimePickerFormat.Custom)
					{
						for(int i=0;i<customControls.Count;i++)
						{
							((System.Windows.Forms.Control)customControls[i]).Font=value;
						}

						CalculateControlPositions();
					}
					
					maxMonthWidth=0;
					Graphics g=this.CreateGraphics();
					string[] monthNames=culturesInfo[cultureIndex].DateTimeFormat.MonthNames;
					for(int i=0;i<monthNames.Length;i++)
					{
						int size=g.MeasureString(monthNames[i],this.monthUpDown.Font).ToSize().Width;
						if(size>maxMonthWidth)maxMonthWidth=size;
					}
					CalculateMonthPos();
				}
			}
		}
		/// <summary>
		/// Long shows the three built-in fields, and Custom rebuilds its fields from CustomFormat.
		/// Any other format hides every overlay, so the base control's own text shows through, and
		/// Time also sets the value to the current time.
		/// </summary>
		public new DateTimePickerFormat Format{
			get{return base.Format;}
			set{
				if(base.Format!=value)
				{
					base.Format=value;
					formatChanged=true;
					if(value==DateTimePickerFormat.Long)
					{
						dayUpDown.Visible=true;
						monthUpDown.Visible=true;
						yearUpDown.Visible=true;
						
						dayUpDown.BringToFront();
						monthUpDown.BringToFront();
						yearUpDown.BringToFront();

						if(ShowCheckBox)
						{
							checkBox.Visible=true;
							checkBox.BringToFront();
						}
					}
					else if(value==DateTimePickerFormat.Custom)
					{
						ParseCustomString(this.CustomFormat);
					}
					else
					{
						dayUpDown.Visible=false;
						monthUpDown.Visible=false;
						yearUpDown.Visible=false;
						checkBox.Visible=false;
						hidingPanel.Visible=false;
						for(int i=0;i<customControls.Count;i++)
						{
							((System.Windows.Forms.Control)customControls[i]).Visible=false;
						}
						if(value==DateTimePickerFormat.Time)SetValue(DateTime.Now,ChangeType.All);
					}
				}
			}
		}

        /// <summary>
        /// Applies the setting to the three built-in fields and to every spin-capable custom field.
        /// All fields are then placed again, because their widths and overlaps depend on it.
        /// </summary>
        [Category("Appearance"),Description("Determines if the UpDown will  be visible when a date field receives focus")]
        public bool ShowUpDownOnFocus{
            get{return showUpDownOnFocus;}
            set{
				if(showUpDownOnFocus!=value)
				{
					showUpDownOnFocus=value;
					if(value==true)
					{
						dayUpDown.ShowSpinOnFocus=true;
						monthUpDown.ShowSpinOnFocus=true;
						yearUpDown.ShowSpinOnFocus=true;
					}
					else
					{
						dayUpDown.ShowSpinOnFocus=false;
						monthUpDown.ShowSpinOnFocus=false;
						yearUpDown.ShowSpinOnFocus=false;
					}
					if(this.Format==DateTimePickerFormat.Custom)
					{
						for(int i=0;i<customControls.Count;i++)
						{
							if(customControls[i] is IUpDownExt)
							{
								IUpDownExt udExt=customControls[i] as IUpDownExt;
								udExt.ShowSpinOnFocus=value;
							}
						}
						CalculateControlPositions();
					}
					CalculateAllPositions();
                    
                    this.dropButton.Invalidate();
				}
			}
		}

		/// <summary>
		/// The base control's own spin buttons are used only in Short and Time formats, where no
		/// overlay fields are shown.
		/// </summary>
		[Category("Appearance")]
		public bool ShowUpDown{
			get{return showUpDown;}
			set{

				if(this.Format!=DateTimePickerFormat.Long && this.Format!=DateTimePickerFormat.Custom)
				{
					base.ShowUpDown=value;
				}
				else
				{
					//never show because we`ve got our own.
					base.ShowUpDown=false;
				}
				// The field update runs only when the value changes, while the base setting and
				// the drop button are updated on every set.
				if(showUpDown!=value)
				{
					showUpDown=value;
					if(value==true)
					{
						dayUpDown.ShowSpinButtons=true;
						monthUpDown.ShowSpinButtons=true;
						yearUpDown.ShowSpinButtons=true;
					}
					else
					{
						dayUpDown.ShowSpinButtons=false;
						monthUpDown.ShowSpinButtons=false;
						yearUpDown.ShowSpinButtons=false;
					}
					if(this.Format==DateTimePickerFormat.Custom)
					{
						for(int i=0;i<customControls.Count;i++)
						{
							if(customControls[i] is IUpDownExt)
							{
								IUpDownExt udExt=customControls[i] as IUpDownExt;
								udExt.ShowSpinButtons=value;
							}
						}
						CalculateControlPositions();
					}
					CalculateAllPositions();
				}
				dropButton.Visible=true;
				dropButton.BringToFront();
				dropButton.Invalidate();
			}
		}
		
		/// <summary>
		/// Turning the box on moves the first field right by the check box width; turning it off
		/// puts the margin back to 2 and lays the fields out again.
		/// </summary>
		public new bool ShowCheckBox{
			get{return base.ShowCheckBox;}
			set{
				if(base.ShowCheckBox!=value)
				{
					base.ShowCheckBox=value;
					if(value)
					{
						xOffset=checkBox.Width;
						checkBox.Visible=true;
						checkBox.BringToFront();
					}
					else
					{
						xOffset=2;
						checkBox.Visible=false;
						checkBox.SendToBack();
					}
					CalculateControlPositions();
					CalculateAllPositions();
				}
			}
		}

		/// <summary>
		/// Display names of every culture, in culturesInfo order; these are the only values the
		/// Culture setter accepts.
		/// </summary>
		[Browsable(false)]
		public string[] Cultures{
			get{return (string[])cultures.ToArray(typeof(string));}
		}

		/// <summary>
		/// Culture is assigned before the flag is set, because the Culture setter ignores writes
		/// while the flag is true. Turning the flag off keeps whichever culture is current.
		/// </summary>
		[Category("Appearance"),Description("Determines if the DateTimePickerExt should use the current culture on the system.")]
		public bool UseCurrentCulture{
			get{return useCurrentCulture;}
			set{
				if(value!=useCurrentCulture)
				{
					if(value)
					{
						Culture=CultureInfo.CurrentCulture.DisplayName;
                        this.Invalidate(true);
					}
					useCurrentCulture=value;
				}
			}
		}

		/// <summary>
		/// A name not found in Cultures is ignored. For a match, the index is stored and the value
		/// is applied again. The culture is passed to the calendars, the month names are measured
		/// and reloaded, and the fields are laid out again. In Custom format the fields are
		/// rebuilt.
		/// </summary>
		[Category("Appearance"),Description("The culture of the DateTimePickerExt")
		,Editor(typeof(Syncfusion.Windows.Forms.Tools.DateTimePickerExtCultureEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public string Culture{
			get{return culture;}
			set{
				if(useCurrentCulture)return;
				int index=cultures.IndexOf(value);
				if(index>=0)
				{
					cultureIndex=index;
					culture=value;
					SetValue(base.Value,ChangeType.All);
					monthCalendar.Culture=culture;

					// Errors from a single custom calendar are swallowed so the other calendars
					// still get the culture.
					if(customDrop)
					{
						for(int i=0;i<iCalendars.Count;i++)
						{
							try{
								GetCalendar(i).Culture=culture;
							}catch{}
						}
					}
					
					string[] monthNames=culturesInfo[cultureIndex].DateTimeFormat.MonthNames;
					maxMonthWidth=0;
					Graphics g=this.CreateGraphics();
					for(int i=0;i<monthNames.Length;i++)
					{
						int size=g.MeasureString(monthNames[i],this.monthUpDown.Font).ToSize().Width;
						if(size>maxMonthWidth)maxMonthWidth=size;
					}

					//Update the values in the domain updown
					// No selection first: Mono's DomainUpDown keeps its index through Clear and moves it on
					// with each Add, past the end of the twelve names.
					this.monthUpDown.SelectedIndex=-1;
					this.monthUpDown.Items.Clear();
					// Names go in from December down to January, so index 0 is December and month
					// m sits at index 12 - m. For example, March (3) is index 9.
					for(int i=11;i>=0;i--)
					{
						this.monthUpDown.Items.Add(monthNames[i]);
					}
					this.monthUpDown.Text=monthNames[base.Value.Month-1];
					monthUpDown.SelectedIndex=12-base.Value.Month;

					CalculateAllPositions();
					if(this.Format==DateTimePickerFormat.Custom)
						ParseCustomString(this.CustomFormat);
				}
			}
		}

        [Category("Appearance"),Description("The string displayed when the date is null."),Localizable(true)]
        public string NullString{
            get{return nullString;}
            set{nullString=value;}
        }
        [Category("Appearance"),DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("The none button at the bottom of the calendar")]
        public Button NoneButton{
            get{return NullButton;}
        }
        [Category("Appearance"),Description("The today button at the bottom of the calendar"),DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Button TodayButton
        {
            get{
                return this.monthCalendar.TodayButton;
            }
        }
        [Description("Determines if themes are enabled for the DateTimePickerEx.")]
        public bool ThemesEnabled{
			get{
				return themesEnabled;
			}
			set{
				if(themesEnabled!=value)
				{
					themesEnabled=value;
                    // The drawer is created only when every theme condition holds. Turning themes
                    // off leaves it in place, and paint then skips it through the same
                    // ThemesEnabled check.
                    if(XPThemes.IsThemedOS && XPThemes.IsThemeActive && ThemesEnabled){
						this.tddbd=new ThemedDropDownButtonDrawing(this.dropButton);
					}
					if(themesEnabled)
					{
						this.checkBox.FlatStyle=System.Windows.Forms.FlatStyle.System;
					}
					else
					{
						this.checkBox.FlatStyle=System.Windows.Forms.FlatStyle.Standard;
					}
					this.OnThemeChanged(EventArgs.Empty);
					this.Invalidate(true);
				}
			}
		}

		public event EventHandler ThemeChanged;

		/// <summary>
		/// Order matters. InitializeComponent creates the child controls, then the drop button
		/// takes the system scroll bar width. The culture lists must be filled before Culture is
		/// set, because its setter looks up the name and calls SetValue, which reads culturesInfo
		/// through Info().
		/// </summary>
		public DateTimePickerExt(){
			if(System.ComponentModel.LicenseManager.UsageMode==LicenseUsageMode.Designtime)
				System.ComponentModel.LicenseManager.Validate(typeof(Syncfusion.Windows.Forms.Tools.ToolsComp));
			
			InitializeComponent();

			//init dropbutton sizes using the systeminformation class.
			this.dropButton.Size=new Size(SystemInformation.VerticalScrollBarWidth,this.dropButton.Height);
			// Puts the drop button against the right edge, 4 pixels in from it.
			this.dropButton.Location=new Point(Width-dropButton.Width-4,0);
			checkBox.Location=new Point(1,0);
			hidingPanel.Location=new Point(0,0);

			yearUpDown.Minimum=0;
			yearUpDown.Maximum=9999;

			
			//setup spin buttons for fields
			if(!this.Controls.Contains(yearUpDown))this.Controls.Add(yearUpDown);
			if(!this.Controls.Contains(monthUpDown))this.Controls.Add(monthUpDown);
			if(!this.Controls.Contains(dayUpDown))this.Controls.Add(dayUpDown);
			if(!this.Controls.Contains(checkBox))this.Controls.Add(checkBox);
			if(!this.Controls.Contains(hidingPanel))this.Controls.Add(hidingPanel);
			// The panel starts behind the fields; it is brought to the front only while the date
			// is null.
			hidingPanel.SendToBack();
			if(!hidingPanel.Controls.Contains(nullLabel))hidingPanel.Controls.Add(nullLabel);
			nullLabel.Location=new Point(0,0);
			
			InitDefaultPopup(popupWindow);

            if (XPThemes.IsThemedOS && XPThemes.IsThemeActive && ThemesEnabled)
            {
                this.tddbd = new ThemedDropDownButtonDrawing(this.dropButton);
            }

			cultures=new ArrayList();
			// AllCultures holds the installed Win32 cultures, invariant first; Mono answers the
			// installed flag alone with an empty list, and Info() needs at least culturesInfo[0].
			culturesInfo=CultureInfo.GetCultures(CultureTypes.AllCultures);
			for(int i=0;i<culturesInfo.Length;i++)
			{
				cultures.Add(culturesInfo[i].DisplayName);
			}
			// The first assignment of Culture performs the first SetValue and fills the month
			// list. If the current culture's name is not found, cultureIndex stays 0.
			Culture=CultureInfo.CurrentCulture.DisplayName;	
			CalculateAllPositions();

		}
		
		/// <summary>
		/// Empties the popup, adds the None button and the calendar, and sizes the popup to the
		/// calendar. Derived classes can override it to fill the popup in another way.
		/// </summary>
		protected virtual void InitDefaultPopup( CalendarPopup defaultPopup )
		{
			defaultPopup.Controls.Clear();
			defaultPopup.Controls.Add(NullButton);
			defaultPopup.Controls.Add(monthCalendar);
			defaultPopup.Size=monthCalendar.Size;
			defaultPopup.ParentControl=this;
			defaultPopup.Calendar=monthCalendar;
		}

		void ISupportInitialize.BeginInit()
		{
		}

		/// <summary>
		/// Runs after the designer code has filled a custom popup, so its calendars exist when they
		/// are wired.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			WireCalendarEvents();
			this.monthCalendar.EndInit();
		}

		protected override void Dispose( bool disposing ){
			if( disposing ){
				if(components != null)components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		
		/// <summary>
		/// Creates the child controls and connects their events; these handlers are the only link
		/// from the built-in fields and the popup calendar back to SetValue.
		/// </summary>
		private void InitializeComponent(){
			this.components = new System.ComponentModel.Container();
			this.dropButton = new System.Windows.Forms.Button();
			this.popupWindow = new Syncfusion.Windows.Forms.Tools.CalendarPopup();
			this.NullButton = new System.Windows.Forms.Button();
			this.monthCalendar = new Syncfusion.Windows.Forms.Tools.MonthCalendarExt();
			this.monthUpDown = new Syncfusion.Windows.Forms.Tools.DateTimeDomainUpDown();
			this.dayUpDown = new Syncfusion.Windows.Forms.Tools.DateTimeNumericUpDown();
			this.yearUpDown = new Syncfusion.Windows.Forms.Tools.DateTimeNumericUpDown();
			this.hidingPanel = new System.Windows.Forms.Panel();
			this.nullLabel = new System.Windows.Forms.Label();
			this.checkBox = new System.Windows.Forms.CheckBox();
			this.popupWindow.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dayUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.yearUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// dropButton
			// 
			this.dropButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.dropButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.dropButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)), true);
			this.dropButton.Location = new System.Drawing.Point(179, 0);
			this.dropButton.Name = "dropButton";
			this.dropButton.Size = new System.Drawing.Size(17, 16);
			this.dropButton.TabIndex = 0;
			this.dropButton.TabStop = false;
			this.dropButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.dropButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dropButton_MouseUp);
			this.dropButton.Paint += new System.Windows.Forms.PaintEventHandler(this.dropButton_Paint);
			this.dropButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dropButton_MouseDown);
			// 
			// popupWindow
			// 
			this.popupWindow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.popupWindow.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.NullButton});
			this.popupWindow.Location = new System.Drawing.Point(286, 0);
			this.popupWindow.Name = "popupWindow";
			this.popupWindow.Size = new System.Drawing.Size(199, 155);
			this.popupWindow.TabIndex = 1;
			this.popupWindow.Visible = false;
			this.popupWindow.CloseUp += new Syncfusion.Windows.Forms.PopupClosedEventHandler(this.popupWindow_CloseUp);
			// 
			// NullButton
			// 
			this.NullButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.NullButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.NullButton.Location = new System.Drawing.Point(147, 137);
			this.NullButton.Name = "NullButton";
			this.NullButton.Size = new System.Drawing.Size(50, 16);
			this.NullButton.TabIndex = 1;
			this.NullButton.Text = "None";
			this.NullButton.Click += new System.EventHandler(this.NullButton_Click);
			// 
			// monthCalendar
			// 
			this.monthCalendar.Culture = "Romanian (Romania)";
			this.monthCalendar.Dock = System.Windows.Forms.DockStyle.Top;
			this.monthCalendar.Location = new System.Drawing.Point(408, 0);
			this.monthCalendar.MaxSelectionCount = 1;
			this.monthCalendar.Name = "monthCalendar";
			this.monthCalendar.TabIndex = 0;
			this.monthCalendar.TitleBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.monthCalendar.TitleForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.monthCalendar.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.monthCalendar_DateSelected);
			this.monthCalendar.DateChanged += new System.Windows.Forms.DateRangeEventHandler(this.monthCalendar_DateChanged);
			// 
			// monthUpDown
			// 
			this.monthUpDown.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left);
			this.monthUpDown.BackColor = System.Drawing.SystemColors.Window;
			this.monthUpDown.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.monthUpDown.FieldDef = null;
			this.monthUpDown.Location = new System.Drawing.Point(535, 0);
			this.monthUpDown.Name = "monthUpDown";
			this.monthUpDown.ReadOnly = true;
			this.monthUpDown.SelectText = true;
			this.monthUpDown.ShowSpinButtons = false;
			this.monthUpDown.ShowSpinOnFocus = false;
			this.monthUpDown.Size = new System.Drawing.Size(120, 20);
			this.monthUpDown.TabIndex = 2;
			this.monthUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.monthUpDown.Click += new System.EventHandler(this.DateTimePickerExt_Click);
			this.monthUpDown.SelectedItemChanged += new System.EventHandler(this.monthUpDown_SelectedItemChanged);
			// 
			// dayUpDown
			// 
			this.dayUpDown.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left);
			this.dayUpDown.BackColor = System.Drawing.SystemColors.Window;
			this.dayUpDown.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dayUpDown.FieldDef = null;
			this.dayUpDown.Location = new System.Drawing.Point(661, 0);
			this.dayUpDown.Name = "dayUpDown";
			this.dayUpDown.SelectText = true;
			this.dayUpDown.ShowSpinButtons = false;
			this.dayUpDown.ShowSpinOnFocus = false;
			this.dayUpDown.Size = new System.Drawing.Size(120, 20);
			this.dayUpDown.TabIndex = 1;
			this.dayUpDown.Click += new System.EventHandler(this.DateTimePickerExt_Click);
			this.dayUpDown.ValueChanged += new System.EventHandler(this.dayUpDown_ValueChanged);
			// 
			// yearUpDown
			// 
			this.yearUpDown.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left);
			this.yearUpDown.BackColor = System.Drawing.SystemColors.Window;
			this.yearUpDown.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.yearUpDown.FieldDef = null;
			this.yearUpDown.Location = new System.Drawing.Point(772, 0);
			this.yearUpDown.Name = "yearUpDown";
			this.yearUpDown.SelectText = true;
			this.yearUpDown.ShowSpinButtons = false;
			this.yearUpDown.ShowSpinOnFocus = false;
			this.yearUpDown.Size = new System.Drawing.Size(120, 20);
			this.yearUpDown.TabIndex = 3;
			this.yearUpDown.Click += new System.EventHandler(this.DateTimePickerExt_Click);
			this.yearUpDown.Validating += new System.ComponentModel.CancelEventHandler(this.yearUpDown_Validating);
			this.yearUpDown.ValueChanged += new System.EventHandler(this.yearUpDown_ValueChanged);
			// 
			// hidingPanel
			// 
			this.hidingPanel.BackColor = System.Drawing.SystemColors.Window;
			this.hidingPanel.Location = new System.Drawing.Point(17, 37);
			this.hidingPanel.Name = "hidingPanel";
			this.hidingPanel.Size = new System.Drawing.Size(199, 55);
			this.hidingPanel.TabIndex = 0;
			// 
			// nullLabel
			// 
			this.nullLabel.Location = new System.Drawing.Point(17, 37);
			this.nullLabel.Name = "nullLabel";
			this.nullLabel.TabIndex = 0;
			// 
			// checkBox
			// 
			this.checkBox.Checked = true;
			this.checkBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox.Location = new System.Drawing.Point(250, 137);
			this.checkBox.Name = "checkBox";
			this.checkBox.Size = new System.Drawing.Size(16, 16);
			this.checkBox.TabIndex = 0;
			this.checkBox.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// DateTimePickerExt
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.popupWindow,
																		  this.dropButton});
			this.Value = new System.DateTime(2002, 10, 25, 17, 39, 26, 843);
			this.Click += new System.EventHandler(this.DateTimePickerExt_Click);
			this.SizeChanged += new System.EventHandler(this.DateTimePickerExt_SizeChanged);
			this.ValueChanged += new System.EventHandler(this.DateTimePickerExt_ValueChanged);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DateTimePickerExt_MouseDown);
			this.popupWindow.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dayUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.yearUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		

		
		/// <summary>
		/// Registers calendars added to the custom popup after wiring. Unlike WireCalendarEvents,
		/// it accepts controls that implement the calendar interface directly and does not check
		/// Active.
		/// </summary>
		private void OnCustomControlAdded(object sender, ControlEventArgs e)
		{
			System.Windows.Forms.Control control=e.Control;
			if(control is IDateTimePickerExtCalendar)
			{
				IDateTimePickerExtCalendar ical=control as IDateTimePickerExtCalendar;
				ical.NullButtonDown+=new NullButtonEventHandler(OnNullButtonDown);
				ical.SelectDate+=new SelectDateEventHandler(OnSelectDate);
				ical.DateChange+=new DateChangedEventHandler(OnDateChanged);
				iCalendars.Add(ical);
			}
		}

		/// <summary>
		/// Placement is chained: the day field is placed first, then the month field after it, then
		/// the year field after that.
		/// </summary>
		private void CalculateAllPositions()
		{
			CalculateDayPos();
		}

		private void CalculateDayPos()
		{
			Graphics g=this.CreateGraphics();
			// The day field fits its current text. For example, day 25 measures "25" and adds
			// spacing 16, plus spinWidth while spin buttons show.
			dayUpDown.Width=g.MeasureString(Value.Day.ToString(),dayUpDown.Font).ToSize().Width+(showUpDown||showUpDownOnFocus?spinWidth:0)+spacing;
			dayUpDown.Location=new Point(xOffset,yOffset);
			CalculateMonthPos();
		}
		private void CalculateMonthPos()
		{
			monthUpDown.Width=maxMonthWidth+(showUpDown||showUpDownOnFocus?spinWidth:0)+spacing;
			// With spin buttons hidden the month field starts spacing pixels before the end of the
			// day field. For example, a day field at x 2 and width 30 puts the month field at 16.
			monthUpDown.Location=new Point(dayUpDown.Location.X+dayUpDown.Width-(showUpDown||showUpDownOnFocus?0:spacing),yOffset);
			CalculateYearPos();
		}
		private void CalculateYearPos()
		{
			yearUpDown.Location=new Point(monthUpDown.Location.X+monthUpDown.Width-(showUpDown||showUpDownOnFocus?0:spacing),yOffset);
			// The year field takes the rest of the control's width, leaving room for the drop
			// button when spin buttons are hidden.
			yearUpDown.Width=Width-yearUpDown.Location.X-(showUpDown||showUpDownOnFocus?4:dropButton.Width-4);
		}

		/// <summary>
		/// A value that base.Value rejects, such as one outside MinDate to MaxDate, is swallowed,
		/// and the fields are then refreshed from the value already held.
		/// </summary>
		private void SetValue(DateTime val,ChangeType changed)
		{
			try{
			base.Value=val;
			}catch{}
			// The null state is always cleared here, so callers that want a null date set isNull
			// and the null text after this call.
			nullLabel.Text="";
			hidingPanel.SendToBack();
			isNull=false;
			if(this.Format==DateTimePickerFormat.Long || this.Format==DateTimePickerFormat.Custom)
			{
				hidingPanel.Visible=true;
				if(this.ShowCheckBox)
				{
					checkBox.Visible=true;
					checkBox.BringToFront();
				}
			}
			else
			{
				hidingPanel.Visible=false;
				checkBox.Visible=false;
			}


			// Visibility is changed only on the first call after a format change, so ordinary
			// edits do not reorder the controls.
			if(Format!=DateTimePickerFormat.Long && formatChanged)
			{
				yearUpDown.Visible=false;
				monthUpDown.Visible=false;
				dayUpDown.Visible=false;
			}
			if(Format!=DateTimePickerFormat.Custom && formatChanged)
			{
				for(int i=0;i<customControls.Count;i++)
				{
					((System.Windows.Forms.Control)customControls[i]).Visible=false;
				}
			}
			if(Format==DateTimePickerFormat.Custom)
			{
				if(formatChanged)
				{
					for(int i=0;i<customControls.Count;i++)
					{
						System.Windows.Forms.Control c=(System.Windows.Forms.Control)customControls[i];
						c.Visible=true;
						c.BringToFront();
					}
				}
				// Only the custom fields of the changed part are refreshed; All goes through
				// SetAllFields.
				switch(changed)
				{
					case ChangeType.All:
						SetAllFields();
						break;
					case ChangeType.Year:
						SetYearFields(this.Value.Year);
						break;
					case ChangeType.Month:
						SetMonthFields(this.Value.Month,null);
						break;
					case ChangeType.Day:
						SetDayFields(this.Value.Day,Info().Calendar.GetDaysInMonth(this.Value.Year,this.Value.Month),null);
						break;
					case ChangeType.Hour:
						SetHourFields(this.Value.Hour);
						break;
					case ChangeType.Minute:
						SetMinuteFields(this.Value.Minute);
						break;
					case ChangeType.Second:
						SetSecondFields(this.Value.Second);
						break;
				}
			}

			if(Format==DateTimePickerFormat.Long)
			{
				yearUpDown.Visible=true;
				monthUpDown.Visible=true;
				dayUpDown.Visible=true;
				hidingPanel.Visible=true;
				if(ShowCheckBox)
				{
					checkBox.Visible=true;
					checkBox.BringToFront();
				}
				else
				{
					checkBox.Visible=false;	
				}
				// The maximum is set before the value so a day such as 31 fits. For example,
				// February 2024 gives a maximum of 29.
				dayUpDown.Minimum=1;
				dayUpDown.Maximum=Info().Calendar.GetDaysInMonth(val.Year,val.Month);
				dayUpDown.Value=val.Day;
				
				// The month list is rebuilt only when it does not hold exactly twelve names.
				if(this.monthUpDown.Items.Count!=12)
				{
					string[] monthNames=Info().DateTimeFormat.MonthNames;
					this.monthUpDown.Items.Clear();
					for(int i=11;i>=0;i--)
					{
						this.monthUpDown.Items.Add(monthNames[i]);
					}
				}
				monthUpDown.SelectedIndex=12-val.Month;
				yearUpDown.Value=val.Year;
				
				CalculateAllPositions();
			}

			dropButton.BringToFront();
			formatChanged=false;
		}
		/// <summary>
		/// Returns null for a negative index; otherwise returns the registered calendar at that
		/// position.
		/// </summary>
		private IDateTimePickerExtCalendar GetCalendar(int index)
		{
			if(index<0||index>iCalendars.Count)return null;
			return (IDateTimePickerExtCalendar)iCalendars[index];
		}

		/// <summary>
		/// Pushes the range and value to the calendars that will be shown, then refreshes the three
		/// built-in fields. This also runs when popupWindow_CloseUp writes base.Value directly.
		/// </summary>
		private void DateTimePickerExt_ValueChanged(object sender, EventArgs e)
		{
			if(this.customDrop && customPopupWindow!=null)
			{
				for(int i=0;i<iCalendars.Count;i++)
				{
					IDateTimePickerExtCalendar calendar=GetCalendar(i);
					if(calendar!=null)
					{
						//Set the max and min dates for all calendar controls.
						calendar.MinDate=base.MinDate;
						calendar.MaxDate=base.MaxDate;
						calendar.Value=base.Value;
					}
				}
			}
			else
			{
				//Set the max and min dates for the monthCalendar used as a submenu.
				monthCalendar.MinDate=base.MinDate;
				monthCalendar.MaxDate=base.MaxDate;
				monthCalendar.SelectionStart=monthCalendar.SelectionEnd=this.Value;
			}
			//update the individual fields in the dtpe.
			yearUpDown.Value=this.Value.Year;
			monthUpDown.SelectedIndex=12-this.Value.Month;
			dayUpDown.SetValue(this.Value.Day,Info().Calendar.GetDaysInMonth(this.Value.Year,this.Value.Month));
		}

		/// <summary>
		/// Short years are filled from DigitYear. With DigitYear 1900, an entry of 5 becomes 5 +
		/// 1900 = 1905, and 45 becomes 1945. A year outside MinDate to MaxDate is replaced by the
		/// current year, and the result is committed with ChangeType.Year.
		/// </summary>
		private void ValidateYear()
		{
			if(yearUpDown.Value/10M<1)yearUpDown.Value+=digitYear-digitYear%10;
			if(yearUpDown.Value/100M<1)yearUpDown.Value+=digitYear-digitYear%100;
			if(yearUpDown.Value/1000M<1)yearUpDown.Value+=digitYear-digitYear%1000;
			if(yearUpDown.Value<base.MinDate.Year || yearUpDown.Value>base.MaxDate.Year)
			{
				yearUpDown.Value=DateTime.Now.Year;
			}
			SetValue(new DateTime((int)yearUpDown.Value,Value.Month,Value.Day,Value.Hour,Value.Minute,Value.Second),ChangeType.Year);
		}

		/// <summary>
		/// Same rule as the overload above, applied to a custom year field.
		/// </summary>
		private void ValidateYear(DateTimeNumericUpDown ud)
		{
			if(ud.Value/10M<1)ud.Value+=digitYear-digitYear%10;
			if(ud.Value/100M<1)ud.Value+=digitYear-digitYear%100;
			if(ud.Value/1000M<1)ud.Value+=digitYear-digitYear%1000;
			if(ud.Value<base.MinDate.Year || ud.Value>base.MaxDate.Year)
			{
				ud.Value=DateTime.Now.Year;
			}
			SetValue(new DateTime((int)ud.Value,Value.Month,Value.Day,Value.Hour,Value.Minute,Value.Second),ChangeType.Year);
		}

		/// <summary>
		/// Does nothing while spin buttons are in use. Otherwise it checks the box, saves the value
		/// and null state for a cancel, and commits the year. It then opens the active popup just
		/// below the control, or closes it if it is already open.
		/// </summary>
		private void dropButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            if (this.ShowUpDown == true || this.ShowUpDownOnFocus == true)
                return;
			buttonState=ButtonState.Pushed;
			dropButton.Invalidate();
			Checked=true;
			oldValue=this.Value;
			wasNull=isNull;
			ValidateYear();
			Point p=new Point(0,this.Height-2);
			// Left alignment puts the popup under the day field; right alignment puts the popup's
			// right edge at the drop button's left edge.
			if(DropDownAlign==LeftRightAlignment.Left)
			{
				p.X=dayUpDown.Location.X;
			}
			else
			{
				int pWidth=customDrop&&customPopupWindow!=null?customPopupWindow.Width:popupWindow.Width;
				p.X=dropButton.Location.X-pWidth;
			}
			p=PointToScreen(p);
			if(customDrop && customPopupWindow!=null)
			{
				if(customPopupWindow.Visible)
				{
					customPopupWindow.HidePopup(PopupCloseType.Canceled);
				}
				else
				{
					customPopupWindow.ShowPopup(p);
				}
			}
			else
			{
				if(this.popupWindow.Visible)
				{
					this.popupWindow.HidePopup(PopupCloseType.Canceled);
				}
				else
				{
					this.popupWindow.Size=this.monthCalendar.Size;
					this.popupWindow.ShowPopup(p);
				}
			}
			OnDropDown(new EventArgs());
		}
		
		private void dropButton_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			buttonState=ButtonState.Normal;
			dropButton.Invalidate();
		}

		/// <summary>
		/// The drop button is hidden in Short and Time formats with ShowUpDown on. While spin
		/// buttons are in use the button is painted over in the window color and sent behind the
		/// fields.
		/// </summary>
		private void dropButton_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint(e);
			if(!dropButton.Enabled)
				buttonState=ButtonState.Inactive;
			if(Format!=DateTimePickerFormat.Long&&Format!=DateTimePickerFormat.Custom&&ShowUpDown)
			{
				dropButton.Visible=false;
			}
			else
			{
				dropButton.Visible=true;
			}

            if (XPThemes.IsThemedOS && XPThemes.IsThemeActive && ThemesEnabled)
            {
                this.tddbd.DrawDropDownButton(e.Graphics, this.dropButton.ClientRectangle, buttonState);
            }
            else
            {
                ControlPaint.DrawComboButton(e.Graphics, dropButton.ClientRectangle, buttonState);
            }
			if(showUpDown||showUpDownOnFocus)
			{
				e.Graphics.FillRectangle(new SolidBrush(SystemColors.Window),dropButton.ClientRectangle);
				dropButton.SendToBack();
			}
			else
			{
				dropButton.BringToFront();
			}
		}

		/// <summary>
		/// SetValue comes first because it clears the null state; the null text and panel are set
		/// afterwards.
		/// </summary>
		private void NullButton_Click(object sender, System.EventArgs e)
		{
			popupWindow.HidePopup(PopupCloseType.Normal);
			SetValue(Value,ChangeType.All);
			isNull=true;
			nullLabel.Text=this.nullString;
			hidingPanel.Visible=true;
			hidingPanel.BringToFront();
			dropButton.BringToFront();
		}

		/// <summary>
		/// Events from calendars that are not Active are ignored.
		/// </summary>
		private void OnNullButtonDown(object sender, EventArgs e)
		{
			if(((IDateTimePickerExtCalendar)sender).Active)
			{
				customPopupWindow.HidePopup(PopupCloseType.Normal);
				SetValue(Value,ChangeType.All);
				nullLabel.Text=this.nullString;
				isNull=true;
				hidingPanel.Visible=true;
				hidingPanel.BringToFront();
				dropButton.BringToFront();
			}
		}
	
		/// <summary>
		/// Only the date is taken from the calendar; the time of day is kept from the current
		/// value.
		/// </summary>
		private void monthCalendar_DateSelected(object sender, System.Windows.Forms.DateRangeEventArgs e)
		{
			popupWindow.HidePopup(PopupCloseType.Normal);
			DateTime date=monthCalendar.SelectionStart;
			SetValue(new DateTime(date.Year,date.Month,date.Day,Value.Hour,Value.Minute,Value.Second),ChangeType.All);
		}
		private void OnSelectDate(object sender, EventArgs e)
		{
			if(((IDateTimePickerExtCalendar)sender).Active)
			{
				customPopupWindow.HidePopup(PopupCloseType.Normal);
				if(sender is IDateTimePickerExtCalendar)
				{
					IDateTimePickerExtCalendar ical=(IDateTimePickerExtCalendar)sender;
					DateTime date=ical.Value;
					SetValue(new DateTime(date.Year,date.Month,date.Day,Value.Hour,Value.Minute,Value.Second),ChangeType.All);
				}
			}
		}
		/// <summary>
		/// Commits each change while the user moves through the calendar, without closing the
		/// popup.
		/// </summary>
		private void monthCalendar_DateChanged(object sender, System.Windows.Forms.DateRangeEventArgs e)
		{
			DateTime date=monthCalendar.SelectionStart;
			SetValue(new DateTime(date.Year,date.Month,date.Day,Value.Hour,Value.Minute,Value.Second),ChangeType.All);
		}
		private void OnDateChanged(object sender, EventArgs e)
		{
			if(((IDateTimePickerExtCalendar)sender).Active && sender is IDateTimePickerExtCalendar)
			{
				IDateTimePickerExtCalendar ical=(IDateTimePickerExtCalendar)sender;
				DateTime date=ical.Value;
				SetValue(new DateTime(date.Year,date.Month,date.Day,Value.Hour,Value.Minute,Value.Second),ChangeType.All);
			}
		}


		/// <summary>
		/// The day spinner's range is kept to the month's length by SetValue, so the new date is
		/// valid for the current month.
		/// </summary>
		private void dayUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue(new DateTime(Value.Year,Value.Month,(int)dayUpDown.Value,
				Value.Hour,Value.Minute,Value.Second),ChangeType.Day);
		}

		private void monthUpDown_SelectedItemChanged(object sender, System.EventArgs e)
		{
			// Indexes outside 0 to 11 are ignored, such as the -1 set while Culture reloads the
			// list.
			if(monthUpDown.SelectedIndex<0 || monthUpDown.SelectedIndex>11)return;
			int day=Value.Day;
			// The month list is stored in reverse, so the month number is 12 minus SelectedIndex.
			// The day is clamped to the length of the new month; for example, 31 March moved to
			// April gives 30 April. SetValue sets the day field; setting it here first would
			// put the month field back to the old month.
			if(culturesInfo[cultureIndex].Calendar.GetDaysInMonth(Value.Year,12-monthUpDown.SelectedIndex)<Value.Day)
				day=culturesInfo[cultureIndex].Calendar.GetDaysInMonth(Value.Year,12-monthUpDown.SelectedIndex);
			SetValue(new DateTime(Value.Year,12-monthUpDown.SelectedIndex,day,
				Value.Hour,Value.Minute,Value.Second),ChangeType.Month);
		}

		/// <summary>
		/// Years above MaxDate are clamped to it. Any year below MinDate is not committed here, so
		/// a partly typed year waits for Validating. A February 29 moved into a non-leap year
		/// becomes February 28.
		/// </summary>
		private void yearUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			if(yearUpDown.Value>base.MaxDate.Year)
			{
				yearUpDown.Value=base.MaxDate.Year;
			}
            
			if(yearUpDown.Value<base.MinDate.Year)
			{
                if (yearUpDown.Value / 100 < 1)
                    return;
			}
			else{
				int day=Value.Day;
				if(!culturesInfo[cultureIndex].Calendar.IsLeapYear((int)yearUpDown.Value) && Value.Month==2)
					if(Value.Day==29)day=28;
				SetValue(new DateTime((int)yearUpDown.Value,Value.Month,day,
					Value.Hour,Value.Minute,Value.Second),ChangeType.Year);
			}
		}

		/// <summary>
		/// Every child except the popups is fitted to the control's height minus 2 * yOffset, with
		/// the drop button at the top. The check box is made square to the full height.
		/// </summary>
		private void DateTimePickerExt_SizeChanged(object sender, System.EventArgs e)
		{
			for(int i=0;i<Controls.Count;i++)
			{
				Control c=Controls[i];
				if(c!=popupWindow && c!=customPopupWindow)
				{
					c.Height=Height-2*yOffset;
					c.Location=new Point(c.Location.X,c==dropButton?0:yOffset);
				}
			}
			CalculateAllPositions();
			hidingPanel.Location=new Point(0,0);
			hidingPanel.Size=this.Size;
			nullLabel.Location=new Point(xOffset,yOffset);
			hidingPanel.Size=this.Size;
			checkBox.Location=new Point(1,-1);
			checkBox.Size=new Size(Height,Height);
		}

		/// <summary>
		/// Clicking a field closes the open popup as Canceled, so popupWindow_CloseUp puts back the
		/// saved value; CloseUp is then raised.
		/// </summary>
		private void DateTimePickerExt_Click(object sender, System.EventArgs e)
		{
			if(customDrop && customPopupWindow!=null)
			{
				customPopupWindow.HidePopup(PopupCloseType.Canceled);
			}
			else
			{
				popupWindow.HidePopup(PopupCloseType.Canceled);
			}
			this.OnCloseUp(e);
		}

		/// <summary>
		/// Pressing the mouse on the control itself closes the popup the same way as a click on a
		/// field.
		/// </summary>
		private void DateTimePickerExt_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(customDrop && customPopupWindow!=null)
			{
				customPopupWindow.HidePopup(PopupCloseType.Canceled);
			}
			else
			{
				popupWindow.HidePopup(PopupCloseType.Canceled);
			}
			this.OnCloseUp(e);
		}

		/// <summary>
		/// On this message the handle is recreated, the theme drawer reloads its theme data and
		/// ThemeChanged is raised; the message is then passed to the base.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			if(m.Msg==0x031A){
                this.RecreateHandle();
				if(this.tddbd!=null)
				{
					this.tddbd.RefreshThemeHandle();
					this.Invalidate();
				}
				this.OnThemeChanged(EventArgs.Empty);
			}
			base.WndProc (ref m);
		}
		
		/// <summary>
		/// Exceptions thrown by ThemeChanged handlers are swallowed.
		/// </summary>
		protected virtual void OnThemeChanged(EventArgs e)
		{
			if(this.ThemeChanged!=null)
			{
				try
				{
					this.ThemeChanged(this,e);
				}catch{}
			}
		}

		/// <summary>
		/// Any close other than Normal restores the saved value through base.Value, which updates
		/// the fields through DateTimePickerExt_ValueChanged. The null text is shown again if the
		/// date was null when the popup opened.
		/// </summary>
		private void popupWindow_CloseUp(object sender, PopupClosedEventArgs args)
		{
			if(args.PopupCloseType!=PopupCloseType.Normal)
			{
				base.Value=oldValue;
				if(wasNull)
				{
                    this.isNull=true;
					nullLabel.Text=nullString;
					hidingPanel.BringToFront();
					dropButton.BringToFront();
				}
			}
		}

		/// <summary>
		/// Escape closes the popup as Deactivated, which restores the saved value. Enter in
		/// built-in mode commits the calendar's selection with the current time of day. Both keys
		/// are still passed to the base.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, System.Windows.Forms.Keys keyData)
		{
			
			if((keyData&Keys.KeyCode)==Keys.Escape)
			{
				if(customDrop)
				{
					if(customPopupWindow!=null)
					{
						customPopupWindow.HidePopup(PopupCloseType.Deactivated);
					}
				}
				else
				{
					popupWindow.HidePopup(PopupCloseType.Deactivated);
				}
			}
			if((keyData&Keys.KeyCode)==Keys.Enter)
			{
				if(!customDrop)
				{
					DateTime date=monthCalendar.SelectionStart;
					SetValue(new DateTime(date.Year,date.Month,date.Day,Value.Hour,Value.Minute,Value.Second),ChangeType.All);
					popupWindow.HidePopup(PopupCloseType.Normal);
				}
			}
			
			return base.ProcessCmdKey (ref msg, keyData);
		}
		
		/// <summary>
		/// Tells SetValue which custom fields to refresh after a change.
		/// </summary>
		enum ChangeType{All,Year,Month,Day,Hour,Minute,Second};

		public delegate void DateChangedEventHandler(object sender, EventArgs e);
		public delegate void NullButtonEventHandler(object sender, EventArgs e);
		public delegate void SelectDateEventHandler(object sender, EventArgs e);

		/// <summary>
		/// Mirrors the check box into Checked and enables or disables every built-in and custom
		/// field to match.
		/// </summary>
		private void checkBox_CheckedChanged(object sender, System.EventArgs e)
		{
			Checked=checkBox.Checked;
			if(!Checked)
			{
				yearUpDown.Enabled=false;
				monthUpDown.Enabled=false;
				dayUpDown.Enabled=false;
			}
			else
			{
				yearUpDown.Enabled=true;
				monthUpDown.Enabled=true;
				dayUpDown.Enabled=true;
			}
			for(int i=0;i<customControls.Count;i++)
			{
				((System.Windows.Forms.Control)customControls[i]).Enabled=Checked;
			}
		}
		/// <summary>
		/// The CultureInfo chosen by the Culture property.
		/// </summary>
		private CultureInfo Info(){
			return culturesInfo[cultureIndex];
		}

		private void yearUpDown_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateYear();
		}

		/// <summary>
		/// Day fields are refreshed through SetMonthFields, which ends with SetDayFields.
		/// </summary>
		private void SetAllFields()
		{
			SetYearFields(this.Value.Year);
			SetMonthFields(this.Value.Month,null);
			SetSecondFields(this.Value.Second);
			SetMinuteFields(this.Value.Minute);
			SetHourFields(this.Value.Hour);
		}

		private void SetSecondFields(int second)
		{
			for(int i=0;i<customControls.Count;i++)
			{
				if(customControls[i] is IUpDownExt)
				{
					IUpDownExt udExt=(IUpDownExt)customControls[i];
					if(udExt.FieldDef.Type==FieldType.Seconds)
					{
						udExt.SetValue(second,59);
					}
				}
			}
		}

		private void SetMinuteFields(int minute)
		{
			for(int i=0;i<customControls.Count;i++)
			{
				if(customControls[i] is IUpDownExt)
				{
					IUpDownExt udExt=(IUpDownExt)customControls[i];
					if(udExt.FieldDef.Type==FieldType.Minute)
					{
						udExt.SetValue(minute,59);
					}
				}
			}
		}

		/// <summary>
		/// 12-hour fields show hour % 12, with 12 in place of 0. For example, 0 shows 12 and 13
		/// shows 1.
		/// </summary>
		private void SetHourFields(int hour)
		{
			for(int i=0;i<customControls.Count;i++)
			{
				if(customControls[i] is IUpDownExt)
				{
					IUpDownExt udExt=(IUpDownExt)customControls[i];
					if(udExt.FieldDef.Type==FieldType.Hour)
					{
						if(udExt.FieldDef.HourFormat==HourFormat.OneOrTwoDigit12||udExt.FieldDef.HourFormat==HourFormat.TwoDigit12)
							udExt.SetValue(hour%12==0?12:hour%12,12);
						else
							udExt.SetValue(hour,23);
					}
				}
			}
		}

		private void SetYearFields(int year)
		{
			for(int i=0;i<customControls.Count;i++)
			{
				if(customControls[i] is IUpDownExt)
				{
					IUpDownExt udExt=(IUpDownExt)customControls[i];
					if(udExt.FieldDef.Type==FieldType.Year)
					{
						udExt.SetValue(year,9999);
					}
				}
			}
		}

		/// <summary>
		/// Name lists hold the months in reverse, so they get index 12 - month; numeric fields get
		/// the month number itself. Day fields follow because the month's length may have changed.
		/// </summary>
		private void SetMonthFields(int month,System.Windows.Forms.Control sender)
		{
			for(int i=0;i<customControls.Count;i++)
			{
				if(customControls[i] is IUpDownExt)
				{
					IUpDownExt udExt=(IUpDownExt)customControls[i];
					if(udExt.FieldDef.Type==FieldType.Month)
					{
						if(udExt.Type==UDType.Domain)
						{
							udExt.SetValue(12-month,12);
						}
						else
						{
							udExt.SetValue(month,12);
						}
					}
				}
			}
			//The month has been changed so we need to update the day
			//maximum value.
			SetDayFields(Value.Day,Info().Calendar.GetDaysInMonth(Value.Year,Value.Month),null);
		}

		/// <summary>
		/// Numeric day fields get the day and the month's length. Day-name lists get the reversed
		/// weekday index of the current date.
		/// </summary>
		private void SetDayFields(int day,int max,System.Windows.Forms.Control sender)
		{
			for(int i=0;i<customControls.Count;i++)
			{
				if(customControls[i] is IUpDownExt)
				{
					IUpDownExt udExt=(IUpDownExt)customControls[i];
					if(udExt.FieldDef.Type==FieldType.Day)
					{
						switch(udExt.FieldDef.DayFormat)
						{
							case DayFormat.OneOrTwoDigit:
							case DayFormat.TwoDigit:
								udExt.SetValue(day,max);
								break;
							case DayFormat.AbbreviatedName:
							case DayFormat.FullName:
								int firstDay=(int)Info().DateTimeFormat.FirstDayOfWeek;
								int startDay=(int)Info().Calendar.GetDayOfWeek(new DateTime(Value.Year,Value.Month,Value.Day));
								// This index converts the current weekday into a position in the
								// reversed day-name list, which always starts from Saturday.
								// For example, startDay 3 gives 6 - 3 = 3.
								int sIdx=6-startDay;
								udExt.SetValue(sIdx,max);
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// If the day count lookup fails, 28 is used. A date that cannot be built is swallowed and
		/// the value stays as it was.
		/// </summary>
		private void domain_SelectedItemChanged(object sender, System.EventArgs e)
		{
			DateTimeDomainUpDown ud=sender as DateTimeDomainUpDown;
			if(ud.FieldDef.Type==FieldType.Month)
			{
				if(ud.SelectedIndex<0 || ud.SelectedIndex>11)return;
				int day=Value.Day;
				int daysInMonth=28;
                try
                {
                    daysInMonth = culturesInfo[cultureIndex].Calendar.GetDaysInMonth(Value.Year, 12 - ud.SelectedIndex);
                }
                catch
                { }
				if(daysInMonth<Value.Day)
					day=daysInMonth;
                try
                {
                    SetValue(new DateTime(Value.Year, 12 - ud.SelectedIndex, day,
                        Value.Hour, Value.Minute, Value.Second), ChangeType.Month);
                }
                catch
                { 
                }

			}
			// Picking another weekday name does not move the date; the day fields are set back
			// from the current value.
			if(ud.FieldDef.Type==FieldType.Day)
			{
				int daysInMonth=culturesInfo[cultureIndex].Calendar.GetDaysInMonth(Value.Year,Value.Month);
				SetDayFields(Value.Day,daysInMonth,ud);
			}
		}

		private void numeric_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(((DateTimeNumericUpDown)sender).FieldDef.Type==FieldType.Year)
			{
				ValidateYear(sender as DateTimeNumericUpDown);
			}
		}

		/// <summary>
		/// Rebuilds the value with only the part named by the field's type changed. Year and month
		/// changes clamp the day in the same way as the built-in fields.
		/// </summary>
		private void numeric_ValueChanged(object sender, System.EventArgs e)
		{
			DateTimeNumericUpDown ud=sender as DateTimeNumericUpDown;
			if(ud.FieldDef.Type==FieldType.Day)
			{
				SetValue(new DateTime(Value.Year,Value.Month,(int)ud.Value,
					Value.Hour,Value.Minute,Value.Second),ChangeType.Day);
			}
			if(ud.FieldDef.Type==FieldType.Year)
			{
				if(ud.Value>base.MaxDate.Year)
				{
					ud.Value=base.MaxDate.Year;
				}
                
				if(ud.Value<base.MinDate.Year)
				{
                    if (ud.Value / 100 < 1)
                        return;
				}
				else{
					int day=Value.Day;
					if(!Info().Calendar.IsLeapYear((int)ud.Value) && Value.Month==2)
						if(Value.Day==29)day=28;
					SetValue(new DateTime((int)ud.Value,Value.Month,day,
						Value.Hour,Value.Minute,Value.Second),ChangeType.Year);
				}
			}
			if(ud.FieldDef.Type==FieldType.Month)
			{
				int day=Value.Day;
				int newMonth=(int)ud.Value;
				int daysInMonth=Info().Calendar.GetDaysInMonth(Value.Year,newMonth);
				if(daysInMonth<Value.Day)
					day=daysInMonth;
				SetValue(new DateTime(Value.Year,newMonth,day,
					Value.Hour,Value.Minute,Value.Second),ChangeType.Month);
			}
			if(ud.FieldDef.Type==FieldType.Hour)
			{
				// A 12-hour field keeps the half of the day that the value is in.
				int hour=(int)ud.Value;
				if(ud.FieldDef.HourFormat==HourFormat.OneOrTwoDigit12||ud.FieldDef.HourFormat==HourFormat.TwoDigit12)
					hour=hour%12+(Value.Hour>=12?12:0);
				SetValue(new DateTime(Value.Year,Value.Month,Value.Day,
					hour,Value.Minute,Value.Second),ChangeType.Hour);
			}
			if(ud.FieldDef.Type==FieldType.Minute)
			{
				SetValue(new DateTime(Value.Year,Value.Month,Value.Day,
					Value.Hour,(int)ud.Value,Value.Second),ChangeType.Minute);
			}
			if(ud.FieldDef.Type==FieldType.Seconds)
			{
				SetValue(new DateTime(Value.Year,Value.Month,Value.Day,
					Value.Hour,Value.Minute,(int)ud.Value),ChangeType.Second);
			}
		}

		/// <summary>
		/// Minimum and maximum are set before the value so it lands in range. Each call appends the
		/// field, so the call order sets the layout order.
		/// </summary>
		private void AddNumeric(int min, int max, int val, FieldDefinition fieldDef)
		{
			DateTimeNumericUpDown ud=new DateTimeNumericUpDown();
			ud.FieldDef=fieldDef;
			ud.Anchor=AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left;
			ud.BackColor=SystemColors.Window;
			ud.BorderStyle=BorderStyle.None;
			ud.Font=this.Font;
			ud.SelectText=true;
			ud.ShowSpinButtons=ShowUpDown;
			ud.ShowSpinOnFocus=ShowUpDownOnFocus;
			ud.Click+=new EventHandler(DateTimePickerExt_Click);
			ud.ValueChanged+=new EventHandler(numeric_ValueChanged);
			ud.Validating+=new System.ComponentModel.CancelEventHandler(numeric_Validating);
			ud.Minimum=min;
			ud.Maximum=max;
			ud.Value=val;
			customControls.Add(ud);
			this.Controls.Add(ud);
		}

		/// <summary>
		/// Wires a name list to domain_SelectedItemChanged and starts it on the item at selindex,
		/// text included.
		/// </summary>
		private void AddDomain(string[] names, int selindex, FieldDefinition fieldDef)
		{
			DateTimeDomainUpDown ud=new DateTimeDomainUpDown();
			ud.FieldDef=fieldDef;
			ud.Anchor=AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left;
			ud.BackColor=SystemColors.Window;
			ud.BorderStyle=BorderStyle.None;
			ud.SelectText=true;
			ud.ShowSpinButtons=ShowUpDown;
			ud.ShowSpinOnFocus=ShowUpDownOnFocus;
			ud.TextAlign=HorizontalAlignment.Center;
			ud.Click+=new EventHandler(DateTimePickerExt_Click);
			ud.SelectedItemChanged+=new EventHandler(domain_SelectedItemChanged);
			ud.Items.AddRange(names);
			ud.SelectedIndex=selindex;
			ud.Text=names[selindex];
			ud.Font=this.Font;
			customControls.Add(ud);
			this.Controls.Add(ud);
		}

		/// <summary>
		/// Adds literal text from the format; clicking it closes the popup like the other fields.
		/// </summary>
		private void AddString(string str)
		{
			Label lbl=new Label();
			lbl.Anchor=AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left;
			lbl.BackColor=SystemColors.Window;
			lbl.BorderStyle=BorderStyle.None;
			lbl.Click+=new EventHandler(DateTimePickerExt_Click);
			lbl.Text=str;
			lbl.Font=this.Font;
			customControls.Add(lbl);
			this.Controls.Add(lbl);
		}
		/// <summary>
		/// Each field is placed after the one before it. A zero-width label at (xOffset, yOffset)
		/// stands in for the field before the first one. The first x, xOffset - spacing, is raised
		/// back to xOffset. Labels add spacing to their text width only while spin buttons are
		/// hidden.
		/// </summary>
		private void CalculateControlPositions()
		{
			System.Windows.Forms.Control last=new Label();
			last.Location=new Point(xOffset,yOffset);
			last.Width=0;
			Graphics g=this.CreateGraphics();
			for(int i=0;i<customControls.Count;i++)
			{
				System.Windows.Forms.Control c;
				if(customControls[i] is IUpDownExt)
				{
					IUpDownExt ed=customControls[i] as IUpDownExt;
					c=customControls[i]as System.Windows.Forms.Control;
					int x=last.Location.X+last.Width-(showUpDown||showUpDownOnFocus?0:spacing);
					if(x<xOffset)x=xOffset;
					c.Location=new Point(x,yOffset);
					c.Width=ed.GetMaxTextWidth(g)+(showUpDown||showUpDownOnFocus?spinWidth:0)+spacing;
					c.Visible=true;
					c.BringToFront();
				}
				else
				{
					c=customControls[i]as System.Windows.Forms.Control;
					int x=last.Location.X+last.Width-(showUpDown||showUpDownOnFocus?0:spacing);
					if(x<xOffset)x=xOffset;
					c.Location=new Point(x,yOffset);
					c.Width=g.MeasureString(c.Text,c.Font).ToSize().Width+(showUpDown||showUpDownOnFocus?0:spacing);
					c.Visible=true;
					c.BringToFront();
				}
				last=c;
			}
		}

		/// <summary>
		/// The custom format is rebuilt from scratch: each parsed field becomes a numeric spin
		/// field, a name list or a fixed label. Names are added in reverse, matching the reversed
		/// month lists elsewhere. The previous field controls are disposed, which also takes them
		/// out of Controls.
		/// </summary>
		private void ParseCustomString(string str)
		{
			FieldDefinitionCollection fields=DateTimeCustomFormatParser.Parse(str);
			for(int i=0;i<customControls.Count;i++)
			{
				((System.Windows.Forms.Control)customControls[i]).Dispose();
			}
			this.customControls.Clear();
			// Names and day counts come from the selected culture.
			CultureInfo info=culturesInfo[cultureIndex];
			foreach(FieldDefinition fd in fields)
			{
				switch(fd.Type)
				{
					case FieldType.Day:
						switch(fd.DayFormat)
						{
							case DayFormat.OneOrTwoDigit:
								AddNumeric(1,info.DateTimeFormat.Calendar.GetDaysInMonth(Value.Year,Value.Month),
									Value.Day,fd);
								break;
							case DayFormat.TwoDigit:
								AddNumeric(1,info.DateTimeFormat.Calendar.GetDaysInMonth(Value.Year,Value.Month),
									Value.Day,fd);
								break;
							case DayFormat.AbbreviatedName:
								string[] sNames=info.DateTimeFormat.AbbreviatedDayNames;
								ArrayList list=new ArrayList();
								// Day names are added from Saturday down to Sunday, so the
								// selected index is 6 - day of week.
								for(int i=6;i>=0;i--)
								{
									list.Add(sNames[i]);
								}
								AddDomain((string[])list.ToArray(typeof(string)),
									6-(int)Info().Calendar.GetDayOfWeek(Value),fd);
								break;
							case DayFormat.FullName:
								string[] names=info.DateTimeFormat.DayNames;
								ArrayList list2=new ArrayList();
								for(int i=6;i>=0;i--)
								{
									list2.Add(names[i]);
								}
								AddDomain((string[])list2.ToArray(typeof(string)),
									6-(int)Info().Calendar.GetDayOfWeek(Value),fd);
								break;
						}
						break;
					case FieldType.Hour:
						switch(fd.HourFormat)
						{
							case HourFormat.OneOrTwoDigit12:
								// A 12-hour field shows Hour % 12, or 12 when that is 0. For example, 17:00 shows 5.
								AddNumeric(1,12,Value.Hour%12==0?12:Value.Hour%12,fd);
								break;
							// 24-hour fields run from 0 to 23 and show the hour unchanged.
							case HourFormat.OneOrTwoDigit24:
								AddNumeric(0,23,Value.Hour,fd);
								break;
							case HourFormat.TwoDigit12:
								AddNumeric(1,12,Value.Hour%12==0?12:Value.Hour%12,fd);
								break;
							case HourFormat.TwoDigit24:
								AddNumeric(0,23,Value.Hour,fd);
								break;
						}
						break;
					case FieldType.Minute:
						switch(fd.MinuteFormat)
						{
							case MinuteFormat.OneOrTwoDigit:
								AddNumeric(0,59,Value.Minute,fd);
								break;
							case MinuteFormat.TwoDigit:
								AddNumeric(0,59,Value.Minute,fd);
								break;
						}
						break;
					// Name lists start at index 12 - Month to match their reversed order; numeric
					// month fields run from 1 to 12.
					case FieldType.Month:
						switch(fd.MonthFormat)
						{
							case MonthFormat.AbbreviatedName:
								string[] sNames=info.DateTimeFormat.AbbreviatedMonthNames;
								ArrayList list=new ArrayList();
								for(int i=11;i>=0;i--)
								{
									list.Add(sNames[i]);
								}
								AddDomain((string[])list.ToArray(typeof(string)),
									12-Value.Month,fd);
								break;
							case MonthFormat.FullName:
								string[] names=info.DateTimeFormat.MonthNames;
								ArrayList list2=new ArrayList();
								for(int i=11;i>=0;i--)
								{
									list2.Add(names[i]);
								}
								AddDomain((string[])list2.ToArray(typeof(string)),
									12-Value.Month,fd);
								break;
							case MonthFormat.OneOrTwoDigit:
								AddNumeric(1,12,Value.Month,fd);
								break;
							case MonthFormat.TwoDigit:
								AddNumeric(1,12,Value.Month,fd);
								break;
						}
						break;
					case FieldType.Seconds:
						switch(fd.SecondsFormat)
						{
							case SecondsFormat.OneOrTwoDigit:
								AddNumeric(0,59,Value.Second,fd);
								break;
							case SecondsFormat.TwoDigit:
								AddNumeric(0,59,Value.Second,fd);
								break;
						}
						break;
					case FieldType.String:
						AddString(fd.StringData);
						break;
					// Years run from 0 to 9999, the same range as the built-in year field.
					case FieldType.Year:
						AddNumeric(0,9999,Value.Year,fd);
						break;
				}
			}
			// The new fields are placed once they have all been created.
			CalculateControlPositions();
		}
	}
}
