/*
 * Page registered through PageControl for SharedDatabaseViewModel; it only builds its XAML
 * content.
 */
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Sharing
{
  [PageControl(typeof(SharedDatabaseViewModel))]
  public partial class SharedDatabasePage
  {
    #region Constructors

    public SharedDatabasePage()
    {
      InitializeComponent();
    }

    #endregion
  }
}
