using System;

namespace QuabeNix
{
	/// <summary>Shows a message or an exception through <see cref="Prompt"/>.</summary>
	public static class PromptExtensions
	{
		/// <summary>Shows the exception's message as a warning.</summary>
		public static void Warning([NotNull] this Exception exception)
		{
			Prompt.Warning(exception);
		}

		/// <summary>Shows the text as a warning.</summary>
		public static void Warning([NotNull] this string message)
		{
			Prompt.Warning(message);
		}

		/// <summary>Shows the text as information.</summary>
		public static void Notify([NotNull] this string message)
		{
			Prompt.Notify(message);
		}
	}
}
