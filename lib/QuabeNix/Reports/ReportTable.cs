using System.Collections.Generic;

namespace QuabeNix.Reports
{
	/// <summary>A titled table of a report: its column headers and its rows of texts.</summary>
	public sealed class ReportTable
	{
		/// <summary>Creates an empty table with the title and column headers.</summary>
		public ReportTable([NotNull] string title, [NotNull] params string[] columns)
		{
			Title = title;
			Columns = columns;
		}

		/// <summary>The table's title.</summary>
		[NotNull]
		public string Title { get; }

		/// <summary>The column headers.</summary>
		[NotNull]
		public string[] Columns { get; }

		/// <summary>The rows, each with a text per column.</summary>
		[NotNull]
		public List<string[]> Rows { get; } = new List<string[]>();

		/// <summary>Adds a row of values, shown as their text.</summary>
		public void AddRow([NotNull] params object[] values)
		{
			Rows.Add(System.Array.ConvertAll(values, value => value.AsString()));
		}
	}
}
