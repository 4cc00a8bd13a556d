using System;
using System.Windows.Input;

namespace QuabeNix
{
	/// <summary>A command that runs an action on its parameter, when a condition on the parameter allows it.</summary>
	public class RelayCommand<T> : ICommand
	{
		[NotNull]
		readonly Action<T> _execute;

		[CanBeNull]
		readonly Func<T, bool> _canExecute;

		/// <summary>Makes the command of the action, allowed when <paramref name="canExecute"/> says so (always when null).</summary>
		public RelayCommand([NotNull] Action<T> execute, [CanBeNull] Func<T, bool> canExecute = null)
		{
			_execute = execute;
			_canExecute = canExecute;
		}

		/// <summary>Raised when the command may have become allowed or not.</summary>
		public event EventHandler CanExecuteChanged
		{
			add => CommandManager.RequerySuggested += value;
			remove => CommandManager.RequerySuggested -= value;
		}

		/// <summary>Tells whether the command is allowed for the parameter (one not of type <typeparamref name="T"/> reads as its default).</summary>
		public bool CanExecute(object parameter)
		{
			return _canExecute == null || _canExecute(parameter is T value ? value : default);
		}

		/// <summary>Runs the action on the parameter when the command is allowed.</summary>
		public void Execute(object parameter)
		{
			if (CanExecute(parameter))
			{
				_execute(parameter is T value ? value : default);
			}
		}
	}
}
