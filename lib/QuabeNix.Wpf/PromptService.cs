using System;
using System.Windows;

namespace QuabeNix
{
	/// <summary>The prompts of the program, as a service object.</summary>
	public sealed class PromptService
	{
		PromptService()
		{
		}

		/// <summary>The program's prompt service.</summary>
		[NotNull]
		public static PromptService Current { get; } = new PromptService();

		/// <summary>Shows a message with a title and an OK button, owned by the window (the active one when null).</summary>
		public void PromptOK([NotNull] string title, [NotNull] string message, MessageBoxImage image, [CanBeNull] Window owner)
		{
			owner ??= System.Windows.Application.Current?.GetActiveWindow();
			if (owner == null)
			{
				MessageBox.Show(message, title, MessageBoxButton.OK, image);
			}
			else
			{
				MessageBox.Show(owner, message, title, MessageBoxButton.OK, image);
			}
		}

		/// <summary>Shows the exception's message as a warning.</summary>
		public void Warning([NotNull] Exception exception)
		{
			Prompt.Warning(exception);
		}
	}
}
