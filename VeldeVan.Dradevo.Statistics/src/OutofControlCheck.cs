/*
 * Watches a stream of chart points for out-of-control patterns against a set of control limits.
 * Points enter a fixed-size sliding window through Add, which shifts both the value buffer and a
 * parallel flag array left and puts the new point at the last index. Once SetControlLimits has
 * supplied limits, each enabled rule is run against the newest point, and SetControlLimits also
 * replays the rules over the points already held. A rule that fires raises its own count and the
 * shared total and marks the points involved; the marks slide out of the window with their points.
 * Rule sizes and on/off switches are exposed as validated properties grouped for a property grid.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace VeldeVan.Dradevo.Statistics
{
	/// <summary>
	/// Tallies of rule triggers since the last Reset. Each rule adds to its own field and to
	/// TotalOutOfControlCount, so a point that breaks two rules adds two to the total, and a run
	/// that stays broken adds again on every new point.
	/// </summary>
	public struct OutOfControlCounts
	{
		public int	TotalOutOfControlCount;
		public int	BeyondLimitsCount;
		public int	ZoneACount;
		public int	ZoneBCount;
		public int	ZoneCCount;
		public int	SideCenterCount;
		public int	AlternatingCount;
		public int	IncreaseDecreaseCount;
	}

	/// <summary>
	/// Limits the checks compare against: dUCL and dLCL for the beyond-limits rule, dCenter for the
	/// side-of-center rule, the AB boundaries for Zone A and the BC boundaries for Zone B and Zone
	/// C.
	/// </summary>
	public struct ControlLimitVals
	{
		public double	dUCL;
		public double	dLCL;
		public double	dCenter;
		public double	UprZoneAB;
		public double	UprZoneBC;
		public double	LwrZoneAB;
		public double	LwrZoneBC;
	}

    /// <summary>
    /// Rule parameters live in plain fields read by Add and CheckAllExistingPoints, so changing
    /// them through the properties affects only points checked afterwards; flags already set stay
    /// set.
    /// </summary>
    public class COutOfControlCheck
    {
		/// <summary>
		/// Public field, so callers read the counts directly; only Reset zeroes them.
		/// </summary>
		public OutOfControlCounts m_OutOfControlCounts;
		/// <summary>
		/// Flags parallel to m_Buffer: index i is true when the point at m_Buffer[i] took part in a
		/// triggered rule. It is shifted with the buffer in Add so each flag stays with its point.
		/// </summary>
		private bool[]		mOutOfControlArray;
		private int			m_iBufferSize;
		private ControlLimitVals	m_Limits;
		private bool		m_bHaveLimits;
		/// <summary>
		/// Counts every point added since Reset and can grow past m_iBufferSize; Add uses it to
		/// hold back each rule until enough points exist.
		/// </summary>
		private int			m_iNumPtsInChart;
		/// <summary>
		/// Window of the newest m_iBufferSize points, oldest at index 0 and newest at the last
		/// index; slots not yet filled hold 0.
		/// </summary>
		private double[]	m_Buffer;
		private bool		bPerformExceedsLimits = true;
		/// <summary>
		/// Zone A fires when ZONE_A_LOWER of the last ZONE_A_UPPER points lie at or beyond an AB
		/// boundary, 2 of 3 with these values.
		/// </summary>
		private int			ZONE_A_UPPER = 3;
		private int			ZONE_A_LOWER = 2;
		private bool		bPerformZoneA = true;
		/// <summary>
		/// Zone B works the same way with the BC boundaries, 4 of 5 with these values.
		/// </summary>
		private int			ZONE_B_UPPER = 5;
		private int			ZONE_B_LOWER = 4;
		private bool		bPerformZoneB = true;
		private int			NUM_INCRDECR = 8;
		private bool		bPerformIncrDecr = true;
		private int			NUM_SIDE_CENTER = 8;
		private bool		bPerformSideCenter = true;
		private int			NUM_ALTERNATING = 14;
		private bool		bPerformAlternating = true;
		private int			NUM_ZONE_C = 14;
		private bool		bPerformZoneC = true;

		/// <summary>
		/// Turning a rule off stops further checks and drops its line from OutOfControlString, but
		/// its count keeps whatever it already holds.
		/// </summary>
		[
		Category("Zone A"),
		DefaultValue("True"),
		Description("True to perform Zone A check, false otherwise.")
		]
		public bool Perform_Zone_A
		{
			get
			{
				return bPerformZoneA;
			}
			set
			{
				bPerformZoneA = value;
			}
		}

		[
		Category("Zone A"),
		DefaultValue("3"),
		Description("The larger number in the Zone A check.")
		]
		public int Zone_A_Upper
		{
			get
			{
				return ZONE_A_UPPER;
			}
			// A new value is kept only if it is not below ZONE_A_LOWER and is at least 2;
			// otherwise a message box is shown and the old value stays. Because Zone_A_Lower is
			// checked against this value, moving from 2 of 3 to 4 of 5 needs Upper set to 5 before
			// Lower is set to 4.
			set
			{
				if (value >= ZONE_A_LOWER)
				{
					if (value >= 2)
					{
						ZONE_A_UPPER = value;
					}
					else
					{
						MessageBox.Show("The minimum value for the Zone A Upper is 2");
					}
				}
				else
				{
					MessageBox.Show("The Zone A Upper must be greater than or equal to the Zone A Lower");
				}
			}
		}

		[
		Category("Zone A"),
		DefaultValue("2"),
		Description("The smaller number in the Zone A check.")
		]
		public int Zone_A_Lower
		{
			get
			{
				return ZONE_A_LOWER;
			}
			// Values above ZONE_A_UPPER or below 1 are rejected with a message box and the old
			// value is kept.
			set
			{
				if (value <= ZONE_A_UPPER)
				{
					if (value >= 1)
					{
						ZONE_A_LOWER = value;
					}
					else
					{
						MessageBox.Show("The minimum value for the Zone A Lower is 1.");
					}
				}
				else
				{
					MessageBox.Show("The Zone A Lower must be less than or equal to Zone A Upper");
				}
			}
		}

		[
		Category("Zone B"),
		DefaultValue("True"),
		Description("True to perform Zone B check, false otherwise.")
		]
		public bool Perform_Zone_B
		{
			get
			{
				return bPerformZoneB;
			}
			set
			{
				bPerformZoneB = value;
			}
		}

		[
		Category("Zone B"),
		DefaultValue("5"),
		Description("The larger number in the Zone B check.")
		]
		public int Zone_B_Upper
		{
			get
			{
				return ZONE_B_UPPER;
			}
			// Same checks as Zone_A_Upper, made against ZONE_B_LOWER.
			set
			{
				if (value >= ZONE_B_LOWER)
				{
					if (value >= 2)
					{
						ZONE_B_UPPER = value;
					}
					else
					{
						MessageBox.Show("The minimum value for the Zone B Upper is 2");
					}
				}
				else
				{
					MessageBox.Show("The Zone B Upper must be greater than or equal to the Zone B Lower");
				}
			}
		}

		[
		Category("Zone B"),
		DefaultValue("2"),
		Description("The smaller number in the Zone B check.")
		]
		public int Zone_B_Lower
		{
			get
			{
				return ZONE_B_LOWER;
			}
			// Same checks as Zone_A_Lower, made against ZONE_B_UPPER.
			set
			{
				if (value <= ZONE_B_UPPER)
				{
					if (value >= 1)
					{
						ZONE_B_LOWER = value;
					}
					else
					{
						MessageBox.Show("The minimum value for the Zone B Lower is 1.");
					}
				}
				else
				{
					MessageBox.Show("The Zone B Lower must be less than or equal to Zone B Upper");
				}
			}
		}

		[
		Category("Increasing Decreasing"),
		DefaultValue("True"),
		Description("True to perform Increasing/Decreasing check, false otherwise.")
		]
		public bool Perform_Increasing_Decreasing
		{
			get
			{
				return bPerformIncrDecr;
			}
			set
			{
				bPerformIncrDecr = value;
			}
		}

		[
		Category("Increasing Decreasing"),
		DefaultValue("8"),
		Description("The number of increasing or decreasing points required to designate an out of control condition.")
		]
		public int Num_Increasing_Decreasing
		{
			get
			{
				return NUM_INCRDECR;
			}
			// Values below 3 are rejected with a message box; the same floor applies to the
			// side-center, alternating and Zone C counts.
			set
			{
				if (value >= 3)
				{
					NUM_INCRDECR = value;
				}
				else
				{
					MessageBox.Show("The number must be greater than or equal to 3");
				}
			}
		}

		[
		Category("Side Center Line"),
		DefaultValue("True"),
		Description("True to perform side center check, false otherwise.")
		]
		public bool Perform_Side_Center
		{
			get
			{
				return bPerformSideCenter;
			}
			set
			{
				bPerformSideCenter = value;
			}
		}

		[
		Category("Side Center Line"),
		DefaultValue("7"),
		Description("The number of consecutive points on one side of the center line required to designate an out of control condition.")
		]
		public int Num_Side_Center
		{
			get
			{
				return NUM_SIDE_CENTER;
			}
			set
			{
				if (value >= 3)
				{
					NUM_SIDE_CENTER = value;
				}
				else
				{
					MessageBox.Show("The number must be greater than or equal to 3");
				}
			}
		}

		[
		Category("Alternating"),
		DefaultValue("True"),
		Description("True to perform alternating check, false otherwise.")
		]
		public bool Perform_Alternating
		{
			get
			{
				return bPerformAlternating;
			}
			set
			{
				bPerformAlternating = value;
			}
		}

		[
		Category("Alternating"),
		DefaultValue("14"),
		Description("The number of alternating points required to designate an out of control condition.")
		]
		public int Num_Alternating
		{
			get
			{
				return NUM_ALTERNATING;
			}
			set
			{
				if (value >= 3)
				{
					NUM_ALTERNATING = value;
				}
				else
				{
					MessageBox.Show("The number must be greater than or equal to 3");
				}
			}
		}

		[
		Category("Exceeds Limits"),
		DefaultValue("True"),
		Description("True to perform exceeds limits check, false otherwise.")
		]
		public bool Perform_Exceeds_Limits
		{
			get
			{
				return bPerformExceedsLimits;
			}
			set
			{
				bPerformExceedsLimits = value;
			}
		}

		[
		Category("Zone C"),
		DefaultValue("True"),
		Description("True to perform Zone C check, false otherwise.")
		]
		public bool Perform_Zone_C
		{
			get
			{
				return bPerformZoneC;
			}
			set
			{
				bPerformZoneC = value;
			}
		}

		[
		Category("Zone C"),
		DefaultValue("14"),
		Description("The number of consecutive points in Zone C required to designate an out of control condition.")
		]
		public int Num_Zone_C
		{
			get
			{
				return NUM_ZONE_C;
			}
			set
			{
				if (value >= 3)
				{
					NUM_ZONE_C = value;
				}
				else
				{
					MessageBox.Show("The number must be greater than or equal to 3");
				}
			}
		}

		/// <summary>
		/// Sets up the window and counters through Reset; no rule runs until SetControlLimits is
		/// called.
		/// </summary>
		public COutOfControlCheck(int BufferSize, bool bPerformZoneChecks)
		{
			Reset(BufferSize, bPerformZoneChecks);
		}

		[Browsable(false)]public string[] OutOfControlString
		{
			get
			{
				// Eight slots fit the seven rule lines plus the total line; each disabled rule
				// leaves one trailing slot null, so callers must skip nulls.
				string[] aStr = new string[8];
				int		 iInd = 0;
				if (bPerformExceedsLimits)
					aStr[iInd++] = "Exceeds Limits = " + m_OutOfControlCounts.BeyondLimitsCount;
				if (bPerformSideCenter)
					aStr[iInd++] = "Above/Below Center = " + m_OutOfControlCounts.SideCenterCount;
				if (bPerformAlternating)
					aStr[iInd++] = "Alternating Count = " + m_OutOfControlCounts.AlternatingCount;
				if (bPerformIncrDecr)
					aStr[iInd++] = "Increasing/Decreasing = " + m_OutOfControlCounts.IncreaseDecreaseCount;
				if (bPerformZoneA)
					aStr[iInd++] = "Zone A = " + m_OutOfControlCounts.ZoneACount;
				if (bPerformZoneB)
					aStr[iInd++] = "Zone B = " + m_OutOfControlCounts.ZoneBCount;
				if (bPerformZoneC)
					aStr[iInd++] = "Zone C = " + m_OutOfControlCounts.ZoneCCount;
				aStr[iInd] = "Total Conditions = " + m_OutOfControlCounts.TotalOutOfControlCount;
				
				return aStr;
			}
		}

		/// <summary>
		/// Clears the window, flags and all counts and forgets the limits, so SetControlLimits must
		/// be called again before any rule runs. Rule sizes are kept. Passing false turns off all
		/// three zone checks; passing true leaves the zone switches as they were.
		/// </summary>
		public void Reset(int BufferSize, bool bPerformZoneChecks)
		{
			m_iBufferSize				= BufferSize;
			m_iNumPtsInChart			= 0;
			m_bHaveLimits				= false;
			m_Buffer					= new double[BufferSize];
			mOutOfControlArray			= new bool[BufferSize];
			m_OutOfControlCounts.TotalOutOfControlCount	= 0;
			m_OutOfControlCounts.BeyondLimitsCount	= 0;
			m_OutOfControlCounts.IncreaseDecreaseCount	= 0;
			m_OutOfControlCounts.SideCenterCount = 0;
			m_OutOfControlCounts.AlternatingCount	= 0;
			m_OutOfControlCounts.ZoneACount	= 0;
			m_OutOfControlCounts.ZoneBCount	= 0;
			m_OutOfControlCounts.ZoneCCount	= 0;
			if (!bPerformZoneChecks)
			{
				bPerformZoneA	= false;
				bPerformZoneB	= false;
				bPerformZoneC	= false;
			}
		}

		public void Add(double NewPoint)
		{
			// Shifting left drops the oldest point and its flag together, keeping the two arrays
			// aligned; the new point's flag starts false and may be set by the checks below.
			Array.Copy(m_Buffer, 1, m_Buffer, 0, m_iBufferSize - 1);
			Array.Copy(mOutOfControlArray, 1, mOutOfControlArray, 0, m_iBufferSize - 1);
			m_Buffer[m_iBufferSize - 1]	= NewPoint;
			mOutOfControlArray[m_iBufferSize - 1] = false;
			m_iNumPtsInChart++;
			// Without limits points are only stored; SetControlLimits later checks them all.
			if (m_bHaveLimits)
			{
				if (bPerformExceedsLimits)
				{
					CheckBeyondLimits(m_Limits, m_Buffer, m_iBufferSize - 1, mOutOfControlArray, ref m_OutOfControlCounts.TotalOutOfControlCount, ref m_OutOfControlCounts.BeyondLimitsCount);
				}
				// Each rule runs only on the newest index and only once the chart holds as many
				// points as the rule needs. Example: with NUM_INCRDECR at 8 and nine rising
				// points, the run is found after the eighth and again after the ninth, so
				// IncreaseDecreaseCount becomes 2.
				if (m_iNumPtsInChart >= NUM_INCRDECR && bPerformIncrDecr)
					CheckIncreasingDecreasing(m_Limits, NUM_INCRDECR, m_Buffer, m_iBufferSize - 1, mOutOfControlArray, ref m_OutOfControlCounts.TotalOutOfControlCount, ref m_OutOfControlCounts.IncreaseDecreaseCount);
				if (m_iNumPtsInChart >= NUM_SIDE_CENTER && bPerformSideCenter)
					CheckSideCenter(m_Limits, NUM_SIDE_CENTER, m_Buffer, m_iBufferSize - 1, mOutOfControlArray, ref m_OutOfControlCounts.TotalOutOfControlCount, ref m_OutOfControlCounts.SideCenterCount);
				if (m_iNumPtsInChart >= NUM_ALTERNATING && bPerformAlternating)
					CheckAlternating(m_Limits, NUM_ALTERNATING,	m_Buffer, m_iBufferSize - 1, mOutOfControlArray, ref m_OutOfControlCounts.TotalOutOfControlCount, ref m_OutOfControlCounts.AlternatingCount);
				// Zones A and B are gated on their smaller count, so with 2 of 3 the rule can fire
				// as soon as two points exist.
				if (m_iNumPtsInChart >= ZONE_A_LOWER && bPerformZoneA)
					CheckZoneA(m_Limits, ZONE_A_UPPER, ZONE_A_LOWER, m_Buffer, m_iBufferSize - 1, mOutOfControlArray, ref m_OutOfControlCounts.TotalOutOfControlCount, ref m_OutOfControlCounts.ZoneACount);
				if (m_iNumPtsInChart >= ZONE_B_LOWER && bPerformZoneB)
					CheckZoneB(m_Limits, ZONE_B_UPPER, ZONE_B_LOWER, m_Buffer, m_iBufferSize - 1, mOutOfControlArray, ref m_OutOfControlCounts.TotalOutOfControlCount, ref m_OutOfControlCounts.ZoneBCount);
				if (m_iNumPtsInChart >= NUM_ZONE_C && bPerformZoneC)
					CheckZoneC(m_Limits, NUM_ZONE_C,	m_Buffer, m_iBufferSize - 1, mOutOfControlArray, ref m_OutOfControlCounts.TotalOutOfControlCount, ref m_OutOfControlCounts.ZoneCCount);
			}
		}

		[Browsable(false)]public bool[] OutOfControlArray
		{
			get
			{
				// If there are fewer points than the buffer size, move them to the front and pad the rest with false
				if (m_iNumPtsInChart < m_iBufferSize)
				{
					// Example: buffer size 5 with 2 points copies the flags at indices 3 and 4 to
					// 0 and 1 of a new array, leaving 2 to 4 false. Once the buffer is full the
					// internal array itself is returned, not a copy.
					int iShift = m_iNumPtsInChart;
					bool[] bRet = new bool[m_iBufferSize];
					Array.Copy(mOutOfControlArray, (m_iBufferSize - iShift), bRet, 0, iShift);
					return bRet;
				}
				return mOutOfControlArray;
			}
		}

		/// <summary>
		/// Stores the limits and at once replays every rule over the points already held. The
		/// counts are not cleared first, so calling this again with points present adds their
		/// triggers on top of the existing counts.
		/// </summary>
		public void SetControlLimits(ControlLimitVals Limits)
		{
			m_Limits = Limits;
			m_bHaveLimits = true;
			CheckAllExistingPoints();
		}

		private void CheckAllExistingPoints()
		{
			// iCnt is the number of points replayed so far, oldest first, so each rule starts only
			// once enough earlier points exist, the same way m_iNumPtsInChart gates rules in Add.
			int iCnt = 1;
			// Starts at the oldest filled slot, so unfilled slots at the front of the buffer are
			// not checked.
			for (int i = m_iBufferSize - m_iNumPtsInChart; i < m_iBufferSize; i++)
			{
				if (m_bHaveLimits)
				{
					if (bPerformExceedsLimits)
					{
						CheckBeyondLimits(m_Limits, m_Buffer, i, mOutOfControlArray, ref m_OutOfControlCounts.TotalOutOfControlCount, ref m_OutOfControlCounts.BeyondLimitsCount);
					}
					if (iCnt >= NUM_INCRDECR && bPerformIncrDecr)
					{
						CheckIncreasingDecreasing(m_Limits, NUM_INCRDECR, m_Buffer, i, mOutOfControlArray, ref m_OutOfControlCounts.TotalOutOfControlCount, ref m_OutOfControlCounts.IncreaseDecreaseCount);
					}
					if (iCnt >= NUM_SIDE_CENTER && bPerformSideCenter)
					{
						CheckSideCenter(m_Limits, NUM_SIDE_CENTER, m_Buffer, i, mOutOfControlArray, ref m_OutOfControlCounts.TotalOutOfControlCount, ref m_OutOfControlCounts.SideCenterCount);
					}
					if (iCnt >= NUM_ALTERNATING && bPerformAlternating)
					{
						CheckAlternating(m_Limits, NUM_ALTERNATING,	m_Buffer, i, mOutOfControlArray, ref m_OutOfControlCounts.TotalOutOfControlCount, ref m_OutOfControlCounts.AlternatingCount);
					}
					if (iCnt >= ZONE_A_LOWER && bPerformZoneA)
					{
						CheckZoneA(m_Limits, ZONE_A_UPPER, ZONE_A_LOWER, m_Buffer, i, mOutOfControlArray, ref m_OutOfControlCounts.TotalOutOfControlCount, ref m_OutOfControlCounts.ZoneACount);
					}
					if (iCnt >= ZONE_B_LOWER && bPerformZoneB)
					{
						CheckZoneB(m_Limits, ZONE_B_UPPER, ZONE_B_LOWER, m_Buffer, i, mOutOfControlArray, ref m_OutOfControlCounts.TotalOutOfControlCount, ref m_OutOfControlCounts.ZoneBCount);
					}
					if (iCnt >= NUM_ZONE_C && bPerformZoneC)
					{
						CheckZoneC(m_Limits, NUM_ZONE_C,	m_Buffer, i, mOutOfControlArray, ref m_OutOfControlCounts.TotalOutOfControlCount, ref m_OutOfControlCounts.ZoneCCount);
					}
					iCnt++;
				}
			}
		}

		/// <summary>
		/// Looks back from StartIndex over NumAlternating points for a saw-tooth run where each
		/// step reverses direction. iCnt starts at 2 for the newest step; each earlier step going
		/// the opposite way adds one, and the first that does not ends the walk. A newest step
		/// between equal values counts as up. Reaching NumAlternating flags the whole window.
		/// </summary>
		private void CheckAlternating(ControlLimitVals Limits, int NumAlternating, double[] Points, int StartIndex, bool[] mOutOfControlArray, ref int TotalOutControlCount, ref int ConditionCount)
		{
			// The window must fit inside the buffer; since ResetIndext is then at least 0, the
			// clamp below never changes it here, nor in the side-center, increasing/decreasing and
			// Zone C checks.
			if (StartIndex >= (NumAlternating - 1))
			{
				bool	isUp;
				int		ResetIndext = StartIndex - NumAlternating + 1;
				if (ResetIndext < 0)
				{
					ResetIndext = 0;
				}

				if (Points[StartIndex] >= Points[StartIndex - 1])
					isUp = true;
				else
					isUp = false;

				int iCnt = 2;
				// Example with NumAlternating 4 and points 1, 3, 2, 4: the newest step 2 to 4 is
				// up, 3 to 2 is down, 1 to 3 is up, giving iCnt 4 and a trigger.
				for (int i = StartIndex - 2; i >= ResetIndext; i--)
				{
					if (isUp && Points[i] > Points[i+1])
					{
						iCnt++;
						isUp = false;
					}
					else if (!isUp && Points[i] < Points[i+1])
					{
						iCnt++;
						isUp = true;
					}
					else
					{
						break;
					}
				}
				if (iCnt >= NumAlternating)
				{
					TotalOutControlCount++;
					ConditionCount++;
					for (int i = StartIndex; i >= ResetIndext; i--)
					{
						mOutOfControlArray[i] = true;
					}
				}
			}
		}

		/// <summary>
		/// Counts points from StartIndex back that lie on the same side of dCenter as the newest
		/// point, stopping at the first that does not; only a full window of NumCenter triggers. A
		/// newest point exactly on dCenter takes the below branch, and an earlier point equal to
		/// dCenter ends either run.
		/// </summary>
		private void CheckSideCenter(ControlLimitVals Limits, int NumCenter, double[] Points, int StartIndex, bool[] mOutOfControlArray, ref int TotalOutControlCount, ref int ConditionCount)
		{
			if (StartIndex >= (NumCenter - 1))
			{
				int	ResetIndext = StartIndex - NumCenter + 1;
				if (ResetIndext < 0)
				{
					ResetIndext = 0;
				}

				int iCnt = 1;
				if (Points[StartIndex] > Limits.dCenter)
				{
					for (int i = StartIndex - 1; i >= ResetIndext; i--)
					{
						if (Points[i] > Limits.dCenter)
							iCnt++;
						else
						{
							break;
						}
					}
				}
				else
				{
					for (int i = StartIndex - 1; i >= ResetIndext; i--)
					{
						if (Points[i] < Limits.dCenter)
							iCnt++;
						else
						{
							break;
						}
					}
				}

				if (iCnt >= NumCenter)
				{
					TotalOutControlCount++;
					ConditionCount++;
					for (int i = StartIndex; i >= ResetIndext; i--)
					{
						mOutOfControlArray[i] = true;
					}
				}
			}
		}

		/// <summary>
		/// iCnt starts at 2 for the newest pair, which takes the rising branch when equal or
		/// rising; every earlier pair must then rise or fall strictly. Example with NumIncDec 4 and
		/// points 5, 6, 7, 7: 7 to 7 picks rising, 6 below 7 and 5 below 6 bring iCnt to 4, and all
		/// four points are flagged.
		/// </summary>
		private void CheckIncreasingDecreasing(ControlLimitVals Limits, int NumIncDec, double[] Points, int StartIndex, bool[] mOutOfControlArray, ref int TotalOutControlCount, ref int ConditionCount)
		{
			if (StartIndex >= (NumIncDec - 1))
			{
				int	 ResetIndext = StartIndex - NumIncDec + 1;
				if (ResetIndext < 0)
				{
					ResetIndext = 0;
				}

				int iCnt = 2;
				if (Points[StartIndex - 1] <= Points[StartIndex])
				{
					for (int i = StartIndex - 2; i >= ResetIndext; i--)
					{
						if (Points[i] < Points[i+1])
							iCnt++;
						else
						{
							break;
						}
					}
				}
				else
				{
					for (int i = StartIndex - 2; i >= ResetIndext; i--)
					{
						if (Points[i] > Points[i+1])
							iCnt++;
						else
						{
							break;
						}
					}
				}
				if (iCnt >= NumIncDec)
				{
					TotalOutControlCount++;
					ConditionCount++;
					for (int i = StartIndex; i >= ResetIndext; i--)
					{
						mOutOfControlArray[i] = true;
					}
				}
			}
		}

		/// <summary>
		/// Counts points from StartIndex back that lie between LwrZoneBC and UprZoneBC inclusive,
		/// stopping at the first outside; only a run spanning all NumZoneC points triggers, and
		/// then the whole window is flagged.
		/// </summary>
		private void CheckZoneC(ControlLimitVals Limits, int NumZoneC, double[] Points, int StartIndex, bool[] mOutOfControlArray, ref int TotalOutControlCount, ref int ConditionCount)
		{
			if (StartIndex >= (NumZoneC - 1))
			{
				int iCnt = 0;
				int	 ResetIndext = StartIndex - NumZoneC + 1;
				if (ResetIndext < 0)
				{
					ResetIndext = 0;
				}
				for (int i = StartIndex; i >= ResetIndext; i--)
				{
					if (Points[i] <= Limits.UprZoneBC && Points[i] >= Limits.LwrZoneBC)
						iCnt++;
					else
					{
						break;
					}
				}
				if (iCnt >= NumZoneC)
				{
					TotalOutControlCount++;
					ConditionCount++;
					for (int i = StartIndex; i >= ResetIndext; i--)
					{
						mOutOfControlArray[i] = true;
					}
				}
			}
		}

		/// <summary>
		/// Unlike the run rules, points need not be consecutive: it counts how many of the last
		/// ZoneBUpr points lie at or beyond a BC boundary, but only when the newest point does too,
		/// and flags only those points. Example with 4 of 5: points 1, 2, 4 and 5 of the window
		/// above UprZoneBC give iCnt 4 and a trigger, leaving point 3 unflagged.
		/// </summary>
		private void CheckZoneB(ControlLimitVals Limits, int ZoneBUpr, int ZoneBLwr, double[] Points, int StartIndex, bool[] mOutOfControlArray, ref int TotalOutControlCount, ref int ConditionCount)
		{
			// The guard uses the smaller count, so the ZoneBUpr window can reach below index 0 and
			// is clamped, and then fewer points are looked at.
			if (StartIndex >= (ZoneBLwr - 1))
			{
				int iCnt = 0;
				int	ResetIndext = StartIndex - ZoneBUpr + 1;
				if (ResetIndext < 0)
				{
					ResetIndext = 0;
				}

				// check the upper zone b limit
				if (Points[StartIndex] >= Limits.UprZoneBC)
				{
					iCnt++;
					int i;
					for (i = StartIndex - 1; i >= ResetIndext; i--)
					{
						if (Points[i] >= Limits.UprZoneBC)
							iCnt++;
					}
					if (iCnt >= (ZoneBLwr))
					{
						TotalOutControlCount++;
						ConditionCount++;
						for (i = StartIndex; i >= ResetIndext; i--)
						{
							if (Points[i] >= Limits.UprZoneBC)
								mOutOfControlArray[i] = true;
						}
					}
				}

					// check the lower zone b limit
				else if (Points[StartIndex] < Limits.LwrZoneBC)
				{
					iCnt++;
					int i;
					for (i = StartIndex - 1; i >= ResetIndext; i--)
					{
						if (Points[i] <= Limits.LwrZoneBC)
							iCnt++;
					}
					if (iCnt >= (ZoneBLwr))
					{
						TotalOutControlCount++;
						ConditionCount++;
						for (i = StartIndex; i >= ResetIndext; i--)
						{
							if (Points[i] <= Limits.LwrZoneBC)
								mOutOfControlArray[i] = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same scheme as CheckZoneB with the AB boundaries: with 2 of 3, the newest point plus one
		/// of the two before it at or beyond the same AB boundary triggers.
		/// </summary>
		private void CheckZoneA(ControlLimitVals Limits, int NumUprZoneA, int NumLwrZoneA, double[] Points, int StartIndex, bool[] mOutOfControlArray, ref int TotalOutControlCount, ref int ConditionCount)
		{
			if (StartIndex >= (NumLwrZoneA - 1))
			{
				int iCnt = 0;
				int	 ResetIndext = StartIndex - NumUprZoneA + 1;
				if (ResetIndext < 0)
				{
					ResetIndext = 0;
				}

				// Check Zone A
				if (Points[StartIndex] >= Limits.UprZoneAB)
				{
					iCnt++;
					int i;
					for (i = StartIndex - 1; i >= ResetIndext; i--)
					{
						if (Points[i] >= Limits.UprZoneAB)
							iCnt++;
					}
					if (iCnt >= (NumLwrZoneA))
					{
						TotalOutControlCount++;
						ConditionCount++;
						for (i = StartIndex; i >= ResetIndext; i--)
						{
							if (Points[i] >= Limits.UprZoneAB)
								mOutOfControlArray[i] = true;
						}
					}
				}
				else if (Points[StartIndex] < Limits.LwrZoneAB)
				{
					iCnt++;
					int i;
					for (i = StartIndex - 1; i >= ResetIndext; i--)
					{
						if (Points[i] <= Limits.LwrZoneAB)
							iCnt++;
					}
					if (iCnt >= (NumLwrZoneA))
					{
						TotalOutControlCount++;
						ConditionCount++;
						for (i = StartIndex; i >= ResetIndext; i--)
						{
							if (Points[i] <= Limits.LwrZoneAB)
								mOutOfControlArray[i] = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks only the point at StartIndex; a value exactly equal to dUCL or dLCL is not beyond
		/// the limits.
		/// </summary>
		private void CheckBeyondLimits(ControlLimitVals Limits, double[] Points, int StartIndex, bool[] mOutOfControlArray, ref int TotalOutControlCount, ref int ConditionCount)
		{
			if (Points[StartIndex] > Limits.dUCL || Points[StartIndex] < Limits.dLCL)
			{
				TotalOutControlCount++;
				ConditionCount++;
				mOutOfControlArray[StartIndex] = true;
			}
		}
	}
}
