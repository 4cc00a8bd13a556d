using System;
using System.Windows.Threading;
using QuabeNix.Diagnostics;

namespace QuabeNix
{
	/// <summary>Runs work on a dispatcher's thread from any thread.</summary>
	public static class DispatcherExtensions
	{
		/// <summary>Runs the action now when on the dispatcher's thread, else queues it there; an exception it throws is logged.</summary>
		public static void SafeInvoke([NotNull] this Dispatcher dispatcher, [NotNull] Action action)
		{
			void Run()
			{
				try
				{
					action();
				}
				catch (Exception x)
				{
					Log.Current.Error(x);
				}
			}

			if (dispatcher.CheckAccess())
			{
				Run();
			}
			else
			{
				dispatcher.BeginInvoke((Action)Run);
			}
		}

		/// <summary>Runs the action with the argument on the dispatcher's thread, as <see cref="SafeInvoke(Dispatcher, Action)"/>.</summary>
		public static void SafeInvoke<T>([NotNull] this Dispatcher dispatcher, [NotNull] Action<T> action, T argument)
		{
			dispatcher.SafeInvoke(() => action(argument));
		}

		/// <summary>Runs the function on the dispatcher's thread, waits for it and returns its result.</summary>
		public static T SafeInvokeWait<T>([NotNull] this Dispatcher dispatcher, [NotNull] Func<T> function)
		{
			return dispatcher.CheckAccess() ? function() : dispatcher.Invoke(function);
		}

		/// <summary>Runs the action on the dispatcher's thread and waits for it.</summary>
		public static void SafeInvokeWait([NotNull] this Dispatcher dispatcher, [NotNull] Action action)
		{
			if (dispatcher.CheckAccess())
			{
				action();
			}
			else
			{
				dispatcher.Invoke(action);
			}
		}
	}
}
