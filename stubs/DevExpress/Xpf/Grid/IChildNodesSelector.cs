// Stand-in for DevExpress WPF controls: gives a tree list the children of a node.
using System.Collections;

namespace DevExpress.Xpf.Grid
{
	/// <summary>Gives a <see cref="TreeListView"/> the children of a row.</summary>
	public interface IChildNodesSelector
	{
		/// <summary>The children of <paramref name="item"/>, or null when it has none.</summary>
		IEnumerable SelectChildren(object item);
	}
}
