using System.Windows.Documents;

namespace QuabeNix.Output
{
	/// <summary>Something that can be printed or exported: a titled document.</summary>
	public interface IPrintSource
	{
		/// <summary>The document's title: the name of its print job and the default name of its export file.</summary>
		[NotNull]
		string Title { get; }

		/// <summary>Creates the document as it is now.</summary>
		[NotNull]
		FlowDocument CreateDocument();
	}
}
