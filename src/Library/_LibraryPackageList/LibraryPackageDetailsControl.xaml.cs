/*
 * Code-behind for the package details control; it only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Editors;

namespace QuabeNix.QuaneVik.Library {

   public partial class LibraryPackageDetailsControl  {
      public LibraryPackageDetailsControl()
      {
         InitializeComponent();
      }
   }
}
