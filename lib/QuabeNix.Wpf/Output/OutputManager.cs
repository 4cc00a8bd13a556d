using System;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;
using QuabeNix.Controls;
using QuabeNix.Dialogs;

namespace QuabeNix.Output
{
	/// <summary>
	/// The page margins of printed and exported documents, the titles and exportability of elements, and the export of an element:
	/// the file types it offers (<see cref="GetExportFileTypesEvent"/>) and the writing of the file chosen (<see cref="ExportFileEvent"/>).
	/// </summary>
	public sealed class OutputManager : DependencyObject
	{
		/// <summary>Identifies the top page margin, in hundredths of an inch.</summary>
		[NotNull]
		public static readonly DependencyProperty MarginTopProperty = RegisterMargin("MarginTop");

		/// <summary>Identifies the bottom page margin, in hundredths of an inch.</summary>
		[NotNull]
		public static readonly DependencyProperty MarginBottomProperty = RegisterMargin("MarginBottom");

		/// <summary>Identifies the left page margin, in hundredths of an inch.</summary>
		[NotNull]
		public static readonly DependencyProperty MarginLeftProperty = RegisterMargin("MarginLeft");

		/// <summary>Identifies the right page margin, in hundredths of an inch.</summary>
		[NotNull]
		public static readonly DependencyProperty MarginRightProperty = RegisterMargin("MarginRight");

		/// <summary>Identifies the text printed above each document.</summary>
		[NotNull]
		public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(string), typeof(OutputManager));

		/// <summary>Identifies the text printed below each document.</summary>
		[NotNull]
		public static readonly DependencyProperty FooterProperty = DependencyProperty.Register("Footer", typeof(string), typeof(OutputManager));

