// Stand-in for DevExpress WPF controls: the data of GridColumn.ShowFilterPopup.
using System;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid
{
	/// <summary>The data of <see cref="GridColumn.ShowFilterPopup"/>: the combo box listing the column's filters.</summary>
	public class FilterPopupEventArgs : EventArgs
	{
		/// <summary>Creates the data for the popup's combo box.</summary>
		public FilterPopupEventArgs(ComboBoxEdit comboBoxEdit)
		{
			ComboBoxEdit = comboBoxEdit;
		}

		/// <summary>The combo box; its items are <see cref="CustomComboBoxItem"/>s whose EditValue is a criterion.</summary>
		public ComboBoxEdit ComboBoxEdit { get; }

		/// <summary>Set when the items are ready; the popup opens when set or when the combo box has an ItemsSource.</summary>
		public bool Handled { get; set; }
	}
}
