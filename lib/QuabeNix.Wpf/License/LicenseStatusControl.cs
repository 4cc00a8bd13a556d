using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace QuabeNix.License
{
	/// <summary>The licence's mode for the status bar (e.g. "Free Mode"), as a link that shows the licence.</summary>
	public sealed class LicenseStatusControl : TextBlock
	{
		/// <summary>Shows the mode, following the licence.</summary>
		public LicenseStatusControl()
		{
			var mode = new Run();
			mode.SetBinding(Run.TextProperty, new Binding(nameof(ProductLicenseViewModel.ModeText)) { Source = ProductLicenseViewModel.Current, Mode = BindingMode.OneWay });
			Inlines.Add(new Hyperlink(mode) { Command = LicenseCommands.ShowLicense });
		}
	}
}
