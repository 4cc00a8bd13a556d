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
	}
}
