using System.Xml.Linq;

namespace QuabeNix.Data
{
	/// <summary>An item that can be written to an export file.</summary>
	public interface IExportable
	{
		/// <summary>Writes the item, with what it holds, as an element of an export file.</summary>
		[NotNull]
		XElement ToXml();
	}
}
