/*
 * Declares an empty class that has only a parameterless constructor.
 */
using System.Windows.Forms;

namespace VeldeVan.Dradevo
{
	public class CStats
	{
		public CStats()
		{
		}
	}
}
