/*
 * Loads the XAML of the editor registered for logoff steps.
 */
using System.Windows.Controls;

namespace QuabeNix.QuaneVik.Packages.Steps {
    public partial class LogoffStepEditor
        : UserControl
    {
        public LogoffStepEditor() {
            InitializeComponent();
        }
    }
}
