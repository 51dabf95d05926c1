/*
 * Holds four integer distances for the left, top, right and bottom edges.
 */
namespace SysaVo.ChartFX
{
    internal struct Margins2
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
