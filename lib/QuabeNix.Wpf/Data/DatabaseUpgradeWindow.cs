using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using QuabeNix.Controls;

namespace QuabeNix.Data
{
	/// <summary>Shown while the database gets the tables of the newer schema that this program needs.</summary>
	public sealed class DatabaseUpgradeWindow : AAWindow
	{
		DatabaseUpgradeWindow([NotNull] DatabaseManager database)
		{
			Title = "Upgrading the Database";
			Width = 440;
			SizeToContent = SizeToContent.Height;
			ResizeMode = ResizeMode.NoResize;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;
			Content = new TextBlock
			{
				Text = "Upgrading {0} from version {1} to {2}; a backup is made first.".FormatWith(database.FileName, database.RequiredVersion, database.Schema.Version),
				TextWrapping = TextWrapping.Wrap,
				Margin = new Thickness(10)
			};
		}

		/// <summary>Upgrades the database when it is older than the program needs; returns whether it did.</summary>
		public static bool DoUpdate()
		{
			var database = DatabaseManager.Current;
			if (!database.NeedsUpgrade)
			{
				return false;
			}
			var window = new DatabaseUpgradeWindow(database);
			window.Show();
			window.Dispatcher.Invoke(() => { }, DispatcherPriority.Background);
			try
			{
				database.Upgrade();
			}
			finally
			{
				window.Close();
			}
			return true;
		}
	}
}
