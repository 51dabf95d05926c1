// Stand-in for FlexCel.Core.TRecalcMode: when XlsFile recalculates.
namespace FlexCel.Core
{
	public enum TRecalcMode
	{
		/// <summary>
		/// Only an explicit XlsFile.Recalc recalculates.
		/// </summary>
		Manual
	}
}
