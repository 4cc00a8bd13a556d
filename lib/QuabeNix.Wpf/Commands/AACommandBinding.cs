using System.Windows.Input;

namespace QuabeNix.Commands
{
	/// <summary>Binds a command to the handlers that run it and tell whether it can run.</summary>
	public class AACommandBinding : CommandBinding
	{
		/// <summary>Makes a binding whose command and handlers are set later (in XAML).</summary>
		public AACommandBinding()
		{
		}

		/// <summary>Binds the command to its handlers.</summary>
		public AACommandBinding([NotNull] ICommand command, [NotNull] ExecutedRoutedEventHandler executed, [NotNull] CanExecuteRoutedEventHandler canExecute)
			: base(command, executed, canExecute)
		{
		}
	}
}
