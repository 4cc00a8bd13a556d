using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace QuabeNix.DevEx
{
	/// <summary>A column showing its true or false values as check boxes.</summary>
	public class GridColumnBoolean : TableGridColumn
	{
		/// <summary>Creates the column.</summary>
		public GridColumnBoolean()
		{
			var checkBox = new FrameworkElementFactory(typeof(CheckBox));
			checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding("Value") { Mode = BindingMode.OneWay });
			checkBox.SetValue(UIElement.IsHitTestVisibleProperty, false);
			checkBox.SetValue(UIElement.FocusableProperty, false);
			checkBox.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
			CellTemplate = new DataTemplate { VisualTree = checkBox };
		}
	}
}
