/*
 * Bundles three margin sets (outer, inner, gap) with one integer spacing value.
 */
namespace SysaVo.ChartFX
{
    internal struct BoxSpacing
    {
        public Margins2 Outer;
        public Margins2 Inner;
        public Margins2 Gap;
        public int Spacing;
    }
}
