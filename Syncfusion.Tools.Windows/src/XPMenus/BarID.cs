/*
 * Identifies a stored toolbar by pairing its bar name with the full type name of the form its
 * BarManager serves. FromBar builds the pair from a live Bar, Equals compares both strings, and
 * ToString joins them with no separator.
 */
using System;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// This structure combines a formName and barName to uniquely identify a Bar that is
	/// stored in a file.
	/// </summary>
	[Serializable]	
	[Syncfusion.Documentation.DocumentationExcludeAttribute]	
	 public struct BarID
	{
		public string containerName;
		public string formTypeName;


		/// <summary>
		/// containerName receives the bar name.
		/// </summary>
		internal BarID(string barName, string formTypeName)
		{
			this.containerName = barName;
			this.formTypeName = formTypeName;
		}

		public string ToString()
		{
			// Example: form type App.MainForm and bar Standard give App.MainFormStandard.
			return formTypeName + containerName;
		}

		public static BarID FromBar(Bar bar)
		{
			// A bar without a manager has no form to name, so it is rejected.
			if(bar.Manager == null)
				throw new ApplicationException("A Bar not part of a BarManager's Bars list is encountered.");

			return new BarID(bar.BarName, bar.Manager.Form.GetType().FullName);
		}

		public static bool operator == (BarID lhs, BarID rhs)
		{
			if(lhs == null || rhs == null)
				return false;

			return lhs.Equals(rhs);
		}

		public static bool operator != (BarID lhs, BarID rhs)
		{
			if(lhs == null || rhs == null)
				return false;

			return !lhs.Equals(rhs);
		}

		public override bool Equals(object o)
		{
			bool res = false;

			if((object)this == o)
				return true;

			if(o is BarID)
			{
				BarID id = (BarID)o;
				res = id.containerName == containerName && id.formTypeName == formTypeName;
			}

			return res;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
