/*
 * Code-behind only loads the XAML layout of the sidebar's details section.
 */
namespace QuabeNix.QuaneVik.Deployments
{
	using System.Windows.Controls;
	using QuabeNix.Controls;

	public partial class DeploymentListSidebarDetailsSection : AAUserControl
	{
		public DeploymentListSidebarDetailsSection()
		{
			InitializeComponent();
		}
	}
}
