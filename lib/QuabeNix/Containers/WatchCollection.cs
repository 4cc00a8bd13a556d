namespace QuabeNix.Containers
{
	/// <summary>A watched collection of items in no particular order.</summary>
	public class WatchCollection<T> : WatchCollectionBase<T, WatchCollectionChangeEventArgs<T>>
	{
		[CanBeNull]
		WatchCollectionView<T> _view;

		/// <summary>A read-only view of this collection.</summary>
		[NotNull]
		public WatchCollectionView<T> View => _view ??= new WatchCollectionView<T>(this);

		/// <inheritdoc />
		protected override WatchCollectionChangeEventArgs<T> CreateChangeArgs(bool hasOldItem, T oldItem, bool hasNewItem, T newItem)
		{
			return new WatchCollectionChangeEventArgs<T>(hasOldItem, oldItem, hasNewItem, newItem);
		}
	}
}
