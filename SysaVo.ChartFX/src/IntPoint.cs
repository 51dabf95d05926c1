/*
 * Holds a mutable pair of integer coordinates and formats them as text.
 */
namespace SysaVo.ChartFX
{
	internal struct IntPoint
	{
		public int X;
		public int Y;

		public IntPoint(int xValue, int yValue)
		{
			X = xValue;
			Y = yValue;
		}

		public override string ToString()
		{
			// Produces "X,Y" with no space; for example, X=3 and Y=-4 give "3,-4".
			return string.Format("{0},{1}", X, Y);
		}
	}
}
