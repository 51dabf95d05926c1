// Stand-in for Syncfusion.Windows.Forms.Grid.GridControl, built on a DataGridView that fills it.
// Grid coordinates as the callers use them: row 0 is the header row and column 0 the header column;
// cells run from [1, 1] to [RowCount, ColCount]. grid[row, col] hands out the cell's style, which keeps
// what is set on it and shows it in the DataGridView. Leaving an edited cell raises
// CurrentCellValidating, then checks the style's ValidateValue; a cancel keeps the editor open and
// shows the error on the cell.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>
	/// A row's or column's style, as ColStyles[i] and RowStyles[i] hand it out.
	/// </summary>
	public class GridRowColStyle
	{
		private GridControl m_Grid;
		private bool m_bIsColumn;
		private int m_iIndex;
		private bool m_bAutoSize;

		internal GridRowColStyle(GridControl grid, bool isColumn, int index)
		{
			m_Grid = grid;
			m_bIsColumn = isColumn;
			m_iIndex = index;
		}

		/// <summary>
		/// Sizes the row or column to fit its texts.
		/// </summary>
		public bool AutoSize
		{
			get { return m_bAutoSize; }
			set
			{
				m_bAutoSize = value;
				m_Grid.ApplyAutoSize(m_bIsColumn, m_iIndex, value);
			}
		}
	}

	public class GridRowColStyles
	{
		private GridControl m_Grid;
		private bool m_bIsColumn;
		private Dictionary<int, GridRowColStyle> m_Styles = new Dictionary<int, GridRowColStyle>();

		internal GridRowColStyles(GridControl grid, bool isColumn)
		{
			m_Grid = grid;
			m_bIsColumn = isColumn;
		}

		public GridRowColStyle this[int index]
		{
			get
			{
				GridRowColStyle style;
				if (!m_Styles.TryGetValue(index, out style))
				{
					style = new GridRowColStyle(m_Grid, m_bIsColumn, index);
					m_Styles.Add(index, style);
				}
				return style;
			}
		}
	}

	/// <summary>
	/// The column widths in pixels; column 0 is the header column, hidden at width 0.
	/// </summary>
	public class GridColWidths
	{
		private GridControl m_Grid;

		internal GridColWidths(GridControl grid)
		{
			m_Grid = grid;
		}

		public int this[int col]
		{
			get { return m_Grid.GetColWidth(col); }
			set { m_Grid.SetColWidth(col, value); }
		}
	}

	public class GridControl : Control, ISupportInitialize
	{
		#region Variables
		private DataGridView m_Grid;
		private Dictionary<long, GridStyleInfo> m_Styles = new Dictionary<long, GridStyleInfo>();
		private int m_iRowCount;
		private int m_iColCount;
		private bool m_bNumberedColHeaders = true;
		private bool m_bNumberedRowHeaders = true;
		private bool m_bFillSplitterPane;
		private GridRowColStyles m_ColStyles;
		private GridRowColStyles m_RowStyles;
		private GridColWidths m_ColWidths;
		private GridCurrentCell m_CurrentCell;
		#endregion

		public event CancelEventHandler CurrentCellValidating;

		public GridControl()
		{
			m_Grid = new DataGridView();
			m_Grid.Dock = DockStyle.Fill;
			m_Grid.AllowUserToAddRows = false;
			m_Grid.AllowUserToDeleteRows = false;
			m_Grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
			m_Grid.CellValidating += new DataGridViewCellValidatingEventHandler(Grid_CellValidating);
			m_Grid.CellValueChanged += new DataGridViewCellEventHandler(Grid_CellValueChanged);
			m_Grid.CellPainting += new DataGridViewCellPaintingEventHandler(Grid_CellPainting);
			Controls.Add(m_Grid);
			m_ColStyles = new GridRowColStyles(this, true);
			m_RowStyles = new GridRowColStyles(this, false);
			m_ColWidths = new GridColWidths(this);
			m_CurrentCell = new GridCurrentCell(m_Grid);
		}

		#region ISupportInitialize
		public void BeginInit()
		{
			((ISupportInitialize)m_Grid).BeginInit();
		}

		public void EndInit()
		{
			((ISupportInitialize)m_Grid).EndInit();
		}
		#endregion

		/// <summary>
		/// The style of cell [row, col]: row 0 and column 0 are the headers.
		/// </summary>
		public GridStyleInfo this[int row, int col]
		{
			get
			{
				GridStyleInfo style;
				if (!m_Styles.TryGetValue(Key(row, col), out style))
				{
					style = new GridStyleInfo(this, row, col);
					m_Styles.Add(Key(row, col), style);
				}
				return style;
			}
		}

		/// <summary>
		/// The number of rows below the header row.
		/// </summary>
		public int RowCount
		{
			get { return m_iRowCount; }
			set
			{
				m_iRowCount = value;
				ResizeGrid();
			}
		}

		/// <summary>
		/// The number of columns right of the header column.
		/// </summary>
		public int ColCount
		{
			get { return m_iColCount; }
			set
			{
				m_iColCount = value;
				ResizeGrid();
			}
		}

		/// <summary>
		/// When set, a column header without text shows its column number.
		/// </summary>
		public bool NumberedColHeaders
		{
			get { return m_bNumberedColHeaders; }
			set
			{
				m_bNumberedColHeaders = value;
				ShowHeaders();
			}
		}

		/// <summary>
		/// When set, a row header without text shows its row number.
		/// </summary>
		public bool NumberedRowHeaders
		{
			get { return m_bNumberedRowHeaders; }
			set
			{
				m_bNumberedRowHeaders = value;
				ShowHeaders();
			}
		}

		/// <summary>
		/// When set, the grid fills the pane (page) that holds it.
		/// </summary>
		public bool FillSplitterPane
		{
			get { return m_bFillSplitterPane; }
			set
			{
				m_bFillSplitterPane = value;
				if (value)
					Dock = DockStyle.Fill;
			}
		}

		public GridRowColStyles ColStyles
		{
			get { return m_ColStyles; }
		}

		public GridRowColStyles RowStyles
		{
			get { return m_RowStyles; }
		}

		public GridColWidths ColWidths
		{
			get { return m_ColWidths; }
		}

		public GridCurrentCell CurrentCell
		{
			get { return m_CurrentCell; }
		}

		/// <summary>
		/// Empties the grid: no rows, no columns, no cell styles.
		/// </summary>
		public void Initialize()
		{
			m_Styles.Clear();
			m_iRowCount = 0;
			m_iColCount = 0;
			ResizeGrid();
		}

		#region Showing the styles in the DataGridView
		private static long Key(int row, int col)
		{
			return ((long)row << 32) | (uint)col;
		}

		private void ResizeGrid()
		{
			m_Grid.ColumnCount = m_iColCount;
			foreach (DataGridViewColumn column in m_Grid.Columns)
				column.SortMode = DataGridViewColumnSortMode.NotSortable;
			// A DataGridView takes rows only once it has columns.
			m_Grid.RowCount = m_iColCount > 0 ? m_iRowCount : 0;
			foreach (GridStyleInfo style in m_Styles.Values)
				ApplyStyle(style);
			ShowHeaders();
		}

		private void ShowHeaders()
		{
			for (int c = 1; c <= m_Grid.ColumnCount; c++)
				m_Grid.Columns[c - 1].HeaderText = HeaderText(0, c, m_bNumberedColHeaders ? c.ToString() : "");
			for (int r = 1; r <= m_Grid.RowCount; r++)
				m_Grid.Rows[r - 1].HeaderCell.Value = HeaderText(r, 0, m_bNumberedRowHeaders ? r.ToString() : "");
		}

		private string HeaderText(int row, int col, string strNumbered)
		{
			GridStyleInfo style;
			if (m_Styles.TryGetValue(Key(row, col), out style) && !style.IsEmpty)
				return style.Text;
			return strNumbered;
		}

		private DataGridViewCell GetCell(int row, int col)
		{
			if (row < 1 || col < 1 || row > m_Grid.RowCount || col > m_Grid.ColumnCount)
				return null;
			return m_Grid.Rows[row - 1].Cells[col - 1];
		}

		internal void ApplyStyle(GridStyleInfo style)
		{
			if (style.RowIndex == 0 || style.ColIndex == 0)
			{
				ShowHeaders();
				return;
			}
			DataGridViewCell cell = GetCell(style.RowIndex, style.ColIndex);
			if (cell == null)
				return;
			bool bSpin = style.CellType == "NumericUpDown";
			if (bSpin != (cell is GridNumericUpDownCell))
			{
				DataGridViewCell newCell = bSpin ? new GridNumericUpDownCell() : new DataGridViewTextBoxCell();
				m_Grid.Rows[style.RowIndex - 1].Cells[style.ColIndex - 1] = newCell;
				cell = newCell;
			}
			cell.Value = style.Text;
			cell.ReadOnly = style.IsReadOnly;
			cell.Style.BackColor = style.BackColor;
			cell.Style.Alignment = style.HorizontalAlignment == GridHorizontalAlignment.Center
				? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
		}

		internal void ApplyAutoSize(bool isColumn, int index, bool autoSize)
		{
			if (isColumn && index == 0)
				m_Grid.RowHeadersWidthSizeMode = autoSize ? DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders : DataGridViewRowHeadersWidthSizeMode.EnableResizing;
			else if (isColumn && index <= m_Grid.ColumnCount)
				m_Grid.Columns[index - 1].AutoSizeMode = autoSize ? DataGridViewAutoSizeColumnMode.AllCells : DataGridViewAutoSizeColumnMode.None;
			else if (!isColumn && index == 0)
				m_Grid.ColumnHeadersHeightSizeMode = autoSize ? DataGridViewColumnHeadersHeightSizeMode.AutoSize : DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
			else if (!isColumn && autoSize && index <= m_Grid.RowCount)
				m_Grid.AutoResizeRow(index - 1);
		}

		internal int GetColWidth(int col)
		{
			if (col == 0)
				return m_Grid.RowHeadersVisible ? m_Grid.RowHeadersWidth : 0;
			return m_Grid.Columns[col - 1].Width;
		}

		internal void SetColWidth(int col, int width)
		{
			if (col == 0)
			{
				m_Grid.RowHeadersVisible = width > 0;
				if (width > 0)
				{
					m_Grid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.EnableResizing;
					m_Grid.RowHeadersWidth = Math.Max(4, width);
				}
				return;
			}
			m_Grid.Columns[col - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			m_Grid.Columns[col - 1].Width = Math.Max(2, width);
		}
		#endregion

		#region DataGridView events
		private void Grid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			if (!m_Grid.IsCurrentCellInEditMode)
				return;
			DataGridViewCell cell = m_Grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
			m_CurrentCell.ErrorMessage = "";
			CancelEventArgs args = new CancelEventArgs();
			if (CurrentCellValidating != null)
				CurrentCellValidating(this, args);
			if (!args.Cancel)
			{
				GridStyleInfo style = this[e.RowIndex + 1, e.ColumnIndex + 1];
				string strError = style.ValidateValue.Check(m_CurrentCell.Renderer.ControlText, style.CultureInfo);
				if (strError != null)
				{
					m_CurrentCell.ErrorMessage = strError;
					args.Cancel = true;
				}
			}
			e.Cancel = args.Cancel;
			cell.ErrorText = args.Cancel ? m_CurrentCell.ErrorMessage : "";
		}

		private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
				return;
			this[e.RowIndex + 1, e.ColumnIndex + 1].SetEditedText(Convert.ToString(m_Grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value));
		}

		private void Grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			GridStyleInfo style;
			if (e.RowIndex < 0 || e.ColumnIndex < 0
				|| !m_Styles.TryGetValue(Key(e.RowIndex + 1, e.ColumnIndex + 1), out style)
				|| style.Borders.All == null)
				return;
			e.Paint(e.CellBounds, DataGridViewPaintParts.All);
			using (Pen pen = new Pen(style.Borders.All.Color))
			{
				Rectangle rect = e.CellBounds;
				e.Graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 2, rect.Height - 2);
			}
			e.Handled = true;
		}
		#endregion
	}
}
