/*
 * Shows a live control chart pair, with an Xbar or individuals chart above a range or moving range
 * chart, fed one measurement per StatUpdate call. Each value goes into a subgroup buffer, and each
 * subgroup it reports full is appended to both scrolling charts and to two out-of-control
 * checkers, and the Y axes are rescaled. A separate limits calculator gets the same raw values,
 * and the first time it reports limits they are drawn as lines and zone stripes, listed in the
 * side tree and handed to both checkers. After that, each full subgroup recolours flagged points
 * and refreshes the tree's out-of-control and capability branches. ResetAll rebuilds the buffers,
 * checkers and charts and drops the limits; a subgroup size change, the advanced options dialog
 * and StatClearCurrent all call it. The memorize and clear methods copy current tree text into
 * memorized nodes, which hang in the tree only while something is memorized.
 */
using System;

namespace VeldeVan.Dradevo.Statistics
{
	public class frmDualControlChart : System.Windows.Forms.Form
	{
		/// <summary>
		/// Number of points each chart's real-time buffer holds; also the flag capacity given to
		/// both checkers and the number of points ResetAll recolours.
		/// </summary>
		private const int BufferSize = 100;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Splitter splitter1;
        private System.ComponentModel.IContainer components;

		// General Controls
		bool m_bLSL;
		bool m_bUSL;
		double m_dUSL;
		double m_dLSL;
		double m_dXbarMin;
		double m_dXbarMax;
		double m_dRangeMin;
		double m_dRangeMax;
		CVarDataStore m_DataStore;
		string m_strName;
		long m_lNumPts;
		double m_dNewPoint;
		/// <summary>
		/// ResetAll replaces this object, and StatUpdate compares references to notice that a reset
		/// happened part way through an update.
		/// </summary>
		CXbarRCalcBuffer m_XbarRIndivBuffer;
		CCalcControlLimits m_CalcControlLimits;
		COutOfControlCheck m_XbarOutOfControl;
		COutOfControlCheck m_RangeOutOfControl;
		ControlLimitVals m_XbarLimitValues;
		ControlLimitVals m_RangeLimitValues;
		public int m_iSubGroupSize;
		bool b_HaveControlLimits;
        /// <summary>
        /// Count of subgroup points plotted since the last reset: 0 before the first, and it
        /// becomes the 1-based legend label nOffset+1 in AddPoint.
        /// </summary>
        double nOffset;
		/// <summary>
		/// Chart area size as a fraction of the form's width and height; the Resize handler
		/// reapplies these so the split keeps its proportion.
		/// </summary>
		float m_fChartWidthRatio;
		float m_fChartHeightRatio;
		CQualityStats m_ShortTermStats;
		/// <summary>
		/// Passed to CCalcControlLimits on every reset; only the advanced options dialog changes
		/// it.
		/// </summary>
		int m_iNumPtsBeforeControlLimits = 25;

		// Control Tree Variables
		bool bMemorizedXbarOOCNodeOnTree = false;
		/// <summary>
		/// These flags record whether the memorized nodes are attached to their parent, so repeated
		/// memorizing attaches them only once.
		/// </summary>
		bool bMemorizedStatsOnTree = false;
		bool bMemorizedCapabilityOnTree = false;
		

        private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBox1;
		private SysaVo.ChartFX.Chart chart1;
		private System.Windows.Forms.Splitter splitter2;
		private SysaVo.ChartFX.Chart chart2;
        private System.Windows.Forms.Button btnOOCXbar;
        private System.Windows.Forms.Button btnOOCRange;
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.Button btnAdvancedOptions;

		internal class TestClass : System.ComponentModel.CategoryAttribute
		{
			private		int m_NumPtsBeforeCalcLimits;

			public int Num_Points_Before_Calc_Limits
			{
				get { return m_NumPtsBeforeCalcLimits; }
				set { m_NumPtsBeforeCalcLimits = value; }
			}

			public TestClass()
			{

			}
		}

		TestClass MyTest;

		// OOC Nodes 
		System.Windows.Forms.TreeNode OutOfControlParentNode;
		/// <summary>
		/// The current nodes are attached to their parents in InitTreeStructure; the memorized ones
		/// are created there but attached only by the memorize methods.
		/// </summary>
		System.Windows.Forms.TreeNode CurrentXbarOOCNode;
		System.Windows.Forms.TreeNode CurrentRangeOOCNode;
		System.Windows.Forms.TreeNode MemorizedXbarOOCNode;
		System.Windows.Forms.TreeNode MemorizedRangeOOCNode;

		// Statistics Nodes
		System.Windows.Forms.TreeNode StatisticsParentNode;
		System.Windows.Forms.TreeNode CurrentXbarStatsNode;
		System.Windows.Forms.TreeNode CurrentRangeStatsNode;
		System.Windows.Forms.TreeNode MemorizedXbarStatsNode;
		System.Windows.Forms.TreeNode MemorizedRangeStatsNode;

		// Capability Nodes
		System.Windows.Forms.TreeNode CapabilityParentNode;
		System.Windows.Forms.TreeNode CurrentLTCapabilityNode;
		System.Windows.Forms.TreeNode CurrentSTCapabilityNode;
		System.Windows.Forms.TreeNode MemorizedLTCapabilityNode;
		System.Windows.Forms.TreeNode MemorizedSTCapabilityNode;

		/// <summary>
		/// InitializeComponent must run first because every later step touches the combo box, tree
		/// or charts. Combo entry i holds subgroup size i+1.
		/// </summary>
		public frmDualControlChart(string strName, CVarDataStore DataStore, bool HasLSL, bool HasUSL, double LSL, double USL)
		{
			// Shared constructor code
			InitializeComponent();

			// Set up test values
			MyTest = new TestClass();

			// Set up the Lsl and Usl if necessary
			m_bLSL = HasLSL;
			m_dLSL = LSL;
			m_bUSL = HasUSL;
			m_dUSL = USL;

			// Copy over DataStore Object
			m_DataStore = DataStore;
			m_strName = strName;

			this.Text = strName + " Control Chart";
			comboBox1.Items.Clear();
			comboBox1.Items.AddRange(new object[] {"1", 
												  "2",
												  "3",
												  "4",
												  "5",
												  "6",
												  "7",
												  "8",
												  "9",
												  "10",
												  "11",
												  "12",
												  "13",
												  "14",
												  "15",
												  "16",
												  "17",
												  "18",
												  "19",
												  "20"});
			// Moving the selection from none to 0 raises SelectedIndexChanged, which runs ResetAll
			// before InitTreeStructure has built the tree.
			comboBox1.SelectedIndex = 0;

			InitTreeStructure();

			// Setup default combobox index
			comboBox1.SelectedIndex = 0;

			// Reset all stuff
			ResetAll();

			// Save Chart Ratios
			m_fChartWidthRatio = 0.7f;
			m_fChartHeightRatio = 0.5f;
		}

