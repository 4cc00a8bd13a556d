/*
 * Menu item that fires the console's deployment status command with the deployment icon.
 */
using QuabeNix.Bars;
using QuabeNix.QuaneVik.Resources;

namespace QuabeNix.QuaneVik.Commands {
    internal sealed class OpenDeploymentStatusMenuItem : CommandMenuBarItem {
        public OpenDeploymentStatusMenuItem() : base(ConsoleCommands.OpenDeploymentStatus, "Open Deployment Status", ApplicationIcons.Deployment) {}
    }
}
