using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using QuabeNix.Output;

namespace QuabeNix.DevEx
{
	/// <summary>The rows a <see cref="TableGrid"/> shows, printed as a table of its visible columns.</summary>
	sealed class TableGridPrintSource : IPrintSource
	{
		[NotNull]
		readonly TableGrid _grid;

		/// <summary>Creates the print source of a grid.</summary>
		public TableGridPrintSource([NotNull] TableGrid grid)
		{
			_grid = grid;
		}

		/// <inheritdoc />
		public string Title => _grid.PrintTitle;

		/// <inheritdoc />
		public FlowDocument CreateDocument()
		{
			var columns = _grid.Columns.Where(column => column.Visible).ToList();
			var table = new Table { CellSpacing = 0 };
			columns.ForEach(column => table.Columns.Add(new TableColumn { Width = new GridLength(double.IsNaN(column.Width) ? 100 : column.Width, GridUnitType.Star) }));
			var rows = new TableRowGroup();
			rows.Rows.Add(CreateRow(columns.Select(column => column.Header.AsString()), FontWeights.Bold));
			foreach (var handle in _grid.AllRowHandles)
			{
				rows.Rows.Add(CreateRow(columns.Select(column => _grid.GetCellDisplayText(handle, column)), FontWeights.Normal));
			}
			table.RowGroups.Add(rows);

			var document = new FlowDocument { FontFamily = new FontFamily("Segoe UI"), FontSize = 11 };
			document.Blocks.Add(new Paragraph(new Run(Title)) { FontSize = 16, FontWeight = FontWeights.Bold });
			document.Blocks.Add(table);
			return document;
		}

		/// <summary>Makes a row of a printed table: a cell for each text, in the font weight.</summary>
		[NotNull]
		internal static TableRow CreateRow([NotNull] IEnumerable<string> texts, FontWeight fontWeight)
		{
			var row = new TableRow { FontWeight = fontWeight };
			foreach (var text in texts)
			{
				row.Cells.Add(new TableCell(new Paragraph(new Run(text)))
				{
					Padding = new Thickness(2),
					BorderBrush = Brushes.Gray,
					BorderThickness = new Thickness(0, 0, 0, 0.5)
				});
			}
			return row;
		}
	}
}
