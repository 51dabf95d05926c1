using System.Windows.Forms;

namespace VeldeVan.Dradevo.Outputs
{
	/// <summary>
	/// Summary description for IOutputInstrument.
	/// </summary>
	public interface IOutputInstrument
	{
		/// <summary>
		/// The getter returns the value after rounding through the instrument's format string.
		/// </summary>
		double CurrentValue{get;set;}
		void Draw(Form form);
		void MyDispose();		
	}
} //end namespace VeldeVan.Dradevo.Outputs
