/*
 * Shows a download entry for a package import. Its view button opens the imported package's node
 * in the main window and brings that window to the front. The button does nothing while there is
 * no data context or no package.
 */
using System.Windows;
using System.Windows.Input;

namespace QuabeNix.QuaneVik.Library
{
  /// <summary>
  /// Interaction logic for PackageDownloadControl.xaml
  /// </summary>
  [Download.DownloadControl(typeof(ImportPackageViewModel))]
  sealed partial class PackageDownloadControl
  {
    public PackageDownloadControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Hides the base DataContext with a typed view; it is null when the context is not an
    /// ImportPackageViewModel.
    /// </summary>
    new ImportPackageViewModel DataContext
    {
      get { return base.DataContext as ImportPackageViewModel; }
    }

    void ViewPackage_Click(object sender, RoutedEventArgs e)
    {
      if ( DataContext != null && DataContext.Package != null )
      {
        NavigationCommands.GoToPage.Execute(DataContext.Package.Node, App.MainWindow);
        App.MainWindow.Activate();
      }
    }
  }
}
