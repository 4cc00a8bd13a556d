using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace QuabeNix
{
	/// <summary>Helpers for sequences and collections.</summary>
	public static class EnumerableExtensions
	{
		/// <summary>Runs the action on each item.</summary>
		public static void ForEach<T>([NotNull] this IEnumerable<T> items, [NotNull] Action<T> action)
		{
			foreach (var item in items)
			{
				action(item);
			}
		}

		/// <summary>Tells whether the sequence is null or has no item.</summary>
		public static bool IsEmpty<T>([CanBeNull] this IEnumerable<T> items)
		{
			return items == null || !items.Any();
		}

		/// <summary>Tells whether the sequence has at least one item.</summary>
		public static bool IsNotEmpty<T>([CanBeNull] this IEnumerable<T> items)
		{
			return !items.IsEmpty();
		}

		/// <summary>Returns the sequence as a list, reading it only when it is not one already.</summary>
		[NotNull]
		public static IList<T> AsList<T>([NotNull] this IEnumerable<T> items)
		{
			return items as IList<T> ?? items.ToList();
		}

		/// <summary>Adds the items to the collection.</summary>
		public static void AddItems<T>([NotNull] this ICollection<T> collection, [NotNull] IEnumerable<T> items)
		{
			foreach (var item in items.ToList())
			{
				collection.Add(item);
			}
		}

		/// <summary>Adds the items to the collection.</summary>
		public static void AddItems<T>([NotNull] this ICollection<T> collection, [NotNull] params T[] items)
		{
			collection.AddItems((IEnumerable<T>)items);
		}

		/// <summary>Adds the items to the untyped list (e.g. a grid's selected items).</summary>
		public static void AddItems([NotNull] this IList list, [NotNull] IEnumerable items)
		{
			foreach (var item in items.Cast<object>().ToList())
			{
				list.Add(item);
			}
		}

		/// <summary>Removes the items from the collection.</summary>
		public static void RemoveItems<T>([NotNull] this ICollection<T> collection, [NotNull] IEnumerable<T> items)
		{
			foreach (var item in items.ToList())
			{
				collection.Remove(item);
			}
		}

		/// <summary>Replaces the collection's items with the given ones.</summary>
		public static void ResetWith<T>([NotNull] this ICollection<T> collection, [NotNull] IEnumerable<T> items)
		{
			var newItems = items.ToList();
			collection.Clear();
			collection.AddItems(newItems);
		}

		/// <summary>Returns a set of the keys selected from the items, compared by the comparer (null: the default one).</summary>
		[NotNull]
		public static HashSet<TKey> ToHashSet<T, TKey>([NotNull] this IEnumerable<T> items, [NotNull] Func<T, TKey> selectKey, [CanBeNull] IEqualityComparer<TKey> comparer = null)
		{
			return new HashSet<TKey>(items.Select(selectKey), comparer);
		}

		/// <summary>Returns the value stored under the key, or the default when there is none.</summary>
		[CanBeNull]
		public static TValue GetValue<TKey, TValue>([NotNull] this IDictionary<TKey, TValue> dictionary, [NotNull] TKey key)
		{
			return dictionary.TryGetValue(key, out var value) ? value : default;
		}
	}
}
