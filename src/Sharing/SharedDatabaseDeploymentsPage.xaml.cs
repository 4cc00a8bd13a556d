/*
 * Page registered through PageControl for SharedDatabaseDeploymentsViewModel. It reports that it
 * cannot print and offers no print sources. Report output goes to its List control, which is its
 * single child provider.
 */
using System.Collections.Generic;
using QuabeNix.Controls;
using QuabeNix.General;
using QuabeNix.Output;
using QuabeNix.QuaneVik.Deployments;

namespace QuabeNix.QuaneVik.Sharing
{
  [PageControl(typeof(SharedDatabaseDeploymentsViewModel))]
  public partial class SharedDatabaseDeploymentsPage : IReportSourceProvider
  {
    #region Constructors

    public SharedDatabaseDeploymentsPage()
    {
      InitializeComponent();
    }

    #endregion

    #region Implemented Interfaces

    #region IReportSourceProvider

    IEnumerable<IReportSourceProvider> IReportSourceProvider.ChildProviders
    {
      get
      {
        return new[] {List};
      }
    }

    bool IPrintSourceProviderBase.CanPrint
    {
      get
      {
        return false;
      }
    }

    IEnumerable<IPrintSource> IPrintSourceProviderBase.PrintSources
    {
      get
      {
        return PrintableControl.EmptyPrintSources;
      }
    }

    #endregion

    #endregion
  }
}
