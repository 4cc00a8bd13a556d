using System.Windows.Input;

namespace QuabeNix.Commands
{
	/// <summary>The commands of the program's main window and preferences.</summary>
	public static class AACommands
	{
		/// <summary>Opens the preferences.</summary>
		[NotNull]
		public static readonly RoutedUICommand ShowPreferences = GeneralCommands.NewCommand(typeof(AACommands), nameof(ShowPreferences));

		/// <summary>Imports files or items.</summary>
		[NotNull]
		public static RoutedUICommand Import => GeneralCommands.Import;

		/// <summary>Exports the selected items to a file.</summary>
		[NotNull]
		public static readonly RoutedUICommand Export = GeneralCommands.NewCommand(typeof(AACommands), nameof(Export));

		/// <summary>Makes a new folder.</summary>
		[NotNull]
		public static readonly RoutedUICommand NewFolder = GeneralCommands.NewCommand(typeof(AACommands), nameof(NewFolder));

		/// <summary>Renames the selected item (F2).</summary>
		[NotNull]
		public static readonly RoutedUICommand Rename = GeneralCommands.NewCommand(typeof(AACommands), nameof(Rename), new KeyGesture(Key.F2));

		/// <summary>Shows the licence.</summary>
		[NotNull]
		public static readonly RoutedUICommand ShowLicense = GeneralCommands.NewCommand(typeof(AACommands), nameof(ShowLicense));

		/// <summary>Shows what went wrong with an error.</summary>
		[NotNull]
		public static RoutedUICommand ShowDiagnose => GeneralCommands.ShowDiagnose;

		/// <summary>Ends the program.</summary>
		[NotNull]
		public static readonly RoutedUICommand Exit = GeneralCommands.NewCommand(typeof(AACommands), nameof(Exit));

		/// <summary>Makes copies of the selected items.</summary>
		[NotNull]
		public static readonly RoutedUICommand Duplicate = GeneralCommands.NewCommand(typeof(AACommands), nameof(Duplicate));

		/// <summary>Shares the selected items, or stops sharing them.</summary>
		[NotNull]
		public static RoutedUICommand EnableSharing => GeneralCommands.EnableSharing;

		/// <summary>Starts the background service.</summary>
		[NotNull]
		public static readonly RoutedUICommand StartServer = GeneralCommands.NewCommand(typeof(AACommands), nameof(StartServer));

		/// <summary>Stops the background service.</summary>
		[NotNull]
		public static readonly RoutedUICommand StopServer = GeneralCommands.NewCommand(typeof(AACommands), nameof(StopServer));
	}
}
