using System;
using System.Windows.Forms;

namespace VeldeVan.Dradevo.Statistics
{
	/// <summary>
	/// A buffer capable of storing SubGroupSize observations and calculating the
	/// averages and ranges for the values.  When the dataset only exists of 1 point
	/// the buffer stores 2 points (SubGroupSize of 2) and calculates the moving range
	/// from those 2 points.  The average can then be compared to the control limits
	/// </summary>
	public class CXbarRCalcBuffer
	{
		public double[]	BufferValues;
		private int		m_iSubGroupSize;
		public int		TotalRecieved;
		private int		m_iNumInThisGroup;
		private double	m_dRunningSum;
		private double	m_dRunningRangeSum;
		private int		m_iNumSubgroups;
		public int		Capacity;

		/// <summary>
		/// Initialize new buffer capable of storing SubGroupSize observations.
		/// </summary>
		/// <param name="SubGroupSize">The number of observations to store.</param>
		public CXbarRCalcBuffer(int SubGroupSize)
		{
			ResetBuffer(SubGroupSize);
		}

		/// <summary>
		/// Re-initializes the buffer
		/// </summary>
		/// <param name="SubGroupSize">The number of observations to store.</param>
		public void ResetBuffer(int SubGroupSize)
		{
			if (SubGroupSize == 1)
				Capacity = 2;
			else
				Capacity = SubGroupSize;
			m_iSubGroupSize	= SubGroupSize;
			TotalRecieved	= 0;
			m_iNumInThisGroup	= 0;
			m_dRunningSum	= 0;
			m_dRunningRangeSum = 0;
			m_iNumSubgroups	= 0;
			BufferValues	= new double[this.Capacity];
		}

		/// <summary>
		/// Outputs the contents of the buffer to the console.
		/// </summary>
		public void ShowBuffer()
		{
			for (int i = 0; i < this.Capacity; i++)
				Console.Write(BufferValues[i].ToString() + "   ");
			Console.WriteLine("\n");
		}

		/// <summary>
		/// Adds a new observation to the buffer.
		/// </summary>
		/// <param name="NewValue">The new value to store.</param>
		public void Add(double NewValue)
		{
			// Sliding window: the newest value is always last and the oldest drops off.
			Array.Copy(BufferValues, 1, BufferValues, 0, this.Capacity - 1);
			BufferValues[this.Capacity - 1] = NewValue;
			this.TotalRecieved++;
			m_iNumInThisGroup++;
			// Rolls over on the value after a full group; FullSubGroup is true between the last
			// value of a group and the next Add, and the group counts as finished from its last value.
			if (m_iNumInThisGroup > m_iSubGroupSize)
			{
				m_iNumInThisGroup = 1;
			}
			if (m_iNumInThisGroup == m_iSubGroupSize)
				m_iNumSubgroups++;
		}

		/// <summary>
		/// The average for all points collected by this buffer
		/// </summary>
		public double GrandAverage
		{
			get
			{
				// Divides by the count of subgroups finished so far. Reading it before any have
				// finished gives infinity or NaN for a double.
				return m_dRunningSum / m_iNumSubgroups;
			}
		}

		/// <summary>
		/// The sigma or standard deviation for these values.
		/// </summary>
		public double ShortTermSigma
		{
			get
			{
				// d2 constants indexed by subgroup size. Index 2 is 1.128, so sizes from 2 up to
				// 25 are supported; a larger size indexes past the end.
				double[] d2ArrayValues = {0.0, 0.0, 1.128, 1.693, 2.059, 2.326, 2.534, 2.704, 2.847, 2.970, 
											3.078, 3.173, 3.258, 3.336, 3.407, 3.472, 3.532, 3.588, 3.640,
											3.689, 3.735, 3.778, 3.819, 3.858, 3.895, 3.931};
										 
				if (m_iNumSubgroups >= 2)
				{
					// Example: range sum 6.0 over 3 subgroups of size 5 gives 2.0 / 2.326.
					// n single values give n - 1 moving ranges
					double	AverageOfRanges = m_dRunningRangeSum / (m_iSubGroupSize == 1 ? m_iNumSubgroups - 1 : m_iNumSubgroups);
					if (m_iSubGroupSize == 1)
						return AverageOfRanges / 1.128;
					else
						return AverageOfRanges / d2ArrayValues[m_iSubGroupSize];
				}
				// -1 means fewer than two subgroups have finished.
				return -1;
			}
		}

		/// <summary>
		/// Determines if the buffer has received enough points to calculate the averages and ranges.
		/// </summary>
		public bool FullSubGroup
		{
			get
			{
				return m_iNumInThisGroup == m_iSubGroupSize;
			}
		}

		/// <summary>
		/// Calculates the means for the observations in the buffer.  For a sub group size == 1, returns
		/// the last observation in the buffer.
		/// </summary>
		public double SubGroupMean
		{
			// Reading this getter also adds to the running sum used by GrandAverage, so read it
			// exactly once per subgroup.
			get
			{
				if (m_iSubGroupSize == 1)
				{
					m_dRunningSum += BufferValues[this.Capacity - 1];
					return BufferValues[this.Capacity - 1];
				}
				else
				{
					double dTmp = 0;
					for (int i = 0; i < Capacity; i++)
						dTmp += BufferValues[i];
					m_dRunningSum += dTmp / m_iSubGroupSize;
					return dTmp / m_iSubGroupSize;
				}
			}
		}

		/// <summary>
		/// Calculates the ranges for the observations in the buffer.  For a sub group size == 1 the range
		/// is calculated between the last 2 points in the buffer.
		/// </summary>
		public double SubGroupRange
		{
			// Like SubGroupMean, each read adds to the running range sum, so read it once per
			// subgroup. For size 1, -1 is returned until two values exist, and nothing is added.
			get
			{
				if (m_iSubGroupSize == 1)
				{
					if (this.TotalRecieved < 2)
						return -1;
					double dRet = Math.Abs(BufferValues[this.Capacity - 1] - BufferValues[this.Capacity - 2]);
					m_dRunningRangeSum += dRet;
					return dRet;
				}
				
				double	dMax, dMin;
				dMax = BufferValues[this.Capacity - 1];
				dMin = BufferValues[this.Capacity - 1];
				for (int i = this.Capacity - 2; i >= 0; i--)
				{
					if (BufferValues[i] < dMin)
						dMin = BufferValues[i];
					if (BufferValues[i] > dMax)
						dMax = BufferValues[i];
				}
				m_dRunningRangeSum += dMax - dMin;
				return dMax - dMin;
			}
		}
	}
}
