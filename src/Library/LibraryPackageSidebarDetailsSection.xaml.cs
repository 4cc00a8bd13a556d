using QuabeNix.Controls;
using QuabeNix.DevEx;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>
	/// Interaction logic for LibraryPackageSidebarDetailsSection.xaml
	/// </summary>
	public partial class LibraryPackageSidebarDetailsSection
	{
		public LibraryPackageSidebarDetailsSection()
		{
			// All content and bindings are declared in the XAML; this class keeps no state.
			InitializeComponent();
		}
	}
}
