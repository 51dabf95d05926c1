/*
 * Identifies a stored bar item by pairing its ID with the full type name of the form its
 * BarManager serves. FromBarItem builds the pair from a live item, and Equals compares both
 * strings. ToString joins them with a backslash, and IsItemContainedInManager tests that as a
 * prefix to tell whether a saved key belongs to a given form.
 */
using System;


namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// This structure combines a formName and barItemID to uniquely identify a BarItem that is
	/// stored in a file.
	/// </summary>
	[Serializable]	
	[Syncfusion.Documentation.DocumentationExcludeAttribute]	
	public struct BarItemID
	{
		public string barItemID;
		public string formTypeName;

		internal BarItemID(string barItemID, string formTypeName)
		{
			this.barItemID = barItemID;
			this.formTypeName = formTypeName;
		}

		public static BarItemID FromBarItem(BarItem item)
		{
			// The item must belong to a manager, because the form type comes from Manager.Form.
			if(item.Manager == null)
				throw new ApplicationException("A BarItem not part of a BarManager's Items list is encountered.");

			return new BarItemID(item.ID, item.Manager.Form.GetType().FullName);
		}

		/// <summary>
		/// Never assigned, so Empty has both strings null.
		/// </summary>
		private static BarItemID emptyID;		
		public static BarItemID Empty
		{
			get
			{
				return emptyID;
			}
		}

		public static bool operator == (BarItemID lhs, BarItemID rhs)
		{
			if(lhs == null || rhs == null)
				return false;

			return lhs.Equals(rhs);
		}

		public static bool operator != (BarItemID lhs, BarItemID rhs)
		{
			if(lhs == null || rhs == null)
				return false;

			return !lhs.Equals(rhs);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public string ToString()
		{
			return formTypeName + "\\" + barItemID;
		}

		public static bool IsItemContainedInManager(BarItemID itemId, string formTypeName)
		{
			return IsItemContainedInManager(itemId.ToString(), formTypeName);
		}

		public static bool IsItemContainedInManager(string itemIdString, string formTypeName)
		{
			// The trailing backslash keeps similar type names apart: the key App.MainForm\Open
			// matches App.MainForm but not App.Main.
			if(itemIdString.IndexOf(formTypeName + "\\") == 0)
				return true;

			return false;
		}

		public override bool Equals(object o)
		{
			bool res = false;

			if((object)this == o)
				return true;

			if(o is BarItemID)
			{
				BarItemID id = (BarItemID)o;
				res = id.barItemID == barItemID && id.formTypeName == formTypeName;
			}

			return res;
		}
	}
}
