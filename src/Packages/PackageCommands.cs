using System.Windows.Input;
using QuabeNix.QuaneVik.Commands;

namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>The commands of the package window.</summary>
	static class PackageCommands
	{
		/// <summary>Adds a step of the type given as parameter after the selected one: the command of the New Step menu's items.</summary>
		[NotNull]
		public static readonly RoutedUICommand NewStep = ConsoleCommands.NewPackageStep;

		/// <summary>Adds a copy of the selected step after it.</summary>
		[NotNull]
		public static readonly RoutedUICommand Duplicate = GeneralCommands.NewCommand(typeof(PackageCommands), nameof(Duplicate));
	}
}
