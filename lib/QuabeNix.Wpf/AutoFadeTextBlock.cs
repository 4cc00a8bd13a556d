using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace QuabeNix
{
	/// <summary>A text that, when shown, stays a few seconds and then fades away.</summary>
	public class AutoFadeTextBlock : TextBlock
	{
		/// <summary>Makes the text, collapsed until shown.</summary>
		public AutoFadeTextBlock()
		{
			Visibility = Visibility.Collapsed;
		}

		/// <summary>Shows the text, then fades it away.</summary>
		public void Show()
		{
			Visibility = Visibility.Visible;
			var fade = new DoubleAnimation(1, 0, TimeSpan.FromSeconds(1)) { BeginTime = TimeSpan.FromSeconds(3) };
			fade.Completed += (sender, e) =>
			{
				if (Opacity == 0)
				{
					Visibility = Visibility.Collapsed;
				}
			};
			BeginAnimation(OpacityProperty, fade);
		}
	}
}
