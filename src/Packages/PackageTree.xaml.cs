/*
 * Shows folders, packages, optional library packages and a shared-databases node as a tree, and
 * turns the selected nodes into package details view models. ResetNodes rebuilds the root list and
 * installs a fresh NodesSelector, which builds and caches a node's child list the first time the
 * tree asks for it. HidePackage and ShowPackage go through that selector, which remembers each
 * hidden node and the cached parent lists it was taken out of, so the node can be put back.
 * Expanded nodes and the selection are saved to settings when the control is hidden and restored
 * when it loads.
 */
namespace QuabeNix.QuaneVik.Packages
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using DevExpress.Xpf.Grid;

    #region Using Directives

    using QuabeNix;
    using QuabeNix.Controls;
    using QuabeNix.MainTree;
    using QuabeNix.QuaneVik;
    using QuabeNix.QuaneVik.Library;
    using QuabeNix.QuaneVik.Sharing;
    using QuabeNix.Remote;
    using Remote;

    #endregion

    /// <summary>
    /// Interaction logic for PackageTree.xaml
    /// </summary>
    /// <summary>
    /// Packages explorer tree view
    /// </summary>
    public partial class PackageTree : global::QuabeNix.Controls.AAUserControl {
        
        /// <summary>
        /// The policy defaults to None, and any change calls ResetNodes. That rebuilds the roots
        /// and replaces the selector, which drops its cached child lists and its record of hidden
        /// packages.
        /// </summary>
        [global::QuabeNix.NotNullAttribute()]
        public static readonly DependencyProperty IncludeLibraryPackagesProperty = DependencyProperty.Register( "IncludeLibraryPackages", typeof( IncludeLibraryPackagesPolicy ), typeof( PackageTree ), new FrameworkPropertyMetadata( IncludeLibraryPackagesPolicy.None, IncludeLibraryPackagesChanged ) );

        [NotNullAttribute]
        public static readonly DependencyProperty OpenCommandProperty = DependencyProperty.Register("OpenCommand", typeof(ICommand), typeof(PackageTree), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// This is the list bound to Tree.ItemsSource. The selector adds or removes nodes here
        /// directly when a hidden or shown package has no cached parent list.
        /// </summary>
        [NotNull]
        private readonly ViewModelSortedList<MainTreeNode> _rootNodes = new ViewModelSortedList<MainTreeNode>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PackageTree"/> class.
        /// </summary>
        public PackageTree()
        {
            InitializeComponent();
            Tree.ShowWarningIcons = false;
            // ResetNodes runs here, before any public method can be called, so ChildNodesSelector
            // is assigned before HidePackage or ShowPackage use it.
            ResetNodes();
            Loaded += PackageTree_Loaded;
            IsVisibleChanged += PackageTree_IsVisibleChanged;
        }

        #region Members

        /// <summary>
        /// This is replaced on every ResetNodes, so packages hidden earlier reappear after a reset.
        /// </summary>
        private NodesSelector ChildNodesSelector
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets whether library packages should be included in the tree and how.
        /// </summary>
        /// <value>The include library packages.</value>
        public IncludeLibraryPackagesPolicy IncludeLibraryPackages
        {
            get
            {
                return (IncludeLibraryPackagesPolicy)GetValue(IncludeLibraryPackagesProperty);
            }
            set
            {
                SetValue(IncludeLibraryPackagesProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is multiselect.
        /// </summary>
        /// <value><c>true</c> if this instance is multiselect; otherwise, <c>false</c>.</value>
        public bool IsMultiselect
        {
            get
            {
                return this.Tree.IsMultiselect;
            }
            set
            {
                this.Tree.IsMultiselect = value;
            }
        }

        /// <summary>
        /// A command that should be triggered when the user double-clicks a packages or presses ENTER.
        /// </summary>
        /// <value>The open command.</value>
        public ICommand OpenCommand
        {
            get
            {
                return (ICommand)GetValue(OpenCommandProperty);
            }
            set
            {
                SetValue(OpenCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets the selected package.
        /// </summary>
        [CanBeNull]
        public PackageDetailsViewModel GetSelectedPackage()
        {
            if (Tree.SelectedNode != null) {
                return NodeToPackage(Tree.SelectedNode);
            }

            return null;
        }

        /// <summary>
        /// Gets the selected packages.
        /// </summary>
        [NotNull]
        public IEnumerable<PackageDetailsViewModel> GetSelectedPackages()
        {
            // Nodes that are not package or library-package nodes map to null and are filtered
            // out, so selected folders add nothing to the result.
            return Tree.SelectedNodes.Select( NodeToPackage ).Where( item => item != null );
        }

        public void HidePackage( PackageDetailsViewModel package )
        {
            ChildNodesSelector.HidePackage( package );
        }

        private static void IncludeLibraryPackagesChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            ( (PackageTree)d ).ResetNodes();
        }

        /// <summary>
        /// Each call wraps the node's view model in a new details object, so two calls for the same
        /// node return distinct instances.
        /// </summary>
        [CanBeNull]
        private PackageDetailsViewModel NodeToPackage(MainTreeNode selectedNode)
        {
            var node = selectedNode as PackageViewModelNode;

            if (node != null)
            {
                return new PackageDetailsPackageViewModel( node.ViewModel );
            }

            var libraryNode = selectedNode as LibraryPackageViewModelNode;

            if (libraryNode != null)
            {
                return new PackageDetailsLibraryPackageViewModel( libraryNode.ViewModel );
            }

            return null;
        }

        private void PackageTree_IsVisibleChanged( object sender, DependencyPropertyChangedEventArgs e )
        {
            // State is saved only when the control becomes hidden. Becoming visible again does
            // nothing here, because restoring happens in the Loaded handler.
            if (IsVisible) {
                return;
            }

            using (var settings = this.Settings()) {
                var selectedNode = Tree.SelectedNode;
                if ( selectedNode != null ) {
                    settings.WriteString("LastSelectedItem", selectedNode.NodeKey);
                }
                else {
                    // Removing the key, rather than writing an empty value, lets ShowLastSelection
                    // fall back to selecting the first package node.
                    settings.DeleteValue("LastSelectedItem");
                }
                settings.WriteStrings("Expanded Nodes", Tree.GetExpandedNodes().Select( item => item.NodeKey ) );
            }
        }

        /// <summary>
        /// Restores the expanded nodes and the last selection when the tree is loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void PackageTree_Loaded(object sender, RoutedEventArgs e)
        {
            using (var settings = this.Settings())
            {
                var expandedItemIds = settings.ReadStrings("Expanded Nodes", null).ToHashSet();

                // Only nodes already in Tree.AllNodes are expanded, so saved keys for nodes that
                // no longer exist are silently ignored.
                Tree.AllNodes.Where(item => item != null && expandedItemIds.Contains(item.NodeKey)).ForEach(node => this.Tree.ExpandNode(node.NotNull()));
            }

            Tree.Focus();

            ShowLastSelection();
        }

        private void ResetNodes() {
            // The tree is detached while the list is cleared and refilled. It sees _rootNodes
            // again only once the list is complete.
            Tree.ItemsSource = null;
            _rootNodes.Clear();
            _rootNodes.AddItems( FolderViewModel.RootFolders.Select( item => item.Node ) );
            _rootNodes.AddItems( PackageViewModel.RootPackages.Select( item => item.Node ) );
            // With any policy other than None, the library roots are added after folders and
            // packages. GetChildren uses the same check to include library nodes inside folders.
            if ( IncludeLibraryPackages != IncludeLibraryPackagesPolicy.None ) {
                _rootNodes.AddItems( AllSystemItemsViewModel.Current.RootSystemItems.OfType<PackageLibraryViewModel>().Select( item => item.Node ) );
            }
            // The shared-databases node appears only when importing is enabled and at least one
            // shared database exists.
            if (SharingSettings.Current.ActualIsImportEnabled && SharedDatabaseViewModels.Current.AllSharedDatabases.IsNotEmpty()) {
                _rootNodes.AddItems(new[] { SharedDatabasesViewModel.Current.Node });
            }
            Tree.ItemsSource = _rootNodes;
            // Clearing the selection lets ShowLastSelection restore a saved or default selection
            // on the next load.
            Tree.SelectedNode = null;
            // The same new selector is stored both in the tree and in the property that
            // HidePackage and ShowPackage use, so both work on one shared cache.
            Tree.ChildNodesSelector = ChildNodesSelector = new NodesSelector( this );
        }

        public void SelectNode(PackageViewModelNode node)
        {
            Tree.SelectedNode = node;
        }

        private void ShowLastSelection()
        {
            // The saved selection is restored only when nothing is selected yet. A selection made
            // before loading, for example through SelectNode, is kept.
            if (Tree.SelectedNode == null) {
                using (var settings = this.Settings()) {
                    string selectedId = settings.ReadString("LastSelectedItem", String.Empty);

                    if (selectedId.IsNotEmpty()) { 
                        // FindNode can find nothing when the saved node no longer exists. The null
                        // check below then selects the first package node instead.
                        Tree.SelectedNode = Tree.FindNode(item => item.NodeKey.Equals(selectedId));
                    }
                }

                if (Tree.SelectedNode == null) {
                    Tree.SelectFirstNodeWhere( item => item is PackageViewModelNode );
                }
            }
            
            // Scrolling is queued on the dispatcher, so it runs after the current work has
            // finished and the new selection is in place.
            Dispatcher.BeginInvoke(new Action(Tree.ScrollToSelectedNode));
        }

        public void ShowPackage( PackageDetailsViewModel package )
        {
            ChildNodesSelector.ShowPackage( package );
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// ChildNodes caches the visible child list of each expanded parent. ChildNodeLookup maps
        /// each child to the list it was built into. HiddenNodesParents records, for each hidden
        /// node, the parents whose lists it was removed from. HiddenPackages holds the nodes
        /// currently hidden.
        /// </summary>
        private sealed class NodesSelector : IChildNodesSelector
        {
            private readonly Dictionary<MainTreeNode, ViewModelSortedList<MainTreeNode>> ChildNodeLookup = new Dictionary<MainTreeNode, ViewModelSortedList<MainTreeNode>>();
            private readonly Dictionary<MainTreeNode, ViewModelSortedList<MainTreeNode>> ChildNodes = new Dictionary<MainTreeNode, ViewModelSortedList<MainTreeNode>>();
            private readonly Dictionary<MainTreeNode, ViewModelList<MainTreeNode>> HiddenNodesParents = new Dictionary<MainTreeNode, ViewModelList<MainTreeNode>>();
            private readonly List<MainTreeNode> HiddenPackages = new List<MainTreeNode>();

            private readonly PackageTree Tree;

            public NodesSelector( PackageTree tree )
            {
                Tree = tree;
            }

            #region IChildNodesSelector Members

            public IEnumerable SelectChildren( object item )
            {
                if ( item is MainTreeNode node ) {
                    // A list is built once per node, and later calls return the same instance.
                    // Changes made by HidePackage and ShowPackage are therefore seen by the tree
                    // without a rebuild.
                    if ( !ChildNodes.ContainsKey( node ) ) {
                        var list = new ViewModelSortedList<MainTreeNode>( GetChildren( node ) );
                        // The lookup is filled before hidden children are removed, so a hidden
                        // child still maps to this list.
                        list.ForEach( child => ChildNodeLookup[child] = list );
                        // For each child that is already hidden, this parent is recorded so that
                        // ShowPackage can add the child back to this list later.
                        list.Where( child => HiddenPackages.Contains( child ) ).ForEach(
                            child => {
                                if ( !HiddenNodesParents.ContainsKey( child ) ) {
                                    HiddenNodesParents[child] = new ViewModelList<MainTreeNode>();
                                }
                                var parents = HiddenNodesParents[child];
                                if ( !parents.Contains( node ) ) {
                                    parents.Add( node );
                                }
                            } );
                        list.RemoveWhere( child => HiddenPackages.Contains( child ) );
                        ChildNodes[node] = list;
                    }
                    return ChildNodes[node];
                }

                // Items that are not tree nodes get no children.
                return null;
            }

            #endregion

            private IEnumerable<MainTreeNode> GetChildren(MainTreeNode node)
            {
                if ( node is FolderViewModelNode folder ) {
                    // A folder shows its packages and subfolders. When the policy is not None, it
                    // also shows its first library node, and the combined list is sorted with the
                    // nodes' default ordering.
                    var nodes = folder.ViewModel.PackagesAndFolders.ToList();
                    if (Tree.IncludeLibraryPackages != IncludeLibraryPackagesPolicy.None) {
                        var libraryNode = node.Children.OfType<PackageLibraryViewModelNode>().FirstOrDefault();
                        if (libraryNode != null) {
                            nodes.Add(libraryNode);
                        }
                    }
                    nodes.Sort();
                    return nodes;
                }

                if ( node is LibraryPackageCategoryViewModelNode categoryNode ) {
                    // Category and vendor packages are ordered by upper-cased name, which ignores
                    // case. For example, "beta" sorts before "Gamma", although an ordinal
                    // comparison would put it after.
                    return categoryNode.ViewModel.Packages.OrderBy( item => item.Name.ToUpper() ).Cast<IMainTreeNodeViewModel>().Select( item => item.Node ).ToList();
                }

                if ( node is LibraryPackageVendorViewModelNode vendorNode ) {
                    return vendorNode.ViewModel.Packages.OrderBy( item => item.Name.ToUpper() ).Cast<IMainTreeNodeViewModel>().Select( item => item.Node ).ToList();
                }

                // Other nodes use their own Children unchanged.
                return node.Children;
            }

            public void HidePackage(PackageDetailsViewModel package)
            {
                var node = package.Node;
                if (node == null)
                {
                    return;
                }
                HiddenPackages.Add(node);
                // Only parents whose children have already been built are found here. A package
                // under a parent not yet expanded is filtered out later, when SelectChildren
                // builds that parent's list.
                var parents = ChildNodes.Where(item => item.Value.Contains(node)).ToList();
                parents.ForEach(
                    ( item ) => {
                        if ( !HiddenNodesParents.ContainsKey( node ) ) {
                            HiddenNodesParents[node] = new ViewModelList<MainTreeNode>();
                        }
                        var nodeParents = HiddenNodesParents[node];
                        if ( !nodeParents.Contains( item.Key ) ) {
                            nodeParents.Add( item.Key );
                        }
                    } );
                for (int i = 0; i < parents.Count; ++i)
                {
                    var kvp = parents[i];
                    // Each matching parent list is refiltered against all hidden packages, which
                    // removes this node from every cached list that holds it.
                    kvp.Value.RemoveWhere(child => HiddenPackages.Contains(child));
                }

                // A node that was never built into any cached list is treated as a root and
                // removed from _rootNodes. For nodes found above, the Remove below has usually
                // nothing left to remove.
                var list = ChildNodeLookup.GetValue(package.Node);
                if (list == null)
                {
                    Tree._rootNodes.Remove(package.Node);
                    return;
                }
                list.Remove(package.Node);
            }

            public void ShowPackage(PackageDetailsViewModel package)
            {
	            var node = package.Node;
	            if (node == null)
	            {
		            return;
	            }
	            HiddenPackages.Remove(node);
	            // A node with a recorded parent entry is added back to each of those cached lists,
	            // and is added only where it is missing. A node with no entry is treated as a root
	            // and appended to _rootNodes.
	            if ( HiddenNodesParents.ContainsKey( node ) )
	            {
		            var parents = HiddenNodesParents[node];
		            if (parents != null)
		            {
			            parents.ForEach(parent => {
				            var siblings = ChildNodes[parent];
				            if (siblings != null && !siblings.Contains(node))
				            {
					            siblings.Add(node);
				            }
			            } );
			            // The entry is emptied but its key is kept. A later ShowPackage for the
			            // same node therefore adds it nowhere, and does not add it to the roots.
			            HiddenNodesParents[node].Clear();
		            }
	            }
	            else
	            {
		            Tree._rootNodes.Add(node);
	            }
            }
        }

        #endregion
    }
}
