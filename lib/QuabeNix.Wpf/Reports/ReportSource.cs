using System.Windows;

namespace QuabeNix.Reports
{
	/// <summary>What a part of a window prints: a report of the items it shows, under a title.</summary>
	public abstract class ReportSource
	{
		/// <summary>Holds the part of the window, its report and the report's title.</summary>
		protected ReportSource([NotNull] UIElement owner, [NotNull] Report report, [NotNull] string title)
		{
			Owner = owner;
			Report = report;
			Title = title;
		}

		/// <summary>The part of the window that prints.</summary>
		[NotNull]
		public UIElement Owner { get; }

		/// <summary>The report printed.</summary>
		[NotNull]
		public Report Report { get; }

		/// <summary>The print job's name and the export file's default name.</summary>
		[NotNull]
		public string Title { get; }
	}
}
