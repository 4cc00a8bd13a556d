using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using QuabeNix.DevEx;
using QuabeNix.Output;

namespace QuabeNix.Reports
{
	/// <summary>A report source as printed: its report's tables are made anew for each document, from the data as it is then.</summary>
	public abstract class ReportSourceViewModel : IPrintSource, IDisposable
	{
		[CanBeNull]
		List<ReportTable> _tables;

		/// <summary>Prints the source.</summary>
		protected ReportSourceViewModel([NotNull] ReportSource source)
		{
			Source = source;
		}

		/// <summary>What is printed.</summary>
		[NotNull]
		public ReportSource Source { get; }

		/// <inheritdoc />
		public string Title => Source.Title;

		/// <summary>The report as a document: its title, then each table under its own.</summary>
		public FlowDocument CreateDocument()
		{
			_tables = Source.Report.CreateTables().ToList();
			var document = new FlowDocument { FontFamily = new FontFamily("Segoe UI"), FontSize = 11 };
			document.Blocks.Add(new Paragraph(new Run(Source.Report.Title)) { FontSize = 16, FontWeight = FontWeights.Bold });
			foreach (var table in _tables)
			{
				document.Blocks.Add(new Paragraph(new Run(table.Title)) { FontSize = 13, FontWeight = FontWeights.Bold });
				var rows = new TableRowGroup();
				rows.Rows.Add(TableGridPrintSource.CreateRow(table.Columns, FontWeights.Bold));
				table.Rows.ForEach(row => rows.Rows.Add(TableGridPrintSource.CreateRow(row, FontWeights.Normal)));
				var flowTable = new Table { CellSpacing = 0 };
				flowTable.RowGroups.Add(rows);
				document.Blocks.Add(flowTable);
			}
			return document;
		}

		/// <summary>Forgets the tables made, so that they are not printed again.</summary>
		public void Dispose()
		{
			_tables = null;
		}
	}
}
