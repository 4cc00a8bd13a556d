using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuabeNix.Controls
{
	/// <summary>The program's list box: selects items by code, tells whether the mouse is over an item, and keeps a collection of its selected items.</summary>
	public class AAListBox : ListBox
	{
		/// <summary>The collection kept equal to the selected items (it can be bound).</summary>
		[NotNull]
		public static readonly DependencyProperty SelectedObjectsProperty = DependencyProperty.Register(
			"SelectedObjects", typeof(ISelectedObjects), typeof(AAListBox),
			new FrameworkPropertyMetadata(null, (d, e) => ((ISelectedObjects)e.NewValue)?.Reset(((AAListBox)d).SelectedItems)));

		[NotNull]
		readonly ObservableCollection<object> _selectedItems = new ObservableCollection<object>();

		bool _isSyncing;

		/// <summary>Makes the list; a change made to <see cref="SelectedItems"/> selects those items.</summary>
		public AAListBox()
		{
			_selectedItems.CollectionChanged += (sender, e) => Sync(() =>
			{
				if (SelectionMode != SelectionMode.Single)
				{
					SetSelectedItems(_selectedItems.ToList());
				}
				else
				{
					SelectItem(_selectedItems.LastOrDefault());
				}
			});
		}

		/// <summary>The selected items, in the order they were selected; the collection tells of its changes.</summary>
		[NotNull]
		public new ObservableCollection<object> SelectedItems => _selectedItems;

		/// <summary>The path of the property shown for each item.</summary>
		public string DisplayMember
		{
			get => DisplayMemberPath;
			set => DisplayMemberPath = value;
		}

		/// <summary>Every item, in the order shown.</summary>
		[NotNull]
		public IEnumerable AllItems => Items;

		/// <summary>The number of items.</summary>
		public int AllItemCount => Items.Count;

		/// <summary>Whether the list has a border.</summary>
		public bool ShowBorder
		{
			get => BorderThickness != new Thickness(0);
			set => BorderThickness = new Thickness(value ? 1 : 0);
		}

		/// <summary>The collection kept equal to the selected items.</summary>
		[CanBeNull]
		public ISelectedObjects SelectedObjects
		{
			get => (ISelectedObjects)GetValue(SelectedObjectsProperty);
			set => SetValue(SelectedObjectsProperty, value);
		}

		/// <summary>Tells whether the mouse is over one of the items.</summary>
		public bool IsMouseOverItem()
		{
			return Mouse.DirectlyOver is DependencyObject element && ItemsControl.ContainerFromElement(this, element) is ListBoxItem;
		}

		/// <summary>Selects only the item and shows it.</summary>
		public void SelectItem([CanBeNull] object item)
		{
			SelectedItem = item;
			if (item != null)
			{
				ScrollIntoView(item);
			}
		}

		/// <summary>Selects only the item at the index, when there is one there, and shows it.</summary>
		public void SelectItem(int index)
		{
			if (index >= 0 && index < Items.Count)
			{
				SelectItem(Items[index]);
			}
		}

		/// <summary>Selects only the items.</summary>
		public void SelectItems([NotNull] IEnumerable items)
		{
			if (SelectionMode == SelectionMode.Single)
			{
				SelectItem(items.Cast<object>().FirstOrDefault());
			}
			else
			{
				SetSelectedItems(items);
			}
		}

		/// <inheritdoc />
		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			base.OnSelectionChanged(e);
			Sync(() =>
			{
				e.RemovedItems.Cast<object>().ForEach(item => _selectedItems.Remove(item));
				e.AddedItems.Cast<object>().Where(item => !_selectedItems.Contains(item)).ToList().ForEach(_selectedItems.Add);
			});
			SelectedObjects?.Reset(SelectedItems);
		}

		void Sync([NotNull] System.Action action)
		{
			if (_isSyncing)
			{
				return;
			}
			_isSyncing = true;
			try
			{
				action();
			}
			finally
			{
				_isSyncing = false;
			}
		}
	}
}
