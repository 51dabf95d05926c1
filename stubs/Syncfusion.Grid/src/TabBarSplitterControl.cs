// Stand-in for Syncfusion.Windows.Forms.TabBarSplitterControl, TabBarPage and DynamicSplitBars: a bar of
// tabs below the pages, built on TabControl. Pages are added through Controls, as the callers do.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// Which splitter bars a page may show. The stand-in keeps the setting; its pages are not split.
	/// </summary>
	[Flags]
	public enum DynamicSplitBars
	{
		Vertical = 1,
		Horizontal = 2,
		Enabled = 4
	}

	public class TabBarPage : TabPage
	{
		#region Variables
		private DynamicSplitBars m_SplitBars;
		private bool m_bThemesEnabled;
		#endregion

		public DynamicSplitBars SplitBars
		{
			get { return m_SplitBars; }
			set { m_SplitBars = value; }
		}

		public bool ThemesEnabled
		{
			get { return m_bThemesEnabled; }
			set { m_bThemesEnabled = value; }
		}
	}

	public class TabBarPageCollection
	{
		private TabControl m_Owner;

		internal TabBarPageCollection(TabControl owner)
		{
			m_Owner = owner;
		}

		public void Remove(TabBarPage page)
		{
			m_Owner.TabPages.Remove(page);
		}
	}

	public class TabBarSplitterControl : TabControl
	{
		#region Variables
		private TabBarPageCollection m_TabBarPages;
		private Color m_EnabledColor = SystemColors.WindowText;
		private DynamicSplitBars m_SplitBars;
		private bool m_bThemesEnabled;
		#endregion

		public TabBarSplitterControl()
		{
			m_TabBarPages = new TabBarPageCollection(this);
			Alignment = TabAlignment.Bottom;
		}

		public TabBarPageCollection TabBarPages
		{
			get { return m_TabBarPages; }
		}

		/// <summary>
		/// The colour of the tab texts.
		/// </summary>
		public Color EnabledColor
		{
			get { return m_EnabledColor; }
			set
			{
				m_EnabledColor = value;
				ForeColor = value;
			}
		}

		public DynamicSplitBars SplitBars
		{
			get { return m_SplitBars; }
			set { m_SplitBars = value; }
		}

		public bool ThemesEnabled
		{
			get { return m_bThemesEnabled; }
			set { m_bThemesEnabled = value; }
		}
	}
}
