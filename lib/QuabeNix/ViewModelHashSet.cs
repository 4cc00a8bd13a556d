using QuabeNix.Containers;

namespace QuabeNix
{
	/// <summary>A watched collection of distinct view models that is a property of its owner: a change of it is a change of that property.</summary>
	public class ViewModelHashSet<T> : WatchCollection<T>
	{
		/// <summary>Creates the set held by the owner's named property; an owner that is a <see cref="NotifyObject"/> publishes that property's change when the set changes.</summary>
		public ViewModelHashSet([NotNull] object owner, [NotNull] string propertyName)
		{
			if (owner is NotifyObject notifyOwner)
			{
				Changed.Subscribe((sender, e) => notifyOwner.NotifyPropertyChanged(propertyName));
			}
		}

		/// <summary>Adds the item unless it is in the set already.</summary>
		public override void Add(T item)
		{
			if (!Contains(item))
			{
				base.Add(item);
			}
		}
	}
}
