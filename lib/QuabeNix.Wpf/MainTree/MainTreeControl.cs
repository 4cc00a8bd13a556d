using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using DevExpress.Xpf.Grid;
using QuabeNix.Controls;
using QuabeNix.Converters;
using QuabeNix.Fonts;

namespace QuabeNix.MainTree
{
	/// <summary>
	/// The tree of the main window and of the dialogs that pick from it: shows <see cref="MainTreeNode"/> items, several selected at once (Ctrl, Shift),
	/// keeps which are expanded, and cuts, copies, pastes and drags nodes, moving or copying them into another node and to a place among its children
	/// through the nodes themselves; other dropped or pasted data (e.g. files) goes to the handlers of <see cref="CanDropOnNode"/> and <see cref="DropOnNode"/>.
	/// </summary>
	public class MainTreeControl : TreeView
	{
		/// <summary>The format of the data holding the keys of copied or dragged nodes, one a line.</summary>
		const string NodesFormat = "QuabeNix.MainTree.Nodes";

		/// <summary>The format marking copied nodes as cut, so that pasting moves them.</summary>
		const string CutFormat = "QuabeNix.MainTree.Cut";

		[NotNull]
		readonly List<MainTreeNode> _selectedNodes = new List<MainTreeNode>();

		[NotNull]
		readonly HashSet<MainTreeNode> _expandedNodes = new HashSet<MainTreeNode>();

		[CanBeNull]
		IChildNodesSelector _childNodesSelector;

		bool _showWarningIcons = true;

		/// <summary>Set while the tree selects its items itself, so that the change isn't taken for the user's.</summary>
		bool _isSelecting;

		Point _dragStart;

		/// <summary>The node the left button went down on, which a mouse move drags.</summary>
		[CanBeNull]
		MainTreeNode _dragNode;

		/// <summary>A node clicked among several selected ones: it is selected alone when the button goes up without a drag.</summary>
		[CanBeNull]
		MainTreeNode _pendingNode;

