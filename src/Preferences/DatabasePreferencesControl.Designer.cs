namespace QuabeNix.QuaneVik.Preferences
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;

	/// <summary>
	/// Interaction logic for DatabasePreferencesControl.xaml
	/// </summary>
	public partial class DatabasePreferencesControl : IComponentConnector
    {
	}
}
