/*
 * Shows every inventory collection as a tree and exposes the chosen collection through the
 * SelectedCollection dependency property. The constructor loads all node view models once, keys
 * them by node key, and gives only the parentless nodes to the tree control as roots. When the
 * user picks a tree node, Tree_SelectionChanged sets the property, and the property change raises
 * SelectionChanged. On load, the control restores the expanded nodes and the last selection from
 * the host window's settings, and it writes both back when that window closes. In design mode
 * nothing is loaded, so _collections stays null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using QuabeNix.Controls;
using QuabeNix.Diagnostics;
using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Integration.ZALVOTOInventory
{
    internal sealed partial class CollectionTree
    {
        [NotNull]
        public static readonly DependencyProperty SelectedCollectionProperty = DependencyProperty.Register("SelectedCollection", typeof(ZALVOTOInventoryCollectionViewModel), typeof(CollectionTree), new FrameworkPropertyMetadata(null));
        private readonly Dictionary<string, ZALVOTOInventoryNodeViewModel> _collections;

        public CollectionTree()
        {
            InitializeComponent();
            if (this.GetIsDesignMode())
                return;

            // ToDictionary throws if two nodes share a NodeKey, so node keys must be unique. The
            // dictionary is the lookup used later to map saved keys back to nodes.
            _collections = ZALVOTOInventoryNodeViewModel.OpenAll().ToDictionary(item => item.Node.NodeKey);
            // Only nodes without a parent become top-level items of the tree.
            var rootItems = _collections.Values.Select(item => item.Node).Where(item => item.ParentNode == null);
            Tree.ItemsSource = new ViewModelSortedList<MainTreeNode>(rootItems);
        }

        public ZALVOTOInventoryCollectionViewModel SelectedCollection
        {
            get { return (ZALVOTOInventoryCollectionViewModel)GetValue(SelectedCollectionProperty); }
            // The setter is private, so only a change in the tree's selection updates this
            // property.
            private set { SetValue(SelectedCollectionProperty, value); }
        }

        private void CreateIconResource([NotNull] string defaultIconKey)
        {
            if (App.Current.TryFindResource(defaultIconKey) == null)
            {
                try
                {
                    var defaultIcon = new BitmapImage(new Uri(defaultIconKey));
                    App.Current.Resources[defaultIconKey] = defaultIcon;
                }
                catch (Exception err)
                {
                    Log.Current.Debug(err);
                }
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // This override runs for every dependency property change, so the check limits
            // SelectionChanged to changes of SelectedCollection.
            if (e.Property == SelectedCollectionProperty)
                OnSelectionChanged();
        }

        private void OnSelectionChanged(EventArgs e)
        {
            // Copying the delegate first means a subscriber removed between the null check and the
            // call cannot cause a null invocation.
            var handler = SelectionChanged;
            if (handler != null)
                handler(this, e);
        }

        private void OnSelectionChanged()
        {
            OnSelectionChanged(EventArgs.Empty);
        }

        public event EventHandler SelectionChanged;

        private void Tree_SelectionChanged(object sender, EventArgs e)
        {
            // Any selected node that is not a collection node, including no node at all, sets the
            // property to null.
            SelectedCollection = Tree.SelectedNode is ZALVOTOInventoryCollectionViewModelNode node ? node.ViewModel : null;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.GetIsDesignMode())
                return;

            var window = Controls.ControlExtensions.GetWindow(this);
            if (window != null)
                window.Closing += Window_Closing;

            using (var settings = Controls.ControlExtensions.Settings(this.GetWindow()))
            {
                // Saved keys with no matching entry in _collections are dropped by the null
                // filter. Keys for collections that no longer exist are therefore ignored.
                var expandedNodeKeys = settings.ReadStrings("Expanded Nodes", null).ToHashSet();
                var expandedNodes = expandedNodeKeys.Select(item => _collections.GetValue(item)).Where(item => item != null);
                expandedNodes.ForEach(item => Tree.ExpandNode(item.Node));

                var lastNodeKey = settings.ReadString("Last Selected Node", string.Empty);
                var lastNode = _collections.GetValue(lastNodeKey);
                // If the saved key matches no collection, the selection is cleared.
                Tree.SelectedNode = lastNode == null ? null : lastNode.Node;
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            using (var settings = Controls.ControlExtensions.Settings(this.GetWindow()))
            {
                // When nothing is selected, null is stored, so the next load finds no match and
                // clears the selection.
                settings.WriteString("Last Selected Node", SelectedCollection == null ? null : SelectedCollection.Node.NodeKey);
                settings.WriteStrings("Expanded Nodes", Tree.GetExpandedNodes().Select(item => item.NodeKey));
            }
        }
    }
}
