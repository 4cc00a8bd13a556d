using System.Windows.Markup;
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Library
{
    /// <summary>
    /// Interaction logic for LibraryWarningControl.xaml
    /// </summary>
    public partial class LibraryWarningControl : AAUserControl
    {
        /// <summary>
        /// Loads the XAML content; everything shown is defined there.
        /// </summary>
        public LibraryWarningControl()
        {
            InitializeComponent();
        }
    }
}
