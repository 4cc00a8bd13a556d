/*
 * Code-behind for the package sidebar; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace QuabeNix.QuaneVik.Library {

   public partial class LibraryPackageSidebar  {
      public LibraryPackageSidebar()
      {
         InitializeComponent();
      }
   }
}
