using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace QuabeNix.Reports
{
	/// <summary>A report: a title and tables made from the data as it is when they are asked for, printed or written to a file.</summary>
	public abstract class Report
	{
		/// <summary>The report's title.</summary>
		[NotNull]
		public abstract string Title { get; }

		/// <summary>Makes the report's tables from the data as it is now.</summary>
		[NotNull]
		public abstract IEnumerable<ReportTable> CreateTables();

		/// <summary>Writes the report to the stream in the format, as UTF-8 text.</summary>
		public void Write([NotNull] Stream stream, OutputFileFormat format)
		{
			var text = new StringBuilder();
			var tables = CreateTables().ToList();
			switch (format)
			{
				case OutputFileFormat.Html:
					text.Append("<html><body><h1>").Append(WebUtility.HtmlEncode(Title)).AppendLine("</h1>");
					foreach (var table in tables)
					{
						text.Append("<h2>").Append(WebUtility.HtmlEncode(table.Title)).AppendLine("</h2><table border=\"1\">");
						text.AppendLine(HtmlRow("th", table.Columns));
						table.Rows.ForEach(row => text.AppendLine(HtmlRow("td", row)));
						text.AppendLine("</table>");
					}
					text.AppendLine("</body></html>");
					break;
				case OutputFileFormat.Csv:
					foreach (var table in tables)
					{
						text.AppendLine(CsvRow(new[] { table.Title }));
						text.AppendLine(CsvRow(table.Columns));
						table.Rows.ForEach(row => text.AppendLine(CsvRow(row)));
					}
					break;
				default:
					text.AppendLine(Title);
					foreach (var table in tables)
					{
						text.AppendLine().AppendLine(table.Title).AppendLine(string.Join("\t", table.Columns));
						table.Rows.ForEach(row => text.AppendLine(string.Join("\t", row)));
					}
					break;
			}
			var bytes = Encoding.UTF8.GetBytes(text.ToString());
			stream.Write(bytes, 0, bytes.Length);
		}

		[NotNull]
		static string HtmlRow([NotNull] string cellTag, [NotNull] IEnumerable<string> cells)
		{
			return "<tr>" + string.Concat(cells.Select(cell => "<" + cellTag + ">" + WebUtility.HtmlEncode(cell) + "</" + cellTag + ">")) + "</tr>";
		}

		[NotNull]
		static string CsvRow([NotNull] IEnumerable<string> cells)
		{
			return string.Join(",", cells.Select(cell => cell.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? cell : "\"" + cell.Replace("\"", "\"\"", StringComparison.Ordinal) + "\""));
		}
	}
}
