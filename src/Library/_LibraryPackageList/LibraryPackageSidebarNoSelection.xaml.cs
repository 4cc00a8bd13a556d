/*
 * Code-behind for the sidebar shown when nothing is selected; it only loads its XAML.
 */
using QuabeNix.DevEx;
using QuabeNix.QuaneVik;
using System.Windows;
using Window = System.Windows.Window;

namespace QuabeNix.QuaneVik.Library {
   public partial class LibraryPackageSidebarNoSelection  {
      public LibraryPackageSidebarNoSelection()
      {
         InitializeComponent();
      }
   }
}
