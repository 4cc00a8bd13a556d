/*
 * User control for an inventory collection entry that shows one icon image shared by every
 * instance.
 */
using System.Windows.Media;
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Targets {
	/// <summary>
	/// Interaction logic for TargetZALVOTOInventoryCollectionItem.xaml
	/// </summary>
	internal sealed partial class TargetZALVOTOInventoryCollectionItem : AAUserControl {
		private static readonly ImageSource _icon = ApplicationIcons.ZALVOTOInventory;

		public TargetZALVOTOInventoryCollectionItem() {
			InitializeComponent();

			// Freezing makes the shared image read-only, so any thread can use it.
			if (_icon.CanFreeze) _icon.Freeze();
			Icon.Source = _icon;
		}
	}
}
