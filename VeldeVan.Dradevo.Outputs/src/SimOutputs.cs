using System.Windows.Forms;

namespace VeldeVan.Dradevo.Outputs
{
	/// <summary>
	/// Summary description for SimOutputs.
	/// </summary>
	public class SimOutputs
	{
		/// <summary>
		/// Starts as an empty collection; the setter replaces it wholesale.
		/// </summary>
		public OutputCollection Controls
		{
			get
			{
				return controls;
			}
			set
			{
				controls = value;
			}
		}

		private OutputCollection controls = new OutputCollection();

		public SimOutputs()
		{
		}
	}
} //end namespace VeldeVan.Dradevo.Outputs
