/*
 * A vendor page that opts out of printing by offering no print sources, and hands report
 * generation to its List element as its single child report provider.
 */
using QuabeNix.Output;

namespace QuabeNix.QuaneVik.Library
{
	[UsedImplicitly]
	[PageControl(typeof (LibraryPackageVendorViewModel))]
	public partial class VendorPage : IReportSourceProvider
	{
		public VendorPage()
		{
			InitializeComponent();
		}

		bool IPrintSourceProviderBase.CanPrint => false;
		System.Collections.Generic.IEnumerable<IPrintSource> IPrintSourceProviderBase.PrintSources => General.PrintableControl.EmptyPrintSources;
		System.Collections.Generic.IEnumerable<IReportSourceProvider> IReportSourceProvider.ChildProviders => new IReportSourceProvider[] { List };
	}
}
