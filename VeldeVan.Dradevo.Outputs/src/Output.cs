/*
 * Ties one named simulation output to its display instrument and, for variable outputs, to running
 * statistics and optional statistics windows. Each of the three constructors fills its fields only
 * when passed its own TypeOutput; otherwise it just shows a message box. Setting Value writes to
 * the instrument, and for variable outputs it reads back the instrument's rounded reading, adds it
 * to a data store, recomputes quality strings and forwards them to whichever of the Cpk, histogram
 * and control chart windows exist. The Start methods create or reuse those windows as MDI children
 * of the parent form.
 */
using System;

using VeldeVan.Dradevo.Statistics;

using System.Windows.Forms;

namespace VeldeVan.Dradevo.Outputs
{
	/// <summary>
	/// Members start at 1, so an uninitialized TypeOutput (0) matches none of them.
	/// </summary>
	public enum TypeOutput
	{
		Variable=1,
		AttributeOut=2,
		AttributeTotal=3
	}
	/// <summary>
	/// Summary description for Output classes.
	/// </summary>
	public class Output
	{
		public bool m_bVisible;
		/// <summary>
		/// This is set by the caller rather than by a constructor; Value reads and writes it, so it
		/// must be assigned first.
		/// </summary>
		public IOutputInstrument m_OutputInstrument;
		public TypeOutput m_TypeOutput;
		public string m_strNameInEquation;
		public string m_strEquation;
		public int m_iSampleSizeLower;
		public int m_iSampleSizeUpper;
		public int m_iSampleSize;
		public int m_iNumGood;

		public int m_iTotalOpps;
		public int m_iTotalGoodInOpps;
		
		
		/// <summary>
		/// Capacity handed to the data store when it is created and again on every ResetData.
		/// </summary>
		const int DATA_STORE_SIZE=2000;
		public CVarDataStore m_DataStore;		
		private CQualityStats m_QualStats;
		/// <summary>
		/// Checked against the lowercased name; the index of the first match is what the Variable
		/// constructor shows in its first message box.
		/// </summary>
		char[] IllegalChars={' ','\'','!',':','@','#','$','%','^','&','*','(',')','+','=','[',']','{','}','~',';','"','<','>','?','/','.'};

		// Specification limits		
		public double m_dLSL;
		public double m_dUSL;
		public bool m_bLSL;
		public bool m_bUSL;

		// parent form
		private System.Windows.Forms.Form m_ParentForm;

		//stats forms
		private frmCpk m_frmCpk=null;
		private frmHistogram m_frmHistogram=null;
		private frmDualControlChart m_frmDualControlChart=null;		
		
		//The string with quality symbols for tables
		public string[] m_QualString;

		public Output(TypeOutput typeOutput,System.Windows.Forms.Form ParentForm, string NameInEquation, bool visible, string equation,
			bool HasLSL, double LSL, bool HasUSL, double USL, 
			bool bHasCpk, bool bHasHisto, bool bHasControlChart)
		{			
			if(typeOutput==TypeOutput.Variable)
			{			
				m_ParentForm=ParentForm;
				m_TypeOutput=typeOutput;
				// Names are stored lowercased, so "Flow" and "flow" become the same name; a null
				// name throws here, before the empty-name check.
				m_strNameInEquation=NameInEquation.ToLower();
				m_bVisible=visible;
				m_strEquation=equation;

				m_bLSL=HasLSL;
				m_bUSL=HasUSL;
				m_dLSL=LSL;
				m_dUSL=USL;

				m_DataStore=new CVarDataStore(DATA_STORE_SIZE);
				m_QualStats = new CQualityStats(m_bLSL,m_bUSL,m_dLSL,m_dUSL);
				if(m_strNameInEquation.IndexOfAny(IllegalChars)!=-1)
				{
					System.Windows.Forms.MessageBox.Show(m_strNameInEquation.IndexOfAny(IllegalChars).ToString());
					System.Windows.Forms.MessageBox.Show("Illegal charcater in Ouput name "+m_strNameInEquation.ToString());
				}

				if(NameInEquation=="")
					System.Windows.Forms.MessageBox.Show("Invalid name in equation");				
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("Attempting to use output constructor for .Variable improperly");
			}			
		}

