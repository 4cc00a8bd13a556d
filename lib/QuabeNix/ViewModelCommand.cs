using System;
using System.Windows.Input;

namespace QuabeNix
{
	/// <summary>A command of a view model: runs an action with an optional parameter when it can be run.</summary>
	public sealed class ViewModelCommand : ICommand
	{
		[NotNull]
		readonly Action<object> _execute;

		[CanBeNull]
		readonly Func<object, bool> _canExecute;

		[CanBeNull]
		EventHandler _canExecuteChanged;

		/// <summary>Creates the command from what it does and, when it can't always run, when it can.</summary>
		public ViewModelCommand([NotNull] Action<object> execute, [CanBeNull] Func<object, bool> canExecute = null)
		{
			_execute = execute;
			_canExecute = canExecute;
		}

		/// <summary>Set by the WPF layer: adds (true) or removes (false) a handler of its requery of commands, as controls need to ask again.</summary>
		[CanBeNull]
		public static Action<EventHandler, bool> Requery { get; set; }

		/// <summary>Raised after the command has run, and whenever <see cref="Requery"/> asks again, as what it can do may have changed.</summary>
		public event EventHandler CanExecuteChanged
		{
			add
			{
				_canExecuteChanged += value;
				Requery?.Invoke(value, true);
			}
			remove
			{
				_canExecuteChanged -= value;
				Requery?.Invoke(value, false);
			}
		}

		/// <summary>Tells whether the command can run with the parameter.</summary>
		public bool CanExecute([CanBeNull] object parameter = null)
		{
			return _canExecute == null || _canExecute(parameter);
		}

		/// <summary>Runs the command with the parameter when it can run.</summary>
		public void Execute([CanBeNull] object parameter = null)
		{
			if (!CanExecute(parameter))
			{
				return;
			}
			_execute(parameter);
			_canExecuteChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
