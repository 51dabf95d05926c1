using System;
using System.Windows.Forms;

namespace Dradevo.Example
{
	public class Program
	{
		/// <summary>
		/// Shows the one example window.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new frmExample());
		}
	}
}
