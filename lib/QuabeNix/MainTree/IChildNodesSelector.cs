using System.Collections;

namespace QuabeNix.MainTree
{
	/// <summary>Chooses the children a tree shows under an item, instead of the node's own children.</summary>
	public interface IChildNodesSelector
	{
		/// <summary>The children to show under the item, or null for none.</summary>
		[CanBeNull]
		IEnumerable SelectChildren([NotNull] object item);
	}
}
