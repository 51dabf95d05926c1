/*
 * Defines the contract that every input instrument meets: a double value, placement on a parent
 * control at a given size and location, resizing, disposal, and a Changed event that carries no
 * arguments.
 */
using System.Drawing;
using System.Windows.Forms;

namespace VeldeVan.Dradevo.Inputs
{
	/// <summary>
	/// Summary description for IInstrument.
	/// </summary>
	public delegate void InputInstrumentChangeEventHandler();

	public interface IInstrument
	{
		double CurrentValue
		{
			get;
			set;
		}

		void Draw(System.Windows.Forms.UserControl control, System.Drawing.Size size, System.Drawing.Point location);

		void MyResize(System.Drawing.Size size, System.Drawing.Point location);

		void MyDispose();

		event InputInstrumentChangeEventHandler Changed;
	}
}
