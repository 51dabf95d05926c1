using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using JalveVex.Win.Widgets;
using VeldeVan.Dradevo.EvalEquation;
using VeldeVan.Dradevo.Inputs;
using VeldeVan.Dradevo.Outputs;
using Xunit;

namespace Dradevo.Tests
{
	/// <summary>
	/// Inputs and outputs built as frmMain builds them from a simulator file, evaluated by 005.
	/// </summary>
	[Collection("WinForms")]
	public class OutputsTests
	{
		/// <summary>
		/// Each input gets a -100..1000 range, and its instrument gets the same range. The value
		/// passed in is where the instrument starts.
		/// </summary>
		static Input In(string name, TypeStandardDev type, double sd, double value)
		{
			// A deviation taken from another input reads input 1.
			Input input = new Input(name, name, true, type, sd, 1, -100, 1000);
			input.m_Instrument = new CUpDown(name, -100, 1000, value, 2, 1);
			return input;
		}

		static Output Var(string name, string equation, IOutputInstrument instrument)
		{
			// The 0 and 20 here are the LSL and USL that the quality string reports as "LSL = 0"
			// and "USL = 20".
			Output output = new Output(TypeOutput.Variable, null, name, true, equation, true, 0, true, 20, true, true, true);
			output.m_OutputInstrument = instrument;
			return output;
		}

		static Output Attr(string name, string equation)
		{
			Output output = new Output(TypeOutput.AttributeOut, name, true, equation);
			// Value comes out rounded to this format, so an attribute's share reads to three
			// places.
			output.m_OutputInstrument = Label("0.000");
			return output;
		}

		static Output Total(string name, int lower, int upper)
		{
			Output output = new Output(TypeOutput.AttributeTotal, name, true, lower, upper);
			// A total's share reads to two places, following this format.
			output.m_OutputInstrument = Label("0.00");
			return output;
		}

		static CLabel Label(string format)
		{
			return new CLabel("", format, -100, 1000, Color.White, Color.Black, 10, 0, 0, 0.5f, 0.5f);
		}

		static CEvalEquation Eval(Input[] inputs, params Output[] outputs)
		{
			SimInputs simInputs = new SimInputs();
			foreach (Input input in inputs)
				simInputs.Controls.Add(input);
			SimOutputs simOutputs = new SimOutputs();
			foreach (Output output in outputs)
				simOutputs.Controls.Add(output);
			return new CEvalEquation(simInputs, simOutputs);
		}

		/// <summary>
		/// Runs run while closing every message box it shows, and gives their texts.
		/// </summary>
		static List<string> Boxes(Action run)
		{
			WinForms.Settle();
			List<string> texts = new List<string>();
			using (Timer timer = new Timer())
			{
				timer.Interval = 50;
				timer.Tick += delegate
				{
					// This takes a snapshot, because closing a form changes Application.OpenForms
					// while it is being walked.
					foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
					{
						FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
						if (text == null)
							continue;
						texts.Add((string)text.GetValue(f));
						f.Close();
					}
				};
				timer.Start();
				run();
			}
			return texts;
		}

