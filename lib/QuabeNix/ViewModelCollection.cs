using QuabeNix.Containers;

namespace QuabeNix
{
	/// <summary>A watched collection of view models in no particular order.</summary>
	public class ViewModelCollection<T> : WatchCollection<T>
	{
	}
}
