namespace QuabeNix.Containers
{
	/// <summary>Tells which item left a watched list and which came in.</summary>
	public sealed class WatchListChangeEventArgs<T> : WatchCollectionChangeEventArgs<T>
	{
		/// <summary>Describes the change.</summary>
		public WatchListChangeEventArgs(bool hasOldItem, T oldItem, bool hasNewItem, T newItem)
			: base(hasOldItem, oldItem, hasNewItem, newItem)
		{
		}
	}
}