		/// <summary>
		/// Input s, at index 1, gives the deviation for InputStandardDev and OutputStandardDev, so
		/// s = 0 leaves y exact. A negative deviation leaves y exact too and is reported once per
		/// evaluation, which makes two boxes.
		/// </summary>
		[Theory]
		[InlineData(TypeStandardDev.nStandardDev, 2, 0, false, 0)]
		[InlineData(TypeStandardDev.ValueStandardDev, 0, 0, false, 0)]
		[InlineData(TypeStandardDev.ValueStandardDev, 2, 0, true, 0)]
		[InlineData(TypeStandardDev.InputStandardDev, 2, 0, false, 0)]
		[InlineData(TypeStandardDev.OutputStandardDev, 0, 2, true, 0)]
		[InlineData(TypeStandardDev.OutputStandardDev, 0, -1, false, 2)]
		public void VariableOutputIsItsEquationExactOrScatteredReproduciblyAfterAReseed(TypeStandardDev type, double sd, double sdInput, bool scatters, int boxes)
		{
			Output y = Var("y", "2*x+1", Label("0.0000"));
			CEvalEquation eval = Eval(new[] { In("x", type, sd, 10), In("s", TypeStandardDev.nStandardDev, 0, sdInput) }, y);
			double first = 0, second = 0;
			List<string> texts = Boxes(() =>
			{
				// Reseeding with the same seed before each pass makes a scattered value repeat
				// exactly.
				eval.ReSeedRandom(11);
				eval.EvaluateAllOutputs();
				first = y.Value;
				eval.ReSeedRandom(11);
				eval.EvaluateAllOutputs();
				second = y.Value;
			});
			// Without scatter, y is 2 * 10 + 1 = 21.
			Assert.Equal(scatters, first != 21);
			// Within four deviations of y = 2x + 1, whose deviation is 2 * 2.
			Assert.InRange(first, 5, 37);
			Assert.Equal(first, second);
			Assert.Equal(Enumerable.Repeat("Standard Deviation less than 0", boxes), texts);
		}

		[Fact]
		public void AttributeOutputsAndTheirTotalAreTheShareOfASampleThatPasses()
		{
			// With x = 10, "sure" always passes and "half" passes with a chance of 10 / 20 = 0.5.
			Output sure = Attr("sure", "1"), half = Attr("half", "x/20"), total = Total("total", 20, 30);
			CEvalEquation eval = Eval(new[] { In("x", TypeStandardDev.nStandardDev, 0, 10) }, sure, half, total);
			eval.ReSeedRandom(3);
			eval.EvaluateAllOutputs();
			int n = total.m_iSampleSize;
			Assert.InRange(n, 20, 30);
			Assert.Equal(new[] { n, n }, new[] { sure.m_iNumGood, half.m_iSampleSize });
			// This relies on seed 3 drawing a sample in which "half" neither always nor never
			// passes.
			Assert.InRange(half.m_iNumGood, 1, n - 1);
			// A sample passes when every attribute passes: here when "half" does.
			Assert.Equal(half.m_iNumGood, total.m_iNumGood);
			// Each sampled unit gives one opportunity per attribute, so two attributes give 2n.
			// All n of "sure" are good, plus half's good ones.
			Assert.Equal(2 * n, total.m_iTotalOpps);
			Assert.Equal(n + half.m_iNumGood, total.m_iTotalGoodInOpps);
			double share = (double)half.m_iNumGood / n;
			Assert.Equal(new[] { 1, Math.Round(share, 3, MidpointRounding.AwayFromZero), Math.Round(share, 2, MidpointRounding.AwayFromZero) },
				new[] { sure.Value, half.Value, total.Value });
		}

		[Fact]
		public void EachInstrumentShowsItsOutputsValue()
		{
			CDigitalLED led = new CDigitalLED("Level", 0, 99, "0.0", Color.Black, Color.Lime, 0, 0, 0.5f, 0.5f);
			CLabel label = Label("0.00");
			CLevelBar bar = new CLevelBar("Yield", 0, 100, "0.0", 4, false, Color.Red, Color.Yellow, Color.Green, 0, 0, 0.5f, 0.5f);
			CMeter meter = new CMeter("Bitterness", 0, 10, "0.0", 8, 2, 1, 2, 0, 0, 0.5f, 0.5f);
			CThermometer thermometer = new CThermometer("Temperature", 150, 250, "0", 20, 5, 20, 0, 0, 0.5f, 0.5f);
			Output[] outputs = { Var("a", "x+25.7", led), Var("b", "x/3", label), Var("c", "x*8.28", bar),
				Var("d", "x/2-0.01", meter), Var("e", "x*20-3", thermometer) };
			Eval(new[] { In("x", TypeStandardDev.nStandardDev, 0, 10) }, outputs).EvaluateAllOutputs();
			// Value is rounded to each instrument's format. For example, 10 / 2 - 0.01 = 4.99
			// reads 5 under "0.0", and 10 / 3 reads 3.33.
			Assert.Equal(new[] { 35.7, 3.33, 82.8, 5, 197 }, outputs.Select(o => o.Value));
			// The LED shows whole numbers, the label its format, the others their whole part.
			Assert.Equal(new[] { "35", "3.33" }, new[] { led.Text, label.Text });
			// Presenters truncate the unrounded result, so the meter gets 4 from 4.99 even though
			// Value reads 5.
			Assert.Equal(new[] { 82, 4, 197 }, new ValuePresenter[] { bar, meter, thermometer }.Select(p => p.Value));
		}

