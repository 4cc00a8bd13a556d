using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>
	/// Interaction logic for MultiplePackagePage.xaml
	/// </summary>
	internal partial class MultiplePackagePage
	{
		public MultiplePackagePage()
		{
			// No code-behind logic; everything is defined in the XAML.
			InitializeComponent();
		}
	}
}
