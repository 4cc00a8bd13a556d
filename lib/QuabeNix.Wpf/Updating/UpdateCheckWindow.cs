using System.Windows;
using System.Windows.Controls;
using QuabeNix.Controls;

namespace QuabeNix.Updating
{
	/// <summary>Checks for a newer version of the program when shown, and shows the check's state (see <see cref="UpdateCheckLink"/>) until the user closes it.</summary>
	public sealed class UpdateCheckWindow : AAWindow
	{
		/// <summary>Creates the window; it starts a check when loaded.</summary>
		public UpdateCheckWindow()
		{
			Title = "Check for Updates";
			Width = 360;
			SizeToContent = SizeToContent.Height;
			ResizeMode = ResizeMode.NoResize;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;
			var close = new Button { Content = "Close", IsCancel = true, MinWidth = 75, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0) };
			close.Click += (sender, e) => Close();
			var panel = new StackPanel { Margin = new Thickness(10) };
			panel.Children.Add(new UpdateCheckLink());
			panel.Children.Add(close);
			Content = panel;
			Loaded += (sender, e) => UpdateChecker.Current.Start();
		}
	}
}
