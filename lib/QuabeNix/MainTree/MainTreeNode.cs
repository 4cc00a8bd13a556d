using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using QuabeNix.Data;

namespace QuabeNix.MainTree
{
	/// <summary>
	/// A node of the main window's tree: an item (folder, package, target list, system page) with its children, kept in order of
	/// their sort order, then their title.
	/// </summary>
	public abstract class MainTreeNode : NotifyObject, IComparable<MainTreeNode>, IComparable, IExportable
	{
		[CanBeNull]
		MainTreeNodeDisplaySettings _displaySettings;

		/// <summary>Creates the node of the view model; the node follows its children's parent and re-sorts itself when its title changes.</summary>
		protected MainTreeNode([NotNull] object viewModel)
		{
			ViewModel = viewModel;
			Children.Changed.Subscribe((sender, e) =>
			{
				if (e.HasOldItem && e.OldItem.ParentNode == this)
				{
					e.OldItem.ParentNode = null;
				}
				if (e.HasNewItem)
				{
					e.NewItem.ParentNode = this;
				}
			});
			PropertyChanged.Subscribe((sender, e) =>
			{
				if (e.HasProperty(nameof(Title)))
				{
					ResortInParent();
				}
			});
		}

		/// <summary>The node whose child this node is, or null for a root node.</summary>
		[CanBeNull]
		public MainTreeNode ParentNode { get; private set; }

		/// <summary>The child nodes, sorted.</summary>
		[NotNull]
		public ViewModelSortedList<MainTreeNode> Children { get; } = new ViewModelSortedList<MainTreeNode>();

		/// <summary>The view model that the node shows.</summary>
		[NotNull]
		public object ViewModel { get; }

		/// <summary>The text shown for the node.</summary>
		[NotNull]
		public abstract string Title { get; }

		/// <summary>The key of the node's icon among the program's image resources (e.g. "Folder").</summary>
		[NotNull]
		public abstract string Icon { get; }

		/// <summary>A key that identifies the node across reloads, e.g. to keep the selection and expanded nodes.</summary>
		[NotNull]
		public abstract string NodeKey { get; }

		/// <summary>The node's sort order and whether it can be changed.</summary>
		[NotNull]
		public MainTreeNodeDisplaySettings DisplaySettings => _displaySettings ??= CreateDisplaySettings();

		/// <summary>Whether the node can be written to an export file.</summary>
		public bool CanExport => ViewModel is IExportable;

		/// <summary>Whether the node's item can be renamed.</summary>
		public virtual bool CanRename => false;

		/// <summary>Returns the nodes without those whose ancestor is among them too, so that each item is handled once.</summary>
		[NotNull]
		public static IEnumerable<MainTreeNode> NormalizeSelection([NotNull] IEnumerable<MainTreeNode> nodes)
		{
			var selection = nodes.Where(item => item != null).Distinct().ToList();
			return selection.Where(item => !item.GetAncestors().Any(selection.Contains)).ToList();
		}

		/// <summary>Returns every node below this one.</summary>
		[NotNull]
		public IEnumerable<MainTreeNode> GetAllChildren()
		{
			return Children.SelectMany(item => new[] { item }.Concat(item.GetAllChildren())).ToList();
		}

		/// <summary>Returns the nodes above this one, its parent first.</summary>
		[NotNull]
		public IEnumerable<MainTreeNode> GetAncestors()
		{
			for (var node = ParentNode; node != null; node = node.ParentNode)
			{
				yield return node;
			}
		}

		/// <summary>Gives the node's item the name.</summary>
		public virtual void Rename([NotNull] string newName)
		{
			throw new InvalidOperationException(Title + " can't be renamed.");
		}

		/// <summary>Whether the node's item can be moved under the node (null: to the root).</summary>
		public virtual bool CanMoveTo([CanBeNull] MainTreeNode parent)
		{
			return false;
		}

		/// <summary>Moves the node's item under the node (null: to the root) and saves it there.</summary>
		public virtual void MoveTo([CanBeNull] MainTreeNode parent)
		{
			throw new InvalidOperationException(Title + " can't be moved.");
		}

		/// <summary>Writes the node's item to an export file.</summary>
		public XElement ToXml()
		{
			return (ViewModel as IExportable)?.ToXml() ?? throw new InvalidOperationException(Title + " can't be exported.");
		}

		/// <summary>Compares by sort order, then by title.</summary>
		public int CompareTo([CanBeNull] MainTreeNode other)
		{
			if (other == null)
			{
				return 1;
			}
			var order = DisplaySettings.SortOrder.CompareTo(other.DisplaySettings.SortOrder);
			return order != 0 ? order : string.Compare(Title, other.Title, StringComparison.CurrentCultureIgnoreCase);
		}

		int IComparable.CompareTo([CanBeNull] object obj)
		{
			return CompareTo(obj as MainTreeNode);
		}

		/// <summary>Returns the title.</summary>
		public override string ToString()
		{
			return Title;
		}

		/// <summary>Creates the node's display settings, read from where they are kept.</summary>
		[NotNull]
		protected abstract MainTreeNodeDisplaySettings CreateDisplaySettings();

		/// <summary>Moves the node to its place among its siblings, e.g. after its sort order or title changed.</summary>
		internal void ResortInParent()
		{
			var parent = ParentNode;
			if (parent != null && parent.Children.Remove(this))
			{
				parent.Children.Add(this);
			}
		}
	}
}
