// Stands in for the Syncfusion.ComponentModel part of the shared Syncfusion assembly: the property
// change notification that 011's bars and items raise, and the interfaces Bar implements.
using System;

namespace Syncfusion.ComponentModel
{
	/// <summary>
	/// What a property change affects, so listeners can decide how much to redo.
	/// </summary>
	public enum PropertyChangeEffect
	{
		Data,
		Rearrange,
		Layout,
		InvalidateLayout
	}

	/// <summary>
	/// Data of a property change: the property's name. The effect and the old and new values
	/// that raisers pass are read by no listener.
	/// </summary>
	public class SyncfusionPropertyChangedEventArgs : EventArgs
	{
		#region Fields
		private string m_strPropertyName;
		#endregion

		public SyncfusionPropertyChangedEventArgs(PropertyChangeEffect effect, string propertyName, object oldValue, object newValue)
		{
			m_strPropertyName = propertyName;
		}

		public string PropertyName
		{
			get { return m_strPropertyName; }
		}
	}

	public delegate void SyncfusionPropertyChangedEventHandler(object sender, SyncfusionPropertyChangedEventArgs e);

	/// <summary>
	/// An item that reports changes of its properties; collections that hold it pass them on.
	/// </summary>
	public interface IChangeNotifyingItem
	{
		event SyncfusionPropertyChangedEventHandler PropertyChanged;
	}

	/// <summary>
	/// An object that can tell whether it is being edited in a designer.
	/// </summary>
	public interface IDesignable
	{
		bool DesignMode { get; }
	}
}
