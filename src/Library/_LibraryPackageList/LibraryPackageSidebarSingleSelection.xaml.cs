/*
 * Code-behind for the single-selection sidebar; it only loads its XAML.
 */
using System.Windows.Controls;

namespace QuabeNix.QuaneVik.Library {

   public partial class LibraryPackageSidebarSingleSelection  {
      public LibraryPackageSidebarSingleSelection()
      {
         InitializeComponent();
      }
   }
}
