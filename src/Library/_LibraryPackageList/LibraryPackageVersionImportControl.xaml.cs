/*
 * Code-behind for the version import control; it only loads XAML.
 */
namespace QuabeNix.QuaneVik.Library {

   public partial class LibraryPackageVersionImportControl  {
      public LibraryPackageVersionImportControl()
      {
         InitializeComponent();
      }
   }
}
