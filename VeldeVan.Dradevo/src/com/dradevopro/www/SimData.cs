using System;
using System.Data;

namespace VeldeVan.Dradevo.com.dradevopro.www
{
	/// <summary>
	/// A simulator: what GetSimulators returns, what the download saves with WriteXml and what
	/// the program opens with ReadXml. One row per Input/Output, its columns the arguments of
	/// the Input/Output constructor and of the instrument that shows it; the Simulator table's
	/// one row names the animated picture, a file beside the simulator file, or carries it.
	/// </summary>
	[System.ComponentModel.DesignerCategory("code")]
	public class SimData : DataSet
	{
		#region Constructor

		public SimData()
		{
			DataSetName = "SimData";

			DataTable pSimulator = Tables.Add("Simulator");
			AddColumn(pSimulator, "Description", typeof(string), "");
			AddColumn(pSimulator, "AnimationFile", typeof(string), "");
			// the picture itself, where the simulator came from the web service rather than a folder
			AddColumn(pSimulator, "AnimationPicture", typeof(byte[]), DBNull.Value);

			DataTable pInputs = Tables.Add("Inputs");
			// Slider, Dial, BinaryRadio or UpDown; DisplayName is the instrument's text too
			AddColumn(pInputs, "InstrumentType", typeof(string), "");
			AddColumn(pInputs, "DisplayName", typeof(string), "");
			AddColumn(pInputs, "NameInEquation", typeof(string), "");
			AddColumn(pInputs, "Visible", typeof(bool), true);
			// the number of Inputs.TypeStandardDev; ControlWithStdDev is a row index in Inputs
			AddColumn(pInputs, "TypeStandardDev", typeof(int), 3);
			AddColumn(pInputs, "StandardDev", typeof(double), 0.0);
			AddColumn(pInputs, "ControlWithStdDev", typeof(int), 0);
			AddColumn(pInputs, "Min", typeof(double), 0.0);
			AddColumn(pInputs, "Max", typeof(double), 0.0);
			AddColumn(pInputs, "InitValue", typeof(double), 0.0);
			// Slider and Dial
			AddColumn(pInputs, "SmallTickFrequency", typeof(int), 1);
			AddColumn(pInputs, "LargeTickFrequency", typeof(int), 1);
			// BinaryRadio
			AddColumn(pInputs, "Option1Text", typeof(string), "");
			AddColumn(pInputs, "Option2Text", typeof(string), "");
			// UpDown
			AddColumn(pInputs, "NumDecimalPlaces", typeof(int), 0);
			AddColumn(pInputs, "Increment", typeof(double), 1.0);

			DataTable pOutputs = Tables.Add("Outputs");
			// the number of Outputs.TypeOutput: 1 Variable, 2 Attribute, 3 AttributeTotal
			AddColumn(pOutputs, "TypeOutput", typeof(int), 1);
			AddColumn(pOutputs, "NameInEquation", typeof(string), "");
			AddColumn(pOutputs, "Visible", typeof(bool), true);
			AddColumn(pOutputs, "Equation", typeof(string), "");
			AddColumn(pOutputs, "HasLSL", typeof(bool), false);
			AddColumn(pOutputs, "LSL", typeof(double), 0.0);
			AddColumn(pOutputs, "HasUSL", typeof(bool), false);
			AddColumn(pOutputs, "USL", typeof(double), 0.0);
			AddColumn(pOutputs, "HasCpk", typeof(bool), false);
			AddColumn(pOutputs, "HasHisto", typeof(bool), false);
			AddColumn(pOutputs, "HasControlChart", typeof(bool), false);
			AddColumn(pOutputs, "SampleSizeLower", typeof(int), 1);
			AddColumn(pOutputs, "SampleSizeUpper", typeof(int), 1);
			// DigitalLED, Label, LevelBar, Meter or Thermometer
			AddColumn(pOutputs, "InstrumentType", typeof(string), "");
			AddColumn(pOutputs, "Text", typeof(string), "");
			AddColumn(pOutputs, "Min", typeof(double), 0.0);
			AddColumn(pOutputs, "Max", typeof(double), 0.0);
			AddColumn(pOutputs, "StringFormat", typeof(string), "");
			// colours as ColorTranslator.FromHtml reads them: a name or #RRGGBB
			AddColumn(pOutputs, "BackColor", typeof(string), "Black");
			AddColumn(pOutputs, "TextColor", typeof(string), "Lime");
			AddColumn(pOutputs, "FontSize", typeof(float), 10.0F);
			AddColumn(pOutputs, "LedHeight", typeof(int), 4);
			AddColumn(pOutputs, "SmoothLED", typeof(bool), false);
			AddColumn(pOutputs, "StartColor", typeof(string), "Green");
			AddColumn(pOutputs, "MiddleColor", typeof(string), "Yellow");
			AddColumn(pOutputs, "EndColor", typeof(string), "Red");
			AddColumn(pOutputs, "DangerValue", typeof(double), 0.0);
			AddColumn(pOutputs, "NumberFreq", typeof(double), 1.0);
			AddColumn(pOutputs, "SmallTickFreq", typeof(double), 1.0);
			AddColumn(pOutputs, "LargeTickFreq", typeof(double), 1.0);
			// place and size as parts of the animation window's client area
			AddColumn(pOutputs, "ScaleX", typeof(float), 0.0F);
			AddColumn(pOutputs, "ScaleY", typeof(float), 0.0F);
			AddColumn(pOutputs, "ScaleWidth", typeof(float), 0.2F);
			AddColumn(pOutputs, "ScaleHeight", typeof(float), 0.2F);
		}

		#endregion

		#region Public Properties

		public DataTable Simulator
		{
			get
			{
				return Tables["Simulator"];
			}
		}

		public DataTable Inputs
		{
			get
			{
				return Tables["Inputs"];
			}
		}

		public DataTable Outputs
		{
			get
			{
				return Tables["Outputs"];
			}
		}

		#endregion

		#region Private Methods

		private static void AddColumn(DataTable In_Table, string In_strName, Type In_Type, object In_Default)
		{
			In_Table.Columns.Add(In_strName, In_Type).DefaultValue = In_Default;
		}

		#endregion
	}
}
