using System;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace QuabeNix
{
	/// <summary>Commands shared by the program's windows, and the way the program makes its commands.</summary>
	public static class GeneralCommands
	{
		/// <summary>Imports files or items (the parameter tells which).</summary>
		[NotNull]
		public static readonly RoutedUICommand Import = NewCommand(typeof(GeneralCommands), nameof(Import));

		/// <summary>Shares the selected items (parameter true), stops sharing them (false) or toggles it (null).</summary>
		[NotNull]
		public static readonly RoutedUICommand EnableSharing = NewCommand(typeof(GeneralCommands), nameof(EnableSharing));

		/// <summary>Shows what went wrong with an error (the parameter).</summary>
		[NotNull]
		public static readonly RoutedUICommand ShowDiagnose = NewCommand(typeof(GeneralCommands), nameof(ShowDiagnose));

		/// <summary>Moves items from the right list to the left one (parameter true: all of them).</summary>
		[NotNull]
		public static readonly RoutedUICommand MoveItemLeft = NewCommand(typeof(GeneralCommands), nameof(MoveItemLeft));

		/// <summary>Moves items from the left list to the right one (parameter true: all of them).</summary>
		[NotNull]
		public static readonly RoutedUICommand MoveItemRight = NewCommand(typeof(GeneralCommands), nameof(MoveItemRight));

		/// <summary>Opens a folder (the parameter) in Windows Explorer.</summary>
		[NotNull]
		public static readonly RoutedUICommand OpenInExplorer = NewCommand(typeof(GeneralCommands), nameof(OpenInExplorer));

		/// <summary>Reads what is shown again (F5).</summary>
		[NotNull]
		public static RoutedUICommand Refresh => NavigationCommands.Refresh;

		/// <summary>Makes a command of the owner type; its text is the name with its words spaced ("NewFolder": "New Folder").</summary>
		[NotNull]
		public static RoutedUICommand NewCommand([NotNull] Type ownerType, [NotNull] string name, [CanBeNull] KeyGesture gesture = null)
		{
			var text = Regex.Replace(name, "(?<=[a-z])(?=[A-Z])", " ");
			var gestures = new InputGestureCollection();
			if (gesture != null)
			{
				gestures.Add(gesture);
			}
			return new RoutedUICommand(text, name, ownerType, gestures);
		}
	}
}
