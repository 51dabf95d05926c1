using System;
using System.Drawing;
using SysaVo.ChartFX.Data;
using System.ComponentModel;
using System.Windows.Forms;
using SysaVo.ChartFX;

namespace VeldeVan.Dradevo.Statistics
{
	public class frmCpk : frmChartWithTree
	{
		private bool m_bHasMemorizedCurve = false;
		private const int NUM_PTS = 128;
        private bool	m_bLSL;	// Bool determining if Lower Spec Limit exists
        private bool	m_bUSL;	// Bool determining if Upper Spec Limit exists
        private double m_dLSL;	// Lower Spec Limit
        private double m_dUSL;	// Upper Spec Limit
        private float[] m_fXAxis;
		private float[] m_fYPriValue;
        private float[] m_fYMemorizedValue;
		private object[] m_alldata;
        private double m_dMean;				//mean
        private double m_dStandardDeviation;//standard deviation
        private double m_dMemorizedMean;	//mean
        private double m_dMemorizedStandardDeviation;//standard deviation
        private SysaVo.ChartFX.Data.ListProvider lstProvider;
		private System.ComponentModel.IContainer components = null;

        // Standard Windows Forms constructor.
		public frmCpk(string strName, bool HasLSL, bool HasUSL, double LSL, double USL)
		{
			InitializeComponent();
            m_bLSL = HasLSL;
            m_dLSL = LSL;
            m_bUSL = HasUSL;
            m_dUSL = USL;
			this.Text= strName + " Cpk";
			AllocateAndSetupCharts();
			treeView1.ExpandAll();
		}

