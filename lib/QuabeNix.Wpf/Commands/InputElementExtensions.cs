using System.Windows;
using System.Windows.Input;

namespace QuabeNix.Commands
{
	/// <summary>Runs routed commands from an element, as its buttons and menu items would.</summary>
	public static class InputElementExtensions
	{
		/// <summary>Tells whether the command can run from the element with the parameter.</summary>
		public static bool CanExecute([NotNull] this IInputElement element, [NotNull] RoutedCommand command, [CanBeNull] object parameter)
		{
			return command.CanExecute(parameter, element);
		}

		/// <summary>Runs the command from the element with the parameter.</summary>
		public static void Execute([NotNull] this IInputElement element, [NotNull] RoutedCommand command, [CanBeNull] object parameter)
		{
			command.Execute(parameter, element);
		}
	}
}
