// Stand-in for DevExpress WPF controls: the filter popup of a grid column, built on WPF's Popup.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Grid;

namespace DevExpress.Xpf.Editors.Filtering
{
	/// <summary>Opens a popup with a combo box of the filters the column offers (see GridColumn.ShowFilterPopup).</summary>
	internal static class ColumnFilterPopup
	{
		/// <summary>Shows the popup of <paramref name="column"/>; the criterion picked (null for any other item) goes to <paramref name="apply"/>.</summary>
		public static void Show(GridColumn column, UIElement placementTarget, Action<CriteriaOperator> apply)
		{
			var comboBox = new ComboBoxEdit { MinWidth = 150 };
			var e = new FilterPopupEventArgs(comboBox);
			column.ShowFilterPopup(e);
			if (!e.Handled && comboBox.ItemsSource == null)
			{
				return;
			}

			var popup = new Popup
			{
				PlacementTarget = placementTarget,
				Placement = PlacementMode.Bottom,
				StaysOpen = false,
				Child = new Border
				{
					Background = SystemColors.WindowBrush,
					BorderBrush = SystemColors.ActiveBorderBrush,
					BorderThickness = new Thickness(1),
					Padding = new Thickness(4),
					Child = comboBox
				}
			};
			comboBox.EditValueChanged += (sender, args) =>
			{
				popup.IsOpen = false;
				apply(comboBox.EditValue as CriteriaOperator);
			};
			popup.IsOpen = true;
			comboBox.Focus();
		}
	}
}
