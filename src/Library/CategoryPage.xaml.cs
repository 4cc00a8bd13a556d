/*
 * Category page that offers nothing to print itself and hands reporting to its List control, which
 * is its only child provider.
 */
using System.Collections.Generic;
using QuabeNix.Output;

namespace QuabeNix.QuaneVik.Library
{
    [PageControl(typeof(LibraryPackageCategoryViewModel))]
    [UsedImplicitly]
    public partial class CategoryPage : IReportSourceProvider
    {
        public CategoryPage()
        {
            InitializeComponent();
        }

        #region IPrintSourceProviderBase
        bool IPrintSourceProviderBase.CanPrint
        {
            get
            {
                return false;
            }
        }

        IEnumerable<IPrintSource> IPrintSourceProviderBase.PrintSources
        {
            get { return General.PrintableControl.EmptyPrintSources; }
        }
        #endregion

        IEnumerable<IReportSourceProvider> IReportSourceProvider.ChildProviders
        {
            // The List control is the only source used for reports.
            get { return new[] { List }; }
        }
    }
}
