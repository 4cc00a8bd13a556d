/*
 * Panel with a NeedsPro31 flag and a link that opens a documentation redirect. The flag is a plain
 * dependency property, false by default and with no change callback, so setting it runs no code
 * here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Controls;
using DevExpress.Xpf.Editors;
using QuabeNix.Application;

namespace QuabeNix.QuaneVik.Preferences {
    public partial class InventoryRequired
        : UserControl
    {
        [NotNull]
        public static readonly DependencyProperty NeedsPro31Property
            = DependencyProperty.Register( "NeedsPro31",
                                           typeof( Boolean ),
                                           typeof( InventoryRequired ),
                                           new FrameworkPropertyMetadata( false, null ) );
        #region Properties
        public Boolean NeedsPro31
        {
            get { return (Boolean) GetValue( NeedsPro31Property ); }
            set { SetValue( NeedsPro31Property, value ); }
        }
        #endregion

        public InventoryRequired() {
            InitializeComponent();
        }
        private void InventoryLink_Click( object sender,
                                          RoutedEventArgs e ) {
            // Opens the redirect for the fixed key, passing null as the second argument.
            Documentation.OpenRedirect("productinfo-pdqinventory",null);
        }
    }
}
