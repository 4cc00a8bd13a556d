using System.Windows;

namespace QuabeNix.Controls
{
	/// <summary>Helpers for the program's windows and controls.</summary>
	public static class ControlExtensions
	{
		/// <summary>Opens the settings the user left in windows or controls of the element's type.</summary>
		[NotNull]
		public static UISettings Settings([NotNull] this FrameworkElement element)
		{
			return new UISettings(element.GetType());
		}

		/// <summary>The window the element is in, or null.</summary>
		[CanBeNull]
		public static Window GetWindow([NotNull] this DependencyObject element)
		{
			return Window.GetWindow(element);
		}
	}
}
