using System;

namespace VeldeVan.Dradevo.Statistics
{
	/// <summary>
	/// Circular buffer of the newest Capacity points, with running statistics over every point ever
	/// added.
	/// </summary>
	public class CVarDataStore
	{
		private int m_iTotalCapacity		= 0;
		private int m_iCurrentSize			= 0;
		
		private int m_iCurrentPointer		= 0;

		//actually a number large enough to be millions of years of continuous 1 hour sampling
		private long m_iTotalDataRecieved	= 0;
		
		//I wanted to use a generic storage type such as var but this could cause boxing
		//and make the whole array much less efficient
		private double[] m_Data;

		private double m_dLastDataPoint		= 0;

		//Statistics Storage
		private double m_dMean				= 0;
		private double m_dStdDev			= 0;
		
		private double m_dSum				= 0;
		private double m_dSumSq				= 0;

		public CVarDataStore(int Capacity)
		{
			m_iTotalCapacity				= Capacity;
			m_Data							= new double[m_iTotalCapacity];

			m_iCurrentSize					= 0;
			m_iCurrentPointer				= 0;

			m_iTotalDataRecieved			= 0;

			m_dSum							= 0;
			m_dSumSq						= 0;
		}

		public void ResetStore(int Capacity)
		{
			m_iTotalCapacity				= Capacity;
			m_Data							= new double[m_iTotalCapacity];

			m_iCurrentSize					= 0;
			m_iCurrentPointer				= 0;

			m_iTotalDataRecieved			= 0;

			m_dSum							= 0;
			m_dSumSq						= 0;
		}

		/// <summary>
		/// Until the buffer fills, a copy of the first m_iCurrentSize points is returned; once full
		/// the internal array itself is returned in storage order, not time order.
		/// </summary>
		public void AllData							(out double[] Data)
		{
			if(m_iCurrentSize < m_iTotalCapacity)
			{
				Data						= new double[m_iCurrentSize];
				Array.Copy(m_Data, 0, Data, 0, m_iCurrentSize);
			}
			else
			{
				//dont copy me!
				Data						= m_Data;
			}
		}
		
		//properties for accessing state information
		public long MaxCapacity
		{
			get
			{
				return m_iTotalCapacity;
			}
		}

		public long TotalDataPoints
		{
			get
			{
				return m_iTotalDataRecieved;
			}
		}

		public double Mean
		{
			get
			{
				return m_dMean;
			}
		}
		
		public double StandardDeviation
		{
			get
			{
				return m_dStdDev;
			}
		}

		public double LastEntry
		{
			get
			{
				if(m_iTotalDataRecieved <= 0)
					System.Windows.Forms.MessageBox.Show("QX Assertion: Attempting to retrieve the last entry prior to setting it");
				return m_dLastDataPoint;
			}
		}

		public void Add(double NewPoint)
		{
			try
			{
				m_iTotalDataRecieved			++;
				if(m_iCurrentSize	 < m_iTotalCapacity)
					m_iCurrentSize				++;
				// Writing before the pointer moves means m_iCurrentPointer always marks the slot
				// the next point overwrites.
				m_Data[m_iCurrentPointer]		= NewPoint;
				m_dLastDataPoint				= NewPoint;

				// Running sums use the total count, not the buffer size, so the statistics cover
				// all data rather than the window.
				CalcRunningMeanAndSigma(NewPoint, m_iTotalDataRecieved);

				//jump to next position
				m_iCurrentPointer				++;
				if(m_iCurrentPointer >= m_iTotalCapacity)
					m_iCurrentPointer			= 0;
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.ToString());
			}
		}

		private void CalcRunningMeanAndSigma(double NewPoint, long SampleSize)
		{
			//note this equation is much faster for real-time updates but quickly breaks down for large N

			if(m_dSumSq < 1E300 && m_dSum < 1E300)
			{
				m_dSum						+= NewPoint;
				m_dSumSq					+= NewPoint * NewPoint;

				m_dMean						= m_dSum / SampleSize;

				if(SampleSize > 1)
				{
					// Sum of squares minus n times mean squared; rounding can make this slightly
					// negative, hence the clamp to 0. E.g. 2, 4, 6 gives 56 - 48 = 8, sd 2.
					double dVariance		= m_dSumSq - m_dSum * m_dSum / SampleSize;
					if(dVariance > 0)
						m_dStdDev			= Math.Sqrt(dVariance / (SampleSize - 1));
					else
						m_dStdDev			= 0;
				}
				else
					m_dStdDev				= 0;
			}
		}
	}
}
