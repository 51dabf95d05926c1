/*
 * Describes one model input: its display and equation names, visibility, standard-deviation kind
 * and amount, and bounds, plus the instrument that holds its live value. The constructor
 * lowercases the equation name, warns in a message box when that name has a listed punctuation or
 * space character, and clamps a negative standard deviation to zero.
 */
using System.Windows.Forms;
using System;

namespace VeldeVan.Dradevo.Inputs
{
	public enum TypeStandardDev
	{
		ValueStandardDev = 1,
		OutputStandardDev = 2,
		nStandardDev = 3,
		InputStandardDev = 4
	}

	public class Input
	{
		public string m_strDisplayName;

		public string m_strNameInEquation;

		public bool m_bVisible;

		public IInstrument m_Instrument;

		public TypeStandardDev m_TypeStandardDev;

		public double m_dStandardDev;

		public int m_iControlWithStandardDev;

		public double m_dMin;
          
		public double m_dMax;

		private char[] IllegalChars = {' ', '\'', '!', ':', '@', '#', '$', '%', '^', '&', '*', '(', ')', '-', '_', '+', '=', '[', ']', '{', '}', '~', ';', '\"', '<', '>', '?', '/', '.'};

		public Input()
		{
			
		}

		public Input (string DisplayName,
						string NameInEquation,
						bool visible,
						TypeStandardDev typeStandardDev,
						double StandardDev,
						int ControlWithStdDev,
						double Min,
						double Max)
		{
			m_strDisplayName = DisplayName;
		
			m_TypeStandardDev = typeStandardDev;
		
			m_dStandardDev = StandardDev;
		
			m_iControlWithStandardDev = ControlWithStdDev;
		
			// Lowercasing makes "Rate" and "rate" the same name; the character check that follows
			// runs on this lowered form.
			m_strNameInEquation = NameInEquation.ToLower();
		
			m_bVisible = visible;
		
			m_dMin = Min;
		
			m_dMax = Max;

			// This only shows a warning: a name such as "flow-rate" is still stored and
			// construction continues.
			if (m_strNameInEquation.IndexOfAny(IllegalChars) != -1)
			{
				MessageBox.Show("An input has an illegal character " + m_strNameInEquation);
			}

			if (m_dStandardDev < 0)
			{
				MessageBox.Show("Standard deviation initiated with value less than zero");

				m_dStandardDev = 0;
			}
		}
		/// <summary>
		/// Reads and writes go straight to m_Instrument, which neither constructor sets, so an
		/// instrument must be assigned before Value is used.
		/// </summary>
		public double Value
		{
			get
			{
				return m_Instrument.CurrentValue;
			}
			set
			{
				m_Instrument.CurrentValue = value;
			}
		}
	}
}
