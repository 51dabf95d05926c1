/*
 * Runs a designed experiment against a simulation model and shows one spreadsheet tab per visible
 * output. StartDOE does the setup: InitDOEForm builds a tab and grid for each visible output,
 * CGetDOEParams supplies the design, and WriteDOEDataToSheet lays out the factor columns and empty
 * replicate cells. Each replicate pass follows the same path. SetInputsForRun pushes one
 * design-matrix row into the inputs, and CEvalEquation recomputes the outputs.
 * StoreOutputsForRunRep then copies the results into m_OutputRepVals, and WriteOutputRepToGrid
 * shows them. The menu handlers run the replicate and export steps on this shared state, and they
 * rely on StartDOE having set m_DOEParams first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FlexCel.Core;
using FlexCel.Report;
using FlexCel.Render;

using VeldeVan.Dradevo.Inputs;
using VeldeVan.Dradevo.Outputs;

namespace VeldeVan.Dradevo.DOE
{
    /// <summary>
    /// Create a DOE that varies different inputs per output levels per run
    /// </summary>
	public class frmDOEMain : System.Windows.Forms.Form 
	{
		private Syncfusion.Windows.Forms.TabBarSplitterControl tabBarSplitterControl1;
		private Syncfusion.Windows.Forms.TabBarPage tabBarPage1;
		private System.Windows.Forms.Form m_ParentForm;
		/// <summary>
		/// Inputs whose Value is overwritten for each design run.
		/// </summary>
		private SimInputs m_Inputs;
		private SimOutputs m_Outputs;
		private int m_iNumVisibleOutputs;
		private DOEParams m_DOEParams;
		private CGetDOEParams m_GetDOEParams ;
		/// <summary>
		/// One entry per visible output, indexed like gridArray; dReps is [run, rep] and holds
		/// Double.MaxValue where ClearAllReps left a cell unfilled.
		/// </summary>
		private OutputReps[] m_OutputRepVals;
		/// <summary>
		/// Zero-based replicate column that the next GenerateOneRep fills; it wraps back to 0 after
		/// the last rep.
		/// </summary>
		private int m_iCurrentRep;
		/// <summary>
		/// Equation names of the visible outputs, in tab order; StoreOutputsForRunRep matches
		/// outputs by these names.
		/// </summary>
		private string[] m_strOutputNames;
		private int m_iNumOutputs;
		/// <summary>
		/// tabPages[i] holds gridArray[i], and both share index i with m_strOutputNames and
		/// m_OutputRepVals.
		/// </summary>
		private Syncfusion.Windows.Forms.TabBarPage[] tabPages;
		private System.ComponentModel.IContainer components;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuExportDOEPro;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuExportExcelStacked;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItem1;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItem2;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuClearReps;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuGenerateOneRep;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuGenerateAllReps;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItem3;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ChildFrameBarManager childFrameBarManager2;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar bar1;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItem4;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItem5;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItem6;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuExportExcelStacked2;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuExportDOEPro2;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuGenerateOneRep2;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuGenerateAllReps2;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem menuClearReps2;
		private Syncfusion.Windows.Forms.Grid.GridControl[] gridArray ;
		private VeldeVan.Dradevo.EvalEquation.CEvalEquation m_Eval;
 
 
		public frmDOEMain()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Must be called after construction; everything else on the form depends on the state set
		/// here.
		/// </summary>
		public void StartDOE( Form ParentForm, SimInputs Inputs, SimOutputs Outputs )
		{
			m_ParentForm = ParentForm;
			m_Inputs = Inputs;
			m_Outputs = Outputs;

			//Remove the old tabbed page
			tabBarSplitterControl1.TabBarPages.Remove( tabBarPage1 );

			// Get Number of output variables
			InitDOEForm();
			// Lets pending window messages run so the new tabs can paint before the parameter step
			// below.
			Application.DoEvents();

			// Initialize variables
			m_iCurrentRep = 0;

			// Create a Create DOE Form
			m_GetDOEParams = new CGetDOEParams( Inputs );

			// Evaluate equations
			m_Eval = new VeldeVan.Dradevo.EvalEquation.CEvalEquation( m_Inputs, m_Outputs );

			// If the parameter step did not finish, the form closes and no design is written.
			if( m_GetDOEParams.m_bComplete )
			{
				m_DOEParams = m_GetDOEParams.m_DOEParams;

				// Every output tab gets the same design layout; only the replicate values differ
				// per output.
				for( int jj = 0; jj < m_iNumOutputs; jj++ )
				{
					WriteDOEDataToSheet( jj );
				}

				//Start with all the Replicates
				System.Windows.Forms.DialogResult OkayCancelResult ;
				OkayCancelResult = System.Windows.Forms.MessageBox.Show("Would you like to generate all the replicates?" ,
					"Fill Replicates",
					System.Windows.Forms.MessageBoxButtons.YesNo,
					System.Windows.Forms.MessageBoxIcon.Question);
				if(OkayCancelResult == DialogResult.Yes)
				{
					GenerateAllReps() ;
				}
			}
			else
			{
				// Close the DOE Form
				this.Close();
			}
		}

		/// <summary>
		/// Creates N tab pages, each holding one grid docked to fill it, and replaces any earlier
		/// arrays; for example, N = 0 leaves both arrays empty.
		/// </summary>
		public void CreateTabsAndGrid( int N )
		{
			tabPages = new Syncfusion.Windows.Forms.TabBarPage[N];
			gridArray = new Syncfusion.Windows.Forms.Grid.GridControl[N];

			for( int ii = 0 ; ii < tabPages.GetLength( 0 ) ; ii++ )
			{
				//Initialize the TabBarPages.
				tabPages[ii] = new Syncfusion.Windows.Forms.TabBarPage();
				tabPages[ii].Name = "Ouput " + ii.ToString();
				tabPages[ii].SplitBars = Syncfusion.Windows.Forms.DynamicSplitBars.Vertical | Syncfusion.Windows.Forms.DynamicSplitBars.Horizontal | Syncfusion.Windows.Forms.DynamicSplitBars.Enabled;
				tabPages[ii].Text = "Ouput " + ii.ToString();
				tabPages[ii].ThemesEnabled = false;

				gridArray[ii] = new Syncfusion.Windows.Forms.Grid.GridControl();
				gridArray[ii].Dock = DockStyle.Fill;
				gridArray[ii].FillSplitterPane = true ;
				gridArray[ii].Name = "Ouput " + ii.ToString();
				gridArray[ii].Text = "Ouput " + ii.ToString();

				// Add spreadsheets to tabs, add tabs to control
				tabPages[ii].Controls.AddRange(new System.Windows.Forms.Control[]{gridArray[ii]});
				tabBarSplitterControl1.Controls.AddRange(new System.Windows.Forms.Control[]{tabPages[ii]});
			}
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
        /// Builds the splitter control and the DOE Control menu; the Export and Reps items under it
        /// are wired to the click handlers at the end of the class.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmDOEMain));
            this.tabBarSplitterControl1 = new Syncfusion.Windows.Forms.TabBarSplitterControl();
            this.tabBarPage1 = new Syncfusion.Windows.Forms.TabBarPage();
            this.parentBarItem1 = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
            this.parentBarItem2 = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
            this.menuExportDOEPro = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.menuExportExcelStacked = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.parentBarItem3 = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
            this.menuClearReps = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.menuGenerateOneRep = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.menuGenerateAllReps = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.childFrameBarManager2 = new Syncfusion.Windows.Forms.Tools.XPMenus.ChildFrameBarManager(this.components, this);
            this.bar1 = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.childFrameBarManager2, "MainMenu");
            this.parentBarItem4 = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
            this.parentBarItem5 = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
            this.menuExportDOEPro2 = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.menuExportExcelStacked2 = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.parentBarItem6 = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
            this.menuGenerateOneRep2 = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.menuGenerateAllReps2 = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.menuClearReps2 = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.tabBarSplitterControl1.SuspendLayout();
            this.childFrameBarManager2.BeginInit();
            this.SuspendLayout();
            // 
            // tabBarSplitterControl1
            // 
            this.tabBarSplitterControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                                 this.tabBarPage1});
            this.tabBarSplitterControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabBarSplitterControl1.EnabledColor = System.Drawing.SystemColors.WindowText;
            this.tabBarSplitterControl1.Name = "tabBarSplitterControl1";
            this.tabBarSplitterControl1.Size = new System.Drawing.Size(632, 368);
            this.tabBarSplitterControl1.SplitBars = Syncfusion.Windows.Forms.DynamicSplitBars.Vertical | Syncfusion.Windows.Forms.DynamicSplitBars.Horizontal | Syncfusion.Windows.Forms.DynamicSplitBars.Enabled;
            this.tabBarSplitterControl1.TabIndex = 0;
            this.tabBarSplitterControl1.Text = "tabBarSplitterControl1";
            this.tabBarSplitterControl1.ThemesEnabled = false;
            // 
            // tabBarPage1
            // 
            this.tabBarPage1.Name = "tabBarPage1";
            this.tabBarPage1.SplitBars = Syncfusion.Windows.Forms.DynamicSplitBars.Vertical | Syncfusion.Windows.Forms.DynamicSplitBars.Horizontal | Syncfusion.Windows.Forms.DynamicSplitBars.Enabled;
            this.tabBarPage1.Text = "tabBarPage1";
            this.tabBarPage1.ThemesEnabled = false;
            // 
            // parentBarItem1
            // 
            this.parentBarItem1.CategoryIndex = -1;
            this.parentBarItem1.ID = "";
            // 
            // parentBarItem2
            // 
            this.parentBarItem2.CategoryIndex = -1;
            this.parentBarItem2.ID = "";
            // 
            // menuExportDOEPro
            // 
            this.menuExportDOEPro.CategoryIndex = -1;
            this.menuExportDOEPro.ID = "";
            // 
            // menuExportExcelStacked
            // 
            this.menuExportExcelStacked.CategoryIndex = -1;
            this.menuExportExcelStacked.ID = "";
            // 
            // parentBarItem3
            // 
            this.parentBarItem3.CategoryIndex = -1;
            this.parentBarItem3.ID = "";
            // 
            // menuClearReps
            // 
            this.menuClearReps.CategoryIndex = -1;
            this.menuClearReps.ID = "";
            // 
            // menuGenerateOneRep
            // 
            this.menuGenerateOneRep.CategoryIndex = -1;
            this.menuGenerateOneRep.ID = "";
            // 
            // menuGenerateAllReps
            // 
            this.menuGenerateAllReps.CategoryIndex = -1;
            this.menuGenerateAllReps.ID = "";
            // 
            // childFrameBarManager2
            // 
            this.childFrameBarManager2.BarPositionInfo = ((System.IO.MemoryStream)(resources.GetObject("childFrameBarManager2.BarPositionInfo")));
            this.childFrameBarManager2.Bars.Add(this.bar1);
            this.childFrameBarManager2.Categories.Add("&DOE Control");
            this.childFrameBarManager2.CurrentBaseFormType = "System.Windows.Forms.Form";
            this.childFrameBarManager2.Form = this;
            this.childFrameBarManager2.ImageList = null;
            this.childFrameBarManager2.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
                                                                                                               this.parentBarItem4,
                                                                                                               this.parentBarItem5,
                                                                                                               this.parentBarItem6,
                                                                                                               this.menuExportExcelStacked2,
                                                                                                               this.menuExportDOEPro2,
                                                                                                               this.menuGenerateOneRep2,
                                                                                                               this.menuGenerateAllReps2,
                                                                                                               this.menuClearReps2});
            this.childFrameBarManager2.LargeImageList = null;
            // 
            // bar1
            // 
            this.bar1.BarName = "MainMenu";
            this.bar1.BarStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle)(((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.DockLeft | Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.DockTop)
                | Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.AllowQuickCustomize)));
            this.bar1.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
                                                                                              this.parentBarItem4});
            this.bar1.Manager = this.childFrameBarManager2;
            // 
            // parentBarItem4
            // 
            this.parentBarItem4.CategoryIndex = 0;
            this.parentBarItem4.ID = "&DOE Control";
            this.parentBarItem4.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
                                                                                                         this.parentBarItem5,
                                                                                                         this.parentBarItem6});
            this.parentBarItem4.Text = "&DOE Control";
            // 
            // parentBarItem5
            // 
            this.parentBarItem5.CategoryIndex = 0;
            this.parentBarItem5.ID = "&Export";
            this.parentBarItem5.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
                                                                                                        this.menuExportDOEPro2,
                                                                                                        this.menuExportExcelStacked2});
            this.parentBarItem5.Text = "&Export";
            // 
            // menuExportDOEPro2
            // 
            this.menuExportDOEPro2.CategoryIndex = 0;
            this.menuExportDOEPro2.ID = "&Excel (DOE PRO Format)";
            this.menuExportDOEPro2.Text = "&Excel (DOE PRO Format)";
            this.menuExportDOEPro2.Click += new System.EventHandler(this.mnuDOEPro_Click);
            // 
            // menuExportExcelStacked2
            // 
            this.menuExportExcelStacked2.CategoryIndex = 0;
            this.menuExportExcelStacked2.ID = "Excel (Stacked)";
            this.menuExportExcelStacked2.Text = "Excel (Stacked)";
            this.menuExportExcelStacked2.Click += new System.EventHandler(this.mnuExcel_Click);
            // 
            // parentBarItem6
            // 
            this.parentBarItem6.CategoryIndex = 0;
            this.parentBarItem6.ID = "&Reps";
            this.parentBarItem6.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
                                                                                                        this.menuGenerateOneRep2,
                                                                                                        this.menuGenerateAllReps2,
                                                                                                        this.menuClearReps2});
            this.parentBarItem6.Text = "&Reps";
            // 
            // menuGenerateOneRep2
            // 
            this.menuGenerateOneRep2.CategoryIndex = 0;
            this.menuGenerateOneRep2.ID = "&Generate One Rep";
            this.menuGenerateOneRep2.Text = "&Generate One Rep";
            this.menuGenerateOneRep2.Click += new System.EventHandler(this.mnuOneRep_Click);
            // 
            // menuGenerateAllReps2
            // 
            this.menuGenerateAllReps2.CategoryIndex = 0;
            this.menuGenerateAllReps2.ID = "Generate &All Reps";
            this.menuGenerateAllReps2.Text = "Generate &All Reps";
            this.menuGenerateAllReps2.Click += new System.EventHandler(this.mnuAllReps_Click);
            // 
            // menuClearReps2
            // 
            this.menuClearReps2.CategoryIndex = 0;
            this.menuClearReps2.ID = "&Clear Reps";
            this.menuClearReps2.Text = "&Clear Reps";
            this.menuClearReps2.Click += new System.EventHandler(this.mnuClearReps_Click);
            // 
            // frmDOEMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(632, 368);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.tabBarSplitterControl1});
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmDOEMain";
            this.Text = "frmDOEMain";
            this.tabBarSplitterControl1.ResumeLayout(false);
            this.childFrameBarManager2.EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Fills one replicate column for every run, setting the inputs and evaluating once per
        /// run.
        /// </summary>
        private void GenerateOneRep()
		{
			// Starting a new cycle at rep 0 reallocates m_OutputRepVals and blanks the grid, so a
			// cycle never mixes with old values.
			if( m_iCurrentRep == 0 ) ClearAllReps();

			for( int ii = 0; ii < m_DOEParams.dDesignMatrix.GetLength(0); ii++ )
			{
				SetInputsForRun( ii );
				m_Eval.EvaluateAllOutputs();
				StoreOutputsForRunRep( ii, m_iCurrentRep, m_OutputRepVals );
				WriteOutputRepToGrid( ii, m_iCurrentRep, m_OutputRepVals );

				Application.DoEvents();
			}
			m_iCurrentRep++;
			// With iNumReps = 3, calls fill columns Y1, Y2 and Y3. The fourth call starts at rep 0
			// again, so it clears everything and refills Y1.
			if( m_iCurrentRep == m_DOEParams.iNumReps ) m_iCurrentRep = 0;
		}

        /// <summary>
        /// Unlike GenerateOneRep, inputs are set once per run and the outputs are evaluated
        /// iNumReps times for that run, filling every cell.
        /// </summary>
        private void GenerateAllReps()
        {
            // Fresh storage replaces any earlier results; grid cells are overwritten rather than
            // blanked first.
            m_OutputRepVals = new OutputReps[m_iNumOutputs];

            for (int jj = 0; jj < m_iNumOutputs; jj++)
            {
                m_OutputRepVals[jj].dReps = new double[m_DOEParams.dDesignMatrix.GetLength(0), m_DOEParams.iNumReps];
            }

            for (int ii = 0; ii < m_DOEParams.dDesignMatrix.GetLength(0); ii++)
            {
                SetInputsForRun(ii);
                for (int kk = 0; kk < m_DOEParams.iNumReps; kk++)
                {
                    m_Eval.EvaluateAllOutputs();
                    StoreOutputsForRunRep(ii, kk, m_OutputRepVals);
                    WriteOutputRepToGrid(ii, kk, m_OutputRepVals);

                    Application.DoEvents();
                }
            }
            // Resetting to 0 means the next GenerateOneRep begins a new cycle by clearing these
            // results.
            m_iCurrentRep = 0;
        }

        /// <summary>
        /// Resets every output's values and blanks the replicate cells; it needs m_DOEParams and
        /// gridArray to exist already.
        /// </summary>
        private void ClearAllReps()
        {
            m_OutputRepVals = new OutputReps[m_iNumOutputs];
            m_iCurrentRep = 0;

            //Set all to 0
            for (int iOut = 0; iOut < m_iNumOutputs; iOut++)
            {
                m_OutputRepVals[iOut].dReps = new double[m_DOEParams.dDesignMatrix.GetLength(0), m_DOEParams.iNumReps];
                for (int iRow = 0; iRow < m_DOEParams.dDesignMatrix.GetLength(0); iRow++)
                {
                    for (int iRep = 0; iRep < m_DOEParams.iNumReps; iRep++)
                    {
                        m_OutputRepVals[iOut].dReps[iRow, iRep] = Double.MaxValue;
                        // Rep cells start at row 3 and column iNumMains + 3, the same layout that
                        // WriteDOEDataToSheet colours yellow.
                        this.gridArray[iOut][iRow + 3, iRep + m_DOEParams.iNumMains + 3].Text = "";
                    }
                }
            }
        }

        /// <summary>
        /// For example, with 2 main factors, run 0 and rep 0 go to row 3, column 5 of every
        /// output's grid.
        /// </summary>
        private void WriteOutputRepToGrid(int RunNum, int RepNum, OutputReps[] reps)
        {
            for (int ii = 0; ii < m_iNumOutputs; ii++)
            {
                gridArray[ii][RunNum + 3, RepNum + m_DOEParams.iNumMains + 3].Text = reps[ii].dReps[RunNum, RepNum].ToString();
                gridArray[ii][RunNum + 3, RepNum + m_DOEParams.iNumMains + 3].HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
            }
        }

        private void StoreOutputsForRunRep(int RunNum, int RepNum, OutputReps[] reps)
        {
            for (int iOut = 0; iOut < m_iNumOutputs; iOut++)
            {
                // No break, so if two outputs share a name, the last one in Controls supplies the
                // value.
                foreach (Output output in m_Outputs.Controls)
                {
                    if (m_strOutputNames[iOut] == output.m_strNameInEquation)
                    {
                        // Reads the output's current Value, so m_Eval.EvaluateAllOutputs must run
                        // before this call.
                        reps[iOut].dReps[RunNum, RepNum] = output.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Set Input values
        /// </summary>
        private void SetInputsForRun(int RunNum)
        {
            // Column ii of the design matrix belongs to the factor named strMainNamesActual[ii]; a
            // factor with no matching input changes nothing.
            for (int ii = 0; ii < m_DOEParams.iNumMains; ii++)
            {
                foreach (Input input in m_Inputs.Controls)
                {
                    if (input.m_strDisplayName == m_DOEParams.strMainNamesActual[ii])
                    {
                        input.Value = m_DOEParams.dDesignMatrix[RunNum, ii];
                        // Only the first input with a matching display name is set.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Set the DOE labels and grid info for each output
        /// </summary>
        private void WriteDOEDataToSheet(int iNumOutput)
        {
            // Set Grid Size
            this.gridArray[iNumOutput].RowCount = m_DOEParams.dDesignMatrix.GetLength(0) + 2;
            // With 2 main factors and 3 reps this gives 7 columns: Row# in 1, factors in 2 and 3,
            // an unused column 4, and Y1 to Y3 in 5 to 7.
            this.gridArray[iNumOutput].ColCount = m_DOEParams.iNumMains + m_DOEParams.iNumReps + 2;

            // Factor number row
            this.gridArray[iNumOutput][1, 1].Text = "Factor";
            // Row 1 holds the factor labels and row 2 the matching input names, so design rows
            // start at grid row 3.
            this.gridArray[iNumOutput][2, 1].Text = "Row#";
            for (int mm = 0; mm < m_DOEParams.iNumMains; mm++)
            {
                this.gridArray[iNumOutput][1, mm + 2].Text = m_DOEParams.strMainNames[mm];
                this.gridArray[iNumOutput][2, mm + 2].Text = m_DOEParams.strMainNamesActual[mm];
            }

            // Row Number Column
            for (int ii = 1; ii <= m_DOEParams.dDesignMatrix.GetLength(0); ii++)
            {
                // Run numbers are shown 1-based, so run index ii-1 sits at grid row ii+2.
                this.gridArray[iNumOutput][ii + 2, 1].Text = ii.ToString();
                this.gridArray[iNumOutput][ii + 2, 1].HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
            }

            // Set DOE matrix
            for (int jj = 0; jj < m_DOEParams.iNumMains; jj++)
            {
                for (int ii = 0; ii < m_DOEParams.dDesignMatrix.GetLength(0); ii++)
                {
                    this.gridArray[iNumOutput][ii + 3, jj + 2].Text = m_DOEParams.dDesignMatrix[ii, jj].ToString();
                    this.gridArray[iNumOutput][ii + 3, jj + 2].HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
                }
            }

            // Rep numbers
            for (int jj = 1; jj <= m_DOEParams.iNumReps; jj++)
            {
                // Header Yj lands at column iNumMains + 2 + j, which equals the zero-based rep
                // cell column iNumMains + 3 + (j-1).
                this.gridArray[iNumOutput][2, m_DOEParams.iNumMains + 2 + jj].Text = "Y" + jj.ToString();
            }

            // Set Empty rep spreadsheet
            for (int jj = 0; jj < m_DOEParams.iNumReps; jj++)
            {
                for (int ii = 0; ii < m_DOEParams.dDesignMatrix.GetLength(0); ii++)
                {
                    // Yellow marks the cells that the replicate routines fill.
                    this.gridArray[iNumOutput][ii + 3, m_DOEParams.iNumMains + 3 + jj].BackColor = Color.Yellow;
                }
            }
        }

        private void InitDOEForm()
        {
            m_iNumVisibleOutputs = 0;

            // Every item in m_Outputs.Controls is cast to Output, so any other control type there
            // throws InvalidCastException.
            foreach (object item in m_Outputs.Controls)
            {
                Output op = (Output)item;
                if (op.m_bVisible) m_iNumVisibleOutputs++;
            }
            // Only visible outputs get a tab, a name and a slot in the result arrays.
            m_iNumOutputs = m_iNumVisibleOutputs;

            m_strOutputNames = new string[m_iNumOutputs];
            CreateTabsAndGrid(m_iNumOutputs);

            int i = 0;
            // This second pass visits outputs in the same Controls order as the count, so index i
            // matches the arrays sized above.
            foreach (object item in m_Outputs.Controls)
            {
                Output op = (Output)item;
                if (op.m_bVisible)
                {
                    gridArray[i].Initialize();
                    gridArray[i].RowCount = 1;
                    gridArray[i].ColCount = 1;
                    m_strOutputNames[i] = op.m_strNameInEquation;
                    tabPages[i].Text = m_strOutputNames[i];
                    // Grids are disabled, so users view the values but do not edit them.
                    gridArray[i].Enabled = false;

                    i++;
                }
            }
            this.WindowState = FormWindowState.Maximized;
            this.Text = "DOE";
        }

        private void mnuDOEPro_Click(object sender, System.EventArgs e)
        {
            // The export object is built from the current parameters and rep values and is not
            // kept after the handler returns.
            CExportDOEPro2 ExportObj = new CExportDOEPro2(m_DOEParams, m_OutputRepVals, m_iNumOutputs, m_strOutputNames);
        }

        private void mnuExcel_Click(object sender, System.EventArgs e)
        {
            CExportExcel2 ExportObj = new CExportExcel2(m_DOEParams, m_OutputRepVals, m_iNumOutputs, m_strOutputNames);
        }

        private void mnuAllReps_Click(object sender, System.EventArgs e)
        {
            this.GenerateAllReps();
        }

        private void mnuOneRep_Click(object sender, System.EventArgs e)
        {
            this.GenerateOneRep();
        }

        private void mnuClearReps_Click(object sender, System.EventArgs e)
        {
            // Also resets m_iCurrentRep, so the next single rep fills Y1.
            this.ClearAllReps();
        }
    }
}
