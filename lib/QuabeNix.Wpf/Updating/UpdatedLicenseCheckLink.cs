using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using QuabeNix.License;

namespace QuabeNix.Updating
{
	/// <summary>
	/// The status bar's link to the licence while a newer version is available and the product runs on a licence (not in Free mode):
	/// the licence is checked for the new version before it is installed. Hidden otherwise.
	/// </summary>
	public sealed class UpdatedLicenseCheckLink : TextBlock
	{
		[NotNull]
		readonly Run _text = new Run();

		/// <summary>Shows the link when it applies, following the update check and the licence.</summary>
		public UpdatedLicenseCheckLink()
		{
			Inlines.Add(new Hyperlink(_text) { Command = LicenseCommands.ShowLicense });
			Refresh();
			UpdateChecker.Current.PropertyChanged.Subscribe((sender, e) => Dispatcher.SafeInvoke(Refresh));
			ProductLicense.Current.LicenseChanged.Subscribe(() => Dispatcher.SafeInvoke(Refresh));
		}

		void Refresh()
		{
			var checker = UpdateChecker.Current;
			var applies = checker.IsUpdateAvailable && ProductLicense.Current.IsNotFreeMode;
			_text.Text = applies ? "Check the license for version " + checker.NewestVersion : string.Empty;
			Visibility = applies ? Visibility.Visible : Visibility.Collapsed;
		}
	}
}
