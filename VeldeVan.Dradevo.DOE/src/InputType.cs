using System.ComponentModel;
using System.Windows.Forms;

using System.Xml.Serialization;

using VeldeVan.Dradevo;
using VeldeVan.Dradevo.Outputs;
using VeldeVan.Dradevo.Inputs;
using VeldeVan.Dradevo.EvalEquation;

namespace VeldeVan.Dradevo.DOE
{
	#region Enumerators
	/// <summary>
	/// An enumerator {Binomial, Integer, Real} of the input type.  This can be extended to other types
	/// like Category for even more accuracy in design evaluation.
	/// </summary>
	public enum InputType
	{
		/// <summary>
		/// Used for two-valued inputs, with levels 1 and 2.
		/// </summary>
		Binomial,
		Integer,
		Real
	}
	#endregion
}
