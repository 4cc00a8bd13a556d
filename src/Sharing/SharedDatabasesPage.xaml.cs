/*
 * Page registered through PageControl for SharedDatabasesViewModel; it only builds its XAML
 * content.
 */
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Sharing
{
  [PageControl(typeof(SharedDatabasesViewModel))]
  public partial class SharedDatabasesPage
  {
    #region Constructors

    public SharedDatabasesPage()
    {
      InitializeComponent();
    }

    #endregion
  }
}
