// Stand-in for DevExpress WPF controls: a node of the tree list.
using System.Collections;
using System.Linq;

namespace DevExpress.Xpf.Grid.TreeList
{
	/// <summary>A row of a tree list, with its depth and children.</summary>
	internal sealed class TreeListNode
	{
		/// <summary>Creates the node of a row.</summary>
		public TreeListNode(object content, int level, IEnumerable children)
		{
			Content = content;
			Level = level;
			Children = children;
		}

		/// <summary>The row object.</summary>
		public object Content { get; }

		/// <summary>The depth (0 for a root).</summary>
		public int Level { get; }

		/// <summary>The children, or null.</summary>
		public IEnumerable Children { get; }

		/// <summary>Whether the node has any child.</summary>
		public bool HasChildren
		{
			get { return Children != null && Children.Cast<object>().Any(); }
		}
	}
}
