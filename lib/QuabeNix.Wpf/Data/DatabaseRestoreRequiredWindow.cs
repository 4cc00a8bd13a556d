using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Controls;

namespace QuabeNix.Data
{
	/// <summary>Tells that the database was made by a newer version of the program and offers its backups to restore.</summary>
	public sealed class DatabaseRestoreRequiredWindow : AADialog
	{
		[NotNull]
		readonly ListBox _backups = new ListBox { Height = 160, Margin = new Thickness(0, 8, 0, 0) };

		DatabaseRestoreRequiredWindow()
		{
			var database = DatabaseManager.Current;
			Title = "Restore the Database";
			Width = 520;
			SizeToContent = SizeToContent.Height;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;
			_backups.ItemsSource = database.BackupFileNames;
			var panel = new StackPanel { Margin = new Thickness(10) };
			panel.Children.Add(new TextBlock
			{
				Text = "{0} has version {1} of the database, made by a newer version of the program; this one knows version {2}. Install the newer version, or restore a backup:"
					.FormatWith(database.FileName, database.RequiredVersion, database.Schema.Version),
				TextWrapping = TextWrapping.Wrap
			});
			panel.Children.Add(_backups);
			Content = panel;
		}

		/// <inheritdoc/>
		protected override bool OnCanSaveDialog()
		{
			return _backups.SelectedItem != null;
		}

		/// <summary>Asks for a backup and restores it through <paramref name="restore"/>; returns whether a backup was restored.</summary>
		public static bool PromptForRestore([NotNull] Func<string, bool> restore)
		{
			var window = new DatabaseRestoreRequiredWindow();
			return window.ShowDialog() == true && restore((string)window._backups.SelectedItem);
		}
	}
}
