/*
 * Dialog for picking a target list from a tree of folders and target lists; GetTargetList returns
 * the selection when the dialog closes with true. The roots are root folders whose subtree holds a
 * target list, plus the root target lists. ChildNodesSelector expands only folder nodes into their
 * contents. Save is enabled only while a target list node is selected. Window size, selected node
 * and expanded nodes come from the window's settings on load and are written back on closing,
 * keyed by NodeKey.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.General;
using QuabeNix.Application;
using QuabeNix.Diagnostics;
using QuabeNix.MainTree;
using QuabeNix.QuaneVik.Commands;
using QuabeNix.QuaneVik.Targets;
using DevExpress.Xpf.Grid;

namespace QuabeNix.QuaneVik.Targets
{
	internal sealed partial class SelectTargetListWindow
	{
		public SelectTargetListWindow(bool isLink)
		{
			InitializeComponent();
			// isLink picks which help topic is attached to the window.
			if (isLink)
			{
				Documentation.SetHelpTopic(this, "Target#3-Step5");
			}
			else
			{
				Documentation.SetHelpTopic(this, "Target#2-Step5");
			}
			using (var settings = this.Settings())
			{
				settings.ReadWindowSize(this);
			}
			// Folders with no target list anywhere beneath them are left out of the roots.
			_treeItems.AddItems(FolderViewModel.RootFolders.Where(item => item.SubTreeContainsTargetList).Select(item => (MainTreeNode)item.Node));
			_treeItems.AddItems(TargetListViewModel.RootTargetLists.Select(item => (MainTreeNode)item.Node));

			Tree.ItemsSource = _treeItems;
			Tree.ChildNodesSelector = new ChildNodesSelector();
		}

		private FolderViewModel CurrentFolder
		{
			// Returns the selected folder or, for a selected target list, its parent folder; null
			// when nothing is selected or the item sits at the root.
			get
			{
				if (SelectedFolder != null)
				{
					return SelectedFolder;
				}
				if (SelectedItem != null)
				{
					var parentNode = SelectedItem.ParentNode as FolderViewModelNode;
					return (parentNode != null) ? parentNode.ViewModel : null;
				}
				return null;
			}
		}

		[CanBeNull]
		private FolderViewModel SelectedFolder
		{
			get
			{
				var node = SelectedItem as FolderViewModelNode;
				return (node != null) ? node.ViewModel : null;
			}
		}

		[CanBeNull]
		private MainTreeNode SelectedItem
		{
			get { return Tree.SelectedNode; }
		}

		[CanBeNull]
		private TargetListViewModel SelectedTargetList
		{
			get
			{
				var node = SelectedItem as TargetListViewModelNode;
				return (node != null) ? node.ViewModel : null;
			}
		}

		public static TargetListViewModel GetTargetList(bool isLink)
		{
			var window = new SelectTargetListWindow(isLink);
			// Yields the selection only when the dialog result is true; otherwise null.
			return window.ShowDialog(App.ActiveWindow)
					? window.SelectedTargetList : null;
		}

		private void NewTargetListCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try {
				var targetList = new TargetListViewModel(CurrentFolder);
				// After the new list is saved, its node is selected if the returned id resolves to
				// a target list.
				TargetListWindow.Open(targetList, id => {
					var item = TargetListViewModel.Get(id);
					if (item != null)
					{
						Tree.SelectedNode = item.Node;
					}
				});
			}
			catch (Exception ex) {
				Prompt.Warning(ex);
			}
		}

		private void OpenCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!IsLoaded)
			{
				return;
			}
			try
			{
				e.CanExecute = (SelectedTargetList != null);
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		private void OpenCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				// OpenCommand_CanExecute enables this only while SelectedTargetList is not null,
				// so the selected node is a TargetListViewModelNode.
				TargetListWindow.Open(((TargetListViewModelNode)Assert.NotNull(SelectedItem)).ViewModel, null);
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}
		
		private void SaveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = (IsLoaded && SelectedTargetList != null);
		}

		private void SaveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			this.Close(true);
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			using (var settings = this.Settings())
			{
				var selectedItem = SelectedItem;
				if (selectedItem != null)
				{
					settings.WriteString("Last Selected Item", selectedItem.NodeKey);
				}
				else
				{
					// Removing the key keeps a later open from restoring an old selection.
					settings.DeleteValue("Last Selected Item");
				}
				settings.WriteStrings("Expanded Nodes", Tree.GetExpandedNodes().Select(item => item.NodeKey));
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			using (var settings = this.Settings())
			{
				var selectedId = settings.ReadString("Last Selected Item", string.Empty);
				var expandedItemIds = settings.ReadStrings("Expanded Nodes").ToHashSet();
				// _treeItems holds only the root nodes, so only saved expanded roots are
				// re-expanded here.
				_treeItems.Where(item => expandedItemIds.Contains(item.NodeKey)).ForEach(Tree.ExpandNode);
				// A missing setting gives an empty id.
				Tree.SelectFirstNodeWhere(item => item.NodeKey.Equals(selectedId));
				Tree.Focus();
			}
		}

		/// <summary>
		/// Sorted root nodes of the tree; as a field initializer it is filled in before the
		/// constructor body uses it.
		/// </summary>
		private readonly ViewModelSortedList<MainTreeNode> _treeItems = new ViewModelSortedList<MainTreeNode>();

		private sealed class ChildNodesSelector : IChildNodesSelector
		{
			public System.Collections.IEnumerable SelectChildren(object item)
			{
				var node = item as FolderViewModelNode;
				// Non-folder nodes return null, meaning no children.
				return (node != null) ? node.ViewModel.TargetListsAndFolders : null;
			}
		}
	}
}
