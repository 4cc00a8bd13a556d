/*
 * Code-behind only loads the XAML layout of the deployment status bar.
 */
namespace QuabeNix.QuaneVik.Deployments
{
    using QuabeNix.Controls;

    internal sealed partial class DeploymentStatusBar : AAUserControl
    {
        public DeploymentStatusBar()
        {
            InitializeComponent();
        }
    }
}