		public bool StartControlChart()
		{
			// Returns false when the chart window is already visible and leaves it as it is; a
			// hidden window is disposed and rebuilt over the current store and limits, and both
			// creating paths return true.
			bool BckgroundForm=true;

			if(m_frmDualControlChart!=null)
			{
				if(m_frmDualControlChart.Visible==true)
				{
					BckgroundForm=false;					
				}
				else
				{
					m_frmDualControlChart.Dispose();
					GC.Collect();

					m_frmDualControlChart=new frmDualControlChart(m_strNameInEquation,m_DataStore,m_bLSL,m_bUSL,m_dLSL,m_dUSL);
					m_frmDualControlChart.MdiParent=m_ParentForm;					
					m_frmDualControlChart.Show();	
				}
			}
			else
			{
				m_frmDualControlChart=new frmDualControlChart(m_strNameInEquation,m_DataStore,m_bLSL,m_bUSL,m_dLSL,m_dUSL);
				m_frmDualControlChart.MdiParent=m_ParentForm;
				m_frmDualControlChart.Show();
			}
			return BckgroundForm;
		}

		public bool StartHistogram()
		{
			bool BckgroundForm=true;

			if(m_frmHistogram!=null)
			{
				if(m_frmHistogram.Visible==true)
				{
					BckgroundForm=false;					
				}
				else
				{
					m_frmHistogram.Dispose();
					GC.Collect();

					m_frmHistogram=new frmHistogram(m_strNameInEquation,m_DataStore,m_bLSL,m_bUSL,m_dLSL,m_dUSL);
					m_frmHistogram.MdiParent=m_ParentForm;					
					m_frmHistogram.Show();	
				}
			}
			else
			{
				m_frmHistogram=new frmHistogram(m_strNameInEquation,m_DataStore,m_bLSL,m_bUSL,m_dLSL,m_dUSL);
				m_frmHistogram.MdiParent=m_ParentForm;
				m_frmHistogram.Show();
			}
			return BckgroundForm;
		}	
		
		public bool StartCpk()
		{
			bool BckgroundForm=true;

			if(m_frmCpk!=null)
			{
				if(m_frmCpk.Visible==true)
				{
					BckgroundForm=false;					
				}
				else
				{
					m_frmCpk.Dispose();
					GC.Collect();

					// Unlike the other two windows, the Cpk window gets no data store and learns
					// values only through StatUpdate.
					m_frmCpk=new frmCpk(m_strNameInEquation,m_bLSL,m_bUSL,m_dLSL,m_dUSL);
					m_frmCpk.MdiParent=m_ParentForm;					
					m_frmCpk.Show();	
				}
			}
			else
			{				
				m_frmCpk=new frmCpk(m_strNameInEquation,m_bLSL,m_bUSL,m_dLSL,m_dUSL);
				m_frmCpk.MdiParent=m_ParentForm;
				m_frmCpk.Show();
				m_frmCpk.Invalidate();
			}
			return BckgroundForm;
		}
		
		

		/// <summary>
		/// Constructor for AttributeOut outputs: it creates no data store or quality stats, which
		/// is why the data and memorize methods check the type.
		/// </summary>
		public Output(TypeOutput typeOutput,string NameInEquation, bool visible, string equation)
		{			
			if(typeOutput==TypeOutput.AttributeOut)
			{				
				m_TypeOutput=typeOutput;
				m_strNameInEquation=NameInEquation.ToLower();
				m_bVisible=visible;
				m_strEquation=equation;

				if(m_strNameInEquation.IndexOfAny(IllegalChars)!=-1)
					System.Windows.Forms.MessageBox.Show("Illegal charcater in Ouput name "+m_strNameInEquation.ToString());

				if(NameInEquation=="")
					System.Windows.Forms.MessageBox.Show("Invalid name in equation");							
			}			
			else
			{
				System.Windows.Forms.MessageBox.Show("Attempting to use output constructor for .Variable improperly");
			}
		}

		public Output(TypeOutput typeOutput, string NameInEquation, bool visible, int SampleSizeLower, int SampleSizeUpper)
		{
			if(typeOutput==TypeOutput.AttributeTotal)
			{
				// Invalid sizes only raise a warning and are still stored; for example, lower 10
				// and upper 5 warns and keeps both values.
				if(SampleSizeLower<=0 | SampleSizeUpper<=0 | SampleSizeLower>SampleSizeUpper)
					System.Windows.Forms.MessageBox.Show("Invalid Sample Sizes in output, less than one or lower larger than upper");
				if(NameInEquation=="")
					System.Windows.Forms.MessageBox.Show("Invalid name in equation");

				m_TypeOutput=typeOutput;
				m_strNameInEquation=NameInEquation.ToLower();
				m_bVisible=visible;
				m_iSampleSizeLower=SampleSizeLower;
				m_iSampleSizeUpper=SampleSizeUpper;

				if(m_strNameInEquation.IndexOfAny(IllegalChars)!=-1)				
				{
					System.Windows.Forms.MessageBox.Show("Illegal character in Ouput name "+m_strNameInEquation.ToString());
					System.Windows.Forms.MessageBox.Show(m_strNameInEquation.IndexOfAny(IllegalChars).ToString());
				}
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("Attempting to use .Attribute or .Variables in .AttributeTotal");
			}			
		}

