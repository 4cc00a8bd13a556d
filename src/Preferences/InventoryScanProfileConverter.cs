/*
 * Two-way converter between scan profile IDs and their view models. It looks a view model up by ID
 * and reads the Id back. Any other value, including null, becomes null.
 */
using System.Globalization;
using System.Windows.Data;
using QuabeNix.QuaneVik.Integration;
using QuabeNix.QuaneVik.Integration.ZALVOTOInventory;

namespace QuabeNix.QuaneVik.Preferences
{
	public class InventoryScanProfileConverter : IValueConverter
	{
		public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
		{
			var id = value as InventoryScanProfileId;
			if (id != null)
				return InventoryScanProfileViewModel.Get(id);

			return null;
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
		{
			var viewModel = value as InventoryScanProfileViewModel;
			if (viewModel != null)
				return viewModel.Id;

			return null;
		}
	}
}
