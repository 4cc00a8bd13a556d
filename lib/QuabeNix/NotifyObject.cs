using System.Collections.Generic;
using System.ComponentModel;

namespace QuabeNix
{
	/// <summary>Base of view models: publishes its property changes, and raises them for bindings as <see cref="INotifyPropertyChanged"/>.</summary>
	public abstract class NotifyObject : INotifyPropertyChanged
	{
		[NotNull]
		readonly NotifyEventPublisher<PropertyChangedEventArgs> _propertyChanged = new NotifyEventPublisher<PropertyChangedEventArgs>();

		[NotNull]
		readonly Dictionary<NotifyProperty, object> _values = new Dictionary<NotifyProperty, object>();

		/// <summary>Published when a property changes; an empty property name means all of them.</summary>
		[NotNull]
		public NotifyEventSubscriber<PropertyChangedEventArgs> PropertyChanged => _propertyChanged.Subscriber;

		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			add
			{
				if (value != null)
				{
					_propertyChanged.Published += value.Invoke;
				}
			}
			remove
			{
				if (value != null)
				{
					_propertyChanged.Published -= value.Invoke;
				}
			}
		}

		/// <summary>Returns the property's value, or its default when none was set.</summary>
		protected TValue GetValue<TOwner, TValue>([NotNull] NotifyProperty<TOwner, TValue> property)
		{
			return _values.TryGetValue(property, out var value) ? (TValue)value : property.DefaultValue;
		}

		/// <summary>Sets the property's value and publishes the change; returns false when the value was already that.</summary>
		protected bool SetValue<TOwner, TValue>([NotNull] NotifyProperty<TOwner, TValue> property, TValue value)
		{
			if (EqualityComparer<TValue>.Default.Equals(GetValue(property), value))
			{
				return false;
			}
			_values[property] = value;
			NotifyPropertyChanged(property);
			return true;
		}

		/// <summary>Publishes a change of the property.</summary>
		protected internal void NotifyPropertyChanged([NotNull] NotifyProperty property)
		{
			NotifyPropertyChanged(property.Name);
		}

		/// <summary>Publishes a change of the named property.</summary>
		protected internal void NotifyPropertyChanged([NotNull] string propertyName)
		{
			_propertyChanged.Publish(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>Publishes that every property may have changed.</summary>
		protected void NotifyAllPropertiesChanged()
		{
			NotifyPropertyChanged(string.Empty);
		}
	}
}
