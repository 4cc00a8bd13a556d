/*
 * A WPF user control shows the root packages, folders, target lists and system items of the open
 * database as a tree, and keeps the tree's selection in step with a SelectedItem dependency
 * property. The constructor fills a sorted root list from those four root collections and
 * subscribes to their change events, so roots that are added or removed later reach the tree.
 * Selection flows both ways: Tree_SelectionChanged writes SelectedItem under a freeze flag, and
 * OnPropertyChanged pushes changes made from outside back into the tree. File drops and clipboard
 * pastes onto a folder, a package or no node go to the Import command. LoadSettings and
 * SaveSettings keep the selected node key and the expanded node keys between sessions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.DevEx;
using QuabeNix.Diagnostics;
using QuabeNix.General;
using QuabeNix.MainTree;
using QuabeNix.Preferences;

namespace QuabeNix.QuaneVik
{
	sealed partial class MainWindowTree :  AAUserControl
	{
		/// <summary>
		/// Set while the tree's selection is copied to SelectedItem so that the
		/// change is not pushed back to the tree again, which would loop forever.
		/// </summary>
		bool _freezeSelectedItem;

		/// <summary>
		/// Root nodes bound as the tree's items source, kept in sync with the root collections by
		/// RootItemChanged.
		/// </summary>
		[NotNull]
		readonly ViewModelSortedList<MainTreeNode> _rootNodes = new ViewModelSortedList<MainTreeNode>();

		[NotNull] 
		public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem",
			typeof(MainTreeNode),
			typeof(MainWindowTree),
			new FrameworkPropertyMetadata());
		[NotNull]
		public static readonly DependencyProperty CanSelectionBeSharedProperty = DependencyProperty.Register("CanSelectionBeShared", typeof(bool),typeof(MainWindowTree), new FrameworkPropertyMetadata(false));
		[NotNull]
		public static readonly DependencyProperty CurrentPageProperty = DependencyProperty.Register("CurrentPage", typeof(FrameworkElement), typeof(MainWindowTree), new FrameworkPropertyMetadata());
		public MainWindowTree()
		{
			InitializeComponent();

			// Without an open database the constructor stops here, so the root list stays empty
			// and no change events are subscribed.
			if ( !Data.DatabaseManager.IsCurrentOpen )
				return;

			// The tree is detached from its items source before unloading, and SaveSettings then
			// writes nothing because ItemsSource is null.
			AppViewModel.Current.Unloading.Subscribe(BeforeRefresh);
			_rootNodes.AddItems(PackageViewModel.RootPackages.Select(item => item.Node));
			_rootNodes.AddItems(FolderViewModel.RootFolders.Select(item => item.Node));
			_rootNodes.AddItems(TargetListViewModel.RootTargetLists.Select(item => item.Node));
			_rootNodes.AddItems(AllSystemItemsViewModel.Current.RootSystemItems.Select(item => item.Node));
			PackageViewModel.RootPackages.Changed.Published += RootItemChanged;
			FolderViewModel.RootFolders.Changed.Published += RootItemChanged;
			TargetListViewModel.RootTargetLists.Changed.Published += RootItemChanged;
			AllSystemItemsViewModel.Current.RootSystemItems.Changed.Published += RootItemChanged;
			Tree.ItemsSource = _rootNodes;
		}

		public FrameworkElement CurrentPage
		{
			get { return (FrameworkElement)GetValue(CurrentPageProperty); }
			set { SetValue(CurrentPageProperty, value); }
		}
		/// <summary>
		/// Returns the selected folder, else the folder node that is the selected node's parent,
		/// else null, for example when the parent is not a folder.
		/// </summary>
		public FolderViewModel CurrentFolder
		{
			get
			{
				if (SelectedFolder != null)
					return SelectedFolder;
				if (SelectedItem != null && SelectedItem.ParentNode is FolderViewModelNode)
					return ((FolderViewModelNode)SelectedItem.ParentNode).ViewModel;
				return null;
			}
		}
		public bool CanSelectionBeShared
		{
			get { return (bool)GetValue(CanSelectionBeSharedProperty); }
			set { SetValue(CanSelectionBeSharedProperty, value); }
		}
		public MainTreeNode SelectedItem
		{
			get { return (MainTreeNode)GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		/// <summary>
		/// ToList takes a snapshot, so later selection changes in the tree do not alter what a
		/// caller already holds.
		/// </summary>
		[NotNull] public IEnumerable<MainTreeNode> SelectedItems
		{
			get { return Tree.SelectedNodes.ToList(); }
		}

		internal FolderId CurrentFolderId
		{
			get
			{
				return CurrentFolder != null ? CurrentFolder.Id : null;
			}
		}
		FolderViewModel SelectedFolder
		{
			get
			{
				return SelectedItem as FolderViewModelNode == null ? null : ((FolderViewModelNode)SelectedItem).ViewModel;
			}
		}
		public IEnumerable<MainTreeNode> AllNodes
		{
			get { return Tree.AllNodes; }
		}
		public event EventHandler SelectionChanged;

		void BeforeRefresh()
		{
			Tree.ItemsSource = null;
		}
		/// <summary>
		/// A drop is accepted only when the data carries a file list and the target is a folder, a
		/// package or no node at all.
		/// </summary>
		bool CanDropOnNode(IDataObject data, MainTreeNode node)
		{
			return data.HasFileDrop()
				&& (node == null || node is FolderViewModelNode || node is PackageViewModelNode);
		}
		public void CopyNodesToDataObject(DataObject dataObject, IEnumerable<MainTreeNode> selectedItems)
		{
			try
			{
				Prompt.ShowWaitPointer();
				// Materialised once because the nodes are enumerated twice, for the tree copy and
				// again for the package ids.
				var selectedList = selectedItems.ToList();
				Tree.CopyNodesToDataObject(dataObject, selectedList);
				PackageViewModel.CopyPackageIds(dataObject, selectedList.OfType<PackageViewModelNode>().Select(item => item.ViewModel));
			}
			catch (Exception e)
			{
				Prompt.Warning(e);
			}
		}
		void DropOnNode(IDataObject data, MainTreeNode node)
		{
			// fileList stays null when the data has no file drop, and Import is then executed with
			// null.
			object fileList = null;
			if (data.HasFileDrop())
				fileList = data.GetFileDrop();
			// The target is made the selected item before Import runs, so that Import, executed
			// against this control, sees the drop target as the selection.
			SelectedItem = node;
			GeneralCommands.Import.Execute(fileList, this);
		}
		public MainTreeNode FindNode(Predicate<MainTreeNode> predicate)
		{
			// Null nodes are filtered out before the caller's predicate runs, so the predicate
			// never receives null.
			return Tree.FindNode(item => item != null && predicate(item));
		}

		[NotNull]
		public IEnumerable<MainTreeNode> GetSelectedItemsAndChildren()
		{
			return Tree.GetSelectedNodesAndChildren().ToList();
		}
		internal void LoadSettings([NotNull] UISettings settings)
		{
			// Reattaches the items source that BeforeRefresh cleared.
			Tree.ItemsSource = _rootNodes;
			var selectedId = settings.ReadString("LastSelectedItem", string.Empty);
			// Every node is set from the saved keys: nodes whose key string was saved are expanded
			// and all others are collapsed.
			var expandedItemIds = settings.ReadStrings("Expanded Items", null).ToHashSet();
			AllNodes
				.Where(item => !expandedItemIds.Contains(item.NodeKey.AsString()))
				.ForEach(Tree.CollapseNode);
			AllNodes
				.Where(item => expandedItemIds.Contains(item.NodeKey.AsString()))
				.ForEach(Tree.ExpandNode);
			// If no node matches the saved key, SelectedItem becomes null, and OnPropertyChanged
			// passes that null on to Tree.SelectedNode.
			SelectedItem = FindNode(item => item.NodeKey == selectedId);
		}
		void MainWindowTree_OnGotFocus(object sender, RoutedEventArgs e)
		{
			// Hands focus to the tree unless keyboard focus is already inside this control.
			if ( !IsKeyboardFocusWithin) 
				Tree.Focus();
		}
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			// Every change of SelectedItem raises SelectionChanged, but the tree is updated only
			// when the change did not come from Tree_SelectionChanged.
			if (e.Property == SelectedItemProperty)
			{
				OnSelectionChanged();
				if (!_freezeSelectedItem)
					Tree.SelectedNode = SelectedItem;
			}
		}
		void OnSelectionChanged([NotNull]EventArgs e)
		{
			// Copied to a local so that a handler removed between the check and the call cannot
			// cause a call on null.
			var handler = SelectionChanged;
			if (handler != null)
				handler(this, e);
		}
		void OnSelectionChanged()
		{
			OnSelectionChanged(EventArgs.Empty);
		}
		public void PasteFromClipboard()
		{
			try
			{
				Prompt.ShowWaitPointer();
				// The tree's own node paste comes first, and only when it pastes nothing is the
				// clipboard tried as a file drop on the selected node.
				if (Tree.PasteNodesFromClipboard())
					return;

				if (CanDropOnNode(ClipboardEx.GetDataObject(), Tree.SelectedNode))
					DropOnNode(ClipboardEx.GetDataObject(), Tree.SelectedNode);
			}
			catch (Exception e)
			{
				Prompt.Warning(e);
			}
		}
		void RootItemChanged<TViewModel>(object sender, WatchCollectionChangeEventArgs<TViewModel> e) where TViewModel : IMainTreeNodeViewModel
		{
			// A replacement arrives with both an old and a new item, so the old node is removed
			// before the new one is added.
			if (e.HasOldItem)
				_rootNodes.Remove(e.OldItem.Node);
			if (!e.HasNewItem)
				return;
			var node = e.NewItem.Node;
			// A new folder, package or target list gets a sort order one past the largest root
			// sort order, saved at once; for example, roots at 0, 3 and 7 give 8. This happens
			// only after loading, while root sorting is not frozen, with a non-empty root list and
			// writable settings.
			if (AppViewModel.Current.Loaded && !Tree.IsRootFreezeSort)
			{
				if (node is FolderViewModelNode || node is PackageViewModelNode || node is TargetListViewModelNode)
				{
					var settings = _rootNodes.Select(item => item.DisplaySettings).ToList();
					if (settings.Any() && !node.DisplaySettings.IsReadOnly)
					{
						var maxSortOrder = settings.Max(item => item.SortOrder);
						node.DisplaySettings.SortOrder = maxSortOrder + 1;
						node.DisplaySettings.Save();
					}
				}
			}

			_rootNodes.Add(node);
		} 
		internal void SaveSettings([NotNull] UISettings settings)
		{
			// Nothing is saved while the tree is detached after BeforeRefresh.
			if (Tree.ItemsSource == null)
				return;
			if ( SelectedItem != null )
				settings.WriteString("LastSelectedItem", SelectedItem.NodeKey);
			else
				settings.DeleteValue("LastSelectedItem");
			settings.WriteStrings("Expanded Items", Tree.GetExpandedNodes().Select(item => item.NodeKey));
		}
		public void SelectItems(List<MainTreeNode> importedNodes)
		{
			// The first node becomes the tree's selected node and then every node, the first one
			// included, is added to the selection; an empty list sets SelectedNode to null.
			Tree.DeselectAll();
			Tree.SelectedNode = importedNodes.FirstOrDefault();
			importedNodes.ForEach(item => Tree.AddSelectedNode(item));
		}
		void Tree_CanDropOnNode(object sender, MainTreeCanDropEventArgs e)
		{
			try
			{
				e.CanDrop = CanDropOnNode(e.Data, e.Node);
			}
			catch (Exception exception)
			{
				// Errors in the drop check are swallowed so the drag goes on, and e.CanDrop keeps
				// its prior value; alpha builds also log them as errors.
				if (AppInfo.Executing.IsAlpha)
					Log.Current.Error(exception);
				Log.Current.Debug(exception);
			}
		}
		void Tree_CopyToDataObject(object sender, [NotNull] CopyToDataObjectArgs e)
		{
			CopyNodesToDataObject(e.DataObject, SelectedItems);
		}
		void Tree_DropOnNode(object sender, MainTreeDropEventArgs e)
		{
			try
			{
				Prompt.ShowWaitPointer();
				DropOnNode(e.Data, e.Node);
			}
			catch (Exception exception)
			{
				Prompt.Warning(exception);
			}
		}
		void Tree_PasteFromClipboard(object sender, EventArgs e)
		{
			PasteFromClipboard();
		}
		void Tree_SelectionChanged(object sender, EventArgs e)
		{
			// The flag stops OnPropertyChanged from writing this same node back into the tree.
			_freezeSelectedItem = true;
			SelectedItem = Tree.SelectedNode;
			_freezeSelectedItem = false;
			UpdateCanSelectionBeShared();
			OnSelectionChanged();
		}
		void UpdateCanSelectionBeShared()
		{
			// Sharing counts as possible when EnableSharing can execute with any one of the
			// parameters true, false or null.
			CanSelectionBeShared = GeneralCommands.EnableSharing.CanExecute(true, this) ||
											GeneralCommands.EnableSharing.CanExecute(false, this) ||
											GeneralCommands.EnableSharing.CanExecute(null, this);
		}
	}
}
