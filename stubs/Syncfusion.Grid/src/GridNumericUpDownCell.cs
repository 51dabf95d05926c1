// Stand-in for the grid's "NumericUpDown" cell type: a DataGridView cell edited with a NumericUpDown whose
// range, start value and step come from the cell style's GridNumericUpDownCellInfo.
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
	internal class GridNumericUpDownCell : DataGridViewTextBoxCell
	{
		public override Type EditType
		{
			get { return typeof(GridNumericUpDownEditingControl); }
		}

		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			// The text box cell's own set-up is not called: it would put a text box in place of the spin box.
			GridNumericUpDownEditingControl spin = (GridNumericUpDownEditingControl)DataGridView.EditingControl;
			spin.ApplyCellStyleToEditingControl(dataGridViewCellStyle);
			GridNumericUpDownCellInfo info = ((GridControl)DataGridView.Parent)[rowIndex + 1, ColumnIndex + 1].NumericUpDown;
			decimal dValue;
			if (!decimal.TryParse(Convert.ToString(initialFormattedValue), out dValue))
				dValue = info.StartValue;
			spin.Minimum = info.Minimum;
			spin.Maximum = info.Maximum;
			spin.Increment = info.Step;
			spin.Value = Math.Max(spin.Minimum, Math.Min(spin.Maximum, dValue));
		}
	}

	internal class GridNumericUpDownEditingControl : NumericUpDown, IDataGridViewEditingControl
	{
		#region Variables
		private DataGridView m_Grid;
		private int m_iRowIndex;
		private bool m_bValueChanged;
		#endregion

		protected override void OnValueChanged(EventArgs e)
		{
			base.OnValueChanged(e);
			m_bValueChanged = true;
			if (m_Grid != null)
				m_Grid.NotifyCurrentCellDirty(true);
		}

		#region IDataGridViewEditingControl
		public DataGridView EditingControlDataGridView
		{
			get { return m_Grid; }
			set { m_Grid = value; }
		}

		public object EditingControlFormattedValue
		{
			get { return Value.ToString(); }
			set { Text = Convert.ToString(value); }
		}

		public int EditingControlRowIndex
		{
			get { return m_iRowIndex; }
			set { m_iRowIndex = value; }
		}

		public bool EditingControlValueChanged
		{
			get { return m_bValueChanged; }
			set { m_bValueChanged = value; }
		}

		public Cursor EditingPanelCursor
		{
			get { return Cursors.Default; }
		}

		public bool RepositionEditingControlOnValueChange
		{
			get { return false; }
		}

		public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
		{
			Font = dataGridViewCellStyle.Font;
		}

		public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Home:
				case Keys.End:
				case Keys.Left:
				case Keys.Right:
					return true;
				default:
					return !dataGridViewWantsInputKey;
			}
		}

		public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
		{
			return EditingControlFormattedValue;
		}

		public void PrepareEditingControlForEdit(bool selectAll)
		{
			if (selectAll)
				Select(0, Text.Length);
		}
		#endregion
	}
}
