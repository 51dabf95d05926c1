using System;
using System.Windows.Forms;

namespace VeldeVan.Dradevo
{
	public class Program
	{
		/// <summary>
		/// Starts the main window; the one optional argument is a simulator file to open.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.Run(new frmMain(args.Length > 0 ? args[0] : null));
		}
	}
}
