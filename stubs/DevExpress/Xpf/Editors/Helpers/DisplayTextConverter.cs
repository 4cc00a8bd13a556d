// Stand-in for DevExpress WPF controls: turns a lookup editor's item into its text, built on WPF's own converters.
using System;
using System.Globalization;
using System.Windows.Data;
using DevExpress.Xpf.Grid;

namespace DevExpress.Xpf.Editors.Helpers
{
	/// <summary>Gives the text a lookup editor shows for an item: a custom item's DisplayValue, else the item's text,
	/// as replaced by the editor's CustomDisplayText handlers.</summary>
	internal sealed class DisplayTextConverter : IValueConverter
	{
		private readonly BaseEdit _edit;

		/// <summary>Creates the converter for an editor.</summary>
		public DisplayTextConverter(BaseEdit edit)
		{
			_edit = edit;
		}

		/// <summary>The text shown for the item.</summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var custom = value as CustomComboBoxItem;
			var text = System.Convert.ToString(custom != null ? custom.DisplayValue : value, culture);
			return _edit.GetDisplayText(LookUpEditBase.ItemToEditValue(value), text);
		}

		/// <summary>Not used: the text is display only.</summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
	}
}
