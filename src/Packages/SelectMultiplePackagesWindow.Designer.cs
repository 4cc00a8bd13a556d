namespace QuabeNix.QuaneVik.Packages
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;

	/// <summary>
	/// Interaction logic for SelectMultiplePackagesWindow.xaml
	/// </summary>
	public partial class SelectMultiplePackagesWindow : IComponentConnector
    {
	}
}
