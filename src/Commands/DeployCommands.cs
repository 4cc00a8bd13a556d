using System.Windows.Input;

namespace QuabeNix.QuaneVik.Commands
{
	/// <summary>The commands of the main window's items.</summary>
	static class DeployCommands
	{
		/// <summary>Makes a new package whose steps run the selected packages.</summary>
		[NotNull]
		public static readonly RoutedUICommand NewNestedPackage = ConsoleCommands.NewNestedPackage;

		/// <summary>Makes a new target list.</summary>
		[NotNull]
		public static readonly RoutedUICommand NewTargetList = ConsoleCommands.NewTargetList;

		/// <summary>Shows the background service's preferences.</summary>
		[NotNull]
		public static readonly RoutedUICommand OpenBackgroundServicePreferences = ConsoleCommands.OpenBackgroundServicePreferences;

		/// <summary>Deploys the selected package once (the Deploy Once item's command).</summary>
		[NotNull]
		public static readonly RoutedUICommand DeployOnce = ConsoleCommands.StartDeployment;
	}
}
