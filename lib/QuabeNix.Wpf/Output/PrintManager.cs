using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace QuabeNix.Output
{
	/// <summary>Prints what the shown parts of a window can print.</summary>
	public static class PrintManager
	{
		/// <summary>
		/// Makes the Print command of a window that is an <see cref="IReportSourceProvider"/> print, after one print dialog,
		/// the print sources of every provider in it (itself and its child providers, at any depth) that can print.
		/// </summary>
		public static void EnableReportPrinting([NotNull] Window window)
		{
			var root = Assert.NotNull(window as IReportSourceProvider);
			window.CommandBindings.Add(new CommandBinding(ApplicationCommands.Print, (sender, e) => Print(root), (sender, e) =>
			{
				e.CanExecute = CanPrint(root);
				e.Handled = true;
			}));
		}

		static bool CanPrint([NotNull] IReportSourceProvider provider)
		{
			return provider.CanPrint || provider.ChildProviders.Where(child => child != null).Any(CanPrint);
		}

		[NotNull]
		static IEnumerable<IPrintSource> GetPrintSources([NotNull] IReportSourceProvider provider)
		{
			var own = provider.CanPrint ? provider.PrintSources : Enumerable.Empty<IPrintSource>();
			return own.Concat(provider.ChildProviders.Where(child => child != null).SelectMany(GetPrintSources));
		}

		static void Print([NotNull] IReportSourceProvider root)
		{
			var sources = GetPrintSources(root).ToList();
			var dialog = new PrintDialog();
			if (sources.Count == 0 || dialog.ShowDialog() != true)
			{
				return;
			}

			try
			{
				foreach (var source in sources)
				{
					var document = source.CreateDocument();
					OutputManager.Current.SetPageLayout(document, new Size(dialog.PrintableAreaWidth, dialog.PrintableAreaHeight));
					dialog.PrintDocument(((IDocumentPaginatorSource)document).DocumentPaginator, source.Title);
				}
			}
			catch (Exception exception)
			{
				Prompt.Warning(exception);
			}
		}
	}
}
