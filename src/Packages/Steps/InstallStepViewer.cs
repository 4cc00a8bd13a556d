namespace QuabeNix.QuaneVik.Packages.Steps {
    using System.Windows;

    using QuabeNix.Controls;

    /// <summary>
    ///     <para>Interaction logic for InstallStepViewer.xaml.</para>
    /// </summary>
    internal sealed partial class InstallStepViewer : AAUserControl {
        ///<summary>
        ///    <para>Initializes a new instance of <see cref="InstallStepViewer"/>.</para>
        ///</summary>
        public InstallStepViewer() {
            // Builds the content from the markup; named elements stay null until this call
            // returns.
            InitializeComponent();
        }
    }
}
