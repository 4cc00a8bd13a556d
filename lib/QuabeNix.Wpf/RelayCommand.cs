using System;
using System.Windows.Input;

namespace QuabeNix
{
	/// <summary>A command that runs an action, when a condition allows it; WPF asks again whenever commands may have changed.</summary>
	public class RelayCommand : ICommand
	{
		[NotNull]
		readonly Action _execute;

		[CanBeNull]
		readonly Func<bool> _canExecute;

		/// <summary>Makes the command of the action, allowed when <paramref name="canExecute"/> says so (always when null).</summary>
		public RelayCommand([NotNull] Action execute, [CanBeNull] Func<bool> canExecute = null)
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

		/// <summary>Tells whether the command is allowed.</summary>
		public bool CanExecute()
		{
			return _canExecute == null || _canExecute();
		}

		/// <summary>Runs the action when the command is allowed.</summary>
		public void Execute()
		{
			if (CanExecute())
			{
				_execute();
			}
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			ViewModelCommand.Requery = (handler, add) =>
			{
				if (add)
				{
					CommandManager.RequerySuggested += handler;
				}
				else
				{
					CommandManager.RequerySuggested -= handler;
				}
			};
		}

		bool ICommand.CanExecute(object parameter)
		{
			return CanExecute();
		}

		void ICommand.Execute(object parameter)
		{
			Execute();
		}
	}
}
