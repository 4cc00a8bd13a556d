namespace QuabeNix.QuaneVik.Deployments
{
    using System.Windows;
    using QuabeNix.DevEx;

    /// <summary>
    /// Holds the deployment computer view models selected in a table grid; all behaviour comes from
    /// the base class.
    /// </summary>
    internal class SelectedDeploymentComputersCollection : TableGridSelectedObjects<DeploymentComputerViewModel>
    {
    }
}
