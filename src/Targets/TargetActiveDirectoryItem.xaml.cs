using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Targets {
	/// <summary>
	/// Interaction logic for TargetActiveDirectoryItem.xaml
	/// </summary>
	internal sealed partial class TargetActiveDirectoryItem : AAUserControl {
		public TargetActiveDirectoryItem() {
			// Loads the layout defined in the XAML; this control adds no code-behind logic.
			InitializeComponent();
		}
	}
}
