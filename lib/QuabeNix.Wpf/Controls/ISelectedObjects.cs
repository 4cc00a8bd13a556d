using System.Collections;

namespace QuabeNix.Controls
{
	/// <summary>A collection that a list control keeps equal to its selected items.</summary>
	public interface ISelectedObjects
	{
		/// <summary>Makes the collection hold the selected items.</summary>
		void Reset([NotNull] IEnumerable selectedItems);
	}
}
