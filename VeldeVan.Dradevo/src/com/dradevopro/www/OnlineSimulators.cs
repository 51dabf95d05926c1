using System;
using System.Data;

namespace VeldeVan.Dradevo.com.dradevopro.www
{
	/// <summary>
	/// The list GetListOfAvailableSims returns: one row per simulator the service offers, its
	/// file name being what GetSimulatorByName asks for and what the download saves under.
	/// </summary>
	[System.ComponentModel.DesignerCategory("code")]
	public class OnlineSimulators : DataSet
	{
		#region Constructor

		public OnlineSimulators()
		{
			DataSetName = "OnlineSimulators";

			DataTable pSimulators = Tables.Add("Simulators");
			pSimulators.Columns.Add("SimFileName", typeof(string)).DefaultValue = "";
			pSimulators.Columns.Add("Description", typeof(string)).DefaultValue = "";
		}

		#endregion

		#region Public Properties

		public DataTable Simulators
		{
			get
			{
				return Tables["Simulators"];
			}
		}

		#endregion
	}
}
