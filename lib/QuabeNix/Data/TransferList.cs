using System.Collections.Generic;

namespace QuabeNix.Data
{
	/// <summary>A list of transfer values.</summary>
	public sealed class TransferList : Transfer
	{
		[NotNull]
		readonly List<Transfer> _items = new List<Transfer>();

		/// <summary>The values, in order.</summary>
		[NotNull]
		public IEnumerable<Transfer> ListItems => _items;

		/// <summary>Adds a value at the end.</summary>
		public void Add([NotNull] Transfer item)
		{
			_items.Add(item);
		}
	}
}