		public void MemorizeData()
		{
			if(m_TypeOutput==TypeOutput.Variable)
			{
				if(m_frmCpk!=null)				
					m_frmCpk.StatMemorizeCurrent();
				if(m_frmHistogram!=null)
					m_frmHistogram.StatMemorizeCurrent();
				if(m_frmDualControlChart!=null)
					m_frmDualControlChart.StatMemorizeCurrent();
			}
		}

		public void ClearMemorizedData()
		{
			if(m_TypeOutput==TypeOutput.Variable)
			{
				if(m_frmCpk!=null)
					m_frmCpk.StatClearMemorized();
				if(m_frmHistogram!=null)
					m_frmHistogram.StatClearMemorized();
				if(m_frmDualControlChart!=null)
					m_frmDualControlChart.StatClearMemorized();
			}
		}

		public void ResetData()
		{
			if(m_TypeOutput==TypeOutput.Variable)
			{
				// The store is recreated at full capacity before each open window clears its
				// current statistics.
				m_DataStore.ResetStore(DATA_STORE_SIZE);				
				if(m_frmCpk!=null)
					m_frmCpk.StatClearCurrent();
				if(m_frmHistogram!=null)
					m_frmHistogram.StatClearCurrent();
				if(m_frmDualControlChart!=null)
					m_frmDualControlChart.StatClearCurrent();
			}
		}
				
		public double Value
		{
			get{return(m_OutputInstrument.CurrentValue);}

			set
			{
				m_OutputInstrument.CurrentValue=value;

				if(m_TypeOutput==TypeOutput.Variable)
				{
					// The value stored is the instrument's read-back, so a label with format "0.0"
					// adds 3.1 for an input of 3.14.
					m_DataStore.Add(m_OutputInstrument.CurrentValue);
					// Quality strings come from the count, mean and standard deviation of the
					// whole store, and are also kept in m_QualString for tables.
					m_QualString = m_QualStats.GetQualityString(m_DataStore.TotalDataPoints,m_DataStore.Mean,m_DataStore.StandardDeviation,false);					
					if(m_frmCpk!=null)
					{				
						m_frmCpk.StatUpdate(m_DataStore.TotalDataPoints,m_DataStore.Mean,m_DataStore.StandardDeviation,m_QualString);				
					}
					if(m_frmHistogram!=null)
					{
						// The histogram and control chart receive only the count and the newest
						// value, while Cpk gets the store's mean and deviation.
						m_frmHistogram.StatUpdate(m_DataStore.TotalDataPoints,m_OutputInstrument.CurrentValue,m_QualString);
					}
					if(m_frmDualControlChart!=null)
					{						
						m_frmDualControlChart.StatUpdate(m_DataStore.TotalDataPoints,m_OutputInstrument.CurrentValue,m_QualString);
					}
				}
			}
		}

		/// <summary>
		/// Unlike ResetData, this leaves the store untouched, runs for any output type and swallows
		/// any exception from the windows.
		/// </summary>
		public void StatsClearCurrent()
		{
			try
			{
				if(m_frmCpk!=null)
				{
					m_frmCpk.StatClearCurrent();
				}
				if(m_frmHistogram!=null)
				{
					m_frmHistogram.StatClearCurrent();
				}
				if(m_frmDualControlChart!=null)
				{
					m_frmDualControlChart.StatClearCurrent();
				}
			}
			catch{}
		}

		public void Dispose()
		{			 			
			// Setting Value on a variable output needs the store and stats, so Value must not be
			// set after this; each window is disposed and its field nulled, so a later Start call
			// builds a new one.
			m_DataStore=null;
			m_QualStats=null;		
		
			if(m_frmCpk!=null)
				{m_frmCpk.Dispose();m_frmCpk=null;}
			if(m_frmHistogram!=null)
				{m_frmHistogram.Dispose();m_frmHistogram=null;}
			if(m_frmDualControlChart!=null)
				{m_frmDualControlChart.Dispose();m_frmDualControlChart=null;}
		}
	}	
} //end namespace VeldeVan.Dradevo.Outputs
