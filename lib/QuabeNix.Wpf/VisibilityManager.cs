using System.Windows;

namespace QuabeNix
{
	/// <summary>Shows or collapses an element through a yes/no value that can be bound (<see cref="IsVisibleProperty"/>).</summary>
	public static class VisibilityManager
	{
		/// <summary>Whether the element is shown (true) or collapsed (false).</summary>
		[NotNull]
		public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.RegisterAttached(
			"IsVisible", typeof(bool), typeof(VisibilityManager), new FrameworkPropertyMetadata(true, OnIsVisibleChanged));

		/// <summary>Whether the element is shown.</summary>
		public static bool GetIsVisible([NotNull] UIElement element)
		{
			return (bool)element.GetValue(IsVisibleProperty);
		}

		/// <summary>Shows or collapses the element.</summary>
		public static void SetIsVisible([NotNull] UIElement element, bool value)
		{
			element.SetValue(IsVisibleProperty, value);
		}

		static void OnIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UIElement element)
			{
				element.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
			}
		}
	}
}
