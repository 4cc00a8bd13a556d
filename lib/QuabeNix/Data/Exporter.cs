using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace QuabeNix.Data
{
	/// <summary>Writes items to the export form that the importer reads back: an Export element naming the program, holding one element per item.</summary>
	public static class Exporter
	{
		/// <summary>The name of an export's root element.</summary>
		[NotNull]
		public const string RootName = "Export";

		/// <summary>Writes the items as an export of the program.</summary>
		[NotNull]
		public static XElement Export([NotNull] AppInfo appInfo, [NotNull] IEnumerable<IExportable> items)
		{
			return new XElement(RootName,
				new XAttribute("ProductCode", appInfo.ProductCode),
				new XAttribute("Version", appInfo.VersionText),
				items.Select(item => item.ToXml()).ToList());
		}

		/// <summary>Writes the items as an export of the program.</summary>
		[NotNull]
		public static XElement Export([NotNull] AppInfo appInfo, [NotNull] params IExportable[] items)
		{
			return Export(appInfo, (IEnumerable<IExportable>)items);
		}

		/// <summary>Tells whether the element is an export written by the program of the product code.</summary>
		public static bool IsExport([NotNull] XElement xml, [NotNull] string productCode)
		{
			return xml.Name == RootName && ((string)xml.Attribute("ProductCode")).EqualsIgnoreCase(productCode);
		}
	}
}
