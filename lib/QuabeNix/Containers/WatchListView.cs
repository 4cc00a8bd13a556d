namespace QuabeNix.Containers
{
	/// <summary>A read-only view of a <see cref="WatchList{T}"/>.</summary>
	public sealed class WatchListView<T> : WatchCollectionViewBase<T, WatchListChangeEventArgs<T>>
	{
		/// <summary>Shows the list.</summary>
		public WatchListView([NotNull] WatchList<T> source)
			: base(source)
		{
		}
	}
}
