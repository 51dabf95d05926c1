/*
 * Computes process capability figures (Cp, Cpk, defects per million and a sigma capability) from a
 * supplied mean and standard deviation. These are measured against optional lower and upper
 * specification limits, and the results are formatted as display strings. The limits are fixed at
 * construction; GetQualityString stores the statistics in fields and runs the calculations in
 * order, because the sigma step reads the Cp, Cpk and DPM results that the earlier steps leave in
 * fields. DPM integrates the normal density numerically, and the sigma figure passes the resulting
 * yield through a rational approximation of the inverse normal.
 */
using System;

namespace VeldeVan.Dradevo.Statistics
{
	public class CQualityStats
	{
		/// <summary>
		/// Probability breakpoints for InverseNormal: below LOW or above HIGH the tail
		/// approximation is used, between them the central one; HIGH equals 1 - LOW.
		/// </summary>
		private const double LOW					= 0.02425;
		private const double HIGH					= 0.97575;

		private bool m_bLSL							= false;
		private bool m_bUSL							= false;
		private double m_dLSL						= 0;
		private double m_dUSL						= 0;

		private bool m_bCp							= false;
		private bool m_bCpk							= false;
		private bool m_bDPM 						= false;
		private bool m_bSigmaCapability				= false;
		private double m_dCp						= 0;
		private double m_dCpk						= 0;
		private double m_dDPM 						= 0;
		private double m_dSigmaCapability			= 0;
		private double m_dStdDev					= 0;
		private double m_dMean						= 0;

		private bool m_bAAASigmaCapability			= false;

		// coefficients of the rational approximations
		double[] m_dCentralNum = new double[]{-3.969683028665376e+01, 2.209460984245205e+02,
			-2.759285104469687e+02, 1.383577518672690e+02, -3.066479806614716e+01, 2.506628277459239e+00};

		double[] m_dCentralDen = new double[]{-5.447609879822406e+01, 1.615858368580409e+02,
			-1.556989798598866e+02, 6.680131188771972e+01, -1.328068155288572e+01};
		
		double[] m_dTailNum = new double[]{-7.784894002430293e-03, -3.223964580411365e-01, -2.400758277161838e+00, 
			-2.549732539343734e+00, 4.374664141464968e+00, 2.938163982698783e+00};

		double[] m_dTailDen = new double[]{7.784695709041462e-03, 3.224671290700398e-01, 2.445134137142996e+00, 
			3.754408661907416e+00};

		public CQualityStats(bool bLSL, bool bUSL, double dLSL, double dUSL)
		{
			m_bLSL					= bLSL;
			m_bUSL					= bUSL;
			m_dLSL					= dLSL;
			m_dUSL					= dUSL;
		}

		public string[] GetQualityString(long n, double dMean, double dStdDev, bool bAAASigmaCapability)
		{
			m_dMean					= dMean;
			m_dStdDev				= dStdDev;

			m_bAAASigmaCapability	= bAAASigmaCapability;

			m_bCp					= CalculateCp					(out m_dCp);
			m_bCpk					= CalculateCpk					(out m_dCpk);
			m_bDPM					= CalculateDPM					(out m_dDPM);
			m_bSigmaCapability		= CalculateSigmaCapability		(bAAASigmaCapability, out m_dSigmaCapability);
			
			string[] sRetString		= StringBuilder				(n);
			return sRetString;
		}

