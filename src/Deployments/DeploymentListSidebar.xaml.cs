/*
 * Code-behind only loads the XAML layout of the deployment list sidebar.
 */
namespace QuabeNix.QuaneVik.Deployments
{
	using System.Windows.Controls;

    public partial class DeploymentListSidebar : UserControl
	{
		public DeploymentListSidebar()
		{
			InitializeComponent();
		}
	}
}
