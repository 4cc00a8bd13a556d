using System.Windows;
using System.Windows.Controls;
using QuabeNix.Controls;
using QuabeNix.Data.SQLite;

namespace QuabeNix.Data
{
	/// <summary>Tells that the database could not be opened or upgraded, and why.</summary>
	public sealed class DatabaseAccessFailedWindow : AAWindow
	{
		DatabaseAccessFailedWindow([NotNull] SqliteException exception)
		{
			Title = "Database Access Failed";
			Width = 480;
			SizeToContent = SizeToContent.Height;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;
			var close = new Button { Content = "Close", IsCancel = true, MinWidth = 75, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0) };
			var panel = new StackPanel { Margin = new Thickness(10) };
			panel.Children.Add(new TextBlock
			{
				Text = "The database {0} can't be used (SQLite error {1}):\n{2}".FormatWith(DatabaseSettings.Current.FileName, exception.SqliteErrorCode, exception.Message),
				TextWrapping = TextWrapping.Wrap
			});
			panel.Children.Add(close);
			Content = panel;
		}

		/// <summary>Shows the failure until the user closes the window.</summary>
		public static void Open([NotNull] SqliteException exception)
		{
			new DatabaseAccessFailedWindow(exception).ShowDialog();
		}
	}
}
