// Stand-in for Syncfusion.Windows.Forms.Grid's cell style (GridStyleInfo, as grid[row, col] returns it)
// and the small types set on it: GridBorder, GridBorderStyle, GridHorizontalAlignment,
// GridNumericUpDownCellInfo and the ValidateValue settings. A style keeps what is set on it and
// GridControl shows it in its DataGridView cell.
using System;
using System.Drawing;
using System.Globalization;

namespace Syncfusion.Windows.Forms.Grid
{
	#region Enumerators
	public enum GridBorderStyle
	{
		Solid
	}

	public enum GridHorizontalAlignment
	{
		Left,
		Center
	}
	#endregion

	public class GridBorder
	{
		public Color Color;

		/// <summary>
		/// The stand-in draws every border solid, the only style its callers set.
		/// </summary>
		public GridBorder(GridBorderStyle style, Color color)
		{
			Color = color;
		}
	}

	public class GridBordersInfo
	{
		private GridStyleInfo m_Owner;
		private GridBorder m_All;

		internal GridBordersInfo(GridStyleInfo owner)
		{
			m_Owner = owner;
		}

		/// <summary>
		/// The border drawn on all four sides of the cell.
		/// </summary>
		public GridBorder All
		{
			get { return m_All; }
			set
			{
				m_All = value;
				m_Owner.Changed();
			}
		}
	}

	/// <summary>
	/// The spin range, start value and step of a NumericUpDown cell. The spin box stops at its ends,
	/// as wrapValue false (all that the callers pass) asks.
	/// </summary>
	public class GridNumericUpDownCellInfo
	{
		public int Minimum;
		public int Maximum;
		public int StartValue;
		public int Step;

		public GridNumericUpDownCellInfo(int minimum, int maximum, int startValue, int step, bool wrapValue)
		{
			Minimum = minimum;
			Maximum = maximum;
			StartValue = startValue;
			Step = step;
		}
	}

	/// <summary>
	/// What an edited value must be for the grid to take it: checked when the current cell is left.
	/// </summary>
	public class GridValidateValueInfo
	{
		public bool NumberRequired;
		public double Minimum = double.NegativeInfinity;
		public double Maximum = double.PositiveInfinity;
		public string ErrorMessage = "";

		/// <summary>
		/// Null when text is a number within Minimum..Maximum (or no number is required), else ErrorMessage.
		/// </summary>
		internal string Check(string text, CultureInfo culture)
		{
			if (!NumberRequired)
				return null;
			double dValue;
			if (!double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, culture, out dValue)
				|| dValue < Minimum || dValue > Maximum)
				return ErrorMessage;
			return null;
		}
	}

	public class GridStyleInfo
	{
		#region Variables
		private GridControl m_Grid;
		private int m_iRow;
		private int m_iCol;
		private string m_strText = "";
		private string m_strCellType = "TextBox";
		private bool m_bClickable = true;
		private bool m_bEnabled = true;
		private Color m_BackColor = Color.Empty;
		private Type m_CellValueType;
		private GridBordersInfo m_Borders;
		private GridNumericUpDownCellInfo m_NumericUpDown;
		private GridValidateValueInfo m_ValidateValue = new GridValidateValueInfo();
		private CultureInfo m_CultureInfo;
		private GridHorizontalAlignment m_HorizontalAlignment = GridHorizontalAlignment.Left;
		#endregion

		internal GridStyleInfo(GridControl grid, int row, int col)
		{
			m_Grid = grid;
			m_iRow = row;
			m_iCol = col;
			m_Borders = new GridBordersInfo(this);
		}

		internal int RowIndex
		{
			get { return m_iRow; }
		}

		internal int ColIndex
		{
			get { return m_iCol; }
		}

		internal void Changed()
		{
			m_Grid.ApplyStyle(this);
		}

		/// <summary>
		/// The cell's text, as set or as last edited in the grid.
		/// </summary>
		public string Text
		{
			get { return m_strText; }
			set
			{
				m_strText = value == null ? "" : value;
				Changed();
			}
		}

		/// <summary>
		/// Kept as edited, without showing it again.
		/// </summary>
		internal void SetEditedText(string text)
		{
			m_strText = text == null ? "" : text;
		}

		/// <summary>
		/// True when the cell holds no text.
		/// </summary>
		public bool IsEmpty
		{
			get { return m_strText.Length == 0; }
		}

		/// <summary>
		/// "Static" cells show their text and cannot be edited; "NumericUpDown" cells edit with a spin box;
		/// any other is a text box.
		/// </summary>
		public string CellType
		{
			get { return m_strCellType; }
			set
			{
				m_strCellType = value;
				Changed();
			}
		}

		public bool Clickable
		{
			get { return m_bClickable; }
			set
			{
				m_bClickable = value;
				Changed();
			}
		}

		public bool Enabled
		{
			get { return m_bEnabled; }
			set
			{
				m_bEnabled = value;
				Changed();
			}
		}

		public Color BackColor
		{
			get { return m_BackColor; }
			set
			{
				m_BackColor = value;
				Changed();
			}
		}

		public GridHorizontalAlignment HorizontalAlignment
		{
			get { return m_HorizontalAlignment; }
			set
			{
				m_HorizontalAlignment = value;
				Changed();
			}
		}

		/// <summary>
		/// The type the cell's value is meant to have (the grid's caller checks edits against it).
		/// </summary>
		public Type CellValueType
		{
			get { return m_CellValueType; }
			set { m_CellValueType = value; }
		}

		public GridBordersInfo Borders
		{
			get { return m_Borders; }
		}

		public GridNumericUpDownCellInfo NumericUpDown
		{
			get { return m_NumericUpDown; }
			set { m_NumericUpDown = value; }
		}

		public GridValidateValueInfo ValidateValue
		{
			get { return m_ValidateValue; }
		}

		/// <summary>
		/// The culture numbers in the cell are read in; the current culture when not set.
		/// </summary>
		public CultureInfo CultureInfo
		{
			get { return m_CultureInfo == null ? CultureInfo.CurrentCulture : m_CultureInfo; }
			set { m_CultureInfo = value; }
		}

		internal bool IsReadOnly
		{
			get { return m_strCellType == "Static" || !m_bEnabled || !m_bClickable; }
		}
	}
}
