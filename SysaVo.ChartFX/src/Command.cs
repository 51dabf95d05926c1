using System;
using System.Collections;

namespace SysaVo.ChartFX.Base
{
	#region Command
	/// <summary>
	/// One command of a command bar: its id, the text and picture the menus and tool bars show,
	/// its state (enabled, checked) and style, and the ids of its sub-commands when it opens a
	/// list (a menu, a drop-down or a group of choices).
	/// </summary>
	public class Command : ICommand
	{
		#region Fields
		private CommandBar m_bar;
		private int m_nID;
		private string m_strText;
		private int m_nPicture;
		private bool m_bChecked;
		private CommandState m_nState;
		private CommandStyle m_nStyle;
		private CommandList m_subCommands;
		/// <summary>The list of choices this command is one of: checking it unchecks the others.</summary>
		internal CommandList m_group;
		#endregion

		#region Construction
		internal Command(CommandBar bar, int nID)
		{
			m_bar = bar;
			m_nID = nID;
			m_nPicture = -1;
			m_nState = CommandState.Enabled | CommandState.Visible;
		}
		#endregion

		#region Properties
		public int ID
		{
			get { return m_nID; }
		}

		/// <summary>
		/// The text the menus and text buttons show.
		/// </summary>
		public string Text
		{
			get { return m_strText; }
			set
			{
				m_strText = value;
				Changed();
			}
		}

		/// <summary>
		/// Index of the command's picture in its bar, -1 for none.
		/// </summary>
		public int Picture
		{
			get { return m_nPicture; }
			set
			{
				m_nPicture = value;
				Changed();
			}
		}

		/// <summary>
		/// Checking a command that is one of a list of choices unchecks the other choices.
		/// </summary>
		public bool Checked
		{
			get { return m_bChecked; }
			set
			{
				if (value && m_group != null && m_bar != null)
				{
					foreach (int nID in m_group)
					{
						int nPos = ((ICommandBar)m_bar).GetCommandPosFromID(nID);
						Command other = ((ICommandBar)m_bar).GetCommandFromPos(nPos);
						if (other != null && other != this)
							other.m_bChecked = false;
					}
				}
				m_bChecked = value;
				Changed();
			}
		}

		public bool Enabled
		{
			get { return (m_nState & CommandState.Enabled) != 0; }
			set { State = value ? (m_nState | CommandState.Enabled) : (m_nState & ~CommandState.Enabled); }
		}

		public CommandState State
		{
			get { return m_nState; }
			set
			{
				m_nState = value;
				Changed();
			}
		}

		public CommandStyle Style
		{
			get { return m_nStyle; }
			set
			{
				m_nStyle = value;
				Changed();
			}
		}

		/// <summary>
		/// The ids of the sub-commands; made on first use.
		/// </summary>
		public CommandList SubCommandID
		{
			get
			{
				if (m_subCommands == null)
					m_subCommands = new CommandList();
				return m_subCommands;
			}
		}

		/// <summary>
		/// The sub-commands, or null when the command opens no list.
		/// </summary>
		ICommandList ICommand.List
		{
			get { return m_subCommands; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Appends nCount sub-command ids, each nValue, for the caller to fill in.
		/// </summary>
		public void InsertSubCommands(int nCount, int nValue)
		{
			for (int i = 0; i < nCount; i++)
				SubCommandID.Add(nValue);
		}

		private void Changed()
		{
			if (m_bar != null)
				m_bar.SetDirty();
		}
		#endregion
	}
	#endregion

	#region CommandList
	/// <summary>
	/// The ids of the sub-commands of a command, in the order they are shown.
	/// </summary>
	public class CommandList : ICommandList
	{
		private ArrayList m_ids = new ArrayList();

		public int Count
		{
			get { return m_ids.Count; }
		}

		public int this[int nIndex]
		{
			get { return (int)m_ids[nIndex]; }
			set { m_ids[nIndex] = value; }
		}

		internal void Add(int nID)
		{
			m_ids.Add(nID);
		}

		internal int IndexOf(int nID)
		{
			return m_ids.IndexOf(nID);
		}

		public IEnumerator GetEnumerator()
		{
			return m_ids.GetEnumerator();
		}
	}
	#endregion
}
