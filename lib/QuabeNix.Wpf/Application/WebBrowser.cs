using System;
using System.Diagnostics;

namespace QuabeNix.Application
{
	/// <summary>Opens pages in the user's web browser.</summary>
	public static class WebBrowser
	{
		/// <summary>Opens a web search for the text.</summary>
		public static void OpenSearch([NotNull] string text)
		{
			Open("https://www.google.com/search?q=" + Uri.EscapeDataString(text));
		}

		/// <summary>Opens the address.</summary>
		internal static void Open([NotNull] string url)
		{
			Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
		}
	}
}
