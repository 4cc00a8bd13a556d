namespace QuabeNix.QuaneVik.Packages.Steps {
    using System.Windows;

    using QuabeNix.Controls;

    /// <summary>
    ///     <para>Interaction logic for InstallFileDetails.xaml.</para>
    /// </summary>
    internal sealed partial class InstallFileDetails : AAUserControl {
        ///<summary>
        ///    <para>Initializes a new instance of <see cref="InstallFileDetails"/>.</para>
        ///</summary>
        public InstallFileDetails() {
            // Builds the content from the markup; named elements stay null until this call
            // returns.
            InitializeComponent();
        }
    }
}
