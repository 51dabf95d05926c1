using System;
using System.Drawing;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Tools;
using VeldeVan.Dradevo.Inputs;

namespace VeldeVan.Dradevo
{
	/// <summary>
	/// Raised with no arguments when the user changes any input instrument.
	/// </summary>
	public delegate void InputChangedEventHandler();

	/// <summary>
	/// The input panel: a tab of the main window's tab control, docked at its left, holding the
	/// instrument of each visible input one under the other.
	/// </summary>
	public class CInInstruments : IDisposable
	{
		private const int PANEL_WIDTH = 190;
		private const int INSTRUMENT_WIDTH = 150;
		private const int TALL_HEIGHT = 150;
		private const int GAP = 24;

		private TabControl m_TabControl;
		private DockingManager m_DockingManager;
		private SimInputs m_Inputs;
		private TabPage m_TabPage;
		private UserControl m_InstrumentPanel;

		public event InputChangedEventHandler InputChanged;

		public CInInstruments(frmMain Parent, TabControl tabControl, DockingManager dockingManager, SimInputs Inputs)
		{
			m_TabControl = tabControl;
			m_DockingManager = dockingManager;
			m_Inputs = Inputs;

			m_InstrumentPanel = new UserControl();
			m_InstrumentPanel.AutoScroll = true;
			m_InstrumentPanel.Dock = DockStyle.Fill;
			m_TabPage = new TabPage("Inputs");
			m_TabPage.Controls.Add(m_InstrumentPanel);
			m_TabControl.TabPages.Add(m_TabPage);
			m_DockingManager.DockControl(m_TabControl, Parent, DockingStyle.Left, PANEL_WIDTH);

			int iTop = 8;
			foreach (Input input in m_Inputs.Controls)
			{
				if (input.m_bVisible == true)
				{
					// sliders and dials need height for their scale; radio buttons and up-downs keep the
					// height their own layout gives them
					int iHeight = (input.m_Instrument is CSlider || input.m_Instrument is CDial) ? TALL_HEIGHT : ((Control)input.m_Instrument).Height;
					input.m_Instrument.Draw(m_InstrumentPanel, new Size(INSTRUMENT_WIDTH, iHeight), new Point(8, iTop));
					input.m_Instrument.Changed += new InputInstrumentChangeEventHandler(InstrumentChanged);
					iTop += iHeight + GAP;
				}
			}
		}

		private void InstrumentChanged()
		{
			if (InputChanged != null)
				InputChanged();
		}

		public void Dispose()
		{
			foreach (Input input in m_Inputs.Controls)
			{
				if (input.m_bVisible == true)
				{
					input.m_Instrument.Changed -= new InputInstrumentChangeEventHandler(InstrumentChanged);
					input.m_Instrument.MyDispose();
				}
			}
			// Mono's TabControl keeps the removed page selected while the focus leaves it, so the
			// selection comes off the page before the page comes off the tab control
			m_TabControl.SelectedIndex = -1;
			m_TabControl.TabPages.Remove(m_TabPage);
			m_TabPage.Dispose();
			if (m_TabControl.TabPages.Count == 0)
				m_DockingManager.SetDockVisibility(m_TabControl, false);
		}
	}
}
