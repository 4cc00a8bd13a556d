/*
 * Code-behind for the sidebar's packages section; it only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace QuabeNix.QuaneVik.Library
{
   public partial class LibraryPackagesSidebarPackagesSection
   {
      public LibraryPackagesSidebarPackagesSection()
      {
         InitializeComponent();
      }
   }
}
