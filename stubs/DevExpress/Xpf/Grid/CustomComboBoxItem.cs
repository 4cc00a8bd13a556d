// Stand-in for DevExpress WPF controls: an item with its own text and value, listed by the combo box editors.
namespace DevExpress.Xpf.Grid
{
	/// <summary>A list item showing <see cref="DisplayValue"/> and standing for <see cref="EditValue"/>
	/// (in a column filter popup, a filter criterion, or another item to clear the filter).</summary>
	public class CustomComboBoxItem
	{
		/// <summary>What the list shows.</summary>
		public object DisplayValue { get; set; }

		/// <summary>The value picked with the item.</summary>
		public object EditValue { get; set; }
	}
}
