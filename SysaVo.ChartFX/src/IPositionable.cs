/*
 * Exposes a write-only integer position that SetPositionRecursive assigns to each object it
 * visits.
 */
namespace SysaVo.ChartFX
{
    internal interface IPositionable
    {
        int Position
        {
            set;
        }
    }
}
