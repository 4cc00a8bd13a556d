using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using QuabeNix.Diagnostics;

namespace QuabeNix
{
	/// <summary>Tells the user something or asks a question in a message box, from any thread.</summary>
	public static class Prompt
	{
		/// <summary>Shows the exception's message as a warning, and logs it.</summary>
		public static void Warning([NotNull] Exception exception)
		{
			Log.Current.Warning(exception);
			Show(exception.Message, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
		}

		/// <summary>Shows the message as a warning.</summary>
		public static void Warning([NotNull] string message)
		{
			Show(message, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
		}

		/// <summary>Shows the message with the exception's message below it as a warning, and logs the exception.</summary>
		public static void Warning([NotNull] string message, [NotNull] Exception exception)
		{
			Log.Current.Warning(exception);
			Show(message + Environment.NewLine + Environment.NewLine + exception.Message, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
		}

		/// <summary>Shows the message as information.</summary>
		public static void Notify([NotNull] string message)
		{
			Show(message, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
		}

		/// <summary>Asks a yes/no question; the default answer is the one taken by Enter.</summary>
		public static bool Ask([NotNull] string question, bool defaultAnswer = true)
		{
			var result = Show(question, MessageBoxButton.YesNo, MessageBoxImage.Question, defaultAnswer ? MessageBoxResult.Yes : MessageBoxResult.No);
			return result == MessageBoxResult.Yes;
		}

		/// <summary>Asks a yes/no/cancel question and returns the answer.</summary>
		public static MessageBoxResult YesNoCancel([NotNull] string question, MessageBoxResult defaultResult = MessageBoxResult.Yes)
		{
			return Show(question, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, defaultResult);
		}

		/// <summary>Shows the wait pointer until the program is idle again.</summary>
		public static void ShowWaitPointer()
		{
			var dispatcher = System.Windows.Application.Current?.Dispatcher;
			dispatcher?.SafeInvoke(() =>
			{
				Mouse.OverrideCursor = Cursors.Wait;
				dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (Action)(() => Mouse.OverrideCursor = null));
			});
		}

		static MessageBoxResult Show([NotNull] string message, MessageBoxButton buttons, MessageBoxImage image, MessageBoxResult defaultResult)
		{
			var caption = AppInfo.Entry.ProductName;
			var application = System.Windows.Application.Current;
			if (application == null)
			{
				return MessageBox.Show(message, caption, buttons, image, defaultResult);
			}
			return application.Dispatcher.SafeInvokeWait(() =>
			{
				Mouse.OverrideCursor = null;
				var owner = application.GetActiveWindow();
				return owner == null
					? MessageBox.Show(message, caption, buttons, image, defaultResult)
					: MessageBox.Show(owner, message, caption, buttons, image, defaultResult);
			});
		}
	}
}
