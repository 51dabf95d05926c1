/*
 * Holds the collection of inputs behind a settable property that starts as a new,
 * empty-constructed InputCollection.
 */
using System;
using System.Windows.Forms;

namespace VeldeVan.Dradevo.Inputs
{
	[Serializable]
	/// <summary>
	/// Summary description for SimInputs.
	/// </summary>
	public class SimInputs
	{
		InputCollection controls = new InputCollection();
		
		public SimInputs()
		{
		}

		#region Public Properties

		public InputCollection Controls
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

		#endregion
	}
}
