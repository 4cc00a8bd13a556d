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

		/// <summary>Shows the window as a dialog of the owner (when given) and tells whether it was closed with a true result.</summary>
		public static bool ShowDialog([NotNull] this Window window, [CanBeNull] Window owner)
		{
			if (owner != null && owner != window && owner.IsVisible)
			{
				window.Owner = owner;
			}
			return window.ShowDialog() == true;
		}
	}
}
