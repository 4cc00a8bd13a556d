using System.Collections.Generic;

namespace QuabeNix.Data
{
	/// <summary>Transfer values by name, e.g. the fields of one item.</summary>
	public sealed class TransferMap : Transfer
	{
		[NotNull]
		readonly Dictionary<string, Transfer> _items = new Dictionary<string, Transfer>();

		/// <summary>The names that have a value.</summary>
		[NotNull]
		public IEnumerable<string> Names => _items.Keys;

		/// <summary>The value of the name, or null when it has none.</summary>
		[CanBeNull]
		public Transfer this[[NotNull] string name]
		{
			get => _items.GetValue(name);
			set => _items[name] = value;
		}

		/// <summary>The plain value (text, number, boolean) of the name, or null when it has none.</summary>
		[CanBeNull]
		public object GetValue([NotNull] string name)
		{
			return (this[name] as TransferValue)?.Value;
		}

		/// <summary>Sets a plain value (text, number, boolean or null) under the name.</summary>
		public void SetValue([NotNull] string name, [CanBeNull] object value)
		{
			this[name] = new TransferValue(value);
		}
	}
}
