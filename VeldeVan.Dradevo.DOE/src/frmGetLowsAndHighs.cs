/*
 * Collects a low and a high value for each factor of a design-of-experiments wizard step, using a
 * grid with one row per factor. The grid cells start at each factor's minimum and maximum.
 * Binomial factors are locked, integer factors get spin cells and other factors take free numeric
 * text. The constructor must run SetupGrid before FillGrid, because FillGrid writes into rows and
 * columns that SetupGrid sizes. Typed text is checked cell by cell as it is entered. Next then
 * reads every row, checks the rows together, fills m_dLow and m_dHigh and hides the form.
 */
namespace VeldeVan.Dradevo.DOE
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Syncfusion.Windows.Forms;
	using Syncfusion.Windows.Forms.Grid;
	using Syncfusion.Windows.Forms.Grid.Styles;

	/// <summary>
	/// Summary description for frmGetLowsAndHighs.
	/// </summary>
	public class frmGetLowsAndHighs : frmDOEWizBase
	{
		/// <summary>
		/// Parallel arrays indexed by factor position; grid row i+1 shows factor i.
		/// </summary>
		string[] m_strFactorNames;
		double[] m_dMin;
		double[] m_dMax;
		InputType[] m_TypeInputs;
		int m_iNumFactors;
		/// <summary>
		/// Results, rebuilt on every Next click. They are fully filled only when
		/// ValidateandReadGrid returns true; after an early break, later entries stay 0.
		/// </summary>
		public double[] m_dLow;
		public double[] m_dHigh;
		private GridControl gridControl1;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Compared with 3 to apply the three-level rules in ValidateandReadGrid.
		/// </summary>
		int  m_NumLevels;


		public frmGetLowsAndHighs(int NumLevels,string[] FactorNames,double[] Min,double[] Max,InputType[] TypeInputs)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			label3.Text = "Select the lows and highs for each factor";

			m_strFactorNames = FactorNames;
			m_dMin= Min;
			m_dMax = Max;
			m_TypeInputs= TypeInputs;
			// The factor count comes from Min alone, so FactorNames, Max and TypeInputs must be at
			// least that long or the grid code throws IndexOutOfRange.
			m_iNumFactors = m_dMin.GetLength(0);
			m_NumLevels= NumLevels;
			SetupGrid();
			FillGrid();


		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.gridControl1 = new Syncfusion.Windows.Forms.Grid.GridControl();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
			this.SuspendLayout();
			// 
			// btnNext
			// 
			this.btnNext.Location = new System.Drawing.Point(335, 263);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(67, 24);
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnBack
			// 
			this.btnBack.Location = new System.Drawing.Point(267, 263);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(68, 24);
			// 
			// btnCancel
			// 
			this.btnCancel.CausesValidation = false;
			this.btnCancel.Location = new System.Drawing.Point(189, 263);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(67, 24);
			// 
			// btnHelp
			// 
			this.btnHelp.Location = new System.Drawing.Point(12, 263);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(67, 24);
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(6, 26);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(342, 33);
			// 
			// gridControl1
			// 
			this.gridControl1.Location = new System.Drawing.Point(8, 80);
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.Size = new System.Drawing.Size(424, 176);
			this.gridControl1.TabIndex = 9;
			this.gridControl1.Text = "gridControl1";
			this.gridControl1.CurrentCellValidating += new System.ComponentModel.CancelEventHandler(this.gridControl1_CurrentCellValidating);
			// 
			// frmGetLowsAndHighs
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 310);
			this.Controls.Add(this.gridControl1);
			this.Name = "frmGetLowsAndHighs";
			this.Text = "DOE Wizard (Step 3 of 4)";
			this.Controls.SetChildIndex(this.gridControl1, 0);
			this.Controls.SetChildIndex(this.btnNext, 0);
			this.Controls.SetChildIndex(this.btnBack, 0);
			this.Controls.SetChildIndex(this.btnCancel, 0);
			this.Controls.SetChildIndex(this.btnHelp, 0);
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


		private void SetupGrid()
		{
			gridControl1.NumberedColHeaders =false;
			gridControl1.NumberedRowHeaders = false;
			// Row 0 and column 0 are headers, so the data uses rows 1..N and columns 1 (name), 2
			// (low) and 3 (high).
			gridControl1.ColCount = 3;
			gridControl1.RowCount=m_iNumFactors;


			gridControl1[0,1].CellType="Static";
			gridControl1[0,1].Text="Factor";

			gridControl1[0,2].CellType="Static";
			gridControl1[0,2].Text="Low";

			gridControl1[0,3].CellType="Static";
			gridControl1[0,3].Text="High";

			gridControl1.ColStyles[0].AutoSize=true;
			gridControl1.ColStyles[1].AutoSize=true;
			gridControl1.ColStyles[2].AutoSize=true;
			gridControl1.ColStyles[3].AutoSize=true;

			for(int i=0;i<m_iNumFactors;i++)
				gridControl1.RowStyles[i].AutoSize=true;

			// Width 0 hides the row-header column. For the designer width of 424 the other columns
			// get 201, 103 and 103 pixels.
			gridControl1.ColWidths[0]=0;
			gridControl1.ColWidths[1]=(int)(gridControl1.Width/2.1);
			gridControl1.ColWidths[2]=(int)(gridControl1.Width/4.1);
			gridControl1.ColWidths[3]=(int)(gridControl1.Width/4.1);

		}


		private void FillGrid()
		{
			for(int i=0;i<m_iNumFactors;i++)
			{
				gridControl1[i+1,1].CellType="Static";
				gridControl1[i+1,1].Clickable=false;
				gridControl1[i+1,1].BackColor= Color.LightGray;
				gridControl1[i+1,1].Enabled=false;
				// Binomial factors cannot be edited: the low and high are shown as the given min
				// and max, in static grey cells.
				if(m_TypeInputs[i]==InputType.Binomial)
				{
					gridControl1[i+1,1].Text = m_strFactorNames[i] + " (Fixed)";

					gridControl1[i+1,2].CellType="Static";
					gridControl1[i+1,2].Text=m_dMin[i].ToString();
					gridControl1[i+1,2].Enabled=false;
					gridControl1[i+1,2].Clickable=false;
					gridControl1[i+1,2].BackColor = Color.LightGray;

					gridControl1[i+1,3].CellType="Static";
					gridControl1[i+1,3].Text=m_dMax[i].ToString();
					gridControl1[i+1,3].Enabled=false;
					gridControl1[i+1,3].Clickable=false;
					gridControl1[i+1,3].BackColor = Color.LightGray;

				}
				else if(m_TypeInputs[i]==InputType.Integer)
				{

					gridControl1[i+1,1].Text=m_strFactorNames[i] + " (Integer Only)";

					// Integer factors use a spinner that runs from min to max in steps of 1. The
					// bounds are cast to int, which truncates, so a max of 7.9 becomes 7.
					gridControl1[i+1,2].CellValueType = typeof(int);
					gridControl1[i+1,2].CellType="NumericUpDown";   
					gridControl1[i+1,2].Borders.All = new GridBorder(GridBorderStyle.Solid,Color.FromArgb(100,238, 122,3));
					gridControl1[i+1,2].Text=m_dMin[i].ToString();
					gridControl1[i+1,2].NumericUpDown=new GridNumericUpDownCellInfo((int)m_dMin[i],(int)m_dMax[i],(int)m_dMin[i],1,false);
					gridControl1[i+1,2].ValidateValue.NumberRequired = true;
					gridControl1[i+1,2].ValidateValue.Minimum = m_dMin[i];
					gridControl1[i+1,2].ValidateValue.Maximum = m_dMax[i];
					gridControl1[i+1,2].ValidateValue.ErrorMessage = "Enter a value between " + m_dMin[i].ToString() + " and " + m_dMax[i].ToString();
					gridControl1[i+1,2].CellValueType= typeof(int);

					
					gridControl1[i+1,3].CellType="NumericUpDown";   
					gridControl1[i+1,3].Borders.All = new GridBorder(GridBorderStyle.Solid,Color.FromArgb(100,238, 122,3));
					gridControl1[i+1,3].Text=m_dMax[i].ToString();
					gridControl1[i+1,3].NumericUpDown=new GridNumericUpDownCellInfo((int)m_dMin[i],(int)m_dMax[i],(int)m_dMax[i],1,false);
					gridControl1[i+1,3].ValidateValue.NumberRequired = true;
					gridControl1[i+1,3].ValidateValue.Minimum = m_dMin[i];
					gridControl1[i+1,3].ValidateValue.Maximum = m_dMax[i];
					gridControl1[i+1,3].ValidateValue.ErrorMessage = "Enter a value between " + m_dMin[i].ToString() + " and " + m_dMax[i].ToString();
				}
				else
				{
					// Any other input type is treated as continuous: a free-text double cell
					// checked against the min..max range.
					gridControl1[i+1,1].Text = m_strFactorNames[i];

					gridControl1[i+1,2].CellValueType = typeof(double);
					gridControl1[i+1,2].Text=m_dMin[i].ToString();
					gridControl1[i+1,2].Borders.All = new GridBorder(GridBorderStyle.Solid,Color.FromArgb(100,238, 122,3));
					gridControl1[i+1,2].ValidateValue.NumberRequired = true;
					gridControl1[i+1,2].ValidateValue.Minimum = m_dMin[i];
					gridControl1[i+1,2].ValidateValue.Maximum = m_dMax[i];
					gridControl1[i+1,2].ValidateValue.ErrorMessage = "Enter a value between " + m_dMin[i].ToString() + " and " + m_dMax[i].ToString();
					gridControl1[i+1,2].CultureInfo = System.Globalization.CultureInfo.CurrentCulture;

					
					gridControl1[i+1,3].CellValueType = typeof(double);
					gridControl1[i+1,3].Text=m_dMax[i].ToString();
					gridControl1[i+1,3].Borders.All = new GridBorder(GridBorderStyle.Solid,Color.FromArgb(100,238, 122,3));
					gridControl1[i+1,3].ValidateValue.NumberRequired = true;
					gridControl1[i+1,3].ValidateValue.Minimum = m_dMin[i];
					gridControl1[i+1,3].ValidateValue.Maximum = m_dMax[i];
					gridControl1[i+1,3].CultureInfo= System.Globalization.CultureInfo.CurrentCulture;
					gridControl1[i+1,3].ValidateValue.ErrorMessage = "Enter a value between " + m_dMin[i].ToString() + " and " + m_dMax[i].ToString();
				}

			}

		}
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			// The form is hidden, not closed, so the public result arrays stay readable; invalid
			// input leaves the form visible for correction.
			if(ValidateandReadGrid())
			{
				m_ExitStatus=ExitStatus.ClickNext;
				this.Visible=false;
			}

		}
		/// <summary>
		/// Returns true only if every factor passes. It stops at the first failing factor, shows
		/// one message box and returns false.
		/// </summary>
		private bool ValidateandReadGrid()
		{
			bool bOK = true;
			m_dLow = new double[m_iNumFactors];
			m_dHigh = new double[m_iNumFactors];

			for(int i=0;i<m_iNumFactors;i++)
			{

				// The single & evaluates both IsEmpty checks. A row needs both cells filled before
				// it is parsed.
				if(!gridControl1[i+1,2].IsEmpty & !gridControl1[i+1,3].IsEmpty)
				{
					try
					{
						m_dLow[i] = Convert.ToDouble(gridControl1[i+1,2].Text);
						m_dHigh[i] = Convert.ToDouble(gridControl1[i+1,3].Text);

					}
					catch
					{	bOK=false;
						MessageBox.Show("The low and high values must be numeric with no spaces and no empty cells");
						break;
					}
				}
				else 
				{	bOK = false;
					MessageBox.Show("A low and/or high value can not be empty");
					break;
				}

				// Low must be strictly below high, so equal values such as 5 and 5 are rejected.
				if(m_dLow[i]>=m_dHigh[i])
				{
					bOK=false;

					MessageBox.Show("The low value must be smaller than the large value. See factor " + m_strFactorNames[i] + ".");
					break;
				}

				if(m_dLow[i]<m_dMin[i])
				{
					bOK=false;
					MessageBox.Show("The low value for factor " + m_strFactorNames[i] + " is less than the minimum value of " +  m_dMin[i].ToString());
					break;
				}
				

				if(m_dHigh[i]>m_dMax[i])
				{
					bOK=false;
					MessageBox.Show("The high value for factor " + m_strFactorNames[i] + " is greater than the maximum value of " +  m_dMax[i].ToString());
					break;
				}

				// A three-level design uses a midpoint, which a two-valued binomial factor cannot
				// take.
				if(m_NumLevels==3 & m_TypeInputs[i]==InputType.Binomial)
				{
					bOK=false;
					MessageBox.Show("Factor " + m_strFactorNames[i] + " is a binomial input and can not be at three levels. Change to a two level design or do not include a binomial factor. ");
					break;
				}

				if(m_NumLevels==3 & m_TypeInputs[i]==InputType.Integer)
				{
					// The midpoint is an integer only if high minus low is even. For example, 1
					// and 5 give a difference of 4 and a midpoint of 3, which is accepted. 1 and 4
					// give 3 and a midpoint of 2.5, which is rejected.
					int test = (int)m_dHigh[i]-(int) m_dLow[i];
						if(test%2!= 0)
					{
						double mid = (m_dHigh[i]+m_dLow[i])/2;
						bOK = false;
						MessageBox.Show("Factor " + m_strFactorNames[i] + " can only be an integer. You have selected a three level design with a low of  " 
							+ m_dLow[i].ToString() + " and a high of " + m_dHigh[i].ToString() + ". The caculated mid point would be " + mid.ToString() + " which is not possible for an integer value. Change the low and high or select a 2-Level design.");
						break;
					}

				}
				

			}

			return bOK;
		}

		/// <summary>
		/// Runs while the user leaves an edited cell. It reads the renderer's uncommitted text, and
		/// setting Cancel to true keeps the user in the cell with the error message shown.
		/// </summary>
		private void gridControl1_CurrentCellValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			GridCurrentCell curCell = gridControl1.CurrentCell;

			double newval;

			// Only cells given a CellValueType of double or int are checked here; static cells
			// fall through both branches and are never cancelled.
			if( gridControl1[curCell.RowIndex,curCell.ColIndex].CellValueType == typeof(double))
			{
				string str = curCell.Renderer.ControlText;
				try
				{	newval = double.Parse(str);
					e.Cancel =false;
				}
				catch
				{
					curCell.ErrorMessage="The value in this cell must be numeric";	
					e.Cancel =true;

				}

			}

			if( gridControl1[curCell.RowIndex,curCell.ColIndex].CellValueType == typeof(int))
			{
				string str = curCell.Renderer.ControlText;
				try
				{	int newint = int.Parse(str);
					e.Cancel =false;
				}
				catch
				{
					curCell.ErrorMessage="The value in this cell must be an integer";	
					e.Cancel =true;

				}

			}



		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The help file is expected in the same folder as the running assembly. The path
				// is cut at the last backslash before the file name is added.
				string path=System.Reflection.Assembly.GetExecutingAssembly().Location;
				int i = path.LastIndexOf(@"\");
				path= path.Remove(i,path.Length-i);
				Help.ShowHelp(this,path+@"\Dradevo.chm",@"Dradevo.chm::/DOE/DOE_Wizard_Step_3.htm");
			}
			catch(Exception)
			{}
		}







	}
}
