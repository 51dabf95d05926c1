/*
 * Renders a chart's data as a scrollable grid inside a dockable bar and lets the user edit values
 * and labels in place. The bar host drives it: BarEvent.INIT hands over the bar and SetDisplayInfo
 * supplies the ScaleInfo and data store, and both must arrive before layout, painting or most
 * properties touch m_ctlTBBarImpl or Scale. RecalcLayout and RecalcLayoutPost compute cell sizes,
 * row and column counts and the scroll window, and PaintClient, HitTest and GetMouseRect then
 * share these through the m_n* fields. A double click maps a point to a cell and StartEdit lays a
 * TextBox over it. OnSetValue writes the committed text back to a label list or the data store,
 * after first raising OnDataChangedByUser.
 */
namespace SysaVo.ChartFX
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using SysaVo.ChartFX.Base;
	using SysaVo.ChartFX.Design;

	/// <summary>
	/// Rows are series and columns are points. The two are swapped when the bar is docked
	/// vertically (m_bUserControlsOrientation). With X data each series takes two rows: X values on
	/// the even row and Y values on the odd row.
	/// </summary>
	[ToolboxItem(false)]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class DataEditor : IBarClient, IBarClientMouse, IRequiresDisplayInfo, IPersistable, IDisposable
	{
		/// <summary>
		/// TextInset and LineThickness are screen pixel amounts; Scale.ScreenToPrinterX converts
		/// them into the nOffX and nOffY paddings used in layout and painting.
		/// </summary>
		internal const int			TextInset = 2;
		internal const int			LineThickness = 1;

		/// <summary>
		/// Set by SetDisplayInfo. Calculator is the owner chart's data store, which values are read
		/// from and written to.
		/// </summary>
		internal ScaleInfo			Scale;
		internal ChartDataStore		Calculator;
		/// <summary>
		/// The host bar, assigned on BarEvent.INIT. Most properties forward to it, so they need
		/// INIT to have happened first.
		/// </summary>
		private IBarImpl			m_ctlTBBarImpl;
		private LabelList			m_labTitlesX;
		private LabelList			m_labTitlesY;
		/// <summary>
		/// True when the layout is stale. PaintClient runs RecalcLayout while it is set, and
		/// RecalcLayout clears it.
		/// </summary>
		private bool				m_bInvalidate;
		/// <summary>
		/// True when the bar is docked vertically. Rows and columns are then swapped, so rows are
		/// points and columns are series.
		/// </summary>
		private bool				m_bUserControlsOrientation;
		/// <summary>
		/// Width reserved in the row title column for the marker glyph. It is zero when glyphs are
		/// off or are drawn in the header cells instead (m_nMarkerWP).
		/// </summary>
		private int					m_nRowMarkerWidth;
		/// <summary>
		/// m_nStartX and m_nStartY are the first visible column and row, as 0-based indices into
		/// all columns and rows.
		/// </summary>
		private int					m_nStartX;
		private int					m_nStartY;
		/// <summary>
		/// Total column count after the orientation swap; m_nVisibleSeriesCount is the matching
		/// total row count.
		/// </summary>
		private int					m_nTotalMarkers;
		/// <summary>
		/// m_nW is the title column width in pixels, and m_nH is the height of every row, header
		/// included.
		/// </summary>
		private int					m_nW;
		private int					m_nH;
		/// <summary>
		/// Numbers of columns and rows that fit in the bar. They are -1 until the first layout and
		/// at least 1 after it.
		/// </summary>
		private int					m_nVisibleMarkers = -1;
		private int					m_nVisibleSeries = -1;
		private int					m_nVisibleSeriesCount;
		private int					m_nVisibleMarkerCount;
		/// <summary>
		/// Extra pixels spread across the visible rows (m_nX2) and columns (m_nDX2). PaintClient
		/// and GetMouseRect hand them out proportionally so the cells fill the value area.
		/// </summary>
		private int					m_nX2;
		private int					m_nDX2;
		/// <summary>
		/// Set when the grid's columns follow the chart's own point spacing and scroll position
		/// instead of scrolling on their own.
		/// </summary>
		internal bool				AutoFitActive;
		/// <summary>
		/// Copied from Scale.m_bUseXData during layout; when set, the data row count doubles.
		/// </summary>
		private bool				m_bXData;
		/// <summary>
		/// Width of one value column. m_nMarkerWP is the glyph width inside header cells, and
		/// m_nMarkerWidth is the measured header text width plus padding.
		/// </summary>
		private int					m_nMarkerW;
		private int					m_nMarkerWP;
		private int					m_nMarkerWidth;
		/// <summary>
		/// Holds the column width as measured before auto-fit overrides m_nMarkerW. BEST_SIZE and
		/// GetCompactDisplay size the bar with it.
		/// </summary>
		private int					m_nFinalSeriesCount;
		/// <summary>
		/// m_rcValues is the value area below the header row and right of the title column.
		/// m_rcScreen is the whole client rectangle from the last paint, used by hit tests and the
		/// popup menu.
		/// </summary>
		private Rectangle			m_rcValues;
		private Rectangle			m_rcScreen;
		/// <summary>
		/// Font chosen for this grid; null means the chart font is used.
		/// </summary>
		private Font				m_fontVoy;
		private Color				m_clrBackColorData;
		private Color				m_clrColorData;
		private Color				m_clrBackColorDataAlt;
		private Color				m_clrColorDataAlt;
		private Color				m_clrBackColorHeader;
		private Color				m_clrColorHeader;
		private Color				m_clrVGrid;
		private Color				m_clrHGrid;
		private Color				m_clrBackColor;

		// Properties
		private bool				m_bShowMarkers = true;
		private bool				m_bShowHeader = true;
		private bool				m_bShowHiddenSeries;
		private ToolAlignment		m_tbAlign;
		private Interlaced			m_tbIntMode;
		/// <summary>
		/// Percentage of the chart's size the bar may take across its dock edge in BEST_SIZE. 0x19
		/// is 25, which matches the serialized default, and 0 disables the cap.
		/// </summary>
		private short				m_shMaxSizePercentage = 0x19;

		/// <summary>
		/// Edit cell. Column 0 is the title column; other columns are 1-based absolute indices. Row
		/// 0 is the header when one is shown and data rows are then 1-based; without a header rows
		/// are 0-based. -1 in either field means no edit is active.
		/// </summary>
		private int					m_nMouseX;
		private int					m_nMouseY;
		/// <summary>
		/// Text shown when the edit cell was loaded. OnSetValue does nothing if the committed text
		/// still equals it.
		/// </summary>
		private string				m_szValue;
		/// <summary>
		/// A slider exists only while its scroll strip is shown. m_sbarMouse is the slider being
		/// dragged, or null when none is.
		/// </summary>
		private SliderTracker		m_sbarHor;
		private SliderTracker		m_sbarVert;
		private SliderTracker		m_sbarMouse;

		public DataEditor()
		{
		}

		/// <summary>
		/// Default bar setup applied on INIT: docked at the bottom, auto-sized, floatable,
		/// borderless, with a 5 pixel outer gap.
		/// </summary>
		private void Init()
		{
			m_ctlTBBarImpl.Docked = Docked.Bottom | Docked.Horizontal;
			m_ctlTBBarImpl.AutoSize = true;
			m_ctlTBBarImpl.Flags |= BarFlags.FloatClient;
			m_ctlTBBarImpl.ToolBorder = ToolBorder.None;
			m_ctlTBBarImpl.ExternalGap = 5;
		}

		/// <summary>
		/// Releases only m_fontVoy; the bar is left alone.
		/// </summary>
		void IDisposable.Dispose()
		{
			if (m_fontVoy != null)
			{
				m_fontVoy.Dispose();
				m_fontVoy = null;
			}
		}

		// IRequiresDisplayInfo
		void IRequiresDisplayInfo.SetDisplayInfo(IDisplayInfo dispInfo)
		{
			// The display info must be a ScaleInfo, or the cast throws.
			Scale = (ScaleInfo)dispInfo;
			Calculator = Scale.OwnerChart.dataStore;
		}

		// IPersistable
		void IPersistable.Serialize(bool bIsStoring, IPersistBase pb)
		{
			// Each call reads when loading and writes when storing, falling back to the given
			// default. ApplyValues then brings the bar's Compact flag in line with the loaded
			// alignment.
			m_fontVoy = (Font)pb.SerializeAsFont("Font", m_fontVoy, ObjFlags.None);
			m_tbAlign = (ToolAlignment)pb.Serialize("Alignment", m_tbAlign, ToolAlignment.Disable);
			m_tbIntMode = (Interlaced)pb.Serialize("Interlaced", m_tbIntMode, Interlaced.None);
			pb.Serialize("BackColorData", ref m_clrBackColorData, Color.Empty);
			pb.Serialize("TextColorData", ref m_clrColorData, Color.Empty);
			pb.Serialize("BackColorDataAlternate", ref m_clrBackColorDataAlt, Color.Empty);
			pb.Serialize("TextColorDataAlternate", ref m_clrColorDataAlt, Color.Empty);
			pb.Serialize("VerticalGridColor", ref m_clrVGrid, Color.Empty);
			pb.Serialize("HorizontalGridColor", ref m_clrHGrid, Color.Empty);
			pb.Serialize("BackColor", ref m_clrBackColor, Color.Empty);
			pb.Serialize("ShowMarkers", ref m_bShowMarkers, true);
			pb.Serialize("ShowHeader", ref m_bShowHeader, true);
			pb.Serialize("ShowHiddenSeries", ref m_bShowHiddenSeries, false);
			pb.Serialize("MaxSizePercentage", ref m_shMaxSizePercentage, 25);
			ApplyValues();
		}

		[EldevexDescription("DataEditor.AutoSize"), DefaultValue(true), NotifyParentProperty(true)]
		public bool AutoSize
		{
			get
			{
				return m_ctlTBBarImpl.AutoSize;
			}
			set
			{
				m_ctlTBBarImpl.AutoSize = value;
			}
		}

		[EldevexDescription("DataEditor.Docked"), DefaultValue(Docked.Bottom | Docked.Horizontal), NotifyParentProperty(true)]
		public Docked Docked
		{
			get
			{
				return m_ctlTBBarImpl.Docked;
			}
			set
			{
				m_ctlTBBarImpl.Docked = value;
			}
		}

		/// <summary>
		/// Colors resolve through Scale.GetElementColor, which is passed the stored override; the
		/// override stays Color.Empty until it is set. The color setters only repaint and do not
		/// mark the layout stale.
		/// </summary>
		[EldevexDescription("DataEditor.BackColor"), NotifyParentProperty(true)]
		public Color BackColor
		{
			get
			{
				return Scale.GetElementColor(ElementColor.Background, m_clrBackColor);
			}
			set
			{
				m_clrBackColor = value;
				Invalidate();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public IAdornment BorderObject
		{
			// Returns null before INIT, unlike the other properties that forward to the bar.
			get
			{
				return (m_ctlTBBarImpl != null ? m_ctlTBBarImpl.BorderObject : null);
			}
			set
			{
				m_ctlTBBarImpl.BorderObject = value;
				Invalidate();
			}
		}

		[EldevexDescription("DataEditor.Width"), NotifyParentProperty(true)]
		public int Width
		{
			get
			{
				return m_ctlTBBarImpl.Width;
			}
			set
			{
				m_ctlTBBarImpl.Width = value;
			}
		}

		[EldevexDescription("DataEditor.Height"), NotifyParentProperty(true)]
		public int Height
		{
			get
			{
				return m_ctlTBBarImpl.Height;
			}
			set
			{
				m_ctlTBBarImpl.Height = value;
			}
		}

		[EldevexDescription("DataEditor.Visible"), DefaultValue(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool Visible
		{
			get
			{
				return m_ctlTBBarImpl.Visible;
			}
			set
			{
				m_ctlTBBarImpl.Visible = value;
			}
		}

		/// <summary>
		/// Repaints the bar without marking the layout stale; callers that change sizes also set
		/// m_bInvalidate.
		/// </summary>
		public void Invalidate()
		{
			m_ctlTBBarImpl.Invalidate();
		}

		/// <summary>
		/// Maps a client point to a cell, stores it in m_nMouseX and m_nMouseY, and returns false
		/// past the last visible column or row. Example: with m_nW 60 and m_nMarkerW 40, an x
		/// offset of 145 gives column (145-60)/40+1 = 3, and m_nStartX is then added.
		/// </summary>
		private bool HitTest(int x, int y)
		{
			Point	ptHitTest = new Point(x, y);
			Point	ptHit = new Point(0, 0);

			ptHitTest.X -= m_rcScreen.X;
			ptHitTest.Y -= m_rcScreen.Y;

			if (ptHitTest.X < m_nW)
			{
				ptHit.X = 0;
			}
			else
			{
				ptHit.X = (ptHitTest.X - m_nW) / m_nMarkerW + 1;
			}

			// With a header, the first m_nH pixels are row 0 and data rows count from 1; without
			// one, rows count from 0.
			if (m_bShowHeader)
			{
				if (ptHitTest.Y < m_nH)
				{
					ptHit.Y = 0;
				}
				else
				{
					ptHit.Y = (ptHitTest.Y - m_nH) / m_nH + 1;
				}
			}
			else
			{
				ptHit.Y = ptHitTest.Y / m_nH;
			}

			// Points past the last visible column or row are rejected.
			if (ptHit.X > m_nVisibleMarkers || ptHit.Y > m_nVisibleSeries)
			{
				if (ptHit.X + ptHit.Y > 0 || !m_bShowHeader)
				{
					return false;
				}
			}

			// Scroll offsets apply only to data rows and columns; the header row and the title
			// column stay at 0.
			if (!m_bShowHeader || ptHit.Y > 0)
			{
				ptHit.Y += m_nStartY;
			}

			m_nMouseY = ptHit.Y;

			if (ptHit.X > 0)
			{
				ptHit.X += m_nStartX;
			}

			m_nMouseX = ptHit.X;
			
			return true;
		}

		/// <summary>
		/// Rebuilds the on-screen rectangle of the edit cell from the same sizes PaintClient uses,
		/// then adds the share of m_nDX2 and m_nX2 that falls to the cells before it. Example: with
		/// m_nDX2 6 over 3 visible columns, the second visible column (m_nMouseX - m_nStartX = 2)
		/// shifts by 6*2/3 = 4 pixels.
		/// </summary>
		private void GetMouseRect(out Rectangle rcMouse)
		{
			rcMouse = m_rcScreen;

			if (m_nMouseX != 0)
			{
				// The +1 skips the one-pixel grid line at the cell's left edge.
				rcMouse.X += m_nW + (m_nMouseX - 1 - m_nStartX) * m_nMarkerW + 1;
				rcMouse.Width = m_nMarkerW;
			}
			else
			{
				rcMouse.Width = m_nW;
			}

			if (m_nMouseY != 0)
			{
				rcMouse.Y += (m_nMouseY - m_nStartY) * m_nH + 1;
			}

			rcMouse.Height = m_nH;

			rcMouse.Offset(m_nDX2 * (m_nMouseX - m_nStartX) / m_nVisibleMarkers, m_nX2 * (m_nMouseY - m_nStartY) / m_nVisibleSeries);
		}

		/// <summary>
		/// Returns the text the edit box starts with. The title column gives a row label and the
		/// header row gives a column label. Other cells give the value divided by the axis
		/// UnitDivisor and formatted, or an empty string for an empty value. axis stays null for
		/// label cells.
		/// </summary>
		private string GetMouseText(out Axis axis)
		{
			axis = null;
			
			if (m_nMouseX == 0)
			{
				return m_bShowHeader ? m_labTitlesY[m_nMouseY - 1] : m_labTitlesY[m_nMouseY];
			}
			else if (m_nMouseY == 0 && m_bShowHeader)
			{
				return m_labTitlesX[m_nMouseX - 1];
			}
			else
			{
				// Rows are 1-based with a header and 0-based without one, so the header case
				// subtracts one to give GetValue a 0-based row.
				double d = GetValue((m_bShowHeader ? m_nMouseY - 1 : m_nMouseY), m_nMouseX - 1, out axis);

				if (ChartDataStore.IsEmptyValue(d))
				{
					return string.Empty;
				}

				return axis.GetFormat(true).FormatWithCulture(d / axis.UnitDivisor);
			}
		}

		/// <summary>
		/// Enter commits by moving focus to the chart, which fires OnLostFocus. Escape first sets
		/// the edit cell to -1, so the OnSetValue call in OnLostFocus returns without storing
		/// anything.
		/// </summary>
		private void OnTextBoxKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			TextBox tb = (TextBox)sender;

			if (e.KeyCode == Keys.Enter)
			{
				e.Handled = true;
				Scale.OwnerChart.Focus();
			}
			else if (e.KeyCode == Keys.Escape)
			{
				e.Handled = true;
				m_nMouseX = m_nMouseY = -1;
				Scale.OwnerChart.Focus();
			}
			else if (e.KeyCode >= Keys.Left && e.KeyCode <= Keys.Down)
			{
				// Keys.Left through Keys.Down cover the four arrow keys.
				e.Handled = OnRefreshEdit(tb, e.KeyCode, e.Modifiers);
			}
		}

		/// <summary>
		/// Moves the edit to a neighbouring cell, committing the current text first, and returns
		/// true when the key is consumed. Up and Down always act. Left and Right need Ctrl; without
		/// it the method returns false, so the arrows move the caret inside the text.
		/// </summary>
		private bool OnRefreshEdit(TextBox tb, Keys kk, Keys kk2)
		{
			int nRow = m_nMouseY;
			int nCol = m_nMouseX;

			// nRow is made 1-based in both header modes, so the range checks below use the same
			// bounds.
			if (!m_bShowHeader)
			{
				nRow++;
			}

			int nRowChange, nColChange;
			int nOrigRow = nRow;
			int nOrigCol = nCol;
			nRowChange = nColChange = 0;

			switch (kk)
			{
				case Keys.Up:
					nRowChange = -1;
					break;
				case Keys.Down:
					// When a header is shown, Down from the header row is ignored.
					if (m_nMouseY > 0 || !m_bShowHeader)
					{
						nRowChange = 1;
					}
					break;
				case Keys.Left:
					if ((kk2 & Keys.Control) == 0)
					{
						return false;
					}
					nColChange = -1;
					// Ctrl+Left in column 1 wraps to the last column of the previous row. With 10
					// columns the change is +9 columns and -1 row.
					if (nCol == 1)
					{
						nColChange = m_nTotalMarkers - 1;
						nRowChange = -1;
					}
					break;
				case Keys.Right:
					if ((kk2 & Keys.Control) == 0)
					{
						return false;
					}
					// Ctrl+Right does nothing in the title column. From the last column it wraps
					// to column 1 of the next row.
					if (m_nMouseX > 0)
					{
						nColChange = 1;
						if (nCol == m_nTotalMarkers)
						{
							nColChange = -(m_nTotalMarkers - 1);
							nRowChange = 1;
						}
					}
					break;
				default:
					return false;
			}

			nRow += nRowChange;
			nCol += nColChange;

			// A move off the grid is swallowed without committing. Moving into row 0 or column 0
			// is rejected, but staying in one is allowed.
			if (nRow < 1 && nRow != nOrigRow || nRow > m_nVisibleSeriesCount || nCol < 1 && nCol != nOrigCol || nCol > m_nTotalMarkers)
			{
				return true;
			}

			// The old cell's text is stored before the coordinates change, because OnSetValue
			// reads m_nMouseX and m_nMouseY.
			OnSetValue(tb.Text);

			m_nMouseY += nRowChange;
			m_nMouseX += nColChange;

			if (nRowChange != 0)
			{
				// Scrolls one step only when the new cell has left the visible window, clamped to
				// the range 0 to count minus visible.
				if (nRow <= m_nStartY || nRow > m_nStartY + m_nVisibleSeries)
				{
					m_nStartY += nRowChange;
					m_nStartY = Math.Max(m_nStartY, 0);
					m_nStartY = Math.Min(m_nStartY, m_nVisibleSeriesCount - m_nVisibleSeries);
					Invalidate();
				}
			}

			if (nColChange != 0)
			{
				if (nCol <= m_nStartX || nCol > m_nStartX + m_nVisibleMarkers)
				{
					m_nStartX += nColChange;
					m_nStartX = Math.Max(m_nStartX, 0);
					m_nStartX = Math.Min(m_nStartX, m_nTotalMarkers - m_nVisibleMarkers);
					Invalidate();
				}
			}

			Axis axis;
			// Reloads the new cell's text and baseline, then moves the box over that cell.
			m_szValue = tb.Text = GetMouseText(out axis);
			RefreshEdit(tb);
			tb.SelectAll();
			return true;
		}

		/// <summary>
		/// Places the box 2 pixels inside the cell on every side. Nothing happens when no cell is
		/// active or the cell lies past the grid.
		/// </summary>
		private void RefreshEdit(TextBox tb)
		{
			if (m_nMouseY >= 0 && m_nMouseX >= 0)
			{
				if (m_nMouseX <= m_nTotalMarkers && m_nMouseY <= m_nVisibleSeriesCount)
				{
					Rectangle rcMouse;
					GetMouseRect(out rcMouse);

					tb.Left = rcMouse.X + 2;
					tb.Top = rcMouse.Y + 2;
					tb.Size = new Size(rcMouse.Width - 4, rcMouse.Height - 4);
				}
			}
		}

		/// <summary>
		/// Each edit owns one TextBox. Losing focus commits the text, clears the edit cell and
		/// disposes the box, so StartEdit builds a new box every time.
		/// </summary>
		private void OnLostFocus(object sender, EventArgs e)
		{
			TextBox tb = (TextBox)sender;

			OnSetValue(tb.Text);
			m_nMouseX = m_nMouseY = -1;
			Scale.OwnerChart.Focus();
			tb.Hide();
			tb.Parent = null;
			tb.Dispose();
		}

		/// <summary>
		/// Opens an edit box over the cell chosen by HitTest and returns false when no cell is
		/// active or the cell may not be edited.
		/// </summary>
		private bool StartEdit()
		{
			if (m_nMouseY < 0 || m_nMouseX < 0)
			{
				return false;
			}

			// Without the Table chart type, a label cell is editable only when its label list has
			// entries.
			if (!Scale.OwnerChart.HasExtType(ChartTypeEx.Table))
			{
				if (m_nMouseX == 0 && m_labTitlesY.Count == 0 || m_nMouseY == 0 && m_labTitlesX.Count == 0)
				{
					return false;
				}
			}

			Axis axis;
			TextBox tb = new TextBox();
			m_szValue = tb.Text = GetMouseText(out axis);
			tb.BorderStyle = BorderStyle.None;

			Color cr1, cr2;

			// Header cells get the header text color. Data and title cells get the data text
			// color, with right-to-left layout for numeric value cells. Both use the first dark
			// shade of the matching background.
			if (m_nMouseY == 0 && m_bShowHeader)
			{
				tb.ForeColor = TextColorHeader;
				GraphicsUtil.GetDarkShades(BackColorHeader, out cr1, out cr2);
				tb.BackColor = cr1;
			}
			else
			{
				tb.ForeColor = TextColorData;
				GraphicsUtil.GetDarkShades(BackColorData, out cr1, out cr2);
				tb.RightToLeft = (m_nMouseX > 0 && axis.GetFormat(true).IsNumeric ? RightToLeft.Yes : RightToLeft.Inherit);
			}

			tb.BackColor = cr1;

			RefreshEdit(tb);
			tb.Font = Font;
			tb.Parent = (System.Windows.Forms.Control)m_ctlTBBarImpl.Control;
			tb.Show();

			// Exceptions while focusing or hooking the events are ignored, and the edit still
			// counts as started.
			try
			{
				tb.Focus();
				tb.SelectAll();
				tb.LostFocus += new EventHandler(OnLostFocus);
				tb.KeyDown += new KeyEventHandler(OnTextBoxKeyDown);
			}
			catch
			{
			}

			return true;
		}

		/// <summary>
		/// Converts the edit cell to 0-based marker indices, with -1 marking the header row or
		/// title column, and then either renames a label or stores a parsed number. The chart's
		/// OnDataChangedByUser runs before each write, and a handled event stops the write.
		/// </summary>
		private void OnSetValue(string szNewValue)
		{
			if (m_nMouseY < 0 || m_nMouseX < 0)
			{
				return;
			}

			if (m_szValue.Equals(szNewValue))
			{
				return;
			}

			int nRowMarker = m_bShowHeader ? m_nMouseY - 1 : m_nMouseY;
			int nColMarker = m_nMouseX - 1;

			// Undoes the orientation swap, so nRowMarker is a series index and nColMarker is a
			// point index.
			if (m_bUserControlsOrientation)
			{
				GraphicsUtil.SwapInts(ref nColMarker, ref nRowMarker);
			}

			// With X data two grid rows share one series, so the row index is halved; the -1 label
			// marker is kept as is.
			if (m_bXData && nRowMarker != -1)
			{
				nRowMarker /= 2;
			}

			if (nRowMarker == -1 || nColMarker == -1)
			{
				PointLabelEventArgs eventArgs = new PointLabelEventArgs(szNewValue, nRowMarker, nColMarker, null);
				Scale.OwnerChart.OnDataChangedByUser(eventArgs);

				if (eventArgs.handled)
				{
					return;
				}

				// One of the two markers is -1, so the maximum is the label index. A row marker of
				// -1 picks the X axis labels; otherwise the series key list or the legend list is
				// used.
				int nLabelIndex = Math.Max(nRowMarker, nColMarker);
				LabelList labels = (nRowMarker == -1 ? (Scale.OwnerChart.AxisX.CustomLabels != null ? Scale.OwnerChart.AxisX.KeyLabel : Scale.OwnerChart.AxisX.Label) : (Scale.OwnerChart.serieKeys != null ? Scale.OwnerChart.SerKey : Scale.OwnerChart.SerLeg));

				ChartTypeEx here = Scale.OwnerChart.TypeEx;
				Chart chart = Scale.OwnerChart;
				// The Notify flag is cleared while the label is assigned, and the previous TypeEx
				// is restored afterwards. The text assigned comes from eventArgs.label, not from
				// szNewValue.
				chart.TypeEx &= ~ChartTypeEx.Notify;

				labels[nLabelIndex] = eventArgs.label;

				Scale.OwnerChart.TypeEx = here;

				m_bInvalidate = true;
				Invalidate();
				return;
			}

			// Maps a visible series ordinal to the real series index by stepping over hidden
			// series. Example: with series 0 hidden, row 0 finds series 0 hidden and moves
			// nRowMarker to 1; series 1 is visible, so series 1 is written.
			if (!m_bShowHiddenSeries && Scale.OwnerChart.AnySeriesHas(null, MultiFlag.Visibility))
			{
				for (int nInc = 0; nInc <= nRowMarker; nInc++)
				{
					if (!(Scale.OwnerChart.GetSerie(null, nInc, MultiFlag.Visibility).Visible))
					{
						nRowMarker++;
					}
				}
			}

			Axis axis;
			// GetValue is given the grid coordinates and does its own swap and hidden-series
			// mapping; it returns the old value and its axis.
			double dOldValue = GetValue((m_bShowHeader ? m_nMouseY - 1 : m_nMouseY), m_nMouseX - 1, out axis);

			PointLabelEventArgs eventArgs2 = new PointLabelEventArgs(szNewValue, nRowMarker, nColMarker, axis);
			Scale.OwnerChart.OnDataChangedByUser(eventArgs2);

			if (eventArgs2.handled)
			{
				return;
			}

			double dNewValue;

			// Empty text skips parsing and stores the constant 1e108. Text that fails to parse, or
			// parses to the unchanged value, returns without storing.
			if (szNewValue == string.Empty)
			{
				dNewValue = 1e108;
			}
			else
			{
				try
				{
					dNewValue = axis.GetFormat(true).ParseValue(szNewValue);

					if (dNewValue == dOldValue)
					{
						return;
					}
				}
				catch
				{
					return;
				}
			}

			Calculator.Flags |= DrawFlags.Data;

			// Y values go through SetRawValue. Unstacked charts only widen the axis to include the
			// new value; stacked charts apply the change and recalculate the whole scale.
			if (axis.YAxis)
			{
				// store the data

				Calculator.SetupData(COD.Values, 0, 0);
				Calculator.SetRawValue(nRowMarker, nColMarker, dNewValue);

				if (Scale.OwnerChart.Attributes.m_nStacked == 0)
				{
					axis.ExtendRange(dNewValue);
					Calculator.ApplyDataChanges(COD.Values);
				}
				else
				{
					Calculator.ApplyDataChanges(COD.Values);
					Scale.OwnerChart.RecalcScale();
				}
			}
			else
			{
				// store the data

				Calculator.SetupData(COD.XValues, 0, 0);
				// X values are stored with SetXValue and widen the X axis.
				Calculator.SetXValue(nRowMarker, nColMarker, dNewValue);
				axis.ExtendRange(dNewValue);
				Calculator.ApplyDataChanges(COD.XValues);
			}
		}

		/// <summary>
		/// This method is called when the mouse button in the bar is pressed
		/// </summary>
		/// <returns>true to indicate that the mouse event was handled, false otherwise</returns>
		bool IBarClientMouse.OnMouseDown(MouseButton button, int x, int y, int nCount, int hitCode)
		{
			// Only the NC_PRESENT button is handled. The chart takes focus, so an open edit box
			// loses focus.
			if (button != MouseButton.NC_PRESENT)
			{
				return false;
			}

			Scale.OwnerChart.Focus();

			// A single click starts a slider drag when it hits a thumb. It is reported as handled
			// even when it hits nothing.
			if (nCount == 1)
			{
				if (m_sbarHor != null && m_sbarHor.HitTestThumb(x, y))
				{
					m_sbarHor.OnMouseDown(x, y);
					m_sbarMouse = m_sbarHor;
					((System.Windows.Forms.Control)m_ctlTBBarImpl.Control).Cursor = System.Windows.Forms.Cursors.NoMoveHoriz;
				}
				else if (m_sbarVert != null && m_sbarVert.HitTestThumb(x, y))
				{
					m_sbarVert.OnMouseDown(x, y);
					m_sbarMouse = m_sbarVert;
					((System.Windows.Forms.Control)m_ctlTBBarImpl.Control).Cursor = System.Windows.Forms.Cursors.NoMoveVert;
				}

				return true;
			}
			
			// A double click opens an editor only when the chart allows editing and the point maps
			// to an editable cell.
			if (nCount == 2 && Scale.OwnerChart.AllowEdit)
			{
				if (HitTest(x, y) && StartEdit())
				{
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// This method is called when the mouse moves over the control
		/// </summary>
		bool IBarClientMouse.OnMouseMove(MouseButton button, int x, int y, int nCount, int hitCode)
		{
			// While dragging, a slider with isVertical set moves the first column. The other
			// slider sets the first row counted from the bottom. Example: 20 rows with 5 visible
			// and slider value 0 give m_nStartY 15.
			if (m_sbarMouse != null && m_sbarMouse.UpdateValueFromMouse(x, y))
			{
				if (m_sbarMouse.isVertical)
				{
					m_nStartX = m_sbarMouse.Value;
				}
				else
				{
					m_nStartY = m_nVisibleSeriesCount - m_nVisibleSeries - m_sbarMouse.Value;
				}

				Invalidate();
			}

			return false;
		}

		/// <summary>
		/// This method is called when the mouse button in the bar is released
		/// </summary>
		/// <returns>true to indicate that the mouse event was handled, false otherwise</returns>
		bool IBarClientMouse.OnMouseUp(MouseButton button, int x, int y, int nCount, int hitCode)
		{
			// Releasing the button ends any drag and restores the cursor.
			if (button == MouseButton.NC_PRESENT)
			{
				m_sbarMouse = null;
				((System.Windows.Forms.Control)m_ctlTBBarImpl.Control).Cursor = System.Windows.Forms.Cursors.Default;
			}

			return false;
		}

		/// <summary>
		/// This method is called when the mouse leaves the bar
		/// </summary>
		void IBarClientMouse.OnMouseLeave()
		{
			m_sbarMouse = null;
			((System.Windows.Forms.Control)m_ctlTBBarImpl.Control).Cursor = System.Windows.Forms.Cursors.Default;
		}

		/// <summary>
		/// This method is called when the mouse enters the bar
		/// </summary>
		void IBarClientMouse.OnMouseEnter()
		{
		}
		
		/// <summary>
		/// Main interface to a bar client. This method is called when a bar
		/// needs a client to do something.
		/// </summary>
		/// <param name="eEvent">Specifies what needs to be done</param>
		/// <param name="param">Parameters for the event</param>
		/// <returns>Method-dependent return value</returns>
		int IBarClient.BarEvent(BarEvent eEvent, object param)
		{
			// INIT must arrive before anything touches m_ctlTBBarImpl.
			switch (eEvent)
			{
				case BarEvent.INIT:
					// allow access to the bar associated to the DataEditor
					m_ctlTBBarImpl = (IBarImpl)param;
					Init();
					break;

				case BarEvent.VIEW_CHANGED:
					m_bInvalidate = true;
					// VIEW_CHANGED always marks the layout stale, but repaints only when param is
					// nonzero.
					if ((int)param != 0)
					{
						Invalidate();
					}

					break;

				case BarEvent.LAYOUT_CHANGED:
					if ((bool)param)
					{
						m_bInvalidate = true;
					}

					break;

				// Proposes the bar's size. Across the dock edge the space is capped at
				// m_shMaxSizePercentage of the chart. Example: with a chart height of 400 and 25,
				// a horizontally docked bar lays out in 100 pixels of height and the full
				// available width.
				case BarEvent.BEST_SIZE:

					BarBestSize bbs = (BarBestSize)param;
					bool bX = ((int)bbs.nDockPos & (int)Docked.Horizontal) != 0;
					bool bY = ((int)bbs.nDockPos & (int)Docked.Vertical) != 0;

					int width = bbs.rTotal.Width;
					int height = bbs.rTotal.Height;

					if (m_shMaxSizePercentage != 0)
					{
						width = width * m_shMaxSizePercentage / 100;
						height = height * m_shMaxSizePercentage / 100;
					}

					Rectangle rc;

					if (bX)
					{
						rc = new Rectangle(0, 0, bbs.sizeAvail.Width, height);
					}
					else if (bY)
					{
						rc = new Rectangle(0, 0, width, bbs.sizeAvail.Height);
					}
					else
					{
						rc = new Rectangle(0, 0, bbs.sizeAvail.Width, bbs.sizeAvail.Height);
					}

					// Layout runs with a null graphics, so RecalcLayout creates its own and
					// disposes it.
					RecalcLayout(null, ref rc, false);

					// m_nFinalSeriesCount holds the column width, so the width is the title column
					// plus one column per visible point. Each scroll strip adds 8 pixels.
					bbs.size.Width = m_nW + m_nFinalSeriesCount * m_nVisibleMarkers;
					bbs.size.Height = m_bShowHeader ? m_nH * (m_nVisibleSeries + 1) : m_nH * m_nVisibleSeries;

					if (AreScrollBarsToBeDisplayedY())
					{
						bbs.size.Height += 8;
					}

					if (AreScrollBarsToBeDisplayedX())
					{
						bbs.size.Width += 8;
					}
					
					// The layout is marked stale again, so the next paint recomputes it in its own
					// client rectangle.
					m_bInvalidate = true;
					break;

				case BarEvent.EXT_GAP:
					return m_ctlTBBarImpl.ExternalGap;

				case BarEvent.POPUP:
					if (Scale.OwnerChart.ContextMenus)
					{
						// The dock menu routes its commands to OnMenuCommand.
						GraphicsUtil.ShowDockMenu(Scale.OwnerChart, m_ctlTBBarImpl, (System.Drawing.Point)param, m_rcScreen, new SysaVo.ChartFX.Base.CommandEventHandler(this.OnMenuCommand));
					}
					break;
			}

			return 0;
		}

		/// <summary>
		/// This method receives the commands coming from the mouse menu
		/// </summary>
		private void OnMenuCommand(object o, CommandsEventArgs e)
		{
			// The chart's command controller sees each command first. Dock and font commands are
			// applied here only when it returns true.
			if (!Scale.OwnerChart.commandController.HandleCommand(e))
			{
				return;
			}

			switch ((CommandID)e.nID)
			{
				case CommandID.DataEditorDock:
					GraphicsUtil.SetDockedFromIndex(m_ctlTBBarImpl, e.nID2);
					break;

				case CommandID.DataEditorFont:
					Font = GraphicsUtil.ShowFontDialog(Font);
					break;
			}
		}

		/// <summary>
		/// Provides the bar that hosts this client.
		/// </summary>
		IBarImpl IBarClient.Bar
		{
			get
			{
				return m_ctlTBBarImpl;
			}
		}

		/// <summary>
		/// When a toolbar is docked to be compact, they need to provide as
		/// compact a display as they can.
		/// </summary>
		void IBarClient.GetCompactDisplay(Docked dockPos, ref Rectangle rcAvail, ref Size sizeAvail, ref Size sizeAfter)
		{
			// Shrinks rcAvail along the dock edge to the full, unscrolled grid and places it
			// according to m_tbAlign. If the grid does not fit, the rectangle is left unchanged.
			int nSize, nRefResize;

			if (((int)dockPos & (int)Docked.Horizontal) != 0)
			{
				nSize = m_nW + m_nFinalSeriesCount * m_nTotalMarkers;
				
				if (nSize > rcAvail.Width)
				{
					return;
				}
				
				nRefResize = rcAvail.Right;
				rcAvail.Width = nSize;
			}
			else
			{
				// Counts a header row plus every row, whether or not m_bShowHeader is set.
				nSize = m_nH * (m_nVisibleSeriesCount + 1);

				if (nSize > rcAvail.Height)
				{
					return;
				}

				nRefResize = rcAvail.Bottom;
				rcAvail.Height = nSize;
			}

			switch (m_tbAlign)
			{
				// Disable keeps the shrunken rectangle at its original origin.
				case ToolAlignment.Disable:
					// Nothing to do
					return;

				case ToolAlignment.LeftTop:
					if (((int)dockPos & (int)Docked.Horizontal) != 0)
					{
						rcAvail.X += sizeAvail.Width;
					}
					else
					{
						rcAvail.Y += sizeAvail.Height;
					}

					return;

				case ToolAlignment.CenterCenter:
					if (((int)dockPos & (int)Docked.Horizontal) != 0)
					{
						// Centres within the original extent. Example: X 0, Right 500 and size 300
						// give X 100.
						rcAvail.X += (nRefResize - rcAvail.X - nSize) / 2;
					}
					else
					{
						rcAvail.Y += (nRefResize - rcAvail.Y - nSize) / 2;
					}
					return;

				case ToolAlignment.RightBottom:
					if (((int)dockPos & (int)Docked.Horizontal) != 0)
					{
						// Right or bottom alignment ends the grid sizeAfter short of the original
						// edge.
						rcAvail.X = nRefResize - nSize - sizeAfter.Width;
					}
					else
					{
						rcAvail.Y = nRefResize - nSize - sizeAfter.Height;
					}

					return;
			}
		}

		/// <summary>
		/// This method is called to paint the client window
		/// </summary>
		bool IBarClient.PaintClient(PaintBar bar, ref PaintInfo pi)
		{
			// Paints the background, row titles, header, values and scroll strips, in that order.
			// bRedoLayout tests the mask 34 against bar. When it is set, the layout uses the main
			// rectangle and is marked stale again at the end, and no sliders are drawn.
			bool bRedoLayout = ((int)bar & 34) != 0;

			IGraphicsEx gx = pi.gx;

			GraphicsUtil.ApplySmoothing(gx, (SmoothFlags)Scale.OwnerChart.Attributes.m_nSmoothFlags & SmoothFlags.Text);

			Rectangle r = pi.rClient;

			// Recalc the layout first when it is invalid
			if (m_bInvalidate)
			{
				RecalcLayout(gx, ref r, bRedoLayout, ref pi.rMain);
			}

			// Cell geometry is rebuilt from the layout fields on each paint. m_rcValues excludes
			// the header row and the title column and includes the spare pixels.
			m_rcScreen = m_rcValues = r;

			if (m_bShowHeader)
			{
				m_rcValues.Y += m_nH;
			}

			m_rcValues.Height = m_nVisibleSeries * m_nH + m_nX2;
			m_rcValues.X += m_nW;
			m_rcValues.Width = m_nVisibleMarkers * m_nMarkerW + m_nDX2;

			if (Scale == null)
			{
				return false;
			}

			Chart chart = Scale.OwnerChart;
			Font ft = pvtGetScaleFont();
			bool bPointChart = chart.HasExtType(ChartTypeEx.Point);

			Rectangle stRect = pi.rClient;

			int nOffX = Scale.ScreenToPrinterX(TextInset);
			int nOffY = Scale.ScreenToPrinterX(LineThickness);

			// Point charts get only a black line above the values; other charts fill the header
			// and data backgrounds.
			if (!bPointChart)
			{
				if (m_bShowHeader)
				{
					Brush br = new SolidBrush(BackColorHeader);
					Rectangle r1 = new Rectangle(m_rcValues.X, r.Y, m_rcValues.Width, m_nH);
					gx.FillRectangle(br, r1);
					br.Dispose();
				}

				Brush br2 = new SolidBrush(BackColorData);
				gx.FillRectangle(br2, r.X, m_rcValues.Y, m_rcValues.Width + m_nW, m_rcValues.Height);
				br2.Dispose();
			}
			else
			{
				gx.DrawLine(Pens.Black, m_rcValues.X, r.Y, m_rcValues.Right, r.Y);
			}

			// nStop and nStop2 end the column and row loops at whichever comes first, the window
			// end or the grid end.
			int nStop = m_nStartX + m_nVisibleMarkers;
			
			nStop = Math.Min(nStop, m_nTotalMarkers);

			int nStop2 = m_nStartY + m_nVisibleSeries;
			
			nStop2 = Math.Min(nStop2, m_nVisibleSeriesCount);

			PaintMarkPainter dvlRow = new PaintMarkPainter(Scale.OwnerChart, false, true);
			dvlRow.m_gx = gx;
			dvlRow.BeginPaint(false);

			int nDX = m_rcValues.Width;
			int nDY = m_rcValues.Height;

			bool bLegends = (m_labTitlesY != null && m_labTitlesY.Count > 0);

			Rectangle rc6 = m_rcValues;
			rc6.X = r.X;
			rc6.Width = m_rcValues.X - r.X;

			Rectangle stRect2 = new Rectangle(r.X, 0, m_rcValues.Width + (m_rcValues.X - r.X), 1);

			Brush brInterlace = null;
			if (m_tbIntMode == Interlaced.Horizontal)
			{
				brInterlace = new SolidBrush(bPointChart ? Color.LightGray : BackColorDataAlternate);
			}

			Brush brGrid = new SolidBrush(bPointChart ? Color.Black : HorizontalGridColor);

			DT dt = DT.SingleLine | DT.NoClip;

			if (GraphicsUtil.IsRightToLeft(Scale.OwnerChart.Culture))
			{
				dt |= DT.Right;
			}
			else
			{
				dt |= DT.Left;
			}

			DrawText drawTextLeft, drawTextRight;
			drawTextLeft = drawTextRight = DrawText.FromDT((bPointChart ?  Color.Black : TextColorData), dt);

			if (m_tbIntMode == Interlaced.Horizontal)
			{
				drawTextRight = DrawText.FromDT((bPointChart ? Color.Black : TextColorDataAlternate), dt);
			}

			bool bEvenMarkers = m_bXData && !m_bUserControlsOrientation;
			int nMarker = (bEvenMarkers ? m_nStartY / 2 : m_nStartY);

			for (int i = m_nStartY; i < nStop2; i++)
			{
				// MulDiv spreads the value height over the visible rows so the rounding is shared
				// out. For 100 pixels over 3 rows the bottoms fall at about one third, two thirds
				// and exactly 100.
				rc6.Height = m_rcValues.Y + GraphicsUtil.MulDiv(i - m_nStartY + 1, nDY, m_nVisibleSeries) - rc6.Y;

				// Rows are series only in the normal orientation, so hidden series are stepped
				// over only then. nMarker carries across rows.
				if (!m_bShowHiddenSeries && !m_bUserControlsOrientation && chart.AnySeriesHas(null, MultiFlag.Visibility))
				{
					while (!chart.GetSerie(null, nMarker, MultiFlag.Visibility).Visible)
					{
						nMarker++;
					}
				}

				// Rows entirely above the paint rectangle are skipped and the loop stops below it,
				// but nMarker still advances for the skipped rows.
				if (rc6.Bottom >= stRect.Y)
				{
					if (rc6.Y > stRect.Bottom)
					{
						break;
					}

					stRect2.Y = rc6.Y;

					// Odd rows get the alternate background when interlacing is horizontal. Every
					// row gets a one-pixel grid line at its top.
					if (m_tbIntMode == Interlaced.Horizontal && ((i % 2) == 1))
					{
						gx.FillRectangle(brInterlace, stRect2.X + 1, stRect2.Y + 1, stRect2.Width - 1, m_nH);
					}

					gx.FillRectangle(brGrid, stRect2);

					// With X data in the normal orientation a series spans two rows and is
					// labelled once, on the even row; nMarker advances after the odd row.
					if (!bEvenMarkers || ((i & 1) == 0))
					{
						string szText;

						if (bLegends)
						{
							szText = m_labTitlesY[nMarker];
						}
						else
						{
							szText = string.Format("{0}", nMarker + 1);
						}

						// The title text is inset and shifted right past the glyph area. rc6 is
						// then restored for the glyph and the next row.
						Rectangle r1 = rc6;
						rc6.Inflate(-nOffY, -nOffX);
						rc6.X += m_nRowMarkerWidth;
						rc6.Width -= m_nRowMarkerWidth;

						if ((i % 2) == 0)
						{
							drawTextLeft.DrawString(gx, ft, szText, ref rc6);
						}
						else
						{
							drawTextRight.DrawString(gx, ft, szText, ref rc6);
						}

						rc6 = r1;

						if (m_nRowMarkerWidth != 0)
						{
							DrawMouseMarker(dvlRow, nMarker, ref rc6, m_nH, nOffY);
						}
					}
				}

				if (!bEvenMarkers || ((i & 1) != 0))
				{
					nMarker++;
				}

				rc6.Y = rc6.Bottom;
			}

			// Closing grid line under the last row.
			stRect2.Y = m_rcValues.Bottom;
			gx.FillRectangle(brGrid, stRect2);

			drawTextLeft.Dispose();
			brGrid.Dispose();

			if (brInterlace != null)
			{
				brInterlace.Dispose();
			}

			// Print markers and fill in headers
			bLegends = (m_labTitlesX != null && m_labTitlesX.Count > 0);
			rc6 = m_rcValues;
			rc6.Y = r.Y;
			rc6.Height = m_rcValues.Y - r.Y;

			if (m_tbIntMode == Interlaced.Vertical)
			{
				brInterlace = new SolidBrush(bPointChart ? Color.LightGray : BackColorDataAlternate);
			}

			// Vertical grid lines run from the top of the header down through the values; the left
			// border is drawn first.
			brGrid = new SolidBrush(bPointChart ? Color.Black : VerticalGridColor);
			stRect2.X = r.X;
			stRect2.Y = m_rcValues.Y;
			stRect2.Width = 1;
			stRect2.Height = m_rcValues.Height + 1;
			gx.FillRectangle(brGrid, stRect2);

			stRect2.Y = r.Y;
			stRect2.Height = m_rcValues.Height + (m_rcValues.Y - r.Y);

			drawTextLeft = DrawText.FromDT((bPointChart ? Color.Black : TextColorHeader), DT.HCenter | DT.SingleLine | DT.NoClip);

			// In the swapped orientation columns are series, so pairing for X data and
			// hidden-series skipping apply to columns here instead.
			bEvenMarkers = m_bXData && m_bUserControlsOrientation;
			nMarker = (bEvenMarkers ? m_nStartX / 2 : m_nStartX);

			for (int i = m_nStartX; i < nStop; i++)
			{
				rc6.Width = m_rcValues.X + GraphicsUtil.MulDiv(i - m_nStartX + 1, nDX, m_nVisibleMarkers) - rc6.X;

				if (!m_bShowHiddenSeries && m_bUserControlsOrientation && chart.AnySeriesHas(null, MultiFlag.Visibility))
				{
					while (!chart.GetSerie(null, nMarker, MultiFlag.Visibility).Visible)
					{
						nMarker++;
					}
				}

				if (rc6.Right >= stRect.X)
				{
					if (rc6.X > stRect.Right)
					{
						break;
					}

					stRect2.X = rc6.X;

					if (m_tbIntMode == Interlaced.Vertical && ((i % 2) == 1))
					{
						gx.FillRectangle(brInterlace, stRect2.X + 1, m_rcValues.Y + 1, m_nMarkerW, m_rcValues.Height - 1);
					}

					gx.FillRectangle(brGrid, stRect2);

					if (m_bShowHeader)
					{
						if (!bEvenMarkers || ((i & 1) == 0))
						{
							string szText;

							if (bLegends)
							{
								szText = m_labTitlesX[nMarker];
							}
							else
							{
								szText = string.Format("{0}", nMarker + 1);
							}

							Rectangle r1 = rc6;
							rc6.Inflate(-nOffY, -nOffX);
							// Header text starts past the glyph width m_nMarkerWP.
							rc6.X += m_nMarkerWP - 1;
							rc6.Width -= m_nMarkerWP;
							drawTextLeft.DrawString(gx, ft, szText, ref rc6);
							rc6 = r1;
						
							if (m_nMarkerWP != 0)
							{
								DrawMouseMarker(dvlRow, nMarker, ref rc6, m_nH, nOffY);
							}
						}
					}
				}

				if (!bEvenMarkers || ((i & 1) != 0))
				{
					nMarker++;
				}

				rc6.X = rc6.Right;
			}

			stRect2.X = m_rcValues.Right;
			stRect2.Height += 1;
			gx.FillRectangle(brGrid, stRect2);

			drawTextLeft.Dispose();
			brGrid.Dispose();

			if (brInterlace != null)
			{
				brInterlace.Dispose();
			}

			// Glyph painting ends before the values are drawn.
			dvlRow.EndPaint();
			dvlRow.Restore();

			rc6.X = m_rcValues.X;

			// Values are right aligned. The alternate text color applies to odd rows or odd
			// columns, depending on the interlace mode.
			drawTextLeft = drawTextRight = DrawText.FromDT((bPointChart ? Color.Black : TextColorData), DT.Right | DT.SingleLine | DT.NoClip);

			if (m_tbIntMode != Interlaced.None)
			{
				drawTextRight = DrawText.FromDT((bPointChart ? Color.Black : TextColorDataAlternate), DT.Right | DT.SingleLine | DT.NoClip);
			}

			Axis axis;

			for (int i = m_nStartX; i < nStop; i++)
			{
				rc6.Width = m_rcValues.X + GraphicsUtil.MulDiv(i - m_nStartX + 1, nDX, m_nVisibleMarkers) - rc6.X;

				if (rc6.Right >= stRect.X)
				{
					if (rc6.X > stRect.Right)
					{
						break;
					}

					rc6.Y = m_rcValues.Y;
					rc6.Inflate(-nOffY, 0);

					// Walks the rows within one column, using the same MulDiv spacing as the title
					// loop with one extra pixel of height.
					for (int i2 = m_nStartY; i2 < nStop2; i2++)
					{
						rc6.Height = m_rcValues.Y + GraphicsUtil.MulDiv(i2 - m_nStartY + 1, nDY, m_nVisibleSeries) - rc6.Y + 1;

						if (rc6.Bottom >= stRect.Y)
						{
							if (rc6.Y > stRect.Bottom)
							{
								break;
							}

							// GetValue maps the grid coordinates to a series and point and picks
							// the axis whose format and UnitDivisor render the text. Empty values
							// leave the cell blank.
							double dActual = GetValue(i2, i, out axis);

							if (!ChartDataStore.IsEmptyValue(dActual))
							{
								rc6.Inflate(0, -nOffX);
								string szText = axis.GetFormat(true).FormatNumber(dActual / axis.UnitDivisor);

								if (m_tbIntMode == Interlaced.Horizontal && (i2 % 2) == 0
								|| m_tbIntMode == Interlaced.Vertical && (i % 2) == 0)
								{
									drawTextLeft.DrawString(gx, ft, szText, ref rc6);
								}
								else
								{
									drawTextRight.DrawString(gx, ft, szText, ref rc6);
								}

								rc6.Inflate(0, nOffX);
							}
						}

						rc6.Y = rc6.Bottom;
					}

					rc6.Inflate(nOffY, 0);
				}

				rc6.X = rc6.Right;
			}

			drawTextLeft.Dispose();
			drawTextRight.Dispose();

			// Sliders are drawn only on a normal paint. When a strip is not needed its slider is
			// dropped, so a mouse down cannot hit a stale thumb.
			if (bRedoLayout)
			{
				m_bInvalidate=true;
			}
			else
			{
				if (AreScrollBarsToBeDisplayedY())
				{
					DrawSX(gx);
				}
				else
				{
					m_sbarHor = null;
				}

				if (AreScrollBarsToBeDisplayedX())
				{
					DrawSY(gx);
				}
				else
				{
					m_sbarVert = null;
				}
			}
			
			return true;
		}

		bool IBarClient.ShowToolTips()
		{
			return false;
		}

		bool IBarClient.GetToolTipText(Point pt, ref string pStr)
		{
			return false;
		}

		// Local methods
		private bool AreScrollBarsToBeDisplayedY()
		{
			// True when some columns are hidden and columns scroll on their own. Under auto-fit in
			// the normal orientation, the chart's scroll position drives the columns instead.
			return m_nVisibleMarkers < m_nTotalMarkers && (m_bUserControlsOrientation || !AutoFitActive);
		}

		private bool AreScrollBarsToBeDisplayedX()
		{
			// The row counterpart: true when some rows are hidden and rows are not tied to the
			// chart by auto-fit.
			return m_nVisibleSeries < m_nVisibleSeriesCount && (!m_bUserControlsOrientation || !AutoFitActive);
		}

		private void DrawSX(IGraphicsEx gx)
		{
			// An 8-pixel strip under the values. Its thumb size is the visible share of columns,
			// and its value is m_nStartX out of count minus visible.
			Rectangle r = new Rectangle(m_rcValues.X, m_rcValues.Bottom, m_rcValues.Width, 8);
			
			if (m_sbarHor == null)
			{
				m_sbarHor = new SliderTracker();
			}

			m_sbarHor.Setup(gx, true, true, BackColorData, HorizontalGridColor,
				ref r, (double)m_nVisibleMarkers / (double)m_nTotalMarkers, m_nStartX,
				m_nTotalMarkers - m_nVisibleMarkers);
		}

		private void DrawSY(IGraphicsEx gx)
		{
			// A strip to the right of the values. Its value counts from the bottom, the inverse of
			// the mapping in OnMouseMove.
			Rectangle r = new Rectangle(m_rcValues.Right, m_rcValues.Y, 8, m_rcValues.Height);
			
			if (m_sbarVert == null)
			{
				m_sbarVert = new SliderTracker();
			}
			
			m_sbarVert.Setup(gx, false, true, BackColorData, VerticalGridColor,
				ref r, (double)m_nVisibleSeries / (double)m_nVisibleSeriesCount,
				m_nVisibleSeriesCount - m_nVisibleSeries - m_nStartY,
				m_nVisibleSeriesCount - m_nVisibleSeries);
		}

		/// <summary>
		/// Pie and user charts draw one glyph per point; other charts draw one per series. The
		/// glyph is a third of nWidth, centred half of nWidth plus nOffY from the left edge.
		/// Example: nWidth 18 gives size 6, centred 9 pixels plus nOffY in.
		/// </summary>
		private void DrawMouseMarker(PaintMarkPainter dvlRow, int nLabelIndex, ref Rectangle rc, int nWidth, int nOffY)
		{
			if (((int)Scale.m_dwTypeProp & (int)ChartTypeEx.Pie) != 0 || Scale.OwnerChart.Attributes.IsType(ChartType.User))
			{
				dvlRow.m_nCurVal = nLabelIndex;
				dvlRow.SelectPoint(0, nLabelIndex);
			}
			else
			{
				dvlRow.m_nCurSer = nLabelIndex;
				dvlRow.SelectSeries(nLabelIndex);
			}

			dvlRow.m_attributesThis.m_nMarkerSize = (short)(nWidth / 3);
			dvlRow.SelectObjects();
			dvlRow.DrawPointMarker(rc.Left + nOffY + nWidth / 2, (rc.Top + rc.Bottom) / 2, nWidth / 3, 0);
		}

		/// <summary>
		/// Maps grid coordinates to a series and a point and returns the raw value with its axis.
		/// With X data, even rows hold X values and odd rows hold Y values of series row/2; row 5
		/// reads the Y value of series 2.
		/// </summary>
		private double GetValue(int nRow, int nCol, out Axis axis)
		{
			int nPRow = nRow;
			int nPCol = nCol;

			int nInc;
			bool bXOnPass;

			if (m_bUserControlsOrientation)
			{
				GraphicsUtil.SwapInts(ref nPRow, ref nPCol);
			}
			
			if (m_bXData)
			{
				bXOnPass = ((nPRow & 1) == 0);
				nPRow /= 2;
			}
			else
			{
				bXOnPass = false;
			}

			// The same hidden-series mapping as OnSetValue, so painted rows and edited rows refer
			// to the same series.
			if (!m_bShowHiddenSeries && Scale.OwnerChart.AnySeriesHas(null, MultiFlag.Visibility))
			{
				for (nInc = 0; nInc <= nPRow; nInc++)
				{
					if (!(Scale.OwnerChart.GetSerie(null, nInc, MultiFlag.Visibility).Visible))
					{
						nPRow++;
					}
				}
			}

			if (m_bXData && bXOnPass)
			{
				axis = Scale.OwnerChart.AxisX;
				return Calculator.GetXValue(nPRow, nPCol);
			}

			// Y values use the axis the series is assigned to.
			axis = Scale.OwnerChart.Axis[(int)Scale.OwnerChart.GetSerie(null, nPRow, MultiFlag.SeriesAbility).YAxis];
			return Calculator.GetRawValue(nPRow, nPCol);
		}

		/// <summary>
		/// Overload without a main rectangle. The empty rMain sends the chart through
		/// LayoutInPlotArea.
		/// </summary>
		private void RecalcLayout(IGraphicsEx gx, ref Rectangle rc, bool bRedoLayout)
		{
			Rectangle rMain = Rectangle.Empty;
			RecalcLayout(gx, ref rc, bRedoLayout, ref rMain);
		}

		/// <summary>
		/// Measures the font and labels to size the cells, settles the orientation and the counts,
		/// then hands the available rectangle to RecalcLayoutPost. It clears m_bInvalidate first
		/// and returns early when Scale is null.
		/// </summary>
		private void RecalcLayout(IGraphicsEx gx, ref Rectangle rc, bool bRedoLayout, ref Rectangle rMain)
		{
			if (Scale == null)
			{
				return;
			}

			Size siz;
			string szNum;
			Chart chart;
			Font ft;
			bool bOwnGraphics;

			Docked dwDock = m_ctlTBBarImpl.Docked;
			m_bInvalidate = false;

			chart = Scale.OwnerChart;
			ft = pvtGetScaleFont();

			// The chart is laid out first. Auto-fit below reads Scale fields such as m_xyDist,
			// m_nNumMark and m_nScrollPos.
			if (bRedoLayout && !rMain.IsEmpty)
			{
				chart.LayoutInRect(gx, bRedoLayout, ref rMain);
			}
			else
			{
				chart.LayoutInPlotArea(gx, bRedoLayout);
			}

			// BEST_SIZE passes no graphics, so one is created on the bar and disposed at the end.
			if (gx == null)
			{
				gx = new GraphicsEx(m_ctlTBBarImpl.CreateGraphics());
				bOwnGraphics = true;
			}
			else
			{
				bOwnGraphics = false;
			}

			int nSeries = m_bShowHiddenSeries ? chart.dataStore.SeriesCount : Scale.m_nVisibleSeries;
			m_nVisibleMarkerCount = Calculator.PointCount;
			m_bXData = Scale.m_bUseXData;
			m_bUserControlsOrientation = ((int)dwDock & (int)Docked.Vertical) != 0;

			int nOffX = Scale.ScreenToPrinterX(TextInset);
			int nOffY = Scale.ScreenToPrinterX(LineThickness);
			int nMarkerH;

			nMarkerH = ft.Height;
			siz = new Size(0, 0);

			// Compute marker width and height first
			foreach (Axis axis in chart.Axis)
			{
				// The value column width fits the widest label of any laid-out Y axis, or of any
				// laid-out axis when there is X data, plus padding.
				if (axis != null)
				{
					if (axis.LayoutOffset > 0)
					{
						// axis valid
						if (axis.IsYAxis || m_bXData)
						{
							Size sizAxis = axis.MeasureLabels(gx, ft, true);
						
							if (sizAxis.Width > siz.Width)
							{
								siz.Width = sizAxis.Width;
							}

							if (sizAxis.Height > siz.Height)
							{
								siz.Height = sizAxis.Height;
							}
						}
					}
				}
			}
			
			m_nMarkerW = siz.Width + nOffY * 2 + 1;
			m_nH = nMarkerH + nOffX * 2 + 1;

			bool bBool;

			// Pie and user charts put glyphs in the header cells; other charts put them in the row
			// title column. Each glyph area is a row height plus nOffY.
			if (m_bShowMarkers)
			{
				bBool = ((int)Scale.m_dwTypeProp & (int)ChartTypeEx.Pie) != 0 || chart.Attributes.IsType(ChartType.User);
				m_nRowMarkerWidth = (!bBool ? m_nH + nOffY : 0);
				m_nMarkerWP = (bBool ? m_nH + nOffY : 0);
			}
			else
			{
				m_nRowMarkerWidth = m_nMarkerWP = 0;
			}

			// compute column titles
			m_labTitlesX = (chart.AxisX.CustomLabels != null && chart.AxisX.CustomLabels.Count > 0 ? chart.AxisX.CustomLabels : chart.AxisX.ValueLabels);
			// Column titles prefer custom X labels and row titles prefer series keys. Default
			// lists are used when both choices are null.
			m_labTitlesY = (chart.serieKeys != null && chart.serieKeys.Count > 0 ? chart.serieKeys : chart.serieLabels);

			if (m_labTitlesY == null)
			{
				m_labTitlesY = LabelList.GetDefaultInstance();
			}

			if (m_labTitlesX == null)
			{
				m_labTitlesX = LabelList.GetDefaultInstance();
			}

			m_nVisibleSeriesCount = nSeries;

			// X data gives each series an X row and a Y row.
			if (m_bXData)
			{
				m_nVisibleSeriesCount *= 2;
			}

			m_nTotalMarkers = m_nVisibleMarkerCount;

			// Vertical docking swaps the counts, label lists and glyph widths, so the rest of the
			// code can treat rows and columns the same way in both orientations.
			if (m_bUserControlsOrientation)
			{
				GraphicsUtil.SwapInts(ref m_nMarkerWP, ref m_nRowMarkerWidth);
				GraphicsUtil.SwapInts(ref m_nTotalMarkers, ref m_nVisibleSeriesCount);
				LabelList tmp = m_labTitlesX;
				m_labTitlesX = m_labTitlesY;
				m_labTitlesY = tmp;
			}

			// Without labels, the width comes from the column count printed as a number followed
			// by a space.
			if (m_labTitlesX.Count != 0)
			{
				siz = m_labTitlesX.GetTextExtent(gx, ft, false, out bBool);
			}
			else
			{
				szNum = string.Format("{0} ", m_nTotalMarkers);
				siz = gx.MeasureString(szNum, ft).ToSize();
			}

			m_nMarkerWidth = siz.Width;

			if (m_labTitlesY.Count != 0)
			{
				siz = m_labTitlesY.GetTextExtent(gx, ft, false, out bBool);
			}
			else
			{
				szNum = string.Format("{0} ", m_nTotalMarkers);
				siz = gx.MeasureString(szNum, Font).ToSize();
			}

			m_nW = siz.Width;

			m_nMarkerWidth += m_nMarkerWP + nOffY * 4;
			m_nW += m_nRowMarkerWidth + nOffY * 4;

			// Columns take the larger of the header text width and the value width.
			m_nMarkerW = Math.Max(m_nMarkerWidth, m_nMarkerW);
			m_nFinalSeriesCount = m_nMarkerW;

			m_nDX2 = m_nX2 = 0;

			// Auto-fit needs: no alignment, a point chart without X data, a docked bar whose
			// orientation matches the chart's, and a title column no wider than the margin left of
			// the plot.
			if (m_tbAlign == ToolAlignment.Disable && ((int)Scale.m_dwTypeProp & (int)ChartTypeEx.Point) != 0 && !Scale.m_bUseXData)
			{
				AutoFitActive = ((int)dwDock & (int)Docked.Floating) == 0 && (!m_bUserControlsOrientation && !Scale.m_bHorizontal || m_bUserControlsOrientation
				&& Scale.m_bHorizontal) && m_nW <= (Scale.m_rcChart.left - Scale.m_rcControl.left);
			}
			else
			{
				AutoFitActive = false;
			}

			// If the chart's point spacing is narrower than a cell, auto-fit is dropped. Otherwise
			// columns take the chart's spacing and remainder, and the title column spans up to the
			// plot's left offset.
			if (AutoFitActive)
			{
				if (Scale.m_xyDist < m_nMarkerW)
				{
					AutoFitActive = false;
				}
				else
				{
					m_nDX2 = Scale.m_nRemainder;
					m_nW = chart.offsets.left + 1;
					m_nMarkerW = Scale.m_xyDist;
				}
			}

			if (bOwnGraphics)
			{
				gx.Dispose();
			}

			RecalcLayoutPost(ref rc);
		}

		/// <summary>
		/// Derives how many columns and rows are hidden from the overflow, keeps the scroll starts
		/// within that, then widens columns to fill the space. Example: 10 columns of 40 plus a 60
		/// title in 400 pixels overflow by 60, so ceil(1.5) = 2 columns are hidden and 8 shown.
		/// </summary>
		private void RecalcLayoutPost(ref Rectangle rc)
		{
			double dRows, dCols;
			int nArgH, nArgV, nSeries;
			bool bScrollBarTweaked = false;

			nArgH = rc.Width;
			nArgV = rc.Height;

			// The loop runs at most twice. The second pass removes 8 pixels for each scroll strip
			// the first pass made necessary, and auto-fit leaves after the first pass.
			do
			{
				nSeries = m_bShowHeader ? m_nVisibleSeriesCount + 1 : m_nVisibleSeriesCount;
				dRows = ((double)(m_nTotalMarkers * m_nMarkerW + m_nW) - nArgH) / m_nMarkerW;
				dCols = ((double)(nSeries * m_nH) - nArgV) / m_nH;

				dRows = Math.Max(dRows, 0.0);
				dCols = Math.Max(dCols, 0.0);

				int nStartX = (int)Math.Ceiling(dRows);
				m_nStartX = Math.Min(nStartX, m_nStartX);
				m_nVisibleMarkers = m_nTotalMarkers - nStartX;

				int nStartY = (int)Math.Ceiling(dCols);
				m_nStartY = Math.Min(nStartY, m_nStartY);
				m_nVisibleSeries = m_nVisibleSeriesCount - nStartY;

				// Auto-fit copies the chart's visible point count and scroll position to whichever
				// axis scrolls.
				if (AutoFitActive)
				{
					if (m_bUserControlsOrientation)
					{
						m_nVisibleSeries = Scale.m_nNumMark;
						m_nStartY = Scale.m_nScrollPos;
					}
					else
					{
						m_nVisibleMarkers = Scale.m_nNumMark;
						m_nStartX = Scale.m_nScrollPos;
					}
					break;
				}

				if (bScrollBarTweaked)
				{
					break;
				}
				else
				{
					bScrollBarTweaked = true;

					if (AreScrollBarsToBeDisplayedY())
					{
						nArgV -= 8;
						bScrollBarTweaked = true;
					}

					if (AreScrollBarsToBeDisplayedX())
					{
						nArgH -= 8;
						bScrollBarTweaked = true;
					}
				}
			}
			while (bScrollBarTweaked);

			// At least one row and one column stay visible. GetMouseRect and the stretch below
			// divide by these counts.
			m_nVisibleSeries = Math.Max(1, m_nVisibleSeries);
			m_nVisibleMarkers = Math.Max(1, m_nVisibleMarkers);

			if (!AutoFitActive && m_tbAlign == ToolAlignment.Disable)
			{
				// Without auto-fit or alignment, columns stretch to fill the width and the
				// remainder goes to m_nDX2. Continuing the example: (400-60-1)/8 = 42 with 3 left
				// over.
				m_nMarkerW = Math.Max(m_nMarkerW, (nArgH - m_nW - 1) / m_nVisibleMarkers);
				m_nDX2 = (nArgH - m_nW - 1) % m_nVisibleMarkers;
			}
		}

		/// <summary>
		/// Font priority: the grid's own font, then the chart font, then a new default font.
		/// </summary>
		private Font pvtGetScaleFont()
		{
			if (m_fontVoy != null)
			{
				return m_fontVoy;
			}

			if (Scale != null)
			{
				return Scale.OwnerChart.Font;
			}

			return GraphicsUtil.CreateDefaultFont();
		}

		internal bool IsAutoFitActive
		{
			get
			{
				return AutoFitActive;
			}
		}

		// Serialization
		private void ApplyValues()
		{
			// Compact docking is on whenever an alignment is chosen.
			m_ctlTBBarImpl.Compact = (m_tbAlign != ToolAlignment.Disable);
		}

		[Browsable(false)]
		public Font Font
		{
			get
			{
				return pvtGetScaleFont();
			}
			set
			{
				m_fontVoy = value;
				// A new font changes the cell sizes, so the bar frame is laid out again.
				m_ctlTBBarImpl.RecalcFrameLayout(true);
			}
		}

		[EldevexDescription("DataEditor.BackColorData"), NotifyParentProperty(true)]
		public Color BackColorData
		{
			get
			{
				return Scale.GetElementColor(ElementColor.GridBackground, m_clrBackColorData);
			}
			set
			{
				m_clrBackColorData = value;
				Invalidate();
			}
		}

		[EldevexDescription("DataEditor.TextColorData"), NotifyParentProperty(true)]
		public Color TextColorData
		{
			get
			{
				return Scale.GetElementColor(ElementColor.GridPointText, m_clrColorData);
			}
			set
			{
				m_clrColorData = value;
				Invalidate();
			}
		}

		[EldevexDescription("DataEditor.BackColorDataAlternate"), NotifyParentProperty(true)]
		public Color BackColorDataAlternate
		{
			get
			{
				return Scale.GetElementColor(ElementColor.GridBackgroundAlt, m_clrBackColorDataAlt);
			}
			set
			{
				m_clrBackColorDataAlt = value;
				Invalidate();
			}
		}

		[EldevexDescription("DataEditor.TextColorDataAlternate"), NotifyParentProperty(true)]
		public Color TextColorDataAlternate
		{
			get
			{
				return Scale.GetElementColor(ElementColor.GridPointTextAlt, m_clrColorDataAlt);
			}
			set
			{
				m_clrColorDataAlt = value;
				Invalidate();
			}
		}

		[EldevexDescription("DataEditor.BackColorHeader"), NotifyParentProperty(true)]
		public Color BackColorHeader
		{
			get
			{
				return Scale.GetElementColor(ElementColor.GridLabelBackground, m_clrBackColorHeader);
			}
			set
			{
				m_clrBackColorHeader = value;
				Invalidate();
			}
		}

		[EldevexDescription("DataEditor.TextColorHeader"), NotifyParentProperty(true)]
		public Color TextColorHeader
		{
			get
			{
				return Scale.GetElementColor(ElementColor.GridPointLabelText, m_clrColorHeader);
			}
			set
			{
				m_clrColorHeader = value;
				Invalidate();
			}
		}

		[EldevexDescription("DataEditor.VerticalGridColor"), NotifyParentProperty(true)]
		public Color VerticalGridColor
		{
			get
			{
				return Scale.GetElementColor(ElementColor.GridFrame, m_clrVGrid);
			}
			set
			{
				m_clrVGrid = value;
				Invalidate();
			}
		}

		[EldevexDescription("DataEditor.HorizontalGridColor"), NotifyParentProperty(true)]
		public Color HorizontalGridColor
		{
			get
			{
				return Scale.GetElementColor(ElementColor.GridFrame, m_clrHGrid);
			}
			set
			{
				m_clrHGrid = value;
				Invalidate();
			}
		}

		[EldevexDescription("DataEditor.Alignment"), DefaultValue(ToolAlignment.Disable), NotifyParentProperty(true)]
		public ToolAlignment Alignment
		{
			get
			{
				return m_tbAlign;
			}
			set
			{
				// Alignment changes compact mode and auto-fit eligibility, so the layout is marked
				// stale.
				m_tbAlign = value;
				ApplyValues();
				m_bInvalidate = true;
				Invalidate();
			}
		}

		[EldevexDescription("DataEditor.ToolBorder"), DefaultValue(ToolBorder.None), NotifyParentProperty(true)]
		public ToolBorder ToolBorder
		{
			get
			{
				return m_ctlTBBarImpl.ToolBorder;
			}
			set
			{
				m_ctlTBBarImpl.ToolBorder = value;
				m_ctlTBBarImpl.RecalcFrameLayout(true);
			}
		}

		[EldevexDescription("DataEditor.Interlaced"), DefaultValue(Interlaced.None), NotifyParentProperty(true)]
		public Interlaced Interlaced
		{
			get
			{
				return m_tbIntMode;
			}
			set
			{
				m_tbIntMode = value;
				Invalidate();
			}
		}

		[EldevexDescription("DataEditor.ShowMarkers"), DefaultValue(true), NotifyParentProperty(true)]
		public bool ShowMarkers
		{
			get
			{
				return m_bShowMarkers;
			}
			set
			{
				m_bShowMarkers = value;
				m_bInvalidate = true;
				Invalidate();
			}
		}

		[EldevexDescription("DataEditor.ShowHeader"), DefaultValue(true), NotifyParentProperty(true)]
		public bool ShowHeader
		{
			get
			{
				return m_bShowHeader;
			}
			set
			{
				m_bShowHeader = value;
				m_ctlTBBarImpl.RecalcFrameLayout(true);
			}
		}

		[EldevexDescription("DataEditor.ShowHiddenSeries"), DefaultValue(false), NotifyParentProperty(true)]
		public bool ShowHiddenSeries
		{
			get
			{
				return m_bShowHiddenSeries;
			}
			set
			{
				m_bShowHiddenSeries = value;
				m_ctlTBBarImpl.RecalcFrameLayout(true);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public int ScrollPosition
		{
			get
			{
				// The first row in the vertical orientation and the first column otherwise. The
				// setter does not clamp the value.
				return (m_bUserControlsOrientation ? m_nStartY : m_nStartX);
			}

			set
			{
				if (m_bUserControlsOrientation)
				{
					m_nStartY = value;
				}
				else
				{
					m_nStartX = value;
				}

				Invalidate();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public short MaxSizePercentage
		{
			get
			{
				return m_shMaxSizePercentage;
			}
			set
			{
				m_shMaxSizePercentage = value;
				Invalidate();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeWidth()
		{
			// Width and Height are stored only when the bar is not auto-sized.
			return !m_ctlTBBarImpl.AutoSize;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHeight()
		{
			return !m_ctlTBBarImpl.AutoSize;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackColor()
		{
			// Colors and the font are stored only once they are set, following the designer's
			// ShouldSerialize naming.
			return (m_clrBackColor != Color.Empty);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFont()
		{
			return (m_fontVoy != null);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackColorData()
		{
			return (m_clrBackColorData != Color.Empty);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTextColorData()
		{
			return (m_clrColorData != Color.Empty);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackColorDataAlternate()
		{
			return (m_clrBackColorDataAlt != Color.Empty);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTextColorDataAlternate()
		{
			return (m_clrColorDataAlt != Color.Empty);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackColorHeader()
		{
			return (m_clrBackColorHeader != Color.Empty);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTextColorHeader()
		{
			return (m_clrColorHeader != Color.Empty);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeVerticalGridColor()
		{
			return (m_clrVGrid != Color.Empty);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHorizontalGridColor()
		{
			return (m_clrHGrid != Color.Empty);
		}
	}
}
