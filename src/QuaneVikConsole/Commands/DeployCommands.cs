using System.Windows.Input;

namespace QuabeNix.QuaneVik.Commands
{
	/// <summary>The commands of the main window's items.</summary>
	static class DeployCommands
	{
		/// <summary>Makes a new package whose steps run the selected packages.</summary>
		[NotNull]
		public static readonly RoutedUICommand NewNestedPackage = ConsoleCommands.NewNestedPackage;
	}
}
