namespace QuabeNix.Containers
{
	/// <summary>A read-only view of a <see cref="WatchCollection{T}"/>.</summary>
	public sealed class WatchCollectionView<T> : WatchCollectionViewBase<T, WatchCollectionChangeEventArgs<T>>
	{
		/// <summary>Shows the collection.</summary>
		public WatchCollectionView([NotNull] WatchCollection<T> source)
			: base(source)
		{
		}
	}
}
