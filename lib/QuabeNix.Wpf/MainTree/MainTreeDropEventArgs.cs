using System;
using System.Windows;

namespace QuabeNix.MainTree
{
	/// <summary>Data other than the tree's own nodes dropped or pasted on a node of the tree.</summary>
	public class MainTreeDropEventArgs : EventArgs
	{
		/// <summary>Holds the data and the node.</summary>
		public MainTreeDropEventArgs([NotNull] IDataObject data, [CanBeNull] MainTreeNode node)
		{
			Data = data;
			Node = node;
		}

		/// <summary>The data dropped.</summary>
		[NotNull]
		public IDataObject Data { get; }

		/// <summary>The node dropped on, or null for the empty part of the tree.</summary>
		[CanBeNull]
		public MainTreeNode Node { get; }
	}
}
