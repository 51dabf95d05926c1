using System;
using System.Drawing;

using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	internal partial class ChartCommandController
	{
		/// <summary>
		/// A command picked in the chart's menu: HandleCommand raises the command events and
		/// marks the chart changed, and returns false when a handler took the command over.
		/// The chart's own settings behind the menu are then switched: the 3D view and its
		/// rotation, smoothing, the template put back (Serial), stacking on and off (Stacked),
		/// the legend PlotStyle is checked by shown or hidden, the radio groups of stacking,
		/// axes style (up to FrameEx: the schemes follow) and fill scheme, whose entry is the
		/// offset from the group's first command, and the bars and galleries.
		/// </summary>
		private void OnMenuCommand(object sender, CommandsEventArgs e)
		{
			if (!HandleCommand(e))
				return;

			int nID = e.nID + Math.Max(e.nID2, 0);
			switch ((CommandID)nID)
			{
				case CommandID.View3D:
					m_chart.Chart3D = !m_chart.Chart3D;
					break;
				case CommandID.Light3DToggle:
					m_chart.View3D = !m_chart.View3D;
					break;
				case CommandID.Smooth:
					m_chart.SmoothFlags = (m_chart.SmoothFlags != SmoothFlags.None) ? SmoothFlags.None : SmoothFlags.Figures | SmoothFlags.Lines | SmoothFlags.Text;
					break;
				case CommandID.Serial:
					ApplyTemplateStream();
					break;
				case CommandID.Stacked:
					m_chart.Stacked = (m_chart.Stacked == Stacked.NoStack) ? Stacked.Normal : Stacked.NoStack;
					break;
				case CommandID.PlotStyle:
					SwitchBar((int)((m_chart.userLegend != null && !m_chart.userLegend.IsEmpty) ? CommandID.Label : UsesLabelListSource() ? CommandID.Foot : CommandID.TeeBox));
					break;
				default:
					if (nID >= (int)CommandID.StackedNone && nID <= (int)CommandID.StackedNone + (int)Stacked.Stacked100)
						m_chart.Stacked = (Stacked)(nID - (int)CommandID.StackedNone);
					else if (nID >= (int)CommandID.View3DPerspective && nID <= (int)CommandID.View3DPerspective + (int)AxesStyle.FrameEx)
						m_chart.AxesStyle = (AxesStyle)(nID - (int)CommandID.View3DPerspective);
					else if (nID >= (int)CommandID.Scheme && nID <= (int)CommandID.Scheme + (int)Scheme.GradFill)
					{
						m_chart.Attributes.m_nScheme = (Scheme)(nID - (int)CommandID.Scheme);
						m_chart.SetPropChanged(SetPropFlag.Markers);
					}
					else if (SwitchBar(nID) || SwitchGallery(nID))
						break;
					return;
			}
			UpdateCommandStates(SetPropFlag.InitialSettings | SetPropFlag.Type);
		}
	}
}
