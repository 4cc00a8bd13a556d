// Stand-in for DevExpress WPF controls: the tree list, built on WPF's DataGrid (rows of the expanded nodes, indented toggles as row headers).
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Grid.TreeList;

namespace DevExpress.Xpf.Grid
{
	/// <summary>A tree list: the rows of its source and, below each expanded row, the children its view's ChildNodesSelector gives.</summary>
	public class TreeListControl : DataControlBase
	{
		private readonly HashSet<object> _expanded = new HashSet<object>(ReferenceEqualityComparer.Instance);
		private readonly Dictionary<object, TreeListNode> _nodes = new Dictionary<object, TreeListNode>(ReferenceEqualityComparer.Instance);
		private readonly List<INotifyCollectionChanged> _watched = new List<INotifyCollectionChanged>();

		/// <summary>Creates the tree list.</summary>
		public TreeListControl()
		{
			DataGrid.HeadersVisibility = DataGridHeadersVisibility.All;
			DataGrid.LoadingRow += DataGrid_LoadingRow;
			DataGrid.Sorting += (sender, e) => e.Handled = true;
		}

		private IChildNodesSelector ChildNodesSelector
		{
			get { return (View as TreeListView)?.ChildNodesSelector; }
		}

		/// <summary>Expands every node.</summary>
		internal void ExpandAll()
		{
			var pending = new Stack<object>(ItemsSource == null ? new object[0] : ItemsSource.Cast<object>());
			while (pending.Count > 0)
			{
				var item = pending.Pop();
				var children = ChildNodesSelector?.SelectChildren(item);
				if (children != null && _expanded.Add(item))
				{
					foreach (var child in children)
					{
						pending.Push(child);
					}
				}
			}

			RefreshData();
		}

		internal override DataViewBase CreateDefaultView()
		{
			return new TreeListView();
		}

		internal override DataGridColumn CreateAdapter(GridColumn column)
		{
			return new GridColumnAdapter(column, null);
		}

		internal override IEnumerable<object> CreateRows()
		{
			_watched.ForEach(children => children.CollectionChanged -= Source_CollectionChanged);
			_watched.Clear();
			_nodes.Clear();

			var rows = new List<object>();
			AddRows(ItemsSource, 0, rows);
			return rows;
		}

		internal override void OnSourceChanged()
		{
			base.OnSourceChanged();
			(View as TreeListView)?.RaiseNodeChanged();
		}

		private void AddRows(IEnumerable items, int level, List<object> rows)
		{
			if (items == null)
			{
				return;
			}

			foreach (var item in items)
			{
				var children = ChildNodesSelector?.SelectChildren(item);
				_nodes[item] = new TreeListNode(item, level, children);
				rows.Add(item);

				var watched = children as INotifyCollectionChanged;
				if (watched != null)
				{
					watched.CollectionChanged += Source_CollectionChanged;
					_watched.Add(watched);
				}

				if (children != null && _expanded.Contains(item))
				{
					AddRows(children, level + 1, rows);
				}
			}
		}

		private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
		{
			TreeListNode node;
			if (!_nodes.TryGetValue(e.Row.Item, out node))
			{
				e.Row.Header = null;
				return;
			}

			var isExpanded = _expanded.Contains(node.Content);
			var toggle = new ToggleButton
			{
				Content = isExpanded ? "-" : "+",
				IsChecked = isExpanded,
				Focusable = false,
				Margin = new Thickness(node.Level * 12, 0, 0, 0),
				Padding = new Thickness(3, 0, 3, 0),
				Visibility = node.HasChildren ? Visibility.Visible : Visibility.Hidden
			};
			toggle.Click += (s, a) => Toggle(node.Content);
			e.Row.Header = toggle;
		}

		private void Toggle(object item)
		{
			if (_expanded.Contains(item))
			{
				if ((View as TreeListView)?.RaiseNodeCollapsing() == false)
				{
					RefreshData();
					return;
				}

				_expanded.Remove(item);
			}
			else
			{
				_expanded.Add(item);
			}

			RefreshData();
		}
	}
}
