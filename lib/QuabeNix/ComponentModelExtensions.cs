using System.ComponentModel;
using System.Linq;

namespace QuabeNix
{
	/// <summary>Helpers for component model types (property change notifications).</summary>
	public static class ComponentModelExtensions
	{
		/// <summary>Tells whether the change concerns one of the named properties (an empty name concerns all).</summary>
		public static bool HasProperty([NotNull] this PropertyChangedEventArgs e, [NotNull] params string[] propertyNames)
		{
			return e.PropertyName.IsEmpty() || propertyNames.Contains(e.PropertyName);
		}
	}
}