		/// <summary>Makes the tree, which takes drops, handles the Cut, Copy and Paste commands and runs the Open command on a double-clicked node.</summary>
		public MainTreeControl()
		{
			AllowDrop = true;
			ItemContainerStyle = new Style(typeof(TreeViewItem));
			ItemContainerStyle.Setters.Add(new EventSetter(LoadedEvent, new RoutedEventHandler(Item_Loaded)));
			ItemTemplate = CreateItemTemplate();
			AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler((sender, e) =>
			{
				if ((e.OriginalSource as TreeViewItem)?.DataContext is MainTreeNode node)
				{
					_expandedNodes.Add(node);
				}
			}));
			AddHandler(TreeViewItem.CollapsedEvent, new RoutedEventHandler((sender, e) =>
			{
				if ((e.OriginalSource as TreeViewItem)?.DataContext is MainTreeNode node)
				{
					_expandedNodes.Remove(node);
				}
			}));
			CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, (sender, e) => CopyToClipboard(false),
				(sender, e) => e.CanExecute = _selectedNodes.Any()));
			CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, (sender, e) => CopyToClipboard(true),
				(sender, e) => e.CanExecute = ChildNodesSelector == null && _selectedNodes.Any() && _selectedNodes.All(item => item.CanMoveTo(item.ParentNode))));
			CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, Paste_Executed,
				(sender, e) => e.CanExecute = PasteFromClipboard != null || (ChildNodesSelector == null && ClipboardEx.HasData(NodesFormat))));
			MouseDoubleClick += (sender, e) =>
			{
				if (FindAncestor<TreeViewItem>(e.OriginalSource) != null)
				{
					ApplicationCommands.Open.Execute(null, this);
				}
			};
			Loaded += (sender, e) =>
			{
				if (SelectedNode != null)
				{
					ShowNode(SelectedNode);
				}
			};
		}

		/// <summary>Raised when the selected nodes change.</summary>
		public event EventHandler SelectionChanged;

		/// <summary>Raised when the selected nodes are copied, cut or dragged, after their keys were put in the data, so that the handler adds more.</summary>
		public event EventHandler<CopyToDataObjectArgs> CopyToDataObject;

		/// <summary>Asks whether data other than nodes of this tree can be dropped on a node.</summary>
		public event EventHandler<MainTreeCanDropEventArgs> CanDropOnNode;

		/// <summary>Raised when data other than nodes of this tree is dropped on a node.</summary>
		public event EventHandler<MainTreeDropEventArgs> DropOnNode;

		/// <summary>Raised by the Paste command instead of <see cref="PasteNodesFromClipboard"/>, so that the handler pastes nodes or other data.</summary>
		public event EventHandler PasteFromClipboard;

		/// <summary>Whether several nodes can be selected at once.</summary>
		public bool IsMultiselect { get; set; } = true;

		/// <summary>Whether a node whose view model reports an error (<see cref="IDataErrorInfo.Error"/>) shows a warning icon with the error.</summary>
		public bool ShowWarningIcons
		{
			get => _showWarningIcons;
			set
			{
				_showWarningIcons = value;
				ItemTemplate = CreateItemTemplate();
			}
		}

		/// <summary>Chooses the children shown under each node; when null the nodes' own children are shown, and only then can nodes be moved in the tree.</summary>
		[CanBeNull]
		public IChildNodesSelector ChildNodesSelector
		{
			get => _childNodesSelector;
			set
			{
				_childNodesSelector = value;
				ItemTemplate = CreateItemTemplate();
			}
		}

		/// <summary>Set while the tree moves or copies nodes, so that a node coming to the root keeps the sort order the tree gives it.</summary>
		public bool IsRootFreezeSort { get; private set; }

		/// <summary>The first selected node, or null; setting it selects only that node and shows it.</summary>
		[CanBeNull]
		public MainTreeNode SelectedNode
		{
			get => _selectedNodes.FirstOrDefault();
			set
			{
				SetSelection(new[] { value });
				ShowNode(value);
			}
		}

		/// <summary>The selected nodes, the first one first.</summary>
		[NotNull]
		public IEnumerable<MainTreeNode> SelectedNodes => _selectedNodes.ToList();

		/// <summary>Every node in the tree, expanded or not, in the order shown.</summary>
		[NotNull]
		public IEnumerable<MainTreeNode> AllNodes => GetDescendants(null).ToList();

		/// <summary>Adds the node to the selection (or, when only one node can be selected, selects it instead).</summary>
		public void AddSelectedNode([NotNull] MainTreeNode node)
		{
			if (IsMultiselect && SelectedNode != null)
			{
				SetSelection(_selectedNodes.Append(node));
			}
			else
			{
				SelectedNode = node;
			}
		}

		/// <summary>Collapses the node.</summary>
		public void CollapseNode([NotNull] MainTreeNode node)
		{
			_expandedNodes.Remove(node);
			var container = ContainerFromNode(node, false);
			if (container != null)
			{
				container.IsExpanded = false;
			}
		}

		/// <summary>Puts the keys of the nodes (without those below another of them) in the data, for <see cref="PasteNodesFromClipboard"/> or a drop on the tree.</summary>
		public void CopyNodesToDataObject([NotNull] DataObject dataObject, [NotNull] IEnumerable<MainTreeNode> nodes)
		{
			dataObject.SetData(NodesFormat, string.Join("\n", MainTreeNode.NormalizeSelection(nodes).Select(item => item.NodeKey)));
		}

		/// <summary>Selects no node.</summary>
		public void DeselectAll()
		{
			SelectedNode = null;
		}

		/// <summary>Expands the node (now, or when it is shown).</summary>
		public void ExpandNode([NotNull] MainTreeNode node)
		{
			_expandedNodes.Add(node);
			var container = ContainerFromNode(node, false);
			if (container != null)
			{
				container.IsExpanded = true;
			}
		}

		/// <summary>Returns the first node, in the order shown, that matches, or null.</summary>
		[CanBeNull]
		public MainTreeNode FindNode([NotNull] Predicate<MainTreeNode> predicate)
		{
			return AllNodes.FirstOrDefault(item => predicate(item));
		}

		/// <summary>Returns the expanded nodes.</summary>
		[NotNull]
		public IEnumerable<MainTreeNode> GetExpandedNodes()
		{
			return AllNodes.Where(_expandedNodes.Contains).ToList();
		}

		/// <summary>Returns the selected nodes and every node below them, each once.</summary>
		[NotNull]
		public IEnumerable<MainTreeNode> GetSelectedNodesAndChildren()
		{
			return MainTreeNode.NormalizeSelection(_selectedNodes).SelectMany(item => new[] { item }.Concat(item.GetAllChildren())).ToList();
		}

		/// <summary>
		/// Pastes the nodes on the clipboard into the selected node, or the nearest node above it that can hold them (else the root): cut nodes are moved,
		/// copied ones duplicated, and they go below the other children. Returns false when the clipboard holds no nodes of this tree.
		/// </summary>
		public bool PasteNodesFromClipboard()
		{
			var data = ClipboardEx.GetDataObject();
			var nodes = GetNodes(data);
			if (nodes == null)
			{
				return false;
			}
			var copy = !data.GetDataPresent(CutFormat);
			var parent = SelectedNode;
			while (parent != null && !CanPlace(nodes, parent, copy))
			{
				parent = parent.ParentNode;
			}
			if (!CanPlace(nodes, parent, copy))
			{
				throw new InvalidOperationException("The items on the clipboard can't be pasted here.");
			}
			PlaceNodes(nodes, parent, null, copy);
			return true;
		}

		/// <summary>Shows the selected node: expands the nodes above it and scrolls it into view.</summary>
		public void ScrollToSelectedNode()
		{
			ShowNode(SelectedNode);
		}

		/// <summary>Selects the first node, in the order shown, that matches; the selection stays when none does.</summary>
		public void SelectFirstNodeWhere([NotNull] Predicate<MainTreeNode> predicate)
		{
			var node = FindNode(predicate);
			if (node != null)
			{
				SelectedNode = node;
			}
		}

		/// <inheritdoc />
		protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
		{
			base.OnSelectedItemChanged(e);
			if (_isSelecting)
			{
				return;
			}
			// WPF selects the parent of a selected node (or of its ancestor) leaving it: when the node comes back (re-sorted) it keeps the selection, else the parent takes it.
			if (e.OldValue is MainTreeNode old && old.GetAncestors().Prepend(old).Any(item => item.ParentNode?.Children.Contains(item) == false))
			{
				Dispatcher.BeginInvoke((Action)(() =>
				{
					if (AllNodes.Contains(old))
					{
						ShowNode(SelectedNode);
					}
					else
					{
						SetSelection(new[] { SelectedItem as MainTreeNode });
					}
				}));
				return;
			}
			var node = e.NewValue as MainTreeNode;
			var modifiers = IsMultiselect && node != null ? Keyboard.Modifiers : ModifierKeys.None;
			if ((modifiers & ModifierKeys.Shift) != 0 && SelectedNode != null)
			{
				var shown = GetContainers(this, true).Select(item => item.DataContext).OfType<MainTreeNode>().ToList();
				int from = shown.IndexOf(SelectedNode), to = shown.IndexOf(node);
				if (from >= 0 && to >= 0)
				{
					SetSelection(from <= to ? shown.GetRange(from, to - from + 1) : shown.GetRange(to, from - to + 1).AsEnumerable().Reverse());
					return;
				}
			}
			SetSelection((modifiers & ModifierKeys.Control) != 0 ? _selectedNodes.Append(node) : new[] { node });
		}

		/// <inheritdoc />
		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonDown(e);
			_dragStart = e.GetPosition(this);
			_pendingNode = null;
			_dragNode = FindAncestor<ToggleButton>(e.OriginalSource) == null ? FindAncestor<TreeViewItem>(e.OriginalSource)?.DataContext as MainTreeNode : null;
			if (_dragNode == null || _selectedNodes.Count < 2 || !_selectedNodes.Contains(_dragNode))
			{
				return;
			}
			if (Keyboard.Modifiers == ModifierKeys.Control)
			{
				SetSelection(_selectedNodes.Where(item => item != _dragNode));
				ShowNode(SelectedNode);
				_dragNode = null;
				e.Handled = true;
			}
			else if (Keyboard.Modifiers == ModifierKeys.None)
			{
				_pendingNode = _dragNode;
				Focus();
				e.Handled = true;
			}
		}

		/// <inheritdoc />
		protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonUp(e);
			if (_pendingNode != null)
			{
				SelectedNode = _pendingNode;
			}
			_pendingNode = null;
			_dragNode = null;
		}

		/// <inheritdoc />
		protected override void OnPreviewMouseMove(MouseEventArgs e)
		{
			base.OnPreviewMouseMove(e);
			var offset = e.GetPosition(this) - _dragStart;
			if (e.LeftButton != MouseButtonState.Pressed || _dragNode == null || !_selectedNodes.Contains(_dragNode)
				|| (Math.Abs(offset.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(offset.Y) < SystemParameters.MinimumVerticalDragDistance))
			{
				return;
			}
			_dragNode = null;
			_pendingNode = null;
			DragDrop.DoDragDrop(this, CreateDataObject(), DragDropEffects.Copy | DragDropEffects.Move);
		}

		/// <inheritdoc />
		protected override void OnDragEnter(DragEventArgs e)
		{
			base.OnDragEnter(e);
			e.Effects = GetDrop(e).Effect;
			e.Handled = true;
		}

		/// <inheritdoc />
		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);
			e.Effects = GetDrop(e).Effect;
			e.Handled = true;
		}

		/// <inheritdoc />
		protected override void OnDrop(DragEventArgs e)
		{
			base.OnDrop(e);
			e.Handled = true;
			try
			{
				var drop = GetDrop(e);
				e.Effects = drop.Effect;
				if (drop.Effect == DragDropEffects.None)
				{
					return;
				}
				if (drop.Nodes == null)
				{
					DropOnNode?.Invoke(this, new MainTreeDropEventArgs(e.Data, drop.Target));
				}
				else
				{
					PlaceNodes(drop.Nodes, drop.Parent, drop.Before, drop.Effect == DragDropEffects.Copy);
				}
			}
			catch (Exception exception)
			{
				Prompt.Warning(exception);
			}
		}

		/// <summary>Returns the realized item containers below the parent, in the order shown; only those shown when <paramref name="shownOnly"/>.</summary>
		[NotNull]
		static IEnumerable<TreeViewItem> GetContainers([NotNull] ItemsControl parent, bool shownOnly)
		{
			foreach (var container in parent.Items.Cast<object>().Select(parent.ItemContainerGenerator.ContainerFromItem).OfType<TreeViewItem>())
			{
				yield return container;
				if (!shownOnly || container.IsExpanded)
				{
					foreach (var child in GetContainers(container, shownOnly))
					{
						yield return child;
					}
				}
			}
		}

		/// <summary>
		/// Whether the nodes can be moved, or copied, into the parent (null: the root). A copy can always go to the root, and a copy of a read-only
		/// item wherever a changeable node of its kind can go.
		/// </summary>
		bool CanPlace([NotNull] List<MainTreeNode> nodes, [CanBeNull] MainTreeNode parent, bool copy)
		{
			if (!copy)
			{
				return nodes.All(item => item.CanMoveTo(parent));
			}
			return nodes.All(item => item.ViewModel is IDuplicatableNode duplicatable && duplicatable.CanDuplicate
				&& (parent == null || (item.DisplaySettings.IsReadOnly
					? AllNodes.Any(other => other.GetType() == item.GetType() && !other.DisplaySettings.IsReadOnly && other.CanMoveTo(parent))
					: item.CanMoveTo(parent))));
		}

		/// <summary>Returns the item container of the node, expanding the nodes above it when <paramref name="expand"/>; null when it isn't made yet.</summary>
		[CanBeNull]
		TreeViewItem ContainerFromNode([NotNull] MainTreeNode node, bool expand)
		{
			ItemsControl parent = this;
			foreach (var ancestor in node.GetAncestors().Reverse().SkipWhile(item => !Items.Contains(item)))
			{
				if (!(parent.ItemContainerGenerator.ContainerFromItem(ancestor) is TreeViewItem container))
				{
					break;
				}
				if (expand && !container.IsExpanded)
				{
					container.IsExpanded = true;
					container.UpdateLayout();
				}
				parent = container;
			}
			return parent.ItemContainerGenerator.ContainerFromItem(node) as TreeViewItem
				?? GetContainers(this, false).FirstOrDefault(item => item.DataContext == node);
		}

		/// <summary>Puts the selected nodes on the clipboard, marked as cut when <paramref name="cut"/>.</summary>
		void CopyToClipboard(bool cut)
		{
			try
			{
				var data = CreateDataObject();
				if (cut)
				{
					data.SetData(CutFormat, CutFormat);
				}
				ClipboardEx.SetDataObject(data);
			}
			catch (Exception exception)
			{
				Prompt.Warning(exception);
			}
		}

		/// <summary>Makes the data of the selected nodes, filled by the handlers of <see cref="CopyToDataObject"/>.</summary>
		[NotNull]
		DataObject CreateDataObject()
		{
			var data = new DataObject();
			CopyNodesToDataObject(data, _selectedNodes);
			CopyToDataObject?.Invoke(this, new CopyToDataObjectArgs(data));
			return data;
		}

		/// <summary>Makes the template of a node: its icon, title and warning icon, and its children.</summary>
		[NotNull]
		HierarchicalDataTemplate CreateItemTemplate()
		{
			var panel = new FrameworkElementFactory(typeof(StackPanel));
			panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
			var icon = new FrameworkElementFactory(typeof(Image));
			icon.SetValue(WidthProperty, 16.0);
			icon.SetValue(HeightProperty, 16.0);
			icon.SetValue(MarginProperty, new Thickness(0, 0, 4, 0));
			icon.SetBinding(Image.SourceProperty, new Binding(nameof(MainTreeNode.Icon)) { Converter = new IconKeyToImageSourceConverter { Control = this } });
			panel.AppendChild(icon);
			var title = new FrameworkElementFactory(typeof(TextBlock));
			title.SetBinding(TextBlock.TextProperty, new Binding(nameof(MainTreeNode.Title)));
			panel.AppendChild(title);
			if (ShowWarningIcons)
			{
				var error = new PropertyPath("ViewModel.(0)", typeof(IDataErrorInfo).GetProperty(nameof(IDataErrorInfo.Error)));
				var warning = new FrameworkElementFactory(typeof(Image));
				warning.SetValue(WidthProperty, 16.0);
				warning.SetValue(HeightProperty, 16.0);
				warning.SetValue(MarginProperty, new Thickness(4, 0, 0, 0));
				warning.SetResourceReference(Image.SourceProperty, "StockIcon-Warning");
				warning.SetBinding(ToolTipProperty, new Binding { Path = error });
				warning.SetBinding(VisibilityProperty, new Binding
				{
					Path = error,
					FallbackValue = Visibility.Collapsed,
					Converter = new StandardConverters.Converter((value, parameter) => value.AsString().IsEmpty() ? Visibility.Collapsed : Visibility.Visible),
				});
				panel.AppendChild(warning);
			}
			return new HierarchicalDataTemplate(typeof(MainTreeNode))
			{
				VisualTree = panel,
				ItemsSource = new Binding { Converter = new StandardConverters.Converter((value, parameter) => SelectChildren(value)) },
				ItemContainerStyle = ItemContainerStyle,
			};
		}

		/// <summary>Returns the nodes shown below the parent (null: the root) and all theirs, in the order shown.</summary>
		[NotNull]
		IEnumerable<MainTreeNode> GetDescendants([CanBeNull] MainTreeNode parent)
		{
			return GetChildren(parent).SelectMany(item => new[] { item }.Concat(GetDescendants(item)));
		}

		/// <summary>Returns the nodes shown right below the parent (null: the root).</summary>
		[NotNull]
		IEnumerable<MainTreeNode> GetChildren([CanBeNull] MainTreeNode parent)
		{
			return (parent == null ? Items : SelectChildren(parent))?.OfType<MainTreeNode>() ?? Enumerable.Empty<MainTreeNode>();
		}

		/// <summary>Works out what dropping the data at the mouse does: its effect, and the dragged nodes of this tree with where they go, or the node dropped on.</summary>
		(DragDropEffects Effect, List<MainTreeNode> Nodes, MainTreeNode Parent, MainTreeNode Before, MainTreeNode Target) GetDrop([NotNull] DragEventArgs e)
		{
			var container = FindAncestor<TreeViewItem>(e.OriginalSource);
			var target = container?.DataContext as MainTreeNode;
			var nodes = GetNodes(e.Data);
			if (nodes == null)
			{
				var args = new MainTreeCanDropEventArgs(e.Data, target);
				CanDropOnNode?.Invoke(this, args);
				return (args.CanDrop ? DragDropEffects.Copy : DragDropEffects.None, null, null, null, target);
			}
			var copy = (e.KeyStates & DragDropKeyStates.ControlKey) != 0;
			var effect = copy ? DragDropEffects.Copy : DragDropEffects.Move;
			if (target == null)
			{
				return (CanPlace(nodes, null, copy) ? effect : DragDropEffects.None, nodes, null, null, null);
			}
			if (nodes.Contains(target))
			{
				return (DragDropEffects.None, nodes, null, null, target);
			}
			// The middle of a node that can hold the nodes drops into it; its upper or lower part drops before or after it.
			var header = container.Template?.FindName("PART_Header", container) as FrameworkElement ?? container;
			var y = e.GetPosition(header).Y / Math.Max(1, header.ActualHeight);
			if (y >= 0.25 && y <= 0.75 && CanPlace(nodes, target, copy))
			{
				return (effect, nodes, target, null, target);
			}
			var parent = target.ParentNode;
			var siblings = GetChildren(parent).Except(nodes).ToList();
			var before = y < 0.5 ? target : siblings.ElementAtOrDefault(siblings.IndexOf(target) + 1);
			return (CanPlace(nodes, parent, copy) ? effect : DragDropEffects.None, nodes, parent, before, target);
		}

		/// <summary>Returns the nodes of this tree whose keys the data holds, or null when it holds none (or the tree shows chosen children, where nodes don't move).</summary>
		[CanBeNull]
		List<MainTreeNode> GetNodes([NotNull] IDataObject data)
		{
			if (ChildNodesSelector != null || !data.GetDataPresent(NodesFormat) || !(data.GetData(NodesFormat) is string text))
			{
				return null;
			}
			var keys = text.Split('\n');
			var nodes = AllNodes.Where(item => keys.Contains(item.NodeKey)).ToList();
			return nodes.Any() ? nodes : null;
		}

		/// <summary>Returns the element, or the nearest element above it within the tree, of type <typeparamref name="T"/>.</summary>
		[CanBeNull]
		T FindAncestor<T>([CanBeNull] object element)
			where T : DependencyObject
		{
			for (var current = element as DependencyObject; current != null && current != this;
				current = current is Visual || current is Visual3D ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current))
			{
				if (current is T found)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>Expands, selects and highlights a node's container as the tree's state says, when it is shown.</summary>
		void Item_Loaded(object sender, RoutedEventArgs e)
		{
			var container = (TreeViewItem)sender;
			if (!(container.DataContext is MainTreeNode node))
			{
				return;
			}
			if (_expandedNodes.Contains(node))
			{
				container.IsExpanded = true;
			}
			if (node == SelectedNode && !container.IsSelected)
			{
				_isSelecting = true;
				container.IsSelected = true;
				_isSelecting = false;
			}
			ShowSelection(container);
		}

		void Paste_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				if (PasteFromClipboard != null)
				{
					PasteFromClipboard(this, EventArgs.Empty);
				}
				else
				{
					PasteNodesFromClipboard();
				}
			}
			catch (Exception exception)
			{
				Prompt.Warning(exception);
			}
		}

		/// <summary>
		/// Moves (or copies) the nodes into the parent (null: the root), saving it through the nodes, puts them before the node <paramref name="before"/>
		/// (null: after the other children) by giving the parent's children new sort orders, and selects them.
		/// </summary>
		void PlaceNodes([NotNull] List<MainTreeNode> nodes, [CanBeNull] MainTreeNode parent, [CanBeNull] MainTreeNode before, bool copy)
		{
			var placed = new List<MainTreeNode>();
			_isSelecting = true;
			IsRootFreezeSort = true;
			try
			{
				foreach (var node in nodes)
				{
					if (copy)
					{
						placed.Add(((IDuplicatableNode)node.ViewModel).Duplicate(parent));
						continue;
					}
					if (node.ParentNode != parent)
					{
						node.MoveTo(parent);
					}
					placed.Add(node);
				}
				var siblings = GetChildren(parent).Except(placed).ToList();
				var index = before == null ? -1 : siblings.IndexOf(before);
				siblings.InsertRange(index < 0 ? siblings.Count : index, placed);
				var sortOrder = 0;
				foreach (var settings in siblings.Select(item => item.DisplaySettings).Where(item => !item.IsReadOnly && item.Node.CanMoveTo(parent)))
				{
					if (settings.SortOrder != sortOrder)
					{
						settings.SortOrder = sortOrder;
						settings.Save();
						// A root node is re-sorted in the tree's own list, as the node only re-sorts itself among its parent's children.
						if (settings.Node.ParentNode == null && ItemsSource is ViewModelSortedList<MainTreeNode> roots && roots.Remove(settings.Node))
						{
							roots.Add(settings.Node);
						}
					}
					sortOrder++;
				}
			}
			finally
			{
				IsRootFreezeSort = false;
				_isSelecting = false;
			}
			SetSelection(placed);
			ShowNode(SelectedNode);
		}

		/// <summary>Returns the children shown below the item, or null.</summary>
		[CanBeNull]
		IEnumerable SelectChildren([CanBeNull] object item)
		{
			if (item == null)
			{
				return null;
			}
			return ChildNodesSelector != null ? ChildNodesSelector.SelectChildren(item) : (item as MainTreeNode)?.Children;
		}

		/// <summary>Makes the nodes the selection (one at most unless <see cref="IsMultiselect"/>), highlights them and tells when it changed.</summary>
		void SetSelection([NotNull] IEnumerable<MainTreeNode> nodes)
		{
			var selection = nodes.Where(item => item != null).Distinct().Take(IsMultiselect ? int.MaxValue : 1).ToList();
			if (selection.SequenceEqual(_selectedNodes))
			{
				return;
			}
			_selectedNodes.Clear();
			_selectedNodes.AddRange(selection);
			foreach (var container in GetContainers(this, false))
			{
				ShowSelection(container);
			}
			SelectionChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Selects the node's item (expanding the nodes above it) and scrolls it into view; with no node, or none shown, no item is selected.</summary>
		void ShowNode([CanBeNull] MainTreeNode node)
		{
			var container = node == null ? null : ContainerFromNode(node, true);
			_isSelecting = true;
			try
			{
				if (container != null)
				{
					container.IsSelected = true;
					container.BringIntoView();
				}
				else
				{
					GetContainers(this, false).Where(item => item.IsSelected).ToList().ForEach(item => item.IsSelected = false);
				}
			}
			finally
			{
				_isSelecting = false;
			}
		}

		/// <summary>Highlights the container's header when its node is selected (the item WPF selects is only one of them).</summary>
		void ShowSelection([NotNull] TreeViewItem container)
		{
			var header = container.Template?.FindName("PART_Header", container) as FrameworkElement;
			if (container.DataContext is MainTreeNode node && _selectedNodes.Contains(node))
			{
				container.Background = SystemColors.HighlightBrush;
				header?.SetValue(TextElement.ForegroundProperty, SystemColors.HighlightTextBrush);
			}
			else
			{
				container.ClearValue(BackgroundProperty);
				header?.ClearValue(TextElement.ForegroundProperty);
			}
		}
	}
}
