// Stand-in for Syncfusion.Windows.Forms.Grid.GridCurrentCell and its renderer: the cell of the grid
// that has the focus, with the text being edited in it.
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
	public class GridCellRenderer
	{
		private DataGridView m_Grid;

		internal GridCellRenderer(DataGridView grid)
		{
			m_Grid = grid;
		}

		/// <summary>
		/// The text in the cell's editor while it is edited, else the cell's shown text.
		/// </summary>
		public string ControlText
		{
			get
			{
				if (m_Grid.IsCurrentCellInEditMode && m_Grid.EditingControl != null)
					return m_Grid.EditingControl.Text;
				return m_Grid.CurrentCell == null ? "" : Convert.ToString(m_Grid.CurrentCell.FormattedValue);
			}
		}
	}

	public class GridCurrentCell
	{
		#region Variables
		private DataGridView m_Grid;
		private GridCellRenderer m_Renderer;
		private string m_strErrorMessage = "";
		#endregion

		internal GridCurrentCell(DataGridView grid)
		{
			m_Grid = grid;
			m_Renderer = new GridCellRenderer(grid);
		}

		/// <summary>
		/// The grid row of the current cell (row 0 is the header row), -1 when there is none.
		/// </summary>
		public int RowIndex
		{
			get { return m_Grid.CurrentCell == null ? -1 : m_Grid.CurrentCell.RowIndex + 1; }
		}

		public int ColIndex
		{
			get { return m_Grid.CurrentCell == null ? -1 : m_Grid.CurrentCell.ColumnIndex + 1; }
		}

		public GridCellRenderer Renderer
		{
			get { return m_Renderer; }
		}

		/// <summary>
		/// The message shown on the cell when its validation cancels the edit.
		/// </summary>
		public string ErrorMessage
		{
			get { return m_strErrorMessage; }
			set { m_strErrorMessage = value == null ? "" : value; }
		}
	}
}
