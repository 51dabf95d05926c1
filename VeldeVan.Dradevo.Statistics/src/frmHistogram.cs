using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SysaVo.ChartFX;
using SysaVo.ChartFX.Data;

namespace VeldeVan.Dradevo.Statistics
{
	public class frmHistogram : frmChartWithTree
	{
		private System.ComponentModel.IContainer components = null;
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

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmHistogram));
			this.SuspendLayout();

			// Chart
			chart1.NSeries=2;
			chart1.NValues=5;
			chart1.Visible=true;
			treeView1.Visible=true;

			// Form
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(896, 512);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.treeView1,
                                                                      this.chart1});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmHistogram";
			this.ResumeLayout(false);

		}

		// Member Variables
		bool m_bHasMemorizedCurve=false;
		bool m_bLSL=false, m_bUSL=false;
		double m_dUSL, m_dLSL;
		CVarDataStore m_DataStore;
		double m_dCurrentMin, m_dCurrentMax, m_dMemorizedMin, m_dMemorizedMax;
		double m_dGlobalMin, m_dGlobalMax;
		int m_iNumHistoGroups=0;
		long m_lNumPts;
		double m_dNewPoint;
		long m_lNumPtsMemorized = 0;
		SysaVo.ChartFX.Data.ListProvider m_lstProvider=null;
		double[] m_dSlots;
		int[] m_iPrimaryCount;
		int[] m_iMemorizedCount;
		string[] m_strLabels;
		object[] m_oAllData;

		public frmHistogram(string strName, CVarDataStore DataStore, bool HasLSL,
			bool HasUSL, double LSL, double USL)
		{
			//
			// Required for Win Form Designer support
			//
			InitializeComponent();

			// pass in LSL and USL as named parameters
			// initialize the Chart
			this.m_bLSL = HasLSL;
			this.m_dLSL = LSL;
			this.m_bUSL = HasUSL;
			this.m_dUSL = USL;
			this.m_DataStore = DataStore;
			this.Text=strName + " Histogram";
			InitHistogram();

			// The points the store already holds are added in turn, so a window opened after
			// data starts from them.
			double[] rgdData;
			m_DataStore.AllData(out rgdData);
			for(int i=0; i<rgdData.GetLength(0); i++)
			{
				this.m_lNumPts = i + 1;
				this.m_dNewPoint = rgdData[i];
				AddDataToHistogram();
			}
		}

		private void InitHistogram()
		{
			
			// Three entries are used: current counts, memorized counts and labels.
			m_oAllData = new Object[3];

			// Allocate m_iPrimaryCount and m_iMemorizedCount arrays
			// so these generate "no datapoints" histograms.
			m_iMemorizedCount = new int[1];
			m_iPrimaryCount = new int[1];
			m_strLabels = new string[] { "" };
			// Clear any chart data
			chart1.ClearData(ClearDataFlag.All);
			chart1.Gallery=Gallery.Bar;
			
			chart1.MultipleColors=true;
			
		    chart1.DataSourceSettings.DataType[0] = DataType.Numeric;
			chart1.DataSourceSettings.DataType[1] = DataType.Numeric;
			chart1.DataSourceSettings.DataType[2] = DataType.String;			
			chart1.Series[0].Gallery=Gallery.Bar;
			chart1.Series[1].Gallery=Gallery.Bar;
			// turn off point borders so histogram appears contiguous
			chart1.Series[0].Border=false;

			chart1.Chart3D=true;
			chart1.Cluster=true;
			chart1.View3DDepth=35;
			chart1.Volume=100;

			chart1.MarkerShape=SysaVo.ChartFX.MarkerShape.Auto;
		}		

		public void StatUpdate(long N, double NewPoint, string[] QualityStats)
		{
			// Store N and NewPoints
			this.m_lNumPts = N;
			this.m_dNewPoint = NewPoint;

			// Update the Tree.
			StatsUpdateTree(QualityStats);

			// Add Data to the Histogram and Generate a new Histogram Graphic
			AddDataToHistogram();
		}


		public void StatMemorizeCurrent()
		{

			// Update the tree so that the colors change back from red to normal.
			StatsMemorizeCurrentTree();
			// Make a copy of the Current Histo and
			// store it in the Memorized Histo...
			// so now the Memorized one just holds what the Primary one
			// was like when it was memorized.
			// Store the min and max. as the memorized min and max
			this.m_dMemorizedMin=m_dCurrentMin;
			this.m_dMemorizedMax=m_dCurrentMax;
			this.m_lNumPtsMemorized = this.m_lNumPts;
			// The memorized counts are a separate copy, so later primary updates leave the
			// snapshot unchanged.
			m_iMemorizedCount = new int[m_iPrimaryCount.GetLength(0)];
			System.Array.Copy(m_iPrimaryCount, m_iMemorizedCount, m_iPrimaryCount.GetLength(0));
			// Before the first point there are no slots, so no histogram is kept.
			this.m_bHasMemorizedCurve = m_dSlots != null;
			GenerateHistogramGraphic(this.m_bHasMemorizedCurve,
				this.m_iNumHistoGroups, this.m_dSlots, this.m_iPrimaryCount, 
				this.m_iMemorizedCount, 
				this.m_strLabels, ref this.m_oAllData, this.m_bLSL,
				this.m_bUSL, this.m_dLSL, this.m_dUSL);
		}

		public void StatClearMemorized()
		{
			StatsClearMemorizedTree();
			this.m_bHasMemorizedCurve=false;
			this.m_lNumPtsMemorized = 0;
			GenerateHistogramGraphic(this.m_bHasMemorizedCurve,
				this.m_iNumHistoGroups, this.m_dSlots, this.m_iPrimaryCount, 
				this.m_iMemorizedCount, 
				this.m_strLabels, ref this.m_oAllData, this.m_bLSL,
				this.m_bUSL, this.m_dLSL, this.m_dUSL);
		}

		public void StatClearCurrent()
		{
			try
			{
				StatsClearCurrentTree();
				// Counts are zeroed but the bins are kept. Passing In_bHasCurrent = false hides
				// series 0.
				for(int i=0; i<m_iPrimaryCount.GetLength(0); i++) m_iPrimaryCount[i] = 0;
				GenerateHistogramGraphic(this.m_bHasMemorizedCurve,
					this.m_iNumHistoGroups, this.m_dSlots, this.m_iPrimaryCount, 
					this.m_iMemorizedCount, 
					this.m_strLabels, ref this.m_oAllData, this.m_bLSL,
					this.m_bUSL, this.m_dLSL, this.m_dUSL, false);
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.ToString());
			}
		}


		private void AddDataToHistogram()
		{
			bool bMinMaxChanged;
			bool bCalcNewSlots=false;
			
			// Calculate New CurMin and CurMax and GlobalMin and GlobalMax			
			// If Curve has memorized curve, this will return true if either the
			// GlobalMin or GlobalMax has changed from just before this added point
			
			bMinMaxChanged = CalcMaxAndMin(m_lNumPts, m_bHasMemorizedCurve, m_dNewPoint,
					ref m_dCurrentMin, ref m_dCurrentMax, m_dMemorizedMin,
					m_dMemorizedMax, ref m_dGlobalMin, ref m_dGlobalMax);
			
			// if there is a Memorized Histogram
			if(this.m_bHasMemorizedCurve)
			{

				// min and max are needed to force Histo Slots to be constant
				// to accomodate memorized curve.
				
				// if one of the min or max is outside of current Histo Slot bounds
				// extend the Histo Slots...
				if(bMinMaxChanged)
				{
					ExtendSlotsForNewMinOrMax(this.m_bHasMemorizedCurve, ref m_iNumHistoGroups, 
						m_bLSL, m_bUSL, m_dLSL, m_dUSL, m_dGlobalMin, m_dGlobalMax,
						ref m_dSlots, ref m_strLabels,
						ref m_iPrimaryCount, ref m_iMemorizedCount);
					PlaceSingleDataIntoSlots(m_dNewPoint, m_dSlots, ref m_iPrimaryCount);
				}
				else
				{
					// add the data.
					PlaceSingleDataIntoSlots(m_dNewPoint, m_dSlots, ref m_iPrimaryCount);

				}

			}
			else // there is no memorized histogram.
			{
				

				int groupsTemp = 0;

				// Find Slot Sizes
				// CalcHistoSlots
				bCalcNewSlots = NeedRecalcSlotsForHistogram(m_lNumPts, ref groupsTemp);
				if(bCalcNewSlots) m_iNumHistoGroups = groupsTemp;

				// A non-bitwise & evaluates both sides. Re-binning stops once the store has
				// reached MaxCapacity, and the point then takes the extend or add path instead.
				if(bCalcNewSlots & m_lNumPts < m_DataStore.MaxCapacity)
				{
					// recalc the slots for the histogram
					RecalcSlotsForSingleHisto(ref m_iNumHistoGroups,
						this.m_dGlobalMin, this.m_dGlobalMax,
						ref this.m_dSlots, ref this.m_strLabels,
						this.m_bLSL, this.m_bUSL,
						this.m_dLSL, this.m_dUSL);
					double[] rgdData;
					m_DataStore.AllData(out rgdData);
					
					// redo the histogram to place data points back into their new Slots
					PlaceAllDataIntoSlots(m_lNumPts, m_iNumHistoGroups, 
												rgdData, 
												m_dSlots, ref m_iPrimaryCount);
					
				}
				else if(bMinMaxChanged)
				{
					ExtendSlotsForNewMinOrMax(this.m_bHasMemorizedCurve, ref m_iNumHistoGroups, 
						m_bLSL, m_bUSL, m_dLSL, m_dUSL, m_dGlobalMin, m_dGlobalMax,
								ref m_dSlots, ref m_strLabels,
								ref m_iPrimaryCount, ref m_iMemorizedCount);
					PlaceSingleDataIntoSlots(m_dNewPoint, m_dSlots, ref m_iPrimaryCount);
				}
				else
				{
					
					// add the data.
					PlaceSingleDataIntoSlots(m_dNewPoint, m_dSlots, ref m_iPrimaryCount);
				}				
			}
			
			// Update the graphic histogram.
			UpdateHistogramGraphic();
		}

		private void UpdateHistogramGraphic()
		{	
			GenerateHistogramGraphic(this.m_bHasMemorizedCurve,
				this.m_iNumHistoGroups, this.m_dSlots, this.m_iPrimaryCount, 
				this.m_iMemorizedCount, 
				this.m_strLabels, ref this.m_oAllData, this.m_bLSL,
				this.m_bUSL, this.m_dLSL, this.m_dUSL);
		}

		private void ExtendSlotsForNewMinOrMax(
			bool In_HasMemorizedHisto,
			ref int In_iNumHistoGroups, 
			bool In_bLSL,
			bool In_bUSL,
			double In_fLSL,
			double In_fUSL,
			double In_dMin,
			double In_dMax,
			ref double[] Ret_dSlots, 
			ref string[] Ret_strLabels, 
			ref int[] Ret_iPriCounts,
			ref int[] Ret_iPrevCounts)
		{
			double					dExtraRange;
			int						iNumExtraNeeded;
			double[]				dTemp;
			double					dStep;
			int						i;
			int[]					iTemp=new int[1];
			int[]					iPrevTemp=new int[1];

			// Bin width comes from the first two edges, so every bin is treated as equal width.
			// This needs at least two edges in m_dSlots, which only exist once a re-bin or an
			// earlier extension has run.
			dStep=Ret_dSlots[1] - Ret_dSlots[0];

			if(In_dMin < Ret_dSlots[0])
			{
				dExtraRange=Ret_dSlots[0]-In_dMin;
				// Ceiling, so the new low edge lands at or below the new minimum. Example: edges
				// starting at 10 with step 2 and a new minimum of 6.5 give 3.5/2 = 1.75, so 2 bins
				// are added and the first edge becomes 6.
				iNumExtraNeeded=(int)Math.Ceiling((double)dExtraRange/dStep);
				dTemp=new double[Ret_dSlots.GetLength(0) + iNumExtraNeeded];
				iTemp=new int[Ret_iPriCounts.GetLength(0) + iNumExtraNeeded];
				if(In_HasMemorizedHisto)
					iPrevTemp=new int[Ret_iPrevCounts.GetLength(0) + iNumExtraNeeded];
				// Old edges and counts move right by the number of added bins, and the new lower
				// bins start at zero. This keeps each existing count attached to its value range.
				for(i=0; i<Ret_dSlots.GetLength(0); i++)
					dTemp[i+iNumExtraNeeded]=Ret_dSlots[i];
				for(i=iNumExtraNeeded-1; i>=0; i--)	{
					dTemp[i]=dTemp[i+1]-dStep;
				}
				for(i=0; i<Ret_iPriCounts.GetLength(0); i++)	{
					iTemp[i+iNumExtraNeeded]=Ret_iPriCounts[i];
					if(In_HasMemorizedHisto)
						iPrevTemp[i+iNumExtraNeeded]=Ret_iPrevCounts[i];
				}
				Ret_dSlots=new double[dTemp.GetLength(0)];  Ret_dSlots=dTemp;
				Ret_iPriCounts=new int[iTemp.GetLength(0)]; Ret_iPriCounts=iTemp;
				if(In_HasMemorizedHisto)
				{
					Ret_iPrevCounts=new int[iPrevTemp.GetLength(0)]; 
					Ret_iPrevCounts=iPrevTemp;
				}
				// calculate other values
				In_iNumHistoGroups=Ret_iPriCounts.GetLength(0);
				Ret_strLabels=new string[In_iNumHistoGroups];

				double dXcoord;
				for(i=0; i<In_iNumHistoGroups; i++)	{
					// Each label is the midpoint of its bin. Example: edges 6 and 8 give the label
					// "7". These labels use the default ToString, not GetFormattingString.
					dXcoord=Ret_dSlots[i]+(Ret_dSlots[i+1]-Ret_dSlots[i])/(double)2;
					Ret_strLabels[i]=dXcoord.ToString();
				}
			}
			
			
			// This check runs after the low-end extension and uses the edges that extension may
			// have replaced. A point that widens both ends at once is therefore handled in one
			// call.
			if(In_dMax > Ret_dSlots[Ret_dSlots.GetLength(0)-1])
			{
				dExtraRange=In_dMax-Ret_dSlots[Ret_dSlots.GetLength(0)-1];
				iNumExtraNeeded=(int)Math.Ceiling((double)dExtraRange/dStep);
				dTemp=new double[Ret_dSlots.GetLength(0) + iNumExtraNeeded];
				iTemp=new int[Ret_iPriCounts.GetLength(0) + iNumExtraNeeded];
				if(In_HasMemorizedHisto)
					iPrevTemp=new int[Ret_iPrevCounts.GetLength(0) + iNumExtraNeeded];
				for(i=0; i<Ret_dSlots.GetLength(0); i++)
					dTemp[i]=Ret_dSlots[i];
				
				// Extend the Slot Bounds
				for(i=Ret_dSlots.GetLength(0); i<(Ret_dSlots.GetLength(0) + iNumExtraNeeded); i++)	{
					dTemp[i]=dTemp[i-1] + dStep;
				}
				for(i=0; i<Ret_iPriCounts.GetLength(0); i++)	{
					iTemp[i]=Ret_iPriCounts[i];
					if(In_HasMemorizedHisto)
						iPrevTemp[i]=Ret_iPrevCounts[i];
				}
				Ret_dSlots=new double[dTemp.GetLength(0)];  Ret_dSlots=dTemp;
				Ret_iPriCounts=new int[iTemp.GetLength(0)]; Ret_iPriCounts=iTemp;
				if(In_HasMemorizedHisto)
				{
					Ret_iPrevCounts=new int[iPrevTemp.GetLength(0)]; 
					Ret_iPrevCounts=iPrevTemp;
				}
				// calculate other values
				In_iNumHistoGroups=Ret_iPriCounts.GetLength(0);
				Ret_strLabels=new string[In_iNumHistoGroups];

				double dXcoord;
				for(i=0; i<In_iNumHistoGroups; i++)	{
					dXcoord=Ret_dSlots[i]+(Ret_dSlots[i+1]-Ret_dSlots[i])/(double)2;
					Ret_strLabels[i]=dXcoord.ToString();
				}

			}
		}

		private void PlaceSingleDataIntoSlots(double In_dData, double[] In_dSlots, ref Int32[] Ret_iHistoCounts)
		{
			// quick function for graphical speed.  Used to add a single point to histogram.
			int NumCounts = Ret_iHistoCounts.GetLength(0);

			if(In_dData < In_dSlots[0])	{
				return;
			}
			// Each bin is (edge[i-1], edge[i]], with the upper edge included. A value below the
			// first edge is dropped. A value above the last edge finds no bin and is dropped
			// without any message.
			for(int i=1; i<=NumCounts; i++)	{
				if(In_dData <= In_dSlots[i])	{
					Ret_iHistoCounts[i-1]++;
					break;
				}
			}	
		}

		private void PlaceAllDataIntoSlots(long In_lNumData, int In_iNumSlots, double[] In_dData, double[] In_dSlots,
			ref Int32[] Ret_iHistoCounts)
		{
			// This function will redo all histogram calculations from all data.
			
			// It should be somewhat similar to the function PlaceSingleDataIntoSlots,
			// given above.

			// do the intitialization
						
			double dCurVal;
			long lShorterLen, i, j;

			// Only the first min(N, stored length) values are binned, so a store holding fewer
			// values than N cannot index past its end.
			if(In_lNumData < In_dData.GetLength(0)) lShorterLen = In_lNumData; else lShorterLen = In_dData.GetLength(0);

			// The counts array is replaced, not cleared. Any reference held elsewhere to the old
			// counts keeps its old values.
			Ret_iHistoCounts = new int[In_iNumSlots];

			for(i=0; i<In_iNumSlots; i++) Ret_iHistoCounts[i]=0;

			for(i=0; i<lShorterLen; i++)
			{
				dCurVal = In_dData[i];
				// test if the value falls in the range
				if(dCurVal < In_dSlots[0])	
					continue;
				for(j=1; j<=In_iNumSlots; j++)	
				{
					// The full rebuild uses a strict less-than, so its bins are [edge[j-1],
					// edge[j]). A value that lies exactly on an inner edge can land one bin lower
					// here than it does in PlaceSingleDataIntoSlots.
					if(dCurVal < In_dSlots[j])	
					{
						Ret_iHistoCounts[j-1]++;
						break;
					}
				}	
			}
		}

		private void RecalcSlotsForSingleHisto(
			ref int In_iNumHistoGroups,
			double In_dMin,
			double In_dMax,
			ref double[] Ret_dSlots,
			ref string[] Ret_strLabels,
			bool In_bLSL,
			bool In_bUSL,
			double In_dLSL,
			double In_dUSL)
		{

			// this procedure recalculates the slot sizes for the single histogram.
			// This will be somewhat similar to the RecalcHistoSlots procedure,
			// without the min and max.

			double dRange = (In_dMax - In_dMin);

			// WE MUST GUARANTEE THAT THERE ARE AT LEAST 5
			// SLOTS IN THIS HISTOGRAM.
			if(In_iNumHistoGroups < 5)
				In_iNumHistoGroups = 5;

			// Find the initial chunk of space that will be used for the Slots.
			// by example:
			//          We found 4 differnt options for making the bar chart
			//          the first thing we must do, is find what region
			//          is guaranteed to fit in the histogram.  It must
			//			contain at least Min, Max, LSL, and/or USL.

			double dStep, dTotalRange, dTempMin, dTempMax;

			if(In_bLSL && In_bUSL)
			{
					// If LSL and USL both exist
					// Option 1: Make sure LSL and USL fit in bar chart
					dTotalRange = Math.Abs(In_dUSL - In_dLSL); 
					// With both limits set, the LSL to USL span fixes the frame when the data has
					// no range or when the limits are wider than the data. Bins outside the
					// limits are added further down.
					if(dRange == 0 || dTotalRange > dRange)
					{
						// if LSL to USL range is larger than min to max range
						dStep = dTotalRange / (double)In_iNumHistoGroups;
						//groups stay the same
						dTempMin = In_dLSL;
						dTempMax = In_dUSL;

					}
					else
					{
						// min to max range is larger and wholly contained within LSL and USL
						dStep = dRange / (double)In_iNumHistoGroups;
						// The step from the data range decides the bin count. The step is then
						// stretched so a whole number of bins covers LSL to USL exactly, with one
						// extra bin on each side. Example: a data range of 10 over 5 groups gives a
						// step of 2. With a limit span of 3, that makes 2 groups and a final
						// step of 1.5.
						In_iNumHistoGroups = (int)Math.Ceiling(dTotalRange / dStep);
						dStep = dTotalRange / (double)In_iNumHistoGroups;
						dTempMin = In_dLSL -  dStep;
						dTempMax = In_dUSL +  dStep;
					}
				
			}
			else // there is no LSL or no USL
			{
				// This tolerance treats almost identical points as a zero range, so the step never
				// becomes tiny or zero.
				if(dRange > 0.000000001)
				{
					dStep = dRange / (double)In_iNumHistoGroups;
					if(In_bLSL)
					{
						dTempMin = In_dLSL -  dStep;
						// With one limit, the frame is anchored on that limit, with one bin beyond
						// it. The data range sets the width. Later, the frame is widened toward
						// the data if the data falls outside it.
						dTempMax = In_dLSL +  dStep*(double)In_iNumHistoGroups;
					}
					else if(In_bUSL)
					{
						dTempMax = In_dUSL +  dStep;
						dTempMin = In_dUSL -  dStep*(double)In_iNumHistoGroups;
					}
					else // no lsl or usl
					{
						dTempMin = In_dMin;
						dTempMax = In_dMax;
					}
				}
				else // dRange == 0
				{
					if((In_bLSL && In_dLSL != In_dMin) || (In_bUSL && In_dUSL != In_dMin))
					{
						//Option 2: Find which is closest LSL/USL
						//			and use that
						double dChosenLimit, dChosenLimitDist;
							
						if(In_bLSL && In_dLSL != In_dMin) dChosenLimit = In_dLSL; else dChosenLimit = In_dUSL;
						dChosenLimitDist = Math.Abs(dChosenLimit - In_dMin);
						// A point lying exactly on the limit takes the branch below, so
						// dChosenLimitDist is never 0 here.
						dStep = (float)dChosenLimitDist / In_iNumHistoGroups;
						dTempMin = Math.Min(dChosenLimit, In_dMin);
						dTempMax= Math.Max(dChosenLimit, In_dMax);
						dTempMax = dTempMax + dStep;
					}
					else // No LSL or USL
					{
						// With one point and no usable limit, three bins of width 1 are used: min-1, min
						// and min+1 as edges give two bins, and one more is added after rounding.
						dStep = 1;
						dTempMin = In_dMin - 1;
						dTempMax = In_dMin + 1;
					}
				}
			}

			double dExtraRange;
			int dExtraNeeded;

			// The frame only grows, in whole steps, so the slot edges stay on the limit-aligned
			// grid.
			if(In_dMin < dTempMin)
			{
				dExtraRange = dTempMin - In_dMin;
				dExtraNeeded = (int)Math.Ceiling(dExtraRange / dStep);
				dTempMin = dTempMin - dExtraNeeded*dStep;
			}

			if(In_dMax > dTempMax)
			{
				dExtraRange = In_dMax - dTempMax;
				dExtraNeeded = (int)Math.Ceiling((double)dExtraRange / dStep);
				dTempMax = dTempMax + dExtraNeeded*dStep;
			}

			// recalc remaining points
			In_iNumHistoGroups = (int)System.Math.Round((double)
								(dTempMax - dTempMin) / (double)dStep);
			Ret_dSlots = new double[In_iNumHistoGroups+1];
			for(int i=0; i<In_iNumHistoGroups+1; i++)
			{
				Ret_dSlots[i] = dTempMin+i*dStep;
			}

			// allow the final value for the Max to penetrate the boundry, 
			// if it's on the boundry itself (this fixes rounding errors and floating point errors)
			Ret_dSlots[In_iNumHistoGroups] = Ret_dSlots[In_iNumHistoGroups] + .0001f;


			// recalc labels
			Ret_strLabels = new string[In_iNumHistoGroups];
			double dXcoord;
			for(int i=0; i<In_iNumHistoGroups; i++)
			{
				dXcoord = Ret_dSlots[i]+(Ret_dSlots[i+1]-Ret_dSlots[i])/(double)2;
				Ret_strLabels[i]=dXcoord.ToString(GetFormattingString(
									Ret_dSlots[0], Ret_dSlots[Ret_dSlots.GetLength(0)-1]));
			}

		}


		private string GetFormattingString(double dMin, double dMax)
		{
			double dRange = dMax - dMin;
			if(dRange < 0.01)
				return "0.00000";
			else if(dRange < 0.1)
				return "0.0000";
			else if(dRange < 1)
				return "0.000";
			else if(dRange < 10)
				return "0.00";
			else if(dRange < 100)
				return "0.0";
			else
				return "#,##0";
		}

		private bool NeedRecalcSlotsForHistogram(long In_iNumPts, ref int Ret_iNumGroups)
		{
			// This function determines exactly how many groups you need
			// for a given number of points. (In_iNumPts).
			
			// if histogram has never been calculated, before
			if(In_iNumPts < 25)
			{
				// catch 1, 2 or 3 points
				if(In_iNumPts > 3)
					Ret_iNumGroups = 5;
				else
					Ret_iNumGroups = 3;

				return true;
			}

			switch(In_iNumPts)
			{
				case 25:
					Ret_iNumGroups = 7;
					return true;

				case 50:
					Ret_iNumGroups = 9;
					return true;

				case 100:
					Ret_iNumGroups = 11;
					return true;

				case 500:
					Ret_iNumGroups = 13;
					return true;

				case 1000:
					Ret_iNumGroups = 17;
					return true;

				case 1999:
					Ret_iNumGroups = 21;
					return true;

				default:
					break;
			}

			return false;
		}


	
		private bool CalcMaxAndMin(long N, bool bHasMemorized, double NewPoint, ref double dCurrentMin,
			ref double dCurrentMax, double dMemorizedMin, double dMemorizedMax, 
			ref double dGlobalMin, ref double dGlobalMax)
		{

			// use this procedure to find the max and min values for the Current Histo
            // as well as the global(current AND memorized) histos.

			bool bGlobalChanged = false;
			bool bCurrentChanged = false;


			// uninitialized max and min
			if(N == 1)
			{
				dCurrentMin = NewPoint;
				dCurrentMax = NewPoint;
				bCurrentChanged = true;
			}
			else
			{
				if(NewPoint < dCurrentMin)
				{
					dCurrentMin = NewPoint;
					bCurrentChanged = true;
				}

				if(NewPoint > dCurrentMax)
				{
					dCurrentMax = NewPoint;
					bCurrentChanged = true;
				}
			}

			if(bHasMemorized)
			{
				if(dCurrentMin < dMemorizedMin)
				{
					dGlobalMin = dCurrentMin;
					// The global min and max report a change only when the new point moved the
					// current min or max. Memorized bounds alone never trigger an extension.
					if(bCurrentChanged)
						bGlobalChanged = true;
				}
				else
					dGlobalMin = dMemorizedMin;

				if(dCurrentMax > dMemorizedMax)
				{
					dGlobalMax = dCurrentMax;
					if(bCurrentChanged)
						bGlobalChanged = true;
				}
				else
					dGlobalMax = dMemorizedMax;

			}
			else // no memorized histo
			{
				// Current is exactly the same as global
				dGlobalMin = dCurrentMin;
				dGlobalMax = dCurrentMax;

				// return early, since if that didn't change, the Global didn't either.
				return bCurrentChanged;
			}

			return bGlobalChanged;
		}

		private void GenerateHistogramGraphic(bool In_bHasMemorizedHisto,
			int In_iNumHistoGroups, double[] In_dSlots, int[] In_iPriCounts,
			int[] In_iMemorizedCounts, string[] In_strLabels,
			ref object[] In_oAllData, bool In_bLSL, bool In_bUSL,
			double In_dLSL, double In_dUSL)
		{
			GenerateHistogramGraphic( In_bHasMemorizedHisto,
									  In_iNumHistoGroups, In_dSlots, In_iPriCounts,
									  In_iMemorizedCounts, In_strLabels,
									  ref In_oAllData, In_bLSL, In_bUSL,
									  In_dLSL, In_dUSL, true);
		}

		private void GenerateHistogramGraphic(bool In_bHasMemorizedHisto,
			int In_iNumHistoGroups, double[] In_dSlots, int[] In_iPriCounts,
			int[] In_iMemorizedCounts, string[] In_strLabels,
			ref object[] In_oAllData, bool In_bLSL, bool In_bUSL,
			double In_dLSL, double In_dUSL, bool In_bHasCurrent)
		{
			// The chart's data source is rebuilt from these three arrays every time. Index 0 is
			// the current counts, 1 is the memorized counts, and 2 is the labels, matching the
			// DataType set in InitHistogram.
			In_oAllData[0] = In_iPriCounts;
			In_oAllData[1] = In_iMemorizedCounts;
			In_oAllData[2] = In_strLabels;

			if(In_bHasMemorizedHisto || In_bHasCurrent)
			{
					
				m_lstProvider = new ListProvider(In_oAllData);
					chart1.DataSourceSettings.DataSource = m_lstProvider;


			}
			else 
			{
				chart1.ClearData(ClearDataFlag.Data);
			}


			// Tell "Memorized" Series whether to display
			if(In_bHasMemorizedHisto)
			{
				chart1.Series[1].Visible = true;
			}
			else
				chart1.Series[1].Visible = false;

			if(In_bHasCurrent)
			{
				chart1.Series[0].Visible = true;
			}
			else
			{
				chart1.Series[0].Visible = false;
			}


			// color the bars outside the spec limits
			for(int i = 0; In_dSlots != null && i < In_iPriCounts.GetLength(0); i++)
			{
				// A bar is treated as out of spec only when it lies wholly beyond a limit. A bar
				// that straddles a limit keeps the normal colour.
				if(In_bLSL && In_dSlots[i+1] <= In_dLSL)
				{
					if(In_bHasCurrent)
						chart1.Point[0,i].Color = Color.FromArgb(239, 47, 65);
					if(In_bHasMemorizedHisto)
						chart1.Point[1,i].Color = Color.LightPink;
				}
				else if(In_bUSL && In_dSlots[i] >= In_dUSL)
				{
					if(In_bHasCurrent)
						chart1.Point[0,i].Color = Color.FromArgb(239, 47, 65);
					if(In_bHasMemorizedHisto)
						chart1.Point[1,i].Color = Color.LightPink;
				}
				else
				{
					if(In_bHasCurrent)
						chart1.Point[0,i].Color = Color.FromArgb(81, 121, 214);
					if(In_bHasMemorizedHisto)
						chart1.Point[1,i].Color = Color.LightBlue;
				}

				
			}

			// The limit lines are drawn only after more than two points. Axis 3 is given the slot
			// range so the constant lines at LSL and USL are placed along the bin edges.
			if( this.m_lNumPts > 2 && (In_bHasCurrent || 
					In_bHasMemorizedHisto) && 
				(In_bLSL || In_bUSL) )
			{

				Axis aAxis = chart1.Axis[3];

				aAxis.Visible = false;
				aAxis.Min = In_dSlots[0];
				aAxis.Max = In_dSlots[In_dSlots.GetLength(0)-1];
				aAxis.YAxis = false;
				
				
				if(In_bLSL)
				{
				
					ConstantLine cLine = chart1.ConstantLines[0];
					cLine.Value = In_dLSL;
					cLine.Color = System.Drawing.Color.Red;
					cLine.Axis = AxisItem.Chart;
					cLine.Text = "LSL";
					cLine.Alignment = StringAlignment.Far;
					cLine.Width = 3;				

				}

				if(In_bUSL)
				{

					ConstantLine cLine = chart1.ConstantLines[1];
					cLine.Value = In_dUSL;
					cLine.Color = System.Drawing.Color.Red;
					cLine.Axis = AxisItem.Chart;
					cLine.Text = "USL";
					cLine.Alignment = StringAlignment.Far;
					cLine.Width = 3;		
				}



			}

		}

	}
}
