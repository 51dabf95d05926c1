/*
 * Collects a fixed number of readings and derives Xbar and range control charts from them. The
 * constructor sizes a buffer to subgroup size times subgroup count, Add fills it, and
 * HasControlLimits reports when it is full. CalculateControlLimits then takes the grand mean and
 * the average range from the buffer. It turns them into upper and lower limits using factor tables
 * indexed by subgroup size, and splits each band into thirds for display zones.
 */
using System;

namespace VeldeVan.Dradevo.Statistics
{
	public class CCalcControlLimits
	{
		private int m_iSubGroupSize					= 0;
		private int m_iNumSubGroupsReqdForLimits	= 0;

		int m_iCapacity								= 0;
		int m_iTotalRecieved						= 0;

		private double[] dBuffer;

		public CCalcControlLimits(int SubGroupSize, int NumSubGroupsReqdForLimits)
		{
			Reset(SubGroupSize, NumSubGroupsReqdForLimits);
		}

		private void Reset(int SubGroupSize, int NumSubGroupsReqdForLimits)
		{
			m_iSubGroupSize					= SubGroupSize;
			m_iNumSubGroupsReqdForLimits    = NumSubGroupsReqdForLimits;
			// Example: subgroups of 5 with 20 required gives a capacity of 100 readings.
			m_iCapacity						= m_iSubGroupSize * m_iNumSubGroupsReqdForLimits;
			m_iTotalRecieved				= 0;

			dBuffer							= new Double[m_iCapacity];

			m_iTotalRecieved				= 0;
		}

		public void Add(double NewPoint)
		{
			if(m_iTotalRecieved < m_iCapacity)
			{
				// Shifts every reading one slot left so the newest always sits at the end; until
				// the buffer fills, the leading slots still hold the zeros from allocation. Once
				// capacity readings have arrived, further points are ignored, so the limits come
				// from the first readings received.
				Array.Copy(dBuffer, 1, dBuffer, 0, m_iCapacity - 1);
				dBuffer[m_iCapacity - 1] = NewPoint;
				m_iTotalRecieved++;
			}
		}

		public void ShowBuffer()
		{
			for(int i = 0; i < m_iCapacity; i++)
				Console.Write(dBuffer[i].ToString() + "   ");

			Console.WriteLine("\n");
		}


		public bool HasControlLimits
		{
			get
			{
				return m_iTotalRecieved >= m_iCapacity;
			}
		}

		/// <summary>
		/// Reads the whole buffer, so the result only reflects real readings once HasControlLimits
		/// is true; before that the unfilled zero slots are averaged in.
		/// </summary>
		public void CalculateControlLimits
			(out ControlLimitVals XbarLimits,
			out ControlLimitVals RangeLimits)
		{
			XbarLimits						= new ControlLimitVals();
			RangeLimits						= new ControlLimitVals();

			//--Calculate the grand mean, Xbarbar and the average range, Rbar
			XbarLimits.dCenter				= CalcXbarbar(dBuffer);
			RangeLimits.dCenter				= CalcRBar(m_iSubGroupSize, m_iNumSubGroupsReqdForLimits, dBuffer);
			
			//--Calculate the control limits for the Xbar chart
			CalcXbarControlLimits			(	XbarLimits.dCenter,
													RangeLimits.dCenter,
													m_iSubGroupSize,
													out XbarLimits.dUCL,
													out XbarLimits.dLCL );

			//--Calculate the control limits for the Range chart
			CalcRangeControlLimits			(	RangeLimits.dCenter,
													m_iSubGroupSize,
													out RangeLimits.dUCL,
													out RangeLimits.dLCL );

			CalculateZones					(ref XbarLimits, false);
			CalculateZones					(ref RangeLimits, true);
		}

		private void CalculateZones(ref ControlLimitVals In_Limits, bool RangeLimits)
		{
			//**Internal Calculation for Zones for Display
			double m_dbl1_3LimitsPointaso	= (In_Limits.dUCL - In_Limits.dCenter) / 3.0;

			// The band from center to UCL is cut into thirds: with center 10 and UCL 13 the zone
			// boundaries fall at 12 and 11 above and at 8 and 9 below.
			In_Limits.UprZoneAB				= In_Limits.dCenter + 2.0 * m_dbl1_3LimitsPointaso;
			In_Limits.UprZoneBC				= In_Limits.dCenter + m_dbl1_3LimitsPointaso;

			In_Limits.LwrZoneAB				= In_Limits.dCenter - 2.0 * m_dbl1_3LimitsPointaso;
			In_Limits.LwrZoneBC				= In_Limits.dCenter - m_dbl1_3LimitsPointaso;

			// For the range chart the lower zone boundaries are clamped to 0, since a range cannot
			// be negative.
			if(RangeLimits)
			{
				if(In_Limits.LwrZoneAB < 0)
					In_Limits.LwrZoneAB		= 0;

				if(In_Limits.LwrZoneBC < 0)
					In_Limits.LwrZoneBC		= 0;
			}
		}

