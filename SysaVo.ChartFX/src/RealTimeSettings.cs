/*
 * Exposes the ring-buffer settings of a ChartDataStore to users (buffer size, real-time style and
 * the loop position line), and each change notifies the owning chart.
 */
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
  /// <summary>
  /// RealTimeSettings defines the look of real-time charting 
  /// where old events are shifted past or periodically
  /// removed.
  /// </summary>
  public class RealTimeSettings
  {
    private const ElementColor LoopPosColor = (ElementColor)6;

    private ChartDataStore m_data;
    private Chart m_pChart;

    internal RealTimeSettings(ChartDataStore data)
    {
      m_data = data;
      m_pChart = m_data.Owner;
    }

    public int BufferSize
    {
      get
      {
        return m_data.BufferLength;
      }
      set
      {
        // Changing the size discards all three buffers first, so the next SetupData allocates rows
        // of the new length with the head back at 0.
        m_data.ClearData(ClearDataFlag.Value | ClearDataFlag.XValue | ClearDataFlag.IniData);
        m_data.Owner.SetPropChanged(ChartDataStore.AllDataProps);
        m_data.BufferLength = value;
      }
    }

    public RealTimeStyle Style
    {
      get
      {
        return m_data.StyleMode
          ;
      }
      set
      {
        m_data.StyleMode
          = value;
        m_pChart.SetPropChanged(ChartDataStore.RefreshProps);
      }
    }

    public Line LoopPos
    {
      get
      {
        // The line is created on first read, using the scale as display info and the loop position
        // color.
        if (m_pChart.LoopPosLine == null)
          m_pChart.LoopPosLine = new Line((IDisplayInfo)m_pChart.Scale, LoopPosColor);
        return m_pChart.LoopPosLine;
      }
    }
  }
}
