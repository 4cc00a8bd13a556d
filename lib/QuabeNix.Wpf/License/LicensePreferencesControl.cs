using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using QuabeNix.Controls;
using QuabeNix.Preferences;

namespace QuabeNix.License
{
	/// <summary>The licence's page of the preferences (what <see cref="LicenseCommands.ShowLicense"/> opens): the mode, and a key to send to the licence server.</summary>
	[PreferencesPanel(typeof(ProductLicenseViewModel))]
	public sealed class LicensePreferencesControl : AAUserControl
	{
		/// <summary>Shows the mode of the licence view model (the DataContext) above the key box.</summary>
		public LicensePreferencesControl()
		{
			var mode = new TextBlock { FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 12) };
			mode.SetBinding(TextBlock.TextProperty, new Binding(nameof(ProductLicenseViewModel.ModeText)) { Mode = BindingMode.OneWay });
			var panel = new StackPanel();
			panel.Children.Add(mode);
			panel.Children.Add(new LicenseEditControl());
			Content = panel;
		}
	}
}