		private string[] StringBuilder(long n)
		{	
			// Nine fixed slots; slots 5 to 8 stay null when the standard deviation is not
			// positive.
			string[] sRetString		= new String[9];
			
			sRetString[0]			= "n = " + n.ToString("#,###");

			sRetString[1]			= "Mean = " + m_dMean.ToString(PrecisionStringFormatter(m_dMean));
			sRetString[2]			= "Standard Deviation = " + m_dStdDev.ToString(PrecisionStringFormatter(m_dStdDev));

			if(m_bLSL)
				sRetString[3]		= "LSL = " + m_dLSL.ToString();
			else
				sRetString[3]		= "No LSL";

			if (m_bUSL)
				sRetString[4]		= "USL = " + m_dUSL.ToString();
			else
				sRetString[4]		= "No USL";
			
			if(m_dStdDev > 0)
			{
				//only calculate quality data if there is data
				
				if(m_bCp)
					sRetString[5]	= "Cp = " + m_dCp.ToString(PrecisionStringFormatter(m_dCp));
				else
					sRetString[5]	= "Cp is NA";

				if(m_bCpk)
					sRetString[6]	= "Cpk = " + m_dCpk.ToString(PrecisionStringFormatter(m_dCpk));
				else
					sRetString[6]	= "Cpk is NA";

				if(m_bDPM)
					sRetString[7]	= "DPM = " + m_dDPM.ToString(PrecisionStringFormatter(m_dDPM));
				else
					sRetString[7]	= "DPM is NA";

				if(m_bSigmaCapability)
					sRetString[8]	= "Sig Cap = " + m_dSigmaCapability.ToString(PrecisionStringFormatter(m_dSigmaCapability));
				else
					sRetString[8]	= "SigmaCapability is NA";
			}

			return sRetString;
		}

		/// <summary>
		/// Picks a .NET custom format with fewer decimals as the magnitude grows: 0.05 uses
		/// "0.####" and shows 0.05, 9.87654 uses "0.###" and shows 9.877, and 1234.7 uses "#,###"
		/// and shows 1,235 in a culture with comma grouping.
		/// </summary>
		private string PrecisionStringFormatter	(double dValue)
		{
			double dAbsVal				= Math.Abs(dValue);
			if(dAbsVal < 1E-07)
				return "0.###,###,###";
			else if(dAbsVal < 1E-03)
				return "0.###,###";
			else if(dAbsVal < 1E-01)
				return "0.####";
			else if(dAbsVal < 1E+00)
				return "0.####";
			else if(dAbsVal < 1E+01)
				return "0.###";
			else if(dAbsVal < 1E+02)
				return "00.##";
			else if(dAbsVal < 1E+03)
				return "000.#";
			else 
				return "#,###";
		}

		private bool InverseNormal(double	p, out double Ret_dInverseNorm)
		{
			Ret_dInverseNorm		= 0;

			// Returns false with 0 for p outside the open interval (0, 1), where the logarithms
			// below would be infinite or undefined.
			if (p <= 0.0) return false;	// P must be greater than zero
			if (p >= 1.0 ) return false;  // P must be less than one

			double q;
			if (p < LOW)
			{	// Rational approximation for lower region:
				q = Math.Sqrt(-2.0*Math.Log(p));

				Ret_dInverseNorm = (((((m_dTailNum[0]*q+m_dTailNum[1])*q+m_dTailNum[2])*q+m_dTailNum[3])*q+m_dTailNum[4])*q+m_dTailNum[5]) / 
					((((m_dTailDen[0]*q+m_dTailDen[1])*q+m_dTailDen[2])*q+m_dTailDen[3])*q+1.0);
				return true;
			}
			else if (p > HIGH)
			{	// Rational approximation for upper region:
				// The upper tail uses symmetry: it applies the lower-tail formula to 1 - p and
				// negates the result.
				q  = Math.Sqrt(-2.0*Math.Log(1.0-p));

				Ret_dInverseNorm = -(((((m_dTailNum[0]*q+m_dTailNum[1])*q+m_dTailNum[2])*q+m_dTailNum[3])*q+m_dTailNum[4])*q+m_dTailNum[5]) / 
					((((m_dTailDen[0]*q+m_dTailDen[1])*q+m_dTailDen[2])*q+m_dTailDen[3])*q+1.0);

				return true;
			}
			else
			{	// Rational approximation for central region:
				// Central region: q is centred on 0.5, so p = 0.5 gives 0.
				q  = p - 0.5;
				double r  = q*q;

				Ret_dInverseNorm = (((((m_dCentralNum[0]*r+m_dCentralNum[1])*r+m_dCentralNum[2])*r+m_dCentralNum[3])*r+m_dCentralNum[4])*r+m_dCentralNum[5])*q /
					(((((m_dCentralDen[0]*r+m_dCentralDen[1])*r+m_dCentralDen[2])*r+m_dCentralDen[3])*r+m_dCentralDen[4])*r+1.0);
				return true;
		}
	}

