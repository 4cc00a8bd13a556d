// Stand-in for DevExpress WPF controls: the base of the list editors, built on WPF's ComboBox.
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Grid;

namespace DevExpress.Xpf.Editors
{
	/// <summary>An editor picking one item of a list; its <see cref="BaseEdit.EditValue"/> is the selected item
	/// (the EditValue of a <see cref="CustomComboBoxItem"/>).</summary>
	public class LookUpEditBase : BaseEdit
	{
		/// <summary>Identifies <see cref="ItemsSource"/>.</summary>
		public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
			"ItemsSource",
			typeof(IEnumerable),
			typeof(LookUpEditBase),
			new FrameworkPropertyMetadata(null, OnItemsSourceChanged));

		/// <summary>Identifies <see cref="ItemTemplate"/>.</summary>
		public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(
			"ItemTemplate",
			typeof(DataTemplate),
			typeof(LookUpEditBase),
			new FrameworkPropertyMetadata(null, OnItemTemplateChanged));

		/// <summary>Identifies <see cref="SelectedItem"/>.</summary>
		public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
			"SelectedItem",
			typeof(object),
			typeof(LookUpEditBase),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

		private readonly ComboBox _comboBox;
		private readonly DataTemplate _textTemplate;

		/// <summary>Creates the editor.</summary>
		public LookUpEditBase()
		{
			Items = new ListItemCollection();

			var text = new FrameworkElementFactory(typeof(TextBlock));
			text.SetBinding(TextBlock.TextProperty, new Binding { Converter = new DisplayTextConverter(this) });

			_textTemplate = new DataTemplate { VisualTree = text };
			_comboBox = new ComboBox { ItemsSource = Items, ItemTemplate = _textTemplate };
			_comboBox.SelectionChanged += (sender, e) =>
			{
				if (ReferenceEquals(e.OriginalSource, _comboBox))
				{
					SelectedItem = _comboBox.SelectedItem;
				}
			};
			SetEditor(_comboBox, _comboBox);
		}

		/// <summary>The items listed; when null, <see cref="Items"/> are listed.</summary>
		public IEnumerable ItemsSource
		{
			get { return (IEnumerable) GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		/// <summary>The template showing each item; null: the item's display text.</summary>
		public DataTemplate ItemTemplate
		{
			get { return (DataTemplate) GetValue(ItemTemplateProperty); }
			set { SetValue(ItemTemplateProperty, value); }
		}

		/// <summary>The items listed when <see cref="ItemsSource"/> is not set.</summary>
		public ListItemCollection Items { get; }

		/// <summary>The selected item.</summary>
		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		/// <summary>The position of the selected item in the list, or -1.</summary>
		public int SelectedIndex
		{
			get { return _comboBox.SelectedIndex; }
			set { _comboBox.SelectedIndex = value; }
		}

		/// <summary>The edit value an item stands for.</summary>
		internal static object ItemToEditValue(object item)
		{
			var custom = item as CustomComboBoxItem;
			return custom != null ? custom.EditValue : item;
		}

		internal override void ShowEditValue(object editValue)
		{
			Sync(() => SelectedItem = _comboBox.Items.Cast<object>().FirstOrDefault(item => Equals(ItemToEditValue(item), editValue)));
		}

		private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var edit = (LookUpEditBase) d;
			edit._comboBox.ItemsSource = (IEnumerable) e.NewValue ?? edit.Items;
			edit.ShowEditValue(edit.EditValue);
		}

		private static void OnItemTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var edit = (LookUpEditBase) d;
			edit._comboBox.ItemTemplate = (DataTemplate) e.NewValue ?? edit._textTemplate;
		}

		private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var edit = (LookUpEditBase) d;
			edit._comboBox.SelectedItem = e.NewValue;
			edit.Sync(() => edit.PostEditValue(ItemToEditValue(e.NewValue)));
		}
	}
}
