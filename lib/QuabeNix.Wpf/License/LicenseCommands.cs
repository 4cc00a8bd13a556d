using System.Windows.Input;
using QuabeNix.Commands;

namespace QuabeNix.License
{
	/// <summary>The commands of the product's licence.</summary>
	public static class LicenseCommands
	{
		/// <summary>Shows the licence: the same command as <see cref="AACommands.ShowLicense"/>, which the main window handles.</summary>
		[NotNull]
		public static RoutedUICommand ShowLicense => AACommands.ShowLicense;
	}
}