		/// <summary>
		/// Depends on the Cp, Cpk and DPM fields already set by GetQualityString's earlier steps;
		/// called on its own, it sees whatever the last run left.
		/// </summary>
		public bool CalculateSigmaCapability(bool In_bAAAMethod, out double SigmaCapability)
		{
			SigmaCapability			= 0;
			if(In_bAAAMethod)
			{
				if(m_bCp)
				{
					// With the flag set the result is three times Cp, falling back to three times
					// Cpk when Cp is not available because a limit is missing.
					SigmaCapability	= 3.0 * m_dCp;
					return true;
				}
				else if(m_bCpk)
				{
					SigmaCapability	= 3.0 * m_dCpk;
					return true;
				}
				else
					return false;
			}
			else
			{
				if(m_bDPM)
				{
					double Out_dInverseNorm;
					// Otherwise converts DPM to a yield and adds 1.5 to its normal quantile: DPM
					// 3.4 gives a yield of 0.9999966, a quantile near 4.5 and a result near 6. DPM
					// 0 gives a yield of exactly 1, which InverseNormal rejects, so the method
					// returns false.
					bool bRetVal		= InverseNormal((1000000.0 - m_dDPM)/ 1000000.0, out Out_dInverseNorm);
					if(bRetVal)			SigmaCapability = Out_dInverseNorm + 1.5;
					return bRetVal;
				}
				else
					return false;
			}
		}

		public bool	CalculateDPM(out double	dDPM)
		{
			double dLSLProb			= 0;
			double dUSLProb			= 0;
			
			dDPM					= 0;
			// Needs at least one limit and a nonzero spread; each present limit contributes its
			// tail probability, and the sum is scaled to parts per million.
			if((m_bLSL || m_bUSL) && m_dStdDev != 0)
			{
				if(m_bLSL)
					dLSLProb		= GaussianQuadrature(m_dLSL);
				
				if(m_bUSL)
					dUSLProb		= GaussianQuadrature(m_dMean - (m_dUSL - m_dMean));

				dDPM				= dLSLProb + dUSLProb;
				dDPM				= dDPM * 1000000.0;

				return true;
			}
			else
				return false;
		}