		// Clean up any resources being used.
		// StandardWindows Forms disposal.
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
		// Required method for Designer support.
		// Standard Windows Forms initialization.
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmCpk));
			this.SuspendLayout();
			// 
			// chart1
			// 
			this.chart1.NSeries = 2;
			this.chart1.NValues = 5;
			this.chart1.Size = new System.Drawing.Size(226, 484);
			this.chart1.Visible = true;
			// 
			// treeView1
			// 
			this.treeView1.Indent = 21;
			this.treeView1.Location = new System.Drawing.Point(226, 0);
			this.treeView1.Size = new System.Drawing.Size(592, 484);
			this.treeView1.Visible = true;
			// 
			// frmCpk
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(818, 484);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.treeView1, this.chart1});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmCpk";
			this.Load += new System.EventHandler(this.frmCpk_Load);
			this.ResumeLayout(false);
        }
		#endregion

		private void AllocateAndSetupCharts()
		{
            //allocate memory
			m_fXAxis = new float[NUM_PTS];
            m_fYPriValue = new float[NUM_PTS];
            m_fYMemorizedValue = new float[NUM_PTS];
            // The order here must match the DataType indices set below: two Y series (current at
            // 0, memorized at 1), then the shared X values at 2.
            m_alldata = new object[3];
            m_alldata[0] = m_fYPriValue;
            m_alldata[1] = m_fYMemorizedValue;
            m_alldata[2] = m_fXAxis;
			// Clear all the chart data.
			this.chart1.ClearData(ClearDataFlag.All);
			// Set the gallery to Curve Chart.
			this.chart1.Gallery = Gallery.Curve;
			// Set each point to be a different color.
			this.chart1.MultipleColors = true;
			this.chart1.AxisX.ForceZero = false;
			this.chart1.AxisY.ForceZero = true;
			this.chart1.AxisY.Visible = false;
			this.chart1.DataSourceSettings.DataType[0] = DataType.Value;
			this.chart1.DataSourceSettings.DataType[1] = DataType.Value;
			this.chart1.DataSourceSettings.DataType[2] = DataType.XValue;
			this.chart1.Series[1].Gallery = Gallery.Lines;
			this.chart1.Series[0].Gallery = Gallery.Curve;
			this.chart1.Series[1].MarkerShape = MarkerShape.None;
			this.chart1.Series[1].LineWidth = 3;
		}
		/// <summary>
		/// N drives only the redraw throttling in UpdateCpk; the statistics themselves are supplied
		/// by the caller.
		/// </summary>
		public void StatUpdate(long N, double Mean, double StandardDeviation, string[] QualityStats)
		{
			m_dMean = Mean;
			m_dStandardDeviation = StandardDeviation;
			StatsUpdateTree(QualityStats);
			// The tree is refreshed on every call, but the chart is redrawn only for a positive
			// standard deviation; the PDF would be flat or undefined otherwise.
			if(m_dStandardDeviation > 0.0)
			{
				if(UpdateCpk(N) == true)
				{
					GenerateBellCurveChart("test");
				}
			}
		}

		// This function will save historical stats including tree statistics
		// and the observed curve.
		public void StatMemorizeCurrent()
		{
			StatsMemorizeCurrentTree();
			// Only the mean and SD are kept. The memorized curve is recomputed from them on the
			// shared x axis at each redraw, so it follows later axis changes.
			m_dMemorizedMean = m_dMean;
			m_dMemorizedStandardDeviation = m_dStandardDeviation;
			m_bHasMemorizedCurve = true;
		}

		// This will clear previously saved stats
		public void StatClearMemorized()
		{
			StatsClearMemorizedTree();
			// The memorized series is hidden only at the next redraw.
			m_bHasMemorizedCurve = false;
		}
		public void StatClearCurrent()
		{
			StatsClearCurrentTree();
		}
		private void GenerateBellCurveChart(object Unused)
		{
			float fXMin = 0;
			float fXMax = 0;
			float fMaxBellCurveHeight = 0;
			// Although we want our normal distribution to be centered around the LSL and USL,
			// it doesn't mean that the normal distribution is symmetrical across the limits.
			// 
			// If the mean (our center of our normal distribution) is <closer> to one of the
			// limits, then may need to make the chart x axis asymmetrical.  Do to do this,
			// we need to figure out if the mean is <closer> to one of the limits than the other.
			//
			// Aloso note: it might be the case that the previously saved memorized curve
			// might lie outisde the range of the limits, so the axis must consider that.
			//
			// Make the x axis numbers show two decimals.  This is necessary because
			// the o-scope displays up to 15-16 digits while the Cpk display only
			// displays 5-6 digits.
			chart1.AxisX.LabelsFormat.Decimals = 2;
			//Obtain the min and max value of the x axis.  Typically, the ideal range of the normal distribution
			//will be 3.5 standard deviations away from the center of the curve.  However, this 3.5 standard deviations may
			//be outside of the defined window.  That is when we need to have the range be based on the USL and LSL.
			DetermineXAxisMinMax(m_dMean, m_dStandardDeviation, m_bLSL, m_bUSL, m_dLSL, m_dUSL, m_bHasMemorizedCurve, m_dMemorizedMean, m_dMemorizedStandardDeviation, ref fXMin, ref fXMax);
			PopulateXAxisAndValueArray(m_dMean, m_dStandardDeviation, m_bLSL, m_bUSL, m_dLSL, m_dUSL, fXMin, fXMax, ref m_fXAxis, ref m_fYPriValue, m_bHasMemorizedCurve, m_dMemorizedMean, m_dMemorizedStandardDeviation, ref m_fYMemorizedValue, ref fMaxBellCurveHeight);
            lstProvider = new ListProvider(m_alldata);
            chart1.DataSourceSettings.DataSource = lstProvider;
			ColorBellCurve(chart1, 0, m_fXAxis, NUM_PTS, m_bLSL, m_bUSL, m_dLSL, m_dUSL, Color.FromArgb(239, 47, 65), Color.FromArgb(81, 121, 214));
			if(m_bHasMemorizedCurve == false)
				chart1.Series[1].Visible = false;
			else
			{
				chart1.Series[1].Visible =true;
			    ColorBellCurve(chart1, 1, m_fXAxis, NUM_PTS, m_bLSL, m_bUSL, m_dLSL, m_dUSL, Color.FromArgb(255, 0, 0), Color.FromArgb(0, 0, 255));
			}
			// The Y axis is rescaled only when the peak would be clipped or would fill less than
			// half the axis. This avoids rescaling on every redraw. The 1.3 gives headroom, e.g. a
			// peak of 0.4 gives Max 0.52.
			if(fMaxBellCurveHeight > chart1.AxisY.Max || chart1.AxisY.Max > fMaxBellCurveHeight * 2)
			{
				chart1.AxisY.Max = (double)(fMaxBellCurveHeight * 1.3f);
			}
			chart1.AxisY.Min = 0;
			if(m_bLSL == true)
			{
				// ConstantLines slot 0 is used for LSL and slot 1 for USL.
				ConstantLine LSL = chart1.ConstantLines[0];

				LSL.Value = m_dLSL;
				LSL.Color = Color.Red;
				LSL.Axis = AxisItem.AxisX;
				LSL.Text = "LSL";
				LSL.Alignment = StringAlignment.Far;
				LSL.Width = 2;
			}
			if(m_bUSL == true)
			{
				ConstantLine USL = chart1.ConstantLines[1];

				USL.Value = m_dUSL;
				USL.Color = Color.Red;
				USL.Axis = AxisItem.AxisX;
				USL.Text = "USL";
				USL.Alignment = StringAlignment.Far;
				USL.Width = 2;
			}
			return;
		}
		/// <summary>
		/// Throttles redraws as the sample count grows. Below 100 every sample redraws, below 200
		/// every 2nd, below 500 every 3rd, below 1000 every 5th, above 1000 every 10th. For example
		/// N=150 redraws and N=151 does not.
		/// </summary>
		private bool UpdateCpk(long N)
		{
			bool bUpdate = false;

			if(N < 100)
				return true;
			else if(N < 200)
			{
				if(N%2 == 0)
					return true;
			}
			else if(N < 500)
			{
				if(N%3 == 0)
					return true;
			}
			else if(N < 1000)
			{
				if(N%5 == 0)
					return true;
			}
			else if(N > 1000)
			{
				if(N%10 == 0)
					return true;
			}
			return bUpdate;
		}
		private void ColorBellCurve(Chart In_Chart, int In_iSeries, float[] In_fXAxis, int In_iNumPts, bool In_bLSL, bool In_bUSL, double In_dLSL, double In_dUSL, System.Drawing.Color In_ColorOutSpec, System.Drawing.Color In_ColorInSpec)
		{
			int i;

			if(In_bUSL == true && In_bLSL == true)
			{
				for(i = 0; i<In_iNumPts; i++)
				{
					// A point exactly at LSL counts as in spec, and a point exactly at USL counts
					// as out of spec.
					if(In_fXAxis[i] < In_dLSL)
						In_Chart.Point[In_iSeries,i].Color = In_ColorOutSpec;
					else if(In_fXAxis[i] >= In_dUSL)
						In_Chart.Point[In_iSeries,i].Color = In_ColorOutSpec;
					else
						In_Chart.Point[In_iSeries,i].Color = In_ColorInSpec;
				}
			}
			else if(In_bUSL == true)
			{
				for(i = 0; i<In_iNumPts; i++)
				{
					if(In_fXAxis[i] >= In_dUSL)
						In_Chart.Point[In_iSeries,i].Color = In_ColorOutSpec;
					else
						In_Chart.Point[In_iSeries,i].Color = In_ColorInSpec;
				}
			}
			else if(In_bLSL == true)
			{
				for(i = 0; i<In_iNumPts; i++)
				{
					if(In_fXAxis[i] < In_dLSL)
						In_Chart.Point[In_iSeries,i].Color = In_ColorOutSpec;
					else
						In_Chart.Point[In_iSeries,i].Color = In_ColorInSpec;
				}
			}
			else
			{
				for(i = 0; i<In_iNumPts; i++)
						In_Chart.Point[In_iSeries,i].Color = In_ColorInSpec;
			}
		}

		private void PopulateXAxisAndValueArray(double In_dMean, double In_dStdDev, bool In_bLSL, bool In_bUSL, double In_dLSL, double In_dUSL, float In_fXAxisMin, float In_fXAxisMax, ref float[] Ret_fXAxis, ref float[] Ret_fYVal, bool In_bHasPrevCurve, double In_dPrevMean, double In_dPrevStdDev, ref float[] Ret_fPrevYVal, ref float Ret_fMaxBellCurveHeight)
		{
			//initialize values in case we return early
			Ret_fMaxBellCurveHeight = 0;
			//loop variables
			int i;
			// The step is (max-min)/NUM_PTS, so the last sample sits one step short of max.
			float fIncrement = ((In_fXAxisMax - In_fXAxisMin) / (float)(NUM_PTS));

			//make the xaxis array
			for(i = 0; i < NUM_PTS; i++)
			{//temporal loop through every point
				Ret_fXAxis[i] = In_fXAxisMin + fIncrement * i;
			}
			// Moves the x sample nearest each limit onto the limit itself, so the colour change in
			// ColorBellCurve falls exactly on LSL/USL. If the limit lies below the first sample,
			// the first sample becomes the limit. If it lies above every sample, nothing changes.
			// USL is snapped after LSL, so it wins if both land on the same sample.
			if(In_bLSL == true)
			{//find the defined LSL and make it the closest in xaxis
				for(i = 0; i < NUM_PTS; i++)
				{
					if(Ret_fXAxis[i] > In_dLSL)
					{
						if(i == 0)
							Ret_fXAxis[i] = (float) (In_dLSL);
						else
						{
							if((Ret_fXAxis[i] - In_dLSL) > (In_dLSL - Ret_fXAxis[i-1]))
							{
								Ret_fXAxis[i-1] = (float) (In_dLSL);
							}
							else
							{
								Ret_fXAxis[i] = (float) (In_dLSL);
							}
						}
						break;
					}
				}
			}
			if(In_bUSL == true)
			{//find the defined USL and make it the closest in xaxis
				for(i = 0; i < NUM_PTS; i++)
				{
					if(Ret_fXAxis[i] > In_dUSL)
					{
						if(i == 0)
							Ret_fXAxis[i] = (float) (In_dUSL);
						else
						{
							if((Ret_fXAxis[i] - In_dUSL) > (In_dUSL - Ret_fXAxis[i-1]))
							{
								Ret_fXAxis[i-1] = (float) (In_dUSL);
							}
							else
							{
								Ret_fXAxis[i] = (float) (In_dUSL);
							}
						}
						break;
					}
				}
			}
			for(i = 0; i < NUM_PTS; i++)
			{
				Ret_fYVal[i] = CalcNormalPDF( Ret_fXAxis[i], In_dMean, In_dStdDev );
				if(Ret_fYVal[i] > Ret_fMaxBellCurveHeight)
					Ret_fMaxBellCurveHeight = Ret_fYVal[i];
			}
			// The memorized values are refreshed only while a curve is memorized. Otherwise the
			// array keeps old values, but that series is hidden.
			if(In_bHasPrevCurve == true)
			{
				for(i = 0; i < NUM_PTS; i++)
				{
					Ret_fPrevYVal[i] = CalcNormalPDF( Ret_fXAxis[i], In_dPrevMean, In_dPrevStdDev );
					if(Ret_fPrevYVal[i] > Ret_fMaxBellCurveHeight)
						Ret_fMaxBellCurveHeight = Ret_fPrevYVal[i];
				}
			}
		}
		 
		private void DetermineXAxisMinMax(double In_dMean, double In_dStdDev, bool In_bLSL, bool In_bUSL, double In_dLSL, double In_dUSL, bool In_bHasPrevCurve, double In_dPrevMean, double In_dPrevStdDev, ref float Ret_fMin, ref float Ret_fMax)
		{
				// The range starts at ±3.5 standard deviations around the mean, e.g. mean 10 and
				// SD 1 give 6.5..13.5. A limit inside that range pushes the edge a tenth past it:
				// with LSL 5 the min becomes 5 - (6.5-5)/10 = 4.85.
				Ret_fMin = (float) (In_dMean - (In_dStdDev * 3.5));
				Ret_fMax = (float) (In_dMean + (In_dStdDev * 3.5));
				if(In_bLSL == true)
				{
					if(Ret_fMin > In_dLSL)
						Ret_fMin = (float) (In_dLSL - ((Ret_fMin - In_dLSL) / 10));
				}
				if(In_bUSL == true)
				{
					if(Ret_fMax < In_dUSL)
						Ret_fMax = (float) (In_dUSL + ((In_dUSL - Ret_fMax) / 10));
				}
				// Widens the range so the memorized curve's own ±3.5 SD span also fits.
				if(In_bHasPrevCurve == true)
				{
					if(Ret_fMin > (In_dPrevMean - (In_dPrevStdDev * 3.5)))
						Ret_fMin = (float) (In_dPrevMean - (In_dPrevStdDev * 3.5));
					if(Ret_fMax < (In_dPrevMean + (In_dPrevStdDev * 3.5)))
						Ret_fMax = (float) (In_dPrevMean + (In_dPrevStdDev * 3.5));
				}
		}
		private float CalcNormalPDF(float In_fXVal, double In_dMean, double In_dStdDev)
		{
			// Normal density: exp(-z²/2)/(SD·sqrt(2π)). A zero SD returns 0 instead of dividing by
			// zero.
			double dRet = 0.39894228; // 1/(sqrt(2*pi))
			
			if(In_dStdDev != 0)
			{
				dRet  /=  In_dStdDev;
				dRet  *=  Math.Exp(-0.5 * ((In_fXVal - In_dMean) / In_dStdDev) * ((In_fXVal - In_dMean) / In_dStdDev));
				return (float) (dRet);
			}
			return (float) (0.0);
		}

		private void frmCpk_Load(object sender, EventArgs e)
		{
			treeView1.ExpandAll();
		}
    }
}
