/*
 * Wraps one output's replicate results, indexed as [design row, replicate]; the exporter writes
 * any cell equal to double.MaxValue as a blank.
 */
using System.Windows.Forms;

using System.Xml.Serialization;

using VeldeVan.Dradevo;
using VeldeVan.Dradevo.Outputs;
using VeldeVan.Dradevo.Inputs;
using VeldeVan.Dradevo.EvalEquation;

namespace VeldeVan.Dradevo.DOE
{
	/// <summary>
	/// OutputReps
	/// </summary>
	/// 
	public struct OutputReps
	{
		public double[,] dReps;
	}
}