		/// <summary>
		/// Creates no controls and sets no fields, so the charts, tree and buffers stay null with
		/// this constructor.
		/// </summary>
		public frmDualControlChart()
		{
		}

		/// <summary>
		/// Restarts charting from nothing: subgroup size is the combo index plus one (index 4 gives
		/// n=5), and every buffer and checker is rebuilt so no earlier data survives.
		/// b_HaveControlLimits is cleared, so ScaleChart ignores the old limit values until new
		/// ones are calculated. OOC nodes are null-checked because the combo event can call this
		/// before InitTreeStructure. The stats and capability branches are not cleared here;
		/// StatClearCurrent does that.
		/// </summary>
		void ResetAll()
		{
			// Set num data points in subgroup
			m_iSubGroupSize = comboBox1.SelectedIndex + 1;

			// Initialize the Charts
			SetupCharts();
			
			// Initialize main member variables
			nOffset = 0.0;
			// A new instance, so a StatUpdate still running over the old one sees the reference
			// change and stops.
			m_XbarRIndivBuffer = new CXbarRCalcBuffer(m_iSubGroupSize);
			m_CalcControlLimits = new CCalcControlLimits(m_iSubGroupSize, m_iNumPtsBeforeControlLimits);
			m_XbarOutOfControl = new COutOfControlCheck(BufferSize, true);
			m_RangeOutOfControl = new COutOfControlCheck(BufferSize, false);
			m_ShortTermStats = new CQualityStats(m_bLSL, m_bUSL, m_dLSL, m_dUSL);

			// Initialize some flags and variables
			b_HaveControlLimits = false;

			// Update titles
			if(m_iSubGroupSize == 1)
			{
				((SysaVo.ChartFX.Title)chart1.Titles[0]).Text = "Individuals Chart";
				((SysaVo.ChartFX.Title)chart2.Titles[0]).Text = "Moving Range Chart";
			}
			else
			{
				((SysaVo.ChartFX.Title)chart1.Titles[0]).Text = "Xbar Chart (n=" + m_iSubGroupSize.ToString() + ")";
			    ((SysaVo.ChartFX.Title)chart2.Titles[0]).Text = "Range Chart (n=" + m_iSubGroupSize.ToString() + ")";
			}

			// Reset point colors to the series color
			for(int i=0; i<BufferSize; i++)
			{
				// Undoes red out-of-control colouring left on any of the BufferSize points by the
				// previous run.
				chart1.Point[0,i].Color = ((SysaVo.ChartFX.PointAttributes)chart1.Series[0]).Color;
				chart2.Point[0,i].Color = ((SysaVo.ChartFX.PointAttributes)chart2.Series[0]).Color;
			}

			// Setup Y-Max and Mins
			((SysaVo.ChartFX.AxisBase)chart1.AxisY).Min = 100;
			((SysaVo.ChartFX.AxisBase)chart1.AxisY).Max = 100;
			((SysaVo.ChartFX.AxisBase)chart2.AxisY).Min = 0;
			((SysaVo.ChartFX.AxisBase)chart2.AxisY).Max = 0;
			this.chart1.AxisY.AutoScale = true;
			this.chart2.AxisY.AutoScale = true;

			// Clear OOC Nodes
			if(CurrentXbarOOCNode != null)
                CurrentXbarOOCNode.Nodes.Clear();
			if(CurrentRangeOOCNode != null)
				CurrentRangeOOCNode.Nodes.Clear();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(VeldeVan.Dradevo.Statistics.frmDualControlChart));
			this.panel1 = new System.Windows.Forms.Panel();
			this.chart2 = new SysaVo.ChartFX.Chart();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.chart1 = new SysaVo.ChartFX.Chart();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel2 = new System.Windows.Forms.Panel();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.btnAdvancedOptions = new System.Windows.Forms.Button();
			this.btnOOCRange = new System.Windows.Forms.Button();
			this.btnOOCXbar = new System.Windows.Forms.Button();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.chart2,
																				 this.splitter2,
																				 this.chart1});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(709, 700);
			this.panel1.TabIndex = 0;
			// 
			// chart2
			// 
			this.chart2.AllowEdit = false;
			this.chart2.ContextMenus = false;
			this.chart2.DesignTimeData = "C:\\Program Files\\ChartFX for .NET\\Wizard\\MulltiSeries.txt";
			this.chart2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chart2.Gallery = SysaVo.ChartFX.Gallery.Lines;
			this.chart2.Location = new System.Drawing.Point(0, 310);
			this.chart2.MarkerSize = ((short)(4));
			this.chart2.Name = "chart2";
			this.chart2.NSeries = 3;
			this.chart2.NValues = 10;
			this.chart2.Size = new System.Drawing.Size(709, 390);
			this.chart2.TabIndex = 2;
			// 
			// splitter2
			// 
			this.splitter2.Cursor = System.Windows.Forms.Cursors.HSplit;
			this.splitter2.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter2.Location = new System.Drawing.Point(0, 300);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(709, 10);
			this.splitter2.TabIndex = 1;
			this.splitter2.TabStop = false;
			// 
			// chart1
			// 
			this.chart1.AllowEdit = false;
			this.chart1.ContextMenus = false;
			this.chart1.DesignTimeData = "C:\\Program Files\\ChartFX for .NET\\Wizard\\MulltiSeries.txt";
			this.chart1.Dock = System.Windows.Forms.DockStyle.Top;
			this.chart1.Gallery = SysaVo.ChartFX.Gallery.Lines;
			this.chart1.MarkerSize = ((short)(4));
			this.chart1.Name = "chart1";
			this.chart1.NSeries = 3;
			this.chart1.NValues = 10;
			this.chart1.Size = new System.Drawing.Size(709, 300);
			this.chart1.TabIndex = 0;
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(709, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(10, 700);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
			// 
			// panel2
			// 
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.treeView1,
																				 this.btnAdvancedOptions,
																				 this.btnOOCRange,
																				 this.btnOOCXbar,
																				 this.comboBox1,
																				 this.label1});
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(719, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(223, 700);
			this.panel2.TabIndex = 2;
			// 
			// treeView1
			// 
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.ImageIndex = -1;
			this.treeView1.Location = new System.Drawing.Point(0, 143);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = -1;
			this.treeView1.Size = new System.Drawing.Size(223, 557);
			this.treeView1.TabIndex = 5;
			// 
			// btnAdvancedOptions
			// 
			this.btnAdvancedOptions.Dock = System.Windows.Forms.DockStyle.Top;
			this.btnAdvancedOptions.Location = new System.Drawing.Point(0, 113);
			this.btnAdvancedOptions.Name = "btnAdvancedOptions";
			this.btnAdvancedOptions.Size = new System.Drawing.Size(223, 30);
			this.btnAdvancedOptions.TabIndex = 4;
			this.btnAdvancedOptions.Text = "Advanced Options";
			this.btnAdvancedOptions.Click += new System.EventHandler(this.btnAdvancedOptions_Click);
			// 
			// btnOOCRange
			// 
			this.btnOOCRange.Dock = System.Windows.Forms.DockStyle.Top;
			this.btnOOCRange.Location = new System.Drawing.Point(0, 82);
			this.btnOOCRange.Name = "btnOOCRange";
			this.btnOOCRange.Size = new System.Drawing.Size(223, 31);
			this.btnOOCRange.TabIndex = 3;
			this.btnOOCRange.Text = "Customize Range OOC";
			this.btnOOCRange.Click += new System.EventHandler(this.btnOOCRange_Click);
			// 
			// btnOOCXbar
			// 
			this.btnOOCXbar.Dock = System.Windows.Forms.DockStyle.Top;
			this.btnOOCXbar.Location = new System.Drawing.Point(0, 52);
			this.btnOOCXbar.Name = "btnOOCXbar";
			this.btnOOCXbar.Size = new System.Drawing.Size(223, 30);
			this.btnOOCXbar.TabIndex = 2;
			this.btnOOCXbar.Text = "Customize Xbar OOC";
			this.btnOOCXbar.Click += new System.EventHandler(this.btnOOCXbar_Click);
			// 
			// comboBox1
			// 
			this.comboBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.comboBox1.Location = new System.Drawing.Point(0, 31);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(223, 21);
			this.comboBox1.TabIndex = 1;
			this.comboBox1.Text = "comboBox1";
			this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(223, 31);
			this.label1.TabIndex = 0;
			this.label1.Text = "Sub Group Size";
			// 
			// frmDualControlChart
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(942, 700);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel2,
																		  this.splitter1,
																		  this.panel1});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmDualControlChart";
			this.Text = "frmDualControlChart";
			this.Resize += new System.EventHandler(this.frmDualControlChart_Resize);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion






		/// <summary>
		/// Takes one new measurement. N is stored in m_lNumPts. QualityStats is shown as the
		/// long-term capability text once limits exist. Charts, checkers and axes change only on
		/// calls where the buffer reports a full subgroup. Limits are calculated at most once per
		/// reset.
		/// </summary>
		public void StatUpdate( long N, double NewPoint, string[] QualityStats )
		{
			try
			{
				// Save current values
				m_lNumPts = N;
				m_dNewPoint = NewPoint;
				// AddPoint calls Application.DoEvents, which can run a handler that calls
				// ResetAll; holding the old reference lets the update stop instead of mixing old
				// values into the new run.
				CXbarRCalcBuffer CurrentBuffer = m_XbarRIndivBuffer;
				m_XbarRIndivBuffer.Add(NewPoint);
				
				// check if new xbar and range and display them
				if( (m_XbarRIndivBuffer.FullSubGroup) )
				{
					// With subgroup size 1 every call reaches here; with larger sizes only the
					// calls where FullSubGroup is true do.
					double Xbar = m_XbarRIndivBuffer.SubGroupMean;
					double Range = m_XbarRIndivBuffer.SubGroupRange;
					AddPoint(ref chart1, true, Xbar);
					// The Xbar point is already on chart1, but if a reset ran during AddPoint the
					// range point and checker updates are skipped.
					if(!object.ReferenceEquals(CurrentBuffer, m_XbarRIndivBuffer))
						return;
					// A range of -1.0 is plotted as an empty slot with no value written, so the
					// line shows a gap. It is left out of the range out-of-control checker too.
					if(Range == -1.0) 
						AddPoint(ref chart2, false, Range);
					else
						AddPoint(ref chart2, true, Range);
					if(!object.ReferenceEquals(CurrentBuffer, m_XbarRIndivBuffer))
						return;
					// The checkers receive values in the same order as the charts, so their flag
					// arrays line up with chart points for ColorPointsInChart.
					m_XbarOutOfControl.Add(Xbar);
					if(Range != -1.0)
						m_RangeOutOfControl.Add(Range);

					// nOffset+1 is 1 for the first subgroup after a reset, which restarts min and
					// max there; after that they span every subgroup since the reset, not just the
					// visible ones.
					UpdateMinAndMax(Xbar, (int)nOffset + 1, ref m_dXbarMin, ref m_dXbarMax);
					UpdateMinAndMax(Range, (int)nOffset + 1, ref m_dRangeMin, ref m_dRangeMax);
					// Limit values are passed every time but are used only once
					// b_HaveControlLimits is true.
					ScaleChart(chart1, false, b_HaveControlLimits, m_dXbarMin, m_dXbarMax, m_XbarLimitValues.dLCL, m_XbarLimitValues.dUCL, m_XbarLimitValues.dCenter);
					ScaleChart(chart2, true, b_HaveControlLimits, m_dRangeMin, m_dRangeMax, m_RangeLimitValues.dLCL, m_RangeLimitValues.dUCL, m_RangeLimitValues.dCenter);
					// Incremented after plotting, so the point just added carries legend label
					// nOffset+1 from before this step.
					nOffset ++;
				}

				// Check for control limits -- add to buffer first
				m_CalcControlLimits.Add(NewPoint);

				// The calculator sees every raw value, not subgroup means. The non-short-circuit &
				// evaluates HasControlLimits each call, but the block runs only once per reset
				// because the flag is then set.
				if( !b_HaveControlLimits & m_CalcControlLimits.HasControlLimits )
				{
					// Calc Control Limits for later use
					m_CalcControlLimits.CalculateControlLimits(out m_XbarLimitValues, out m_RangeLimitValues);

					//Update chart
					AddControlLimitsToChart(chart1, m_XbarLimitValues, true, true);
					// Both charts get solid limit lines and six zone stripes, since both flags are
					// passed as true.
					AddControlLimitsToChart(chart2, m_RangeLimitValues, true, true);

					// Update Tree Stats
					TreeUpdateStats(m_XbarLimitValues, m_RangeLimitValues);

					// Set flags
					m_XbarOutOfControl.SetControlLimits(m_XbarLimitValues);
					// The checkers get limits only after the chart and tree show them; from now on
					// their flags and strings drive the colouring and OOC tree.
					m_RangeOutOfControl.SetControlLimits(m_RangeLimitValues);
					b_HaveControlLimits = true;
				}


				// Check for OOC if limits have been established
				if( b_HaveControlLimits & m_XbarRIndivBuffer.FullSubGroup )
				{
					// Xbar flags map from chart point 0 with no shift.
					ColorPointsInChart(chart1, m_XbarOutOfControl.OutOfControlArray, System.Drawing.Color.Red, 0);
					// While the first individual's empty slot is still plotted as point 0, the
					// range checker's flags (which leave it out) start at point 1.
					ColorPointsInChart(chart2, m_RangeOutOfControl.OutOfControlArray, System.Drawing.Color.Red, (m_iSubGroupSize == 1 && nOffset <= BufferSize) ? 1 : 0);

					// Update Tree
					TreeUpdateOOC(m_XbarOutOfControl.OutOfControlString, m_RangeOutOfControl.OutOfControlString);

					// Update capability tree
					double ShortTermSigma = m_XbarRIndivBuffer.ShortTermSigma;
					double GrandAverage = m_XbarRIndivBuffer.GrandAverage;
					// Short-term capability comes from the buffer's sigma and grand average over
					// nOffset subgroups, already counting the one just plotted; long-term text is
					// the caller's QualityStats array, shown as given.
					string[] ShortTermInfo = m_ShortTermStats.GetQualityString((int)nOffset, GrandAverage, ShortTermSigma, false);
					TreeUpdateCapability(QualityStats, ShortTermInfo);

				}
			}
			catch(Exception E)
			{
				// Any failure is written to the console and the rest of this update is dropped;
				// state already changed is kept.
				System.Console.WriteLine( E.ToString() );
			}
		}

		/// <summary>
		/// Copies the text of every current tree entry into the memorized branches, so later
		/// updates to the current nodes leave the copy unchanged.
		/// </summary>
		public void StatMemorizeCurrent()
		{
			TreeMemorizeCurrentOOC();
			TreeMemorizeCurrentStats();
			TreeMemorizeCurrentCapability();
		}

		/// <summary>
		/// Detaches and empties all memorized branches; the node objects are kept for the next
		/// memorize.
		/// </summary>
		public void StatClearMemorized()
		{
			TreeClearMemorizedOOC();
			TreeClearMemorizedStats();
			TreeClearMemorizedCapability();
		}
		
		/// <summary>
		/// Clears the current tree branches, then restarts charts, buffers and checkers through
		/// ResetAll.
		/// </summary>
		public void StatClearCurrent()
		{
			TreeClearCurrentOOC();
			TreeClearCurrentStats();
			TreeClearCurrentCapability();
			ResetAll();
		}


		// PRIVATE FUNCTIONS =================================================================================================================
		private void ScaleChart(SysaVo.ChartFX.Chart chart, bool bIsRangeChart, bool bHasControlLimits, double Min, double Max, double LCL, double UCL, double Center)
		{
			// Pads the data span by 10% each side: min 9 and max 11 give 8.8 to 11.2. If every
			// point is equal and there are no limits, both bounds come out equal.
			double m_dMin = Min - (Max - Min) * 0.1;
			double m_dMax = Max + (Max - Min) * 0.1;
			if(bHasControlLimits)
			{
				// Widens the axis to show the limits plus 20% of their distance from center: UCL
				// 12, center 10 gives a maximum of at least 12.4, and LCL 8 gives a minimum of at
				// most 7.6.
				if(UCL + (UCL - Center)*0.2 > m_dMax)
					m_dMax = UCL + (UCL - Center)*0.2;
				if(LCL - (Center - LCL)*0.2 < m_dMin)
					m_dMin = LCL - (Center - LCL)*0.2;
			}
			// A range chart always starts at zero, whatever the data or LCL.
			if(bIsRangeChart)
				m_dMin = 0.0;
			((SysaVo.ChartFX.AxisBase)chart.AxisY).Min = m_dMin;
			((SysaVo.ChartFX.AxisBase)chart.AxisY).Max = m_dMax;

		}

		/// <summary>
		/// N equal to 1 starts a new run, so min and max restart from that point and earlier values
		/// are ignored.
		/// </summary>
		private void UpdateMinAndMax(double NewPoint, int N, ref double Min, ref double Max)
		{
			if(N==1)
			{
				Min = NewPoint;
				Max = NewPoint;
			}
			else
			{
				if(NewPoint < Min)
					Min = NewPoint;
				if(NewPoint > Max)
					Max = NewPoint;
			}
		}

		private void ColorPointsInChart(SysaVo.ChartFX.Chart chart, bool[] Points, System.Drawing.Color color, int iFirstPoint)
		{
			// Each entry maps to the chart point iFirstPoint further on. Entries that are not
			// flagged are returned to the series colour, so earlier marks disappear when they
			// scroll off.
			for(int i=iFirstPoint; i<Points.GetLength(0); i++)
			{
				// With iFirstPoint 1 and 100 flags, chart points 1 to 99 take flags 0 to 98, and
				// chart point 0 keeps its colour.
				if(Points[i - iFirstPoint])
				{
					chart.Point[0,i].Color = color;
				}
				else
				{
					chart.Point[0,i].Color = ((SysaVo.ChartFX.PointAttributes)chart.Series[0]).Color;
				}
			}
		}

		private void AddControlLimitsToChart(SysaVo.ChartFX.Chart In_Chart, ControlLimitVals In_Limits, bool bUseStripes, bool bAddZones)
		{
			if(bUseStripes)
			{
				// Setup Control Lines
				SysaVo.ChartFX.ConstantLine UCLLine = In_Chart.ConstantLines[0];
				// "0.0###" gives at least one decimal and at most four, so 12 becomes "12.0" and
				// 3.14159 becomes "3.1416".
				AddHorizontalLine(UCLLine, In_Limits.dUCL, System.Drawing.Color.LightGray, "UCL = " + In_Limits.dUCL.ToString("0.0###"), 1);
				SysaVo.ChartFX.ConstantLine LCLLine = In_Chart.ConstantLines[1];
				AddHorizontalLine(LCLLine, In_Limits.dLCL, System.Drawing.Color.LightGray, "LCL = " + In_Limits.dLCL.ToString("0.0###"), 1);
				SysaVo.ChartFX.ConstantLine CenterLine = In_Chart.ConstantLines[2];
				AddHorizontalLine(CenterLine, In_Limits.dCenter, System.Drawing.Color.Black, "Center = " + In_Limits.dCenter.ToString("0.0###"), 2);

				// Setup Stripes
				if(bAddZones)
				{
					// Six bands, mirrored about the center: green from center to the BC edge, blue
					// tint from BC to AB, and red tint from AB to the control limit.
					SysaVo.ChartFX.Stripe CtoBUpperStripe = In_Chart.Stripes[0];
					AddHorizontalStripe(CtoBUpperStripe, In_Limits.dCenter, In_Limits.UprZoneBC, System.Drawing.Color.LightGreen);
					SysaVo.ChartFX.Stripe BtoAUpperStripe = In_Chart.Stripes[1];
					AddHorizontalStripe(BtoAUpperStripe, In_Limits.UprZoneBC, In_Limits.UprZoneAB, System.Drawing.Color.FromArgb(184,197,255));
					SysaVo.ChartFX.Stripe AtoUCLUpperStripe = In_Chart.Stripes[2];
					AddHorizontalStripe(AtoUCLUpperStripe, In_Limits.UprZoneAB, In_Limits.dUCL, System.Drawing.Color.FromArgb(255,184,185));
					SysaVo.ChartFX.Stripe CtoBLowerStripe = In_Chart.Stripes[3];
					AddHorizontalStripe(CtoBLowerStripe, In_Limits.dCenter, In_Limits.LwrZoneBC, System.Drawing.Color.LightGreen);
					SysaVo.ChartFX.Stripe BtoALowerStripe = In_Chart.Stripes[4];
					AddHorizontalStripe(BtoALowerStripe, In_Limits.LwrZoneBC, In_Limits.LwrZoneAB, System.Drawing.Color.FromArgb(184,197,255));
					SysaVo.ChartFX.Stripe AtoLCLLowerStripe = In_Chart.Stripes[5];
					AddHorizontalStripe(AtoLCLLowerStripe, In_Limits.LwrZoneAB, In_Limits.dLCL, System.Drawing.Color.FromArgb(255,184,185));
				}
				else
				{
					// Without zones, one green band runs from center to each limit, and only
					// stripes 0 and 1 are set.
					SysaVo.ChartFX.Stripe CtoBUpperStripe = In_Chart.Stripes[0];
					AddHorizontalStripe(CtoBUpperStripe, In_Limits.dCenter, In_Limits.dUCL, System.Drawing.Color.LightGreen);
					SysaVo.ChartFX.Stripe CtoBLowerStripe = In_Chart.Stripes[1];
					AddHorizontalStripe(CtoBLowerStripe, In_Limits.dCenter, In_Limits.dLCL, System.Drawing.Color.LightGreen);
				}
			}
			else
			{
				// Setup Control Lines
				SysaVo.ChartFX.ConstantLine UCLLine = In_Chart.ConstantLines[0];
				// Line mode draws UCL and LCL in red at width 2, instead of the light gray width-1
				// lines used with stripes.
				AddHorizontalLine(UCLLine, In_Limits.dUCL, System.Drawing.Color.Red, "UCL = " + In_Limits.dUCL.ToString("0.0###"), 2);
				SysaVo.ChartFX.ConstantLine LCLLine = In_Chart.ConstantLines[1];
				AddHorizontalLine(LCLLine, In_Limits.dLCL, System.Drawing.Color.Red, "LCL = " + In_Limits.dLCL.ToString("0.0###"), 2);
				SysaVo.ChartFX.ConstantLine CenterLine = In_Chart.ConstantLines[2];
				AddHorizontalLine(CenterLine, In_Limits.dCenter, System.Drawing.Color.Black, "Center = " + In_Limits.dCenter.ToString("0.0###"), 2);

				// Setup Lines
				if(bAddZones)
				{
					// Lines
					SysaVo.ChartFX.ConstantLine BCLine = In_Chart.ConstantLines[3];
					AddHorizontalLine(BCLine, In_Limits.UprZoneAB, System.Drawing.Color.LightGray, "", 1);
					SysaVo.ChartFX.ConstantLine CALine = In_Chart.ConstantLines[4];
					AddHorizontalLine(CALine, In_Limits.UprZoneBC, System.Drawing.Color.LightGray, "", 1);
					SysaVo.ChartFX.ConstantLine BCLine2 = In_Chart.ConstantLines[5];
					AddHorizontalLine(BCLine2, In_Limits.LwrZoneAB, System.Drawing.Color.LightGray, "", 1);
					SysaVo.ChartFX.ConstantLine CALine2 = In_Chart.ConstantLines[6];
					AddHorizontalLine(CALine2, In_Limits.LwrZoneBC, System.Drawing.Color.LightGray, "", 1);
				}
			}
		}

		/// <summary>
		/// Puts a solid line on the Y axis at Value, with the given colour, width and label.
		/// </summary>
		private void AddHorizontalLine(SysaVo.ChartFX.ConstantLine In_Line, double Value, System.Drawing.Color In_Color, string Text, int Width)
		{
			In_Line.Value = Value;
			((SysaVo.ChartFX.Line)In_Line).Color = In_Color;
			In_Line.Axis = SysaVo.ChartFX.AxisItem.Y;
			In_Line.Text = Text;
			((SysaVo.ChartFX.Line)In_Line).Width = Width;
			((SysaVo.ChartFX.Line)In_Line).Style = System.Drawing.Drawing2D.DashStyle.Solid;
		}

		private void AddHorizontalStripe(SysaVo.ChartFX.Stripe In_Stripe, double From, double To, System.Drawing.Color In_Color)
		{
			In_Stripe.From = From;
			In_Stripe.To = To;
			In_Stripe.Color = In_Color;
			In_Stripe.Axis = SysaVo.ChartFX.AxisItem.Y;
		}

		/// <summary>
		/// Appends one point to series 0. When bHasPoint is false, no value is written, and because
		/// SetupCharts sets TransparentPointWhenEmpty, the slot shows as a gap.
		/// </summary>
		void AddPoint( ref SysaVo.ChartFX.Chart InChart, bool bHasPoint, double NewPoint)
		{
			// On the point that arrives when BufferSize points are already plotted (the 101st),
			// LoopPos is dropped from the real-time style, leaving only NoWaitArrow, and the chart
			// is refreshed.
			if(nOffset == BufferSize)
			{
				InChart.RealTimeSettings.Style = SysaVo.ChartFX.RealTimeStyle.NoWaitArrow;
				InChart.Refresh();
			}

			SysaVo.ChartFX.COD tempCod;
			tempCod = SysaVo.ChartFX.COD.Values | SysaVo.ChartFX.COD.RealTime;
			tempCod |= SysaVo.ChartFX.COD.ScrollLegend;

			InChart.OpenData(SysaVo.ChartFX.COD.Values | SysaVo.ChartFX.COD.AddPoints, 1, 1);
			if(bHasPoint)
			{
				// Only the one new slot opened with AddPoints is written; earlier values stay as
				// they are.
				InChart.Value[0,0] = NewPoint;
			}
			// The legend shows the subgroup's 1-based count since reset, so labels keep counting
			// after the buffer starts scrolling.
			InChart.Legend[0] = ((nOffset+1).ToString());
			
			// The close code adds RealTime and ScrollLegend to Values.
			InChart.CloseData(tempCod);

			// Lets the form repaint and handle input between points, which is why StatUpdate
			// checks afterwards whether a reset happened.
			System.Windows.Forms.Application.DoEvents();
		}

		/// <summary>
		/// Empties both charts and removes all limit lines and stripes, then gives each chart a
		/// BufferSize-point real-time buffer with numbered legends. Both charts get the same
		/// settings, except that chart1's Y grid is made transparent.
		/// </summary>
		void SetupCharts()
		{

			// Setup X-Chart
			chart1.Stripes.Clear();
			chart1.ConstantLines.Clear();
			chart1.AxisY.Grid.Color = System.Drawing.Color.Transparent;
			chart1.RealTimeSettings.BufferSize = BufferSize;
			// Remove clears earlier values, and AllocHidden reserves BufferSize hidden slots for
			// the real-time points to fill.
			chart1.OpenData(SysaVo.ChartFX.COD.Values | SysaVo.ChartFX.COD.AllocHidden | SysaVo.ChartFX.COD.Remove, 1, BufferSize);
			for(int i=0; i<(BufferSize - 1); i++)
			{
				chart1.Legend[i] = (i+1).ToString();
			}
			chart1.CloseData(SysaVo.ChartFX.COD.Values);
			this.chart1.AxisY.AutoScale = true;
			// These flags, with the empty-point handling in AddPoint, let an empty range slot show
			// as a gap.
			this.chart1.TypeMask |= SysaVo.ChartFX.ChartType.TransparentPointsOff;
			this.chart1.TypeEx |= SysaVo.ChartFX.ChartTypeEx.TransparentPointWhenEmpty;
			// LoopPos and NoWaitArrow apply until AddPoint drops LoopPos once the buffer
			// overflows.
			this.chart1.RealTimeSettings.Style = SysaVo.ChartFX.RealTimeStyle.LoopPos | SysaVo.ChartFX.RealTimeStyle.NoWaitArrow;

			// Setup Range Chart
			chart2.Stripes.Clear();
			chart2.ConstantLines.Clear();
			chart2.RealTimeSettings.BufferSize = BufferSize;
			chart2.OpenData(SysaVo.ChartFX.COD.Values | SysaVo.ChartFX.COD.AllocHidden | SysaVo.ChartFX.COD.Remove, 1, BufferSize);
			for(int i=0; i<(BufferSize - 1); i++)
			{
				chart2.Legend[i] = (i+1).ToString();
			}
			chart2.CloseData(SysaVo.ChartFX.COD.Values);
			this.chart2.AxisY.AutoScale = true;
			this.chart2.TypeMask |= SysaVo.ChartFX.ChartType.TransparentPointsOff;
			this.chart2.TypeEx |= SysaVo.ChartFX.ChartTypeEx.TransparentPointWhenEmpty;
			this.chart2.RealTimeSettings.Style = SysaVo.ChartFX.RealTimeStyle.LoopPos | SysaVo.ChartFX.RealTimeStyle.NoWaitArrow;

			// Init general variables
			this.nOffset = 0.0;
		}

		// General Maintenace and UI commands

		private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// nOffset is only ever set to 0 or incremented, so every change of subgroup size
			// restarts the charts and discards plotted points and limits.
			if(nOffset >= 0)
			{
				ResetAll();
			}
		}


		/// <summary>
		/// Ratio times the form's outer width gives the splitter position, truncated: 0.7 on a
		/// 1000-pixel form gives 700.
		/// </summary>
		private void SetChartWidth(float In_fChartWidthRatio)
		{
			int Width = (int)(In_fChartWidthRatio * this.Width);
			this.splitter1.SplitPosition = Width;
			m_fChartWidthRatio = In_fChartWidthRatio;
		}

		private void SetChartHeight(float In_fChartHeightRatio)
		{
			int Height = (int)(In_fChartHeightRatio * this.Height);
			this.splitter2.SplitPosition = Height;
			m_fChartHeightRatio = In_fChartHeightRatio;
		}

		/// <summary>
		/// Records the user's new split as chart width over form width, so a later Resize keeps
		/// that proportion instead of the 0.7 default.
		/// </summary>
		private void splitter1_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			m_fChartWidthRatio = this.chart1.Width;
			m_fChartWidthRatio = m_fChartWidthRatio / (float)this.Width;
			
		}

		private void splitter2_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			m_fChartHeightRatio = this.chart1.Height;
			m_fChartHeightRatio = m_fChartHeightRatio / (float)this.Height;
		}

		/// <summary>
		/// Reapplies both stored ratios against the new form size.
		/// </summary>
		private void frmDualControlChart_Resize(object sender, System.EventArgs e)
		{
			SetChartWidth(m_fChartWidthRatio);
			SetChartHeight(m_fChartHeightRatio);
		}

		// SPC Tree Functions

		private void InitTreeStructure()
		{
			// Builds three top-level branches, Capability, Control Limits and Out of Control
			// Conditions, each holding its two current nodes. Failures are logged and leave the
			// tree partly built.
			try
			{
				// Setup Parent Node
				CapabilityParentNode = new System.Windows.Forms.TreeNode();
				CapabilityParentNode.Text = "Capability";
				treeView1.Nodes.Add(CapabilityParentNode);
				
				// Current Capability
				CurrentLTCapabilityNode = new System.Windows.Forms.TreeNode();
				CurrentLTCapabilityNode.Text = "Current Long Term";
				CapabilityParentNode.Nodes.Add(CurrentLTCapabilityNode);
				CurrentSTCapabilityNode = new System.Windows.Forms.TreeNode();
				CurrentSTCapabilityNode.Text = "Current Short Term";
				CapabilityParentNode.Nodes.Add(CurrentSTCapabilityNode);
				// Memorized Capability
				MemorizedLTCapabilityNode = new System.Windows.Forms.TreeNode();
				// The memorized nodes get their text now but stay detached until the first
				// memorize.
				MemorizedLTCapabilityNode.Text = "Memorized Long Term";
				MemorizedSTCapabilityNode = new System.Windows.Forms.TreeNode();
				MemorizedSTCapabilityNode.Text = "Memorized Short Term";
				
				// Setup Parent Node
				StatisticsParentNode = new System.Windows.Forms.TreeNode();
				StatisticsParentNode.Text = "Control Limits";
				treeView1.Nodes.Add(StatisticsParentNode);
				
				// Current Statistics
				CurrentXbarStatsNode = new System.Windows.Forms.TreeNode();
				CurrentXbarStatsNode.Text = "Current X/Xbar Limits";
				StatisticsParentNode.Nodes.Add(CurrentXbarStatsNode);
				CurrentRangeStatsNode = new System.Windows.Forms.TreeNode();
				CurrentRangeStatsNode.Text = "Current Range Limits";
				StatisticsParentNode.Nodes.Add(CurrentRangeStatsNode);
				// Memorized Statistics
				MemorizedXbarStatsNode = new System.Windows.Forms.TreeNode();
				MemorizedXbarStatsNode.Text = "Memorized X/Xbar Limits";
				MemorizedRangeStatsNode = new System.Windows.Forms.TreeNode();
				MemorizedRangeStatsNode.Text = "Memorized Range Limits";
				
				// Setup Parent Node
				OutOfControlParentNode = new System.Windows.Forms.TreeNode();
				OutOfControlParentNode.Text = "Out of Control Conditions";
				treeView1.Nodes.Add(OutOfControlParentNode);
				
				// Current OOC
				CurrentXbarOOCNode = new System.Windows.Forms.TreeNode();
				CurrentXbarOOCNode.Text = "Current Xbar";
				OutOfControlParentNode.Nodes.Add(CurrentXbarOOCNode);
				CurrentRangeOOCNode = new System.Windows.Forms.TreeNode();
				CurrentRangeOOCNode.Text = "Current Range";
				OutOfControlParentNode.Nodes.Add(CurrentRangeOOCNode);
				// Memorized OOC
				MemorizedXbarOOCNode = new System.Windows.Forms.TreeNode();
				MemorizedXbarOOCNode.Text = "Memorized Xbar Data";
				MemorizedRangeOOCNode = new System.Windows.Forms.TreeNode();
				MemorizedRangeOOCNode.Text = "Memorized Range Data";

				// ExpandAll runs while only the current nodes exist; memorized nodes added later
				// are not expanded here.
				treeView1.ExpandAll();
				treeView1.Update();
			}
			catch(Exception E)
			{
				System.Console.WriteLine( E.ToString() );
			}
		}

		// STATISTICS FUNCTIONS

		private void TreeUpdateStats(ControlLimitVals XbarLimits, ControlLimitVals RangeLimits)
		{
			// Replaces the current limit entries with UCL, Center and LCL for each chart, in the
			// same format as the chart labels. BeginUpdate and EndUpdate keep the tree from
			// redrawing between the clear and the adds.
			try
			{
				treeView1.BeginUpdate();
				CurrentXbarStatsNode.Nodes.Clear();
				CurrentRangeStatsNode.Nodes.Clear();
				
				CurrentXbarStatsNode.Nodes.Add("UCL = " + XbarLimits.dUCL.ToString("0.0###"));
				CurrentXbarStatsNode.Nodes.Add("Center = " + XbarLimits.dCenter.ToString("0.0###"));
				CurrentXbarStatsNode.Nodes.Add("LCL = " + XbarLimits.dLCL.ToString("0.0###"));
				
				CurrentRangeStatsNode.Nodes.Add("UCL = " + RangeLimits.dUCL.ToString("0.0###"));
				CurrentRangeStatsNode.Nodes.Add("Center = " + RangeLimits.dCenter.ToString("0.0###"));
				CurrentRangeStatsNode.Nodes.Add("LCL = " + RangeLimits.dLCL.ToString("0.0###"));
				treeView1.EndUpdate();
			}
			catch(Exception E)
			{
				System.Console.WriteLine( E.ToString() );
			}
		}

		/// <summary>
		/// Empties the current limit entries and leaves the branch nodes in place.
		/// </summary>
		private void TreeClearCurrentStats()
		{
			try
			{
				treeView1.BeginUpdate();
				CurrentXbarStatsNode.Nodes.Clear();
				CurrentRangeStatsNode.Nodes.Clear();
				treeView1.EndUpdate();
			}
			catch(Exception E)
			{
				System.Console.WriteLine( E.ToString() );
			}
		}

		/// <summary>
		/// Attaches the memorized nodes on the first call only, then replaces their children with
		/// new nodes built from the current nodes' text.
		/// </summary>
		private void TreeMemorizeCurrentStats()
		{

			// Check for node in tree
			if(!bMemorizedStatsOnTree)
			{
				StatisticsParentNode.Nodes.Add(MemorizedXbarStatsNode);
				StatisticsParentNode.Nodes.Add(MemorizedRangeStatsNode);
			}
			bMemorizedStatsOnTree = true;

			// Clear Out Old Nodes
			MemorizedXbarStatsNode.Nodes.Clear();
			// Emptying first keeps entries from an earlier memorize from piling up.
			MemorizedRangeStatsNode.Nodes.Clear();

			// Put new nodes there
			for(int i=0; i<CurrentXbarStatsNode.Nodes.Count; i++)
				MemorizedXbarStatsNode.Nodes.Add(CurrentXbarStatsNode.Nodes[i].Text);
			for(int i=0; i<CurrentRangeStatsNode.Nodes.Count; i++)
				MemorizedRangeStatsNode.Nodes.Add(CurrentRangeStatsNode.Nodes[i].Text);
			treeView1.Update();
		}

		/// <summary>
		/// Clears the flag first so the next memorize attaches the nodes again.
		/// </summary>
		private void TreeClearMemorizedStats()
		{
			// Clean up global variable
			bMemorizedStatsOnTree = false;

			// Dump nodes
			if(MemorizedXbarStatsNode != null)
			{
				// Only detaches the node; the object stays in its field for reuse.
				StatisticsParentNode.Nodes.Remove(MemorizedXbarStatsNode);
				MemorizedXbarStatsNode.Nodes.Clear();
			}
			if(MemorizedRangeStatsNode != null)
			{
				StatisticsParentNode.Nodes.Remove(MemorizedRangeStatsNode);
				MemorizedRangeStatsNode.Nodes.Clear();
			}
		}

		// CAPABILITY FUNCTIONS

		private void TreeUpdateCapability(string[] LongTermNodeLimbs, string[] ShortTermNodeLimbs)
		{
			// Rebuilds both capability branches from the two arrays.
			try
			{
				treeView1.BeginUpdate();
				CurrentLTCapabilityNode.Nodes.Clear();
				CurrentSTCapabilityNode.Nodes.Clear();

				for(int i=0; i<LongTermNodeLimbs.GetLength(0); i++)
				{
					// Null entries are skipped, so an array with unfilled slots adds only its
					// filled strings.
					if(LongTermNodeLimbs[i] != null)
						CurrentLTCapabilityNode.Nodes.Add(LongTermNodeLimbs[i]);
				}
				for(int i=0; i<ShortTermNodeLimbs.GetLength(0); i++)
				{
					if(ShortTermNodeLimbs[i] != null)
						CurrentSTCapabilityNode.Nodes.Add(ShortTermNodeLimbs[i]);
				}
				treeView1.EndUpdate();
			}
			catch(Exception E)
			{
				System.Console.WriteLine( E.ToString() );
			}
		}

		private void TreeClearCurrentCapability()
		{
			try
			{
				treeView1.BeginUpdate();
				CurrentLTCapabilityNode.Nodes.Clear();
				CurrentSTCapabilityNode.Nodes.Clear();
				treeView1.EndUpdate();
			}
			catch(Exception E)
			{
				System.Console.WriteLine( E.ToString() );
			}
		}

		/// <summary>
		/// Works like the stats memorize: attaches the nodes once, then copies the current
		/// long-term and short-term text.
		/// </summary>
		private void TreeMemorizeCurrentCapability()
		{

			// Check for node in tree
			if(!bMemorizedCapabilityOnTree)
			{
				CapabilityParentNode.Nodes.Add(MemorizedLTCapabilityNode);
				CapabilityParentNode.Nodes.Add(MemorizedSTCapabilityNode);
			}
			bMemorizedCapabilityOnTree = true;

			// Clear Out Old Nodes
			MemorizedLTCapabilityNode.Nodes.Clear();
			MemorizedSTCapabilityNode.Nodes.Clear();

			// Put new nodes there
			for(int i=0; i<CurrentLTCapabilityNode.Nodes.Count; i++)
				MemorizedLTCapabilityNode.Nodes.Add(CurrentLTCapabilityNode.Nodes[i].Text);
			for(int i=0; i<CurrentSTCapabilityNode.Nodes.Count; i++)
				MemorizedSTCapabilityNode.Nodes.Add(CurrentSTCapabilityNode.Nodes[i].Text);
			treeView1.Update();
		}

		/// <summary>
		/// Detaches and empties both memorized capability nodes and clears their flag.
		/// </summary>
		private void TreeClearMemorizedCapability()
		{
			// Clean up global variable
			bMemorizedCapabilityOnTree = false;

			// Dump nodes
			if(MemorizedLTCapabilityNode != null)
			{
				CapabilityParentNode.Nodes.Remove(MemorizedLTCapabilityNode);
				MemorizedLTCapabilityNode.Nodes.Clear();
			}
			if(MemorizedSTCapabilityNode != null)
			{
				CapabilityParentNode.Nodes.Remove(MemorizedSTCapabilityNode);
				MemorizedSTCapabilityNode.Nodes.Clear();
			}
		}

		// OUT OF CONTROL FUNCTIONS

		private void TreeUpdateOOC(string[] XbarNodeLimbs, string[] RangeNodeLimbs)
		{
			// Rebuilds the OOC branches from the checkers' strings, skipping null entries like the
			// capability update.
			try
			{
				treeView1.BeginUpdate();
				CurrentXbarOOCNode.Nodes.Clear();
				CurrentRangeOOCNode.Nodes.Clear();

				for(int i=0; i<XbarNodeLimbs.GetLength(0); i++)
				{
					if(XbarNodeLimbs[i] != null)
						CurrentXbarOOCNode.Nodes.Add(XbarNodeLimbs[i]);
				}
				for(int i=0; i<RangeNodeLimbs.GetLength(0); i++)
				{
					if(RangeNodeLimbs[i] != null)
						CurrentRangeOOCNode.Nodes.Add(RangeNodeLimbs[i]);
				}
				treeView1.EndUpdate();
			}
			catch(Exception E)
			{
				System.Console.WriteLine( E.ToString() );
			}
		}

		private void TreeClearCurrentOOC()
		{
			try
			{
				treeView1.BeginUpdate();
				CurrentXbarOOCNode.Nodes.Clear();
				CurrentRangeOOCNode.Nodes.Clear();
				treeView1.EndUpdate();
			}
			catch(Exception E)
			{
				System.Console.WriteLine( E.ToString() );
			}
		}

		/// <summary>
		/// Works like the stats memorize, for the OOC branches.
		/// </summary>
		private void TreeMemorizeCurrentOOC()
		{

			// Check for node in tree
			if(!bMemorizedXbarOOCNodeOnTree)
			{
				OutOfControlParentNode.Nodes.Add(MemorizedXbarOOCNode);
				OutOfControlParentNode.Nodes.Add(MemorizedRangeOOCNode);
			}
			bMemorizedXbarOOCNodeOnTree = true;

			// Clear Out Old Nodes
			MemorizedXbarOOCNode.Nodes.Clear();
			MemorizedRangeOOCNode.Nodes.Clear();

			// Put new nodes there
			for(int i=0; i<CurrentXbarOOCNode.Nodes.Count; i++)
				MemorizedXbarOOCNode.Nodes.Add(CurrentXbarOOCNode.Nodes[i].Text);
			for(int i=0; i<CurrentRangeOOCNode.Nodes.Count; i++)
				MemorizedRangeOOCNode.Nodes.Add(CurrentRangeOOCNode.Nodes[i].Text);
			treeView1.Update();
		}

		/// <summary>
		/// Detaches and empties both memorized OOC nodes and clears their flag.
		/// </summary>
		private void TreeClearMemorizedOOC()
		{
			// Clean up global variable
			bMemorizedXbarOOCNodeOnTree = false;

			// Dump nodes
			if(MemorizedXbarOOCNode != null)
			{
				OutOfControlParentNode.Nodes.Remove(MemorizedXbarOOCNode);
				MemorizedXbarOOCNode.Nodes.Clear();
			}
			if(MemorizedRangeOOCNode != null)
			{
				OutOfControlParentNode.Nodes.Remove(MemorizedRangeOOCNode);
				MemorizedRangeOOCNode.Nodes.Clear();
			}
		}

		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{

		}

		/// <summary>
		/// Gives the modal dialog the checker instance in use now; ResetAll later replaces that
		/// instance with a new one.
		/// </summary>
		private void btnOOCXbar_Click(object sender, System.EventArgs e)
		{
            frmOOCSettings tempForm = new frmOOCSettings( this.m_XbarOutOfControl, "Xbar/Indiv Out of Control Settings");
			tempForm.ShowDialog();
		}

		/// <summary>
		/// Same as the Xbar button, for the range checker.
		/// </summary>
		private void btnOOCRange_Click(object sender, System.EventArgs e)
		{
            frmOOCSettings tempForm = new frmOOCSettings( this.m_RangeOutOfControl, "Range Out of Control Settings");
			tempForm.ShowDialog();
		}

		/// <summary>
		/// The dialog starts from the current points-before-limits count.
		/// </summary>
		private void btnAdvancedOptions_Click(object sender, System.EventArgs e)
		{
			frmAdvancedOptions tempForm = new frmAdvancedOptions(m_iNumPtsBeforeControlLimits);
			tempForm.ShowDialog();
			// When m_bUserCNX is set, nothing changes.
			if(tempForm.m_bUserCNX)
			{
				// Do nothing
			}
			else
			{
				if(tempForm.m_bValueChanged)
				{
					// Restarting is needed because the count only reaches CCalcControlLimits
					// through its constructor in ResetAll.
					m_iNumPtsBeforeControlLimits = tempForm.m_iReturnNumPtsForControlLimits;		
					ResetAll();
				}
			}
		}
	}
}
