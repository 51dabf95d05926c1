using System;

using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	internal partial class ChartCommandController
	{
		/// <summary>
		/// The command that shows or hides a bar (the ones UpdateCommandStates checks): the bar
		/// is shown when hidden and hidden when shown. False for any other command.
		/// </summary>
		private bool SwitchBar(int nID)
		{
			IBarClient client;
			ChartType type;
			switch ((CommandID)nID)
			{
				case CommandID.Source:
					client = m_chart.toolbar;
					type = ChartType.ToolBar;
					break;
				case CommandID.TeeBox:
					client = m_chart.seriesLegend;
					type = ChartType.SerLegBox;
					break;
				case CommandID.Foot:
					client = m_chart.valuesLegend;
					type = ChartType.LegendBox;
					break;
				case CommandID.Gallery:
					client = m_chart._toolBarRight;
					type = ChartType.ToolBarRight;
					break;
				case CommandID.Label:
					client = m_chart.userLegend;
					type = ChartType.UserLegend;
					break;
				case CommandID.LegendAxisX:
					client = m_chart.dataEditor;
					type = ChartType.DataEditor;
					break;
				default:
					return false;
			}
			bool bShow = !ChartBarHelper.IsBarVisible(client);
			ChartBarHelper.ToggleBar(m_chart, bShow, bShow, client, type);
			return true;
		}

		/// <summary>
		/// A gallery command: a built-in gallery (Cmm to TWall) or one an extension added under
		/// a reserved id becomes the chart's gallery. False for any other command.
		/// </summary>
		private bool SwitchGallery(int nID)
		{
			ICommandBar bar = m_chart.commandSet;
			int nPos = bar.GetCommandPosFromID(nID);
			int nIndex;
			if (nPos >= (int)StyleMenuCommand.Cmm && nPos <= (int)StyleMenuCommand.TWall)
				m_chart.Gallery = (Gallery)(nPos - (int)StyleMenuCommand.Cmm + 1);
			else if (nPos != -1 && nID > (int)CommandID.MaxChartCommandID && m_chart.extensionList.GetGallery(nID, out nIndex) != null)
				m_chart.Gallery = (Gallery)nID;
			else
				return false;
			return true;
		}
	}
}
