using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace QuabeNix
{
	/// <summary>Covers a page with a "Loading..." notice while the page is being made.</summary>
	public class LoadingPageControl : ContentControl
	{
		/// <summary>Makes the notice.</summary>
		public LoadingPageControl()
		{
			Background = SystemColors.WindowBrush;
			HorizontalContentAlignment = HorizontalAlignment.Center;
			VerticalContentAlignment = VerticalAlignment.Center;
			Content = new TextBlock { Text = "Loading...", FontSize = 16, Foreground = Brushes.Gray };
		}
	}
}
