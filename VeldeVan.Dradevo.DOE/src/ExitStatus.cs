/*
 * Tells the setup wizard how a form closed: Next moves to the following form, Back to the previous
 * one, and Cancel ends the loop.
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
	/// Exit Status
	/// </summary>
	public enum ExitStatus
	{
		ClickNext,
		ClickCancel,
		ClickBack
	}
}
