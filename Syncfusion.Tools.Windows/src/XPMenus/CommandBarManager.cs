using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Syncfusion.Runtime.Serialization;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// Shows the bars of bar managers on one form, each as a CommandBarExt docked at the top.
	/// A manager's bars are attached (their controls made), then shown or hidden together; the
	/// controls follow later changes of the manager's Bars. The main menu docks topmost, the other
	/// bars under it in the order they were first shown, or in the order of saved position info.
	/// </summary>
	public class CommandBarManager : IDisposable
	{
		#region Fields
		private Form m_form;
		private BarManager m_owner;
		private Hashtable m_htBarVsCommandBar = new Hashtable();
		private ArrayList m_alDockOrder = new ArrayList();
		private ArrayList m_alAttachedManagers = new ArrayList();
		private ArrayList m_alShownManagers = new ArrayList();
		private ArrayList m_alDetachedCommandBars = new ArrayList();
		private ArrayList m_alSavedBarOrder = new ArrayList();
		private CommandBarController m_controller;
		private int m_iLockCount = 0;
		private bool m_bShowMainMenusAutomatically = false;
		#endregion

		/// <summary>
		/// Bars are shown on form; owner is the manager that holds this command bar manager.
		/// </summary>
		public CommandBarManager(Form form, BarManager owner)
		{
			m_form = form;
			m_owner = owner;
			m_controller = new CommandBarController(this);
		}

		#region Properties
		/// <summary>
		/// The bar controls taken off the form by HideBars.
		/// </summary>
		public ArrayList DetachedCommandBars
		{
			get { return m_alDetachedCommandBars; }
		}

		/// <summary>
		/// When set, the owner's bars are attached and shown, so every bar added to the form's
		/// manager shows up on the form.
		/// </summary>
		public bool ShowMainMenusAutomatically
		{
			get { return m_bShowMainMenusAutomatically; }
			set
			{
				m_bShowMainMenusAutomatically = value;
				if (value)
				{
					AttachBars(m_owner);
					ShowBars(m_owner);
				}
			}
		}
		#endregion

		#region Attaching, showing, hiding
		/// <summary>
		/// Makes the controls of the manager's bars (not yet shown) and follows its Bars.
		/// </summary>
		public void AttachBars(BarManager manager)
		{
			if (manager == null)
				return;
			if (!m_alAttachedManagers.Contains(manager))
			{
				m_alAttachedManagers.Add(manager);
				manager.Bars.CollectionChanged += new CollectionChangeEventHandler(Bars_CollectionChanged);
				manager.Disposed += new EventHandler(Manager_Disposed);
			}
			foreach (Bar bar in manager.Bars)
				EnsureCommandBar(bar);
		}

		public void ShowBars(BarManager manager)
		{
			if (manager == null)
				return;
			AttachBars(manager);
			if (!m_alShownManagers.Contains(manager))
				m_alShownManagers.Add(manager);
			foreach (Bar bar in manager.Bars)
				Show(GetCommandBarFromBar(bar));
			m_controller.ResetDockBarZOrder();
		}

		/// <summary>
		/// Hides the manager's bars; hideImmediately takes their controls off the form at once
		/// (into DetachedCommandBars) rather than leaving them there invisible.
		/// </summary>
		public void HideBars(BarManager manager, bool hideImmediately)
		{
			if (manager == null)
				return;
			m_alShownManagers.Remove(manager);
			foreach (Bar bar in manager.Bars)
			{
				CommandBarExt commandBar = GetCommandBarFromBar(bar);
				if (commandBar == null)
					continue;
				if (hideImmediately)
				{
					if (commandBar.Parent == m_form)
						m_form.Controls.Remove(commandBar);
					if (!m_alDetachedCommandBars.Contains(commandBar))
						m_alDetachedCommandBars.Add(commandBar);
				}
				else
				{
					commandBar.Visible = false;
				}
			}
		}

		/// <summary>
		/// Takes the manager's bar controls away and stops following it; dispose disposes the
		/// controls.
		/// </summary>
		public void RemoveBars(BarManager manager, bool dispose)
		{
			if (manager == null)
				return;
			m_alShownManagers.Remove(manager);
			if (m_alAttachedManagers.Contains(manager))
			{
				m_alAttachedManagers.Remove(manager);
				manager.Bars.CollectionChanged -= new CollectionChangeEventHandler(Bars_CollectionChanged);
				manager.Disposed -= new EventHandler(Manager_Disposed);
			}
			foreach (Bar bar in manager.Bars)
				RemoveCommandBar(bar, dispose);
		}

		public CommandBarExt GetCommandBarFromBar(Bar bar)
		{
			return m_htBarVsCommandBar[bar] as CommandBarExt;
		}

		/// <summary>
		/// Makes the bar's menu items anew.
		/// </summary>
		public void RedrawBar(Bar bar)
		{
			CommandBarExt commandBar = GetCommandBarFromBar(bar);
			if (commandBar == null)
				return;
			commandBar.SuspendRecalc();
			commandBar.ResumeRecalc(true);
		}

		/// <summary>
		/// Holds back the rebuilding of every bar until the matching UnLockBars.
		/// </summary>
		public void LockBars()
		{
			m_iLockCount++;
			foreach (CommandBarExt commandBar in m_htBarVsCommandBar.Values)
				commandBar.SuspendRecalc();
		}

		public void UnLockBars()
		{
			if (m_iLockCount == 0)
				return;
			m_iLockCount--;
			foreach (CommandBarExt commandBar in new ArrayList(m_htBarVsCommandBar.Values))
				commandBar.ResumeRecalc(false);
		}

		private void EnsureCommandBar(Bar bar)
		{
			if (m_htBarVsCommandBar[bar] != null)
				return;
			CommandBarExt commandBar = new CommandBarExt(bar);
			for (int i = 0; i < m_iLockCount; i++)
				commandBar.SuspendRecalc();
			m_htBarVsCommandBar[bar] = commandBar;
			bar.Disposed += new EventHandler(Bar_Disposed);
		}

		private void Show(CommandBarExt commandBar)
		{
			if (commandBar == null)
				return;
			m_alDetachedCommandBars.Remove(commandBar);
			if (!m_alDockOrder.Contains(commandBar))
				m_alDockOrder.Add(commandBar);
			if (commandBar.Parent != m_form)
			{
				m_form.Controls.Add(commandBar);
				if (commandBar.Bar.Manager != null)
					commandBar.Bar.Manager.OnBarControlBindingChanged(new BarControlBindingChangedArgs(commandBar.Bar, commandBar, BarControlBindingChangeType.Added));
			}
			commandBar.Visible = true;
		}

		private void RemoveCommandBar(Bar bar, bool dispose)
		{
			CommandBarExt commandBar = GetCommandBarFromBar(bar);
			if (commandBar == null)
				return;
			m_htBarVsCommandBar.Remove(bar);
			m_alDockOrder.Remove(commandBar);
			m_alDetachedCommandBars.Remove(commandBar);
			bar.Disposed -= new EventHandler(Bar_Disposed);
			if (commandBar.Parent == m_form)
			{
				m_form.Controls.Remove(commandBar);
				if (bar.Manager != null)
					bar.Manager.OnBarControlBindingChanged(new BarControlBindingChangedArgs(bar, commandBar, BarControlBindingChangeType.Removed));
			}
			if (dispose)
				commandBar.Dispose();
		}

		private void Bars_CollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			Bar bar = e.Element as Bar;
			if (bar == null)
				return;
			if (e.Action == CollectionChangeAction.Remove)
			{
				RemoveCommandBar(bar, true);
			}
			else if (e.Action == CollectionChangeAction.Add)
			{
				EnsureCommandBar(bar);
				if (m_alShownManagers.Contains(((Bars)sender).manager))
				{
					Show(GetCommandBarFromBar(bar));
					m_controller.ResetDockBarZOrder();
				}
			}
		}

		private void Bar_Disposed(object sender, EventArgs e)
		{
			RemoveCommandBar((Bar)sender, true);
		}

		/// <summary>
		/// A disposed manager has disposed its bars (and with them their controls) already.
		/// </summary>
		private void Manager_Disposed(object sender, EventArgs e)
		{
			m_alAttachedManagers.Remove(sender);
			m_alShownManagers.Remove(sender);
		}
		#endregion

		#region Keyboard
		/// <summary>
		/// Alt with the mnemonic of a main menu entry opens that entry.
		/// </summary>
		public bool ProcessShortcut(Keys key)
		{
			CommandBarExt mainMenu = GetShownMainMenu();
			if (mainMenu == null)
				return false;
			char charCode = (char)(key & Keys.KeyCode);
			foreach (ToolStripItem item in mainMenu.Items)
			{
				ToolStripMenuItem menuItem = item as ToolStripMenuItem;
				if (menuItem == null || !menuItem.Available || !menuItem.Enabled || !Control.IsMnemonic(charCode, menuItem.Text))
					continue;
				if (menuItem.HasDropDownItems)
					menuItem.ShowDropDown();
				else
					menuItem.PerformClick();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Puts the keyboard on the first entry of the main menu.
		/// </summary>
		public void StartKeyboardNavigationInMainMenu()
		{
			CommandBarExt mainMenu = GetShownMainMenu();
			if (mainMenu == null)
				return;
			mainMenu.Focus();
			foreach (ToolStripItem item in mainMenu.Items)
			{
				if (item.Available && item.Enabled)
				{
					item.Select();
					return;
				}
			}
		}

		private CommandBarExt GetShownMainMenu()
		{
			foreach (CommandBarExt commandBar in m_alDockOrder)
			{
				if (commandBar.Parent == m_form && commandBar.Visible && (commandBar.Bar.BarStyle & BarStyle.IsMainMenu) != 0)
					return commandBar;
			}
			return null;
		}
		#endregion

		#region Position info
		/// <summary>
		/// The order of the bars on the form, top to bottom, by name.
		/// </summary>
		public MemoryStream GetBarPositionInfo()
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			ArrayList bars = m_controller.GetDockedBars();
			writer.Write(bars.Count);
			foreach (CommandBarExt commandBar in bars)
				writer.Write(commandBar.Bar.BarName);
			writer.Flush();
			stream.Position = 0;
			return stream;
		}

		/// <summary>
		/// Takes the bar order from the position info the manager was given in its form's
		/// InitializeComponent.
		/// </summary>
		public void LoadDesignerState(BarManager manager)
		{
			ApplyBarPositionInfo(manager.barPosInfo);
		}

		/// <summary>
		/// Takes the bar order saved by SaveCommandBarState, if the owner loads toolbar positions.
		/// </summary>
		public void LoadCommandBarState(SerializeMode mode, object persistPath)
		{
			MainFrameBarManager mainManager = m_owner as MainFrameBarManager;
			if (mainManager != null && !mainManager.AutoLoadToolBarPositions)
				return;
			byte[] data = (persistPath == null) ? AppStateSerializer.GetInstance().DeserializeObject(StateKey) as byte[]
				: AppStateSerializer.DeserializeIsolatedObject(mode, persistPath, StateKey) as byte[];
			if (data != null)
				ApplyBarPositionInfo(new MemoryStream(data));
		}

		public void SaveCommandBarState(SerializeMode mode, object persistPath)
		{
			byte[] data = GetBarPositionInfo().ToArray();
			if (persistPath == null)
				AppStateSerializer.GetInstance().SerializeObject(StateKey, data);
			else
				AppStateSerializer.SerializeIsolatedObject(mode, persistPath, StateKey, data);
		}

		/// <summary>
		/// Called when the owner's AutoLoadToolBarPositions changed.
		/// </summary>
		public void LoadCommandBarState_Changed()
		{
			LoadCommandBarState(SerializeMode.Registry, null);
			m_controller.ResetDockBarZOrder();
		}

		private string StateKey
		{
			get { return "CommandBarState." + m_form.GetType().FullName; }
		}

		/// <summary>
		/// Reads a bar order written by GetBarPositionInfo; anything else leaves the order as it is.
		/// </summary>
		private void ApplyBarPositionInfo(Stream stream)
		{
			if (stream == null)
				return;
			ArrayList names = new ArrayList();
			try
			{
				stream.Position = 0;
				BinaryReader reader = new BinaryReader(stream);
				int iCount = reader.ReadInt32();
				for (int i = 0; i < iCount; i++)
					names.Add(reader.ReadString());
			}
			catch (IOException)
			{
				return;
			}
			catch (ArgumentException)
			{
				return;
			}
			catch (OutOfMemoryException)
			{
				return;
			}
			m_alSavedBarOrder = names;
		}

		internal ArrayList SavedBarOrder
		{
			get { return m_alSavedBarOrder; }
		}

		internal ArrayList DockOrder
		{
			get { return m_alDockOrder; }
		}

		internal Form Form
		{
			get { return m_form; }
		}
		#endregion

		public CommandBarController GetCommandBarController()
		{
			return m_controller;
		}

		/// <summary>
		/// Takes every bar control off the form and disposes it.
		/// </summary>
		public void Dispose()
		{
			foreach (BarManager manager in new ArrayList(m_alAttachedManagers))
				RemoveBars(manager, true);
			foreach (Bar bar in new ArrayList(m_htBarVsCommandBar.Keys))
				RemoveCommandBar(bar, true);
		}
	}

	/// <summary>
	/// Keeps the docking order of a command bar manager's bars on its form.
	/// </summary>
	public class CommandBarController
	{
		private CommandBarManager m_manager;

		internal CommandBarController(CommandBarManager manager)
		{
			m_manager = manager;
		}

		/// <summary>
		/// The bars on the form in the order they dock, top to bottom: the main menu first, then
		/// the bars named in the saved order, then the others in the order they were first shown.
		/// </summary>
		internal ArrayList GetDockedBars()
		{
			ArrayList bars = new ArrayList();
			foreach (CommandBarExt commandBar in m_manager.DockOrder)
			{
				if (commandBar.Parent == m_manager.Form && (commandBar.Bar.BarStyle & BarStyle.IsMainMenu) != 0)
					bars.Add(commandBar);
			}
			foreach (string name in m_manager.SavedBarOrder)
			{
				foreach (CommandBarExt commandBar in m_manager.DockOrder)
				{
					if (commandBar.Parent == m_manager.Form && commandBar.Bar.BarName == name && !bars.Contains(commandBar))
						bars.Add(commandBar);
				}
			}
			foreach (CommandBarExt commandBar in m_manager.DockOrder)
			{
				if (commandBar.Parent == m_manager.Form && !bars.Contains(commandBar))
					bars.Add(commandBar);
			}
			return bars;
		}

		/// <summary>
		/// Puts the bars behind the form's other controls in docking order, so they dock before
		/// them (the topmost last, as the one docked first).
		/// </summary>
		public void ResetDockBarZOrder()
		{
			ArrayList bars = GetDockedBars();
			for (int i = bars.Count - 1; i >= 0; i--)
				((Control)bars[i]).SendToBack();
		}
	}
}
