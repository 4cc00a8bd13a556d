using System.Windows;

namespace QuabeNix.Controls
{
	/// <summary>Helpers for windows.</summary>
	public static class WindowExtensions
	{
		/// <summary>Shows the window, restores it when minimized and brings it to the front with the focus.</summary>
		public static void FullyActivate([NotNull] this Window window)
		{
			window.Show();
			if (window.WindowState == WindowState.Minimized)
			{
				window.WindowState = WindowState.Normal;
			}
			window.Activate();
			window.Topmost = true;
			window.Topmost = false;
			window.Focus();
		}
	}
}
