/*
 * Code-behind for the package library updates link; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace QuabeNix.QuaneVik.Library
{
   public partial class PackageLibraryUpdatesLink
   {
      public PackageLibraryUpdatesLink()
      {
         InitializeComponent();
      }
   }
}
