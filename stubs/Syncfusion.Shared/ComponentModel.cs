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
	/// Data of a property change: the effect, the property's name and its old and new values.
	/// </summary>
	public class SyncfusionPropertyChangedEventArgs : EventArgs
	{
		#region Fields
		private PropertyChangeEffect m_effect;
		private string m_strPropertyName;
		private object m_objOldValue;
		private object m_objNewValue;
		#endregion

		public SyncfusionPropertyChangedEventArgs(PropertyChangeEffect effect, string propertyName, object oldValue, object newValue)
		{
			m_effect = effect;
			m_strPropertyName = propertyName;
			m_objOldValue = oldValue;
			m_objNewValue = newValue;
		}

		public PropertyChangeEffect Effect
		{
			get { return m_effect; }
		}

		public string PropertyName
		{
			get { return m_strPropertyName; }
		}

		public object OldValue
		{
			get { return m_objOldValue; }
		}

		public object NewValue
		{
			get { return m_objNewValue; }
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
