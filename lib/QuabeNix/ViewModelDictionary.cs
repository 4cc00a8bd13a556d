using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.Containers;

namespace QuabeNix
{
	/// <summary>View models by key, whose values are watched and which may be bound to follow a watched collection.</summary>
	public class ViewModelDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
	{
		[NotNull]
		readonly Dictionary<TKey, TValue> _items = new Dictionary<TKey, TValue>();

		[NotNull]
		readonly WatchCollection<TValue> _values = new WatchCollection<TValue>();

		[CanBeNull]
		Action _unbind;

		/// <summary>A watched, read-only view of the values.</summary>
		[NotNull]
		public WatchCollectionView<TValue> Values => _values.View;

		/// <summary>
		/// Fills the dictionary from the source's items (the key and value made from each; an item whose value is null is left out)
		/// and keeps it following the source. A dictionary follows one source at a time.
		/// </summary>
		public void BindTo<TSource>([NotNull] INotifyCollectionView<TSource> source, [NotNull] Func<TSource, TKey> getKey, [NotNull] Func<TSource, TValue> getValue)
		{
			_unbind?.Invoke();
			PublishedEventHandler<WatchCollectionChangeEventArgs<TSource>> follow = (sender, e) =>
			{
				if (e.HasOldItem)
				{
					Remove(getKey(e.OldItem));
				}
				if (e.HasNewItem)
				{
					Add(getKey(e.NewItem), getValue(e.NewItem));
				}
			};
			source.Changed.Subscribe(follow);
			_unbind = () => source.Changed.Unsubscribe(follow);

			_items.Clear();
			_values.Clear();
			source.ToList().ForEach(item => Add(getKey(item), getValue(item)));
		}

		/// <summary>Enumerates the keys and values.</summary>
		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		void Add([NotNull] TKey key, [CanBeNull] TValue value)
		{
			if (value == null)
			{
				return;
			}
			Remove(key);
			_items.Add(key, value);
			_values.Add(value);
		}

		void Remove([NotNull] TKey key)
		{
			if (_items.Remove(key, out var value))
			{
				_values.Remove(value);
			}
		}
	}
}