		private void CalcXbarControlLimits(double Xbarbar,
			double Rbar,
			int SubGroupSize,
			out double UCL,
			out double LCL)
		{
			// Factors are indexed directly by subgroup size, so the table covers sizes 2 to 25;
			// slots 0 and 1 hold 0 because size 1 takes the fixed factor below.
			double[] dXbarArray					= new double[26] {0,0,1.88,1.023,0.729,0.577,
				0.483,.419,.373,.337,.308,.285,
				.266,.249,.235,.223,.212,.203,
				.194,.187,.18,.173,.167,.162,.157,.153};

			if(SubGroupSize == 1)
			{
				UCL = Xbarbar + 2.66 * Rbar;
				LCL = Xbarbar - 2.66 * Rbar;
				return;
			}

			else
			{
				UCL = Xbarbar + dXbarArray[SubGroupSize] * Rbar;
				LCL = Xbarbar - dXbarArray[SubGroupSize] * Rbar;
			}
		}

	
		private void CalcRangeControlLimits(double Rbar,
			int SubGroupSize,
			out double UCL,
			out double LCL)
		{
			double[] dRangeArray				= new double[26] {
													0,0,3.267,2.574,2.282,2.114,
													2.004,1.924,1.864,1.816,1.777,1.744,
													1.717,1.693,1.672,1.653,1.637,1.622,
													1.608,1.597,1.585,1.575,1.566,1.557,1.548,1.541}; 
			if(SubGroupSize == 1)
			{
				UCL = Rbar * 3.27;
				LCL = 0;
			}
			else
			{
				UCL = Rbar * dRangeArray[SubGroupSize];
				// Mirrors the UCL about Rbar: with Rbar 2 and UCL 3 the LCL is 1; a negative
				// result is clamped to 0.
				LCL = Rbar - (UCL - Rbar);
				if(LCL < 0)
					LCL = 0;
			}
		}

		private double CalcXbarbar(double[] Data)
		{
			int n								= Data.GetLength(0);
			double SumOfRows					= 0;

			for(int i = 0; i < n; i ++ )
				SumOfRows						+= Data[i];

			return SumOfRows / n;
		}

		private double CalcRBar(int SubGroupSize,
			int NumSubGroupsReqdForLimits,
			double[] Data)
		{
			double RangeSum						= 0;
			double SubGroupMin					= 0;
			double SubGroupMax					= 0;

			int j								= 0;
			
			//--Calculate Ranges
			if(SubGroupSize == 1)
			{
				// With single readings the range is the moving range of consecutive points: 2, 5,
				// 4 gives 3 + 1 = 4 over 2 gaps, so Rbar is 2.
				for(int i = 1; i < NumSubGroupsReqdForLimits; i++)
				{
					RangeSum					+= Math.Abs(Data[i] - Data[i-1]);
				}
				return RangeSum / (NumSubGroupsReqdForLimits - 1);
			}
			else
			{
				j							 = 0;

				// Subgroups are consecutive blocks of the buffer, and the first reading of each
				// block seeds both min and max: with size 3, readings 1, 4, 2, 3, 3, 5 give ranges
				// 3 and 2, so Rbar is 2.5.
				for(int i = 0; i < NumSubGroupsReqdForLimits; i++)
				{
					for(int k = 0; k < SubGroupSize; k ++)
					{
						if(k == 0)
						{
							SubGroupMin			= Data[j];
							SubGroupMax			= Data[j];
						}
						else
						{
							if(Data[j] < SubGroupMin)
								SubGroupMin		= Data[j];

							if(Data[j] > SubGroupMax)
								SubGroupMax		= Data[j];
						}
						j++;
					}
					RangeSum					+= (SubGroupMax - SubGroupMin);
				}

				return(RangeSum / NumSubGroupsReqdForLimits);
			}
		}
	}
}
