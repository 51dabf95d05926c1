/*
 * Turns simulator inputs into output values. Each evaluation draws a value for every input, with
 * optional normal noise, and stores it by equation name in a shared table. It then parses each
 * output's equation against that table and writes the result back, so outputs later in the list
 * see the new values of earlier ones. Attribute outputs are then re-scored by sampling: each unit
 * passes an attribute with probability equal to its evaluated value (for values between 0 and 1),
 * and the single attribute total counts the units that pass every attribute. All draws share one
 * Random, so reseeding repeats a run.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using info.lundin.math;
using VeldeVan.Dradevo.Inputs;
using VeldeVan.Dradevo.Outputs;

namespace VeldeVan.Dradevo.EvalEquation
{
	public class CEvalEquation
	{
		private SimInputs m_Inputs;
		private SimOutputs m_Outputs;
		private ExpressionParser m_Parser;
		private Hashtable m_HashTable;
		private Random m_Rnd;
		/// <summary>
		/// Static, so a new instance starts from the most recent seed passed to ReSeedRandom, or 0
		/// if none was.
		/// </summary>
		private static int m_RandSeed = 0;
		public CEvalEquation(SimInputs Inputs, SimOutputs Outputs)
		{
			m_Inputs = Inputs;
			m_Outputs = Outputs;
			m_Parser = new ExpressionParser();
			m_HashTable = new Hashtable();
			m_HashTable.Clear();
			m_Rnd = new Random(m_RandSeed);
			SetupHashTableWithInputsAndOutputs();
		}
		public void ReSeedRandom(int RandSeed)
		{
			m_RandSeed = RandSeed;
			m_Rnd = new Random(RandSeed);
		}
		public void EvaluateAllOutputs()
		{
			// The order matters: equations read the freshly drawn inputs, and attribute sampling
			// reads the values the equations just produced.
			PlaceInputValuesIntoHashTable();
			EvaluteAllOutputEquations();
			EvaluateAttributeOutputs();
		}
		/**************************************************************/
		private void EvaluateAttributeOutputs()
		{
			int totalPointer, SampleSize;
			if (CanPerformAttributeAnalysis(out totalPointer, out SampleSize))
			{
				foreach (Output output in m_Outputs.Controls)
				{
					if (output.m_TypeOutput == TypeOutput.AttributeOut)
					{
						output.m_iSampleSize = SampleSize;
						output.m_iNumGood = 0;
					}
				}
				// The total counts sampled units for which every attribute passed.
				m_Outputs.Controls[totalPointer].m_iNumGood = 0;
				int TotalOpp = 0, TotalGoodInOpp = 0;
				for (int i=0;i<SampleSize;i++)
				{
					bool Passed = true;
					foreach (Output output in m_Outputs.Controls)
					{
						if (output.m_TypeOutput == TypeOutput.AttributeOut)
						{
							TotalOpp++;
							// For example, with a value of 0.95 a draw of 0.97 fails the unit and
							// a draw of 0.40 passes it.
							if (m_Rnd.NextDouble() > output.Value)
								Passed = false;
							else
							{
								output.m_iNumGood++;
								TotalGoodInOpp++;
							}
						}
					}
					if (Passed)
					{
						m_Outputs.Controls[totalPointer].m_iNumGood++;
					}
				}
				m_Outputs.Controls[totalPointer].m_iTotalOpps = TotalOpp;
				m_Outputs.Controls[totalPointer].m_iTotalGoodInOpps = TotalGoodInOpp;
				foreach (Output output in m_Outputs.Controls)
				{
					if (output.m_TypeOutput == TypeOutput.AttributeOut ||
						output.m_TypeOutput == TypeOutput.AttributeTotal)
					{
						// The total's sample size was stored when it was drawn, so for example 47
						// passing units out of 50 gives 0.94.
						output.Value = (double)output.m_iNumGood / output.m_iSampleSize;
					}
				}
			}
		}
		/**************************************************************/
		private bool CanPerformAttributeAnalysis(out int totalPointer, out int SampleSize)
		{
			bool AtLeastOneAttribute = false;
			int counter = 0;
			totalPointer = -1;
			SampleSize = -1;
			foreach (Output output in m_Outputs.Controls)
			{
				if (output.m_TypeOutput == TypeOutput.AttributeOut)
					AtLeastOneAttribute = true;
				if (output.m_TypeOutput == TypeOutput.AttributeTotal)
				{
					if (totalPointer == -1)
					{
						totalPointer = counter;
						int SampleSizeLower = output.m_iSampleSizeLower;
						int SampleSizeUpper = output.m_iSampleSizeUpper;
						// This picks a size uniformly from the lower to the upper bound,
						// inclusive. For example, bounds 40 and 60 give truncate(21*u + 40), which
						// is 40 through 60. The draw also advances the shared Random.
						SampleSize = (int)((SampleSizeUpper - SampleSizeLower + 1) * m_Rnd.NextDouble() + SampleSizeLower);
						output.m_iSampleSize = SampleSize;
						// Bounds of 0 and 0 give 0 here, which is rejected before it can be used
						// as a divisor.
						if (SampleSize <= 0)
						{
							MessageBox.Show("The sample size for the Attribute Total isn't valid");
							return false;
						}
					}
					else
					{
						MessageBox.Show("This simulator has more than one AttributeTotal defined which is not allowed");
						return false;
					}
				}
				counter++;
			}
			// With no attribute outputs or no total, attribute outputs keep the values their
			// equations produced.
			if (AtLeastOneAttribute && totalPointer != -1)
				return true;
			return false;
		}

		private void EvaluteAllOutputEquations()
		{
			double Value;
			foreach (Output output in m_Outputs.Controls)
			{
				if (output.m_TypeOutput != TypeOutput.AttributeTotal) // Attribute Total doesn't have an equation
				{
					Value = PerformParse(output.m_strEquation, output.m_strNameInEquation);
					output.Value = Value;
				}
			}
		}
		/***********************************************************/
		public void StatsClearCurrent()
		{
			try
			{
				foreach (Output output in m_Outputs.Controls)
				{
					output.StatsClearCurrent();
				}
			}
			catch
			{
			}
		}
		/***********************************************************/
		private double PerformParse(string In_strEquation, string EquationName)
		{
			double ret = 0;
			try
			{
				// The parser's values are rebuilt from the whole table on every parse, so each
				// equation sees results stored by the ones before it.
				m_Parser.Values.Clear();
				foreach (DictionaryEntry Entry in m_HashTable)
					m_Parser.Values.Add((string)Entry.Key, Convert.ToDouble(Entry.Value));
				ret = m_Parser.Parse(In_strEquation);
				// Results are stored as strings because the table is filled the same way as the
				// inputs and handed to the parser's values.
				m_HashTable[EquationName] = (ret).ToString();
			}
			catch (Exception e)
			{
				// On failure ret stays 0 and the table entry is not updated, so 0 is returned
				// after exit is requested.
				MessageBox.Show("An exception occurend in the equation parser, this is most likely caused by and invalid input or output name. The error returned was ... " + e.ToString());
				MessageBox.Show("The application will now exit");
				Application.Exit();
			}
			return ret;
		}
		/***********************************************************/
		private void PlaceInputValuesIntoHashTable()
		{
			double rv;
			foreach (Input input in m_Inputs.Controls)
			{
				rv = GenerateProperRandomVariate(input);
				m_HashTable[input.m_strNameInEquation] = (rv).ToString();
			}
		}

		/************************************************************/
		private double GenerateProperRandomVariate(Input input)
		{
			double a, SD;
			// Both this type and InputStandardDev pass the instrument reading through unchanged.
			if (input.m_TypeStandardDev == TypeStandardDev.nStandardDev)
			{
				return input.m_Instrument.CurrentValue;
			}
			a = input.m_Instrument.CurrentValue;
			if (input.m_TypeStandardDev == TypeStandardDev.ValueStandardDev)
			{
				SD = input.m_dStandardDev;
				if (SD == 0) return a;
				if (SD > 0) return GenerateRandomNormal(a, SD);
				MessageBox.Show("Standard Deviation less than 0");
				return a;
			}
			if (input.m_TypeStandardDev == TypeStandardDev.InputStandardDev)
			{
				return a;
			}
			if (input.m_TypeStandardDev == TypeStandardDev.OutputStandardDev)
			{
				// The deviation comes from the Value of another input, picked by its index in the
				// input list.
				SD = m_Inputs.Controls[input.m_iControlWithStandardDev].Value;
				if (SD == 0) return a;
				if (SD > 0) return GenerateRandomNormal(a, SD);
				MessageBox.Show("Standard Deviation less than 0");
				return a;
			}
			MessageBox.Show("DC Assertion, impossible type in CEvalEquation");
			return 0;
		}
		/***********************************************************/
		private void SetupHashTableWithInputsAndOutputs()
		{
			try
			{
				foreach (Input input in m_Inputs.Controls)
					m_HashTable.Add(input.m_strNameInEquation, (0).ToString());
				foreach (Output output in m_Outputs.Controls)
					m_HashTable.Add(output.m_strNameInEquation, (0).ToString());
			}
			catch (Exception e)
			{
				MessageBox.Show("Error in parser, most likely one of the inputs and/or outputs have the same name");
				MessageBox.Show(e.ToString());
				Application.Exit();
			}
		}
		/***********************************************************/
		//Generate Normal Random Number with In_dMean and In_dStdDev
		private double GenerateRandomNormal(double In_dMean, double In_dStdDev)
		{
			double a = 0;
			double u1;
			double u2;
			double w = 0;
			bool Done = false;
			do
			{
				// Polar method: the code draws points in the square from -1 to 1 and keeps only
				// those inside the unit circle. For example, u1=0.3 and u2=0.4 give w=0.25 and
				// a≈3.33, so the result is the mean plus about 1.0 times the deviation.
				u1 = (m_Rnd.NextDouble() * 2) - 1;
				u2 = (m_Rnd.NextDouble() * 2) - 1;
				w = u1 * u1 + u2 * u2;
				if (w < 1)
				{
					a = Math.Sqrt((-2 * Math.Log(w)) / w);
					Done = true;
				}
			} while (!Done);

			// Only the u1 variate is used, and the one from u2 is discarded.
			return (In_dMean + (In_dStdDev * u1 * a));
		}
		/***********************************************************/
	}
}