		[Fact]
		public void VariableOutputsDataStoreAndQualityStringFollowItsValues()
		{
			Input x = In("x", TypeStandardDev.nStandardDev, 0, 0);
			Output y = Var("y", "x", Label("0.0"));
			CEvalEquation eval = Eval(new[] { x }, y);
			// The store takes values already rounded to the label's one decimal: 2.0, 4.0 and 6.0,
			// whose sample deviation is 2. The raw 2.04 and 5.96 would give 1.96.
			foreach (double v in new[] { 2.04, 4, 5.96 })
			{
				x.Value = v;
				eval.EvaluateAllOutputs();
			}
			Assert.Equal(new double[] { 3, 4, 2 }, new double[] { y.m_DataStore.TotalDataPoints, y.m_DataStore.Mean, y.m_DataStore.StandardDeviation });
			Assert.Equal(new[] { "n = 3", "Mean = 4", "Standard Deviation = 2", "LSL = 0", "USL = 20" }, y.m_QualString.Take(5));
		}

		[Theory]
		[InlineData(1, "roast level", "5|Illegal charcater in Ouput name roast level")]
		[InlineData(1, "", "Invalid name in equation")]
		[InlineData(2, "a.b", "Illegal charcater in Ouput name a.b")]
		[InlineData(3, "t#", "Illegal character in Ouput name t#|1")]
		public void AnIllegalOrEmptyOutputNameIsReported(int kind, string name, string boxes)
		{
			// The expected texts are compared character for character and in order, so they must
			// follow the boxes' wording exactly.
			Assert.Equal(boxes.Split('|'), Boxes(() =>
			{
				if (kind == 1)
					Var(name, "1", Label("0"));
				else if (kind == 2)
					Attr(name, "1");
				else
					Total(name, 1, 2);
			}));
		}

		/// <summary>
		/// Attributes are sampled only beside exactly one AttributeTotal whose drawn sample size is
		/// above zero; a total's sizes out of order are only reported.
		/// </summary>
		[Theory]
		[InlineData(0, 0, 0, "", false)]
		[InlineData(20, 30, 2, "This simulator has more than one AttributeTotal defined which is not allowed", false)]
		[InlineData(0, 0, 1, "Invalid Sample Sizes in output, less than one or lower larger than upper|The sample size for the Attribute Total isn't valid", false)]
		[InlineData(5, 3, 1, "Invalid Sample Sizes in output, less than one or lower larger than upper", true)]
		public void AttributesAreSampledOnlyBesideOneTotalWithAValidSampleSize(int lower, int upper, int totals, string boxes, bool sampled)
		{
			Output attribute = Attr("a", "0.3");
			List<Output> outputs = new List<Output> { attribute };
			List<string> texts = Boxes(() =>
			{
				for (int i = 0; i < totals; i++)
					outputs.Add(Total("t" + i, lower, upper));
				Eval(new Input[0], outputs.ToArray()).EvaluateAllOutputs();
			});
			// Splitting with RemoveEmptyEntries turns "" into no expected box.
			Assert.Equal(boxes.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries), texts);
			Assert.Equal(sampled, attribute.m_iSampleSize > 0);
			// An attribute that is not sampled keeps its equation's 0.3 as its value.
			Assert.Equal(sampled, attribute.Value != 0.3);
		}
	}
}
