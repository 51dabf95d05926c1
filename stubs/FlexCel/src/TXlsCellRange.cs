// Stand-in for FlexCel.Core.TXlsCellRange: a 1-based block of cells.
namespace FlexCel.Core
{
	public class TXlsCellRange
	{
		public int Top;
		public int Left;
		public int Bottom;
		public int Right;

		public TXlsCellRange(int top, int left, int bottom, int right)
		{
			Top = top;
			Left = left;
			Bottom = bottom;
			Right = right;
		}
	}
}
