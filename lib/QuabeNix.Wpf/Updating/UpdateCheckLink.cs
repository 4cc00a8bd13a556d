using System;
using System.Windows.Controls;
using System.Windows.Documents;

namespace QuabeNix.Updating
{
	/// <summary>
	/// The update check in the status bar: "Checking for updates...", a link to the download of a newer version, "Up to date",
	/// or, before a check or after a failed one (the reason in the tooltip), a link that checks.
	/// </summary>
	public sealed class UpdateCheckLink : TextBlock
	{
		/// <summary>Shows the state of the program's update check and follows it.</summary>
		public UpdateCheckLink()
		{
			Refresh();
			UpdateChecker.Current.PropertyChanged.Subscribe((sender, e) => Dispatcher.SafeInvoke(Refresh));
		}

		void Refresh()
		{
			var checker = UpdateChecker.Current;
			Inlines.Clear();
			ToolTip = checker.Error;
			if (checker.IsChecking)
			{
				Inlines.Add("Checking for updates...");
			}
			else if (checker.IsUpdateAvailable)
			{
				Inlines.Add(NewLink("Version " + checker.NewestVersion + " is available", UpdateDownloadWindow.Open));
			}
			else if (checker.Error != null || checker.NewestVersion == null)
			{
				Inlines.Add(NewLink("Check for updates", checker.Start));
			}
			else
			{
				Inlines.Add("Up to date");
			}
		}

		[NotNull]
		static Hyperlink NewLink([NotNull] string text, [NotNull] Action action)
		{
			var link = new Hyperlink(new Run(text));
			link.Click += (sender, e) => action();
			return link;
		}
	}
}
