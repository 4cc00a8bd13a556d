using System;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.Containers;

namespace QuabeNix
{
	/// <summary>A watched list of view models, which may be bound to follow another watched collection.</summary>
	public class ViewModelList<T> : WatchList<T>
	{
		[CanBeNull]
		Action _unbind;

		/// <summary>
		/// Fills the list with the source's items converted, and keeps it following the source: an item coming into the source
		/// comes in converted, an item leaving it takes its converted item along. A list follows one source at a time.
		/// </summary>
		public void BindTo<TSource>([NotNull] INotifyCollectionView<TSource> source, [NotNull] Func<TSource, T> convert)
		{
			_unbind?.Invoke();
			var converted = new List<KeyValuePair<TSource, T>>();
			var comparer = EqualityComparer<TSource>.Default;
			PublishedEventHandler<WatchCollectionChangeEventArgs<TSource>> follow = (sender, e) =>
			{
				if (e.HasOldItem)
				{
					var index = converted.FindIndex(pair => comparer.Equals(pair.Key, e.OldItem));
					if (index >= 0)
					{
						Remove(converted[index].Value);
						converted.RemoveAt(index);
					}
				}
				if (e.HasNewItem)
				{
					var item = convert(e.NewItem);
					converted.Add(new KeyValuePair<TSource, T>(e.NewItem, item));
					Add(item);
				}
			};
			source.Changed.Subscribe(follow);
			_unbind = () => source.Changed.Unsubscribe(follow);

			converted.AddRange(source.Select(item => new KeyValuePair<TSource, T>(item, convert(item))));
			InBulkChange(() =>
			{
				Clear();
				AddItems(converted.Select(pair => pair.Value));
			});
		}
	}
}
