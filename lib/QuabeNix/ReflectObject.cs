using System;
using System.Reflection;

namespace QuabeNix
{
	/// <summary>A value whose properties are read and written by name.</summary>
	public sealed class ReflectObject
	{
		/// <summary>
		/// Private properties are found too; static ones are not.
		/// </summary>
		const BindingFlags PropertyFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		[CanBeNull]
		readonly object _value;

		/// <summary>Wraps the value.</summary>
		public ReflectObject([CanBeNull] object value)
		{
			_value = value;
		}

		/// <summary>Reads the value as a boolean: a bool as it is, text by <see cref="StringExtensions.AsBool"/>, null as false.</summary>
		public bool AsBool()
		{
			// Null becomes the empty text, which reads as false.
			return _value is bool value ? value : _value.AsString().AsBool();
		}

		/// <summary>Reads the named property.</summary>
		[CanBeNull]
		public object GetPropertyValue([NotNull] string name)
		{
			return GetProperty(name).GetValue(_value);
		}

		/// <summary>Writes the named property.</summary>
		public void SetProperty([NotNull] string name, [CanBeNull] object value)
		{
			GetProperty(name).SetValue(_value, value);
		}

		[NotNull]
		PropertyInfo GetProperty([NotNull] string name)
		{
			// The wrapped value must not be null when a property is read or written.
			var value = Assert.NotNull(_value);
			// An unknown name fails with the value's type and the name, not with a null
			// PropertyInfo.
			return value.GetType().GetProperty(name, PropertyFlags)
				?? throw new MissingMemberException(value.GetType().FullName, name);
		}
	}
}