		/// <summary>Identifies the attached title of what an element prints or exports.</summary>
		[NotNull]
		public static readonly DependencyProperty TitleProperty = DependencyProperty.RegisterAttached(
			"Title", typeof(string), typeof(OutputManager), new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the attached flag telling whether an element (a grid or its view) can be exported; it can by default.</summary>
		[NotNull]
		public static readonly DependencyProperty IsExportableProperty = DependencyProperty.RegisterAttached(
			"IsExportable", typeof(bool), typeof(OutputManager), new FrameworkPropertyMetadata(true));

		/// <summary>Raised on an element being exported to gather the types of file offered.</summary>
		[NotNull]
		public static readonly RoutedEvent GetExportFileTypesEvent = EventManager.RegisterRoutedEvent(
			"GetExportFileTypes", RoutingStrategy.Bubble, typeof(EventHandler<GetExportFileTypesEventArgs>), typeof(OutputManager));

		/// <summary>Raised on an element being exported once the file is chosen.</summary>
		[NotNull]
		public static readonly RoutedEvent ExportFileEvent = EventManager.RegisterRoutedEvent(
			"ExportFile", RoutingStrategy.Bubble, typeof(EventHandler<ExportFileEventArgs>), typeof(OutputManager));

		[NotNull]
		static readonly DialogFileType _richTextFileType = new DialogFileType("Rich Text", "rtf");

		[NotNull]
		static readonly DialogFileType _textFileType = new DialogFileType("Text", "txt");

		[NotNull]
		static readonly DialogFileType _xpsFileType = new DialogFileType("XPS Document", "xps");

		OutputManager()
		{
		}

		/// <summary>The output settings of the program.</summary>
		[NotNull]
		public static OutputManager Current { get; } = new OutputManager();

		/// <summary>Sets the title of what the element prints or exports.</summary>
		public static void SetTitle([NotNull] DependencyObject element, [CanBeNull] string value)
		{
			element.SetValue(TitleProperty, value);
		}

		/// <summary>The title of what the element prints or exports, or null.</summary>
		[CanBeNull]
		public static string GetTitle([NotNull] DependencyObject element)
		{
			return (string)element.GetValue(TitleProperty);
		}

		/// <summary>Sets whether the element can be exported.</summary>
		public static void SetIsExportable([NotNull] DependencyObject element, bool value)
		{
			element.SetValue(IsExportableProperty, value);
		}

		/// <summary>Whether the element can be exported.</summary>
		public static bool GetIsExportable([NotNull] DependencyObject element)
		{
			return (bool)element.GetValue(IsExportableProperty);
		}

		/// <summary>Adds a handler offering types of file when the element is exported.</summary>
		public static void AddGetExportFileTypesHandler([NotNull] UIElement element, [NotNull] EventHandler<GetExportFileTypesEventArgs> handler)
		{
			element.AddHandler(GetExportFileTypesEvent, handler);
		}

		/// <summary>Adds a handler writing the file chosen when the element is exported.</summary>
		public static void AddExportFileHandler([NotNull] UIElement element, [NotNull] EventHandler<ExportFileEventArgs> handler)
		{
			element.AddHandler(ExportFileEvent, handler);
		}

		/// <summary>
		/// Exports an element: offers the types of file its handlers give (or, when none handles <see cref="GetExportFileTypesEvent"/>,
		/// the document of <paramref name="source"/> as rich text, text or XPS), asks for the file, and writes it.
		/// </summary>
		internal static void Export([NotNull] UIElement element, [NotNull] IPrintSource source)
		{
			var types = new GetExportFileTypesEventArgs();
			element.RaiseEvent(types);
			if (!types.Handled)
			{
				types.FileTypes.Add(_richTextFileType);
				types.FileTypes.Add(_textFileType);
				types.FileTypes.Add(_xpsFileType);
			}

			string fileName;
			DialogFileType fileType;
			using (var settings = new UISettings(element.GetType()))
			{
				var dialog = new SaveDialog(settings, "Export");
				dialog.FileTypes.AddRange(types.FileTypes);
				fileName = dialog.SelectFile(source.Title, null);
				fileType = dialog.SelectedFileType;
			}
			if (fileName == null || fileType == null)
			{
				return;
			}

			element.RaiseEvent(new ExportFileEventArgs(fileType, fileName));
			if (fileType == _xpsFileType)
			{
				var document = source.CreateDocument();
				Current.SetPageLayout(document, new Size(8.5 * 96, 11 * 96));
				File.Delete(fileName);
				using (var xps = new XpsDocument(fileName, FileAccess.ReadWrite))
				{
					XpsDocument.CreateXpsDocumentWriter(xps).Write(((IDocumentPaginatorSource)document).DocumentPaginator);
				}
			}
			else if (fileType == _richTextFileType || fileType == _textFileType)
			{
				var document = source.CreateDocument();
				using (var stream = File.Create(fileName))
				{
					new TextRange(document.ContentStart, document.ContentEnd).Save(stream, fileType == _richTextFileType ? DataFormats.Rtf : DataFormats.Text);
				}
			}
		}

		/// <summary>Lays the document out in one column on pages of the size, within the page margins, with the header above and the footer below.</summary>
		internal void SetPageLayout([NotNull] FlowDocument document, Size pageSize)
		{
			document.PageWidth = pageSize.Width;
			document.PageHeight = pageSize.Height;
			document.PagePadding = new Thickness(Margin(MarginLeftProperty), Margin(MarginTopProperty), Margin(MarginRightProperty), Margin(MarginBottomProperty));
			document.ColumnWidth = pageSize.Width;
			var header = (string)GetValue(HeaderProperty);
			if (header.IsNotEmpty() && document.Blocks.FirstBlock != null)
			{
				document.Blocks.InsertBefore(document.Blocks.FirstBlock, new Paragraph(new Run(header)));
			}
			var footer = (string)GetValue(FooterProperty);
			if (footer.IsNotEmpty())
			{
				document.Blocks.Add(new Paragraph(new Run(footer)));
			}
		}

		[NotNull]
		static DependencyProperty RegisterMargin([NotNull] string name)
		{
			return DependencyProperty.Register(name, typeof(double), typeof(OutputManager), new FrameworkPropertyMetadata(50.0));
		}

		/// <summary>A margin in device-independent pixels.</summary>
		double Margin([NotNull] DependencyProperty property)
		{
			return (double)GetValue(property) * 96 / 100;
		}
	}
}
