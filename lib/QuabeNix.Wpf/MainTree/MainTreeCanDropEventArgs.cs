using System.Windows;

namespace QuabeNix.MainTree
{
	/// <summary>Asks whether data other than the tree's own nodes can be dropped on a node of the tree.</summary>
	public class MainTreeCanDropEventArgs : MainTreeDropEventArgs
	{
		/// <summary>Holds the data and the node; the drop is refused until a handler allows it.</summary>
		public MainTreeCanDropEventArgs([NotNull] IDataObject data, [CanBeNull] MainTreeNode node)
			: base(data, node)
		{
		}

		/// <summary>Whether the data can be dropped there.</summary>
		public bool CanDrop { get; set; }
	}
}