		private double	GaussianQuadrature(double dXVal)
		{
			//***
			// Numerically approximate the area under the normal distribution from the inner param to +/- infinity.
			// We have chosen a gaussian quadrature method which minimizes the error in our approximation
			// given the constraints of time and/or number of points.
			//***

			double dAccumProb		= 0;

			double Out_dLeftArea, Out_dRightArea, Out_dCenterArea, Qf;
			bool symFlag;

			int nIntervals			= 250;

			// Values above the mean are reflected below it and the complement is returned, so the
			// integration always runs over the lower side.
			if(dXVal > m_dMean)
			{
				symFlag	= true;
				dXVal	= m_dMean - (dXVal - m_dMean);
			}
			else
				symFlag = false;

			// we will sum from -infinity, ie -9.0*Sigma to the x-column bound check
			double dLeftMostValue = m_dMean - 9.0 * m_dStdDev;
			// Below mean - 9σ the area is taken as 0, or as 1 for a reflected value.
			if(dXVal < dLeftMostValue)
			{
				if(!symFlag)
					return 0;
				else
					return 1;
			}
			else
			{
				// Splits the span from mean - 9σ to x into 250 equal panels. Each panel is
				// integrated with three-point Gauss-Legendre: nodes at the midpoint and at ±0.7746
				// of the half-width, weights 5, 8 and 5 times the panel width over 18.
				Qf		= (dXVal - dLeftMostValue) / nIntervals;
				Out_dLeftArea = dLeftMostValue;
				Out_dRightArea = dLeftMostValue + Qf;

                int iCounter = 1;
				
				while(true)
				{
					if(iCounter > nIntervals)
						break;
				
					// third order Gauss-Legendre polynomial
					// f(x)dx = (b-a)/2{ 0.5555f[(a+b)/2 - [(b-a)/2]*0.7746] +
					//          0.8888f[(a+b)/2] + 0.5555f[(a+b)/2 + [(b-a)/2]*0.7746] }
					//
					Out_dCenterArea	= (Out_dLeftArea + Out_dRightArea) / 2;
					double dArea	= (Out_dRightArea - Out_dLeftArea)/2;

					double dLowVal	= EvaluateNormal(m_dMean, m_dStdDev, 
						Out_dCenterArea - dArea * 0.7745966911315918);
					double dHighVal	= EvaluateNormal(m_dMean, m_dStdDev, 
						Out_dCenterArea + dArea * 0.7745966911315918);

					double dCenVal	= EvaluateNormal(m_dMean, m_dStdDev, Out_dCenterArea);

					double dDeltaVal = (Out_dRightArea - Out_dLeftArea)/18 * (
						5 * dLowVal + 8 * dCenVal + 5 * dHighVal);

					dAccumProb			= dAccumProb + dDeltaVal;

                    Out_dLeftArea		= Out_dRightArea;
					Out_dRightArea		= Out_dRightArea + Qf;

					iCounter ++;
				}

				// ensure 0..1
				if(dAccumProb < 0)
					dAccumProb			= 0;
				if(dAccumProb > 1)
					dAccumProb			= 1;

				if(symFlag)
					return 1-dAccumProb;
				else
					return dAccumProb;
			}
		}

		double EvaluateNormal(double dMean, double dStdDev, double dXval)
		{
			// Normal probability density at dXval; it divides by dStdDev, so it relies on callers
			// having checked for a nonzero spread.
			double Normalize			= (dXval - dMean) / dStdDev;

			// 1/sqrt(2pi)
			return (0.398942280401433 / dStdDev) * Math.Exp(-.5 * Normalize * Normalize);
		}

		private bool CalculateCp(out double Cp)
		{
			if(m_bLSL && m_bUSL && m_dStdDev > 0)
			{
				// Needs both limits; the result passes through float, so it keeps only single
				// precision. Example: LSL 7, USL 13 and σ 1 give Cp 1.0.
				Cp				= (float) ((m_dUSL - m_dLSL) / (6.0 * m_dStdDev));
				return true;
			}
			else
			{
				Cp				= 0;
				return false;
			}
		}

		private bool CalculateCpk(out double Cpk)
		{
			// One-sided indices are computed through float, and with both limits the smaller wins:
			// mean 10, LSL 7, USL 12 and σ 1 give Cpl 1.0, Cpu 0.667 and Cpk 0.667. With one limit
			// that side alone is used; with none, the method returns false.
			float Cpl			= 0.0F, Cpu = 0.0F;
			Cpk					= 0;

			if(m_dStdDev > 0)
			{
				if(m_bLSL)
					Cpl			= (float) ((m_dMean - m_dLSL) / (3 * m_dStdDev));
				
				if(m_bUSL)
					Cpu			= (float) ((m_dUSL - m_dMean) / (3 * m_dStdDev));

				if(m_bLSL && m_bUSL)
				{
					Cpk			= Math.Min(Cpl, Cpu);
					return true;
				}

				else if(m_bUSL)
				{
					Cpk			= Cpu;
					return true;
				}
				else if(m_bLSL)
				{
					Cpk			= Cpl;
					return true;
				}
				else
					return false;
			}
			else
				return false;
		}
	}
}
