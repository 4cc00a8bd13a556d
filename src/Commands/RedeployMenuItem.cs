/*
 * Menu item that fires the console's redeploy command with the deployment-start icon.
 */
using QuabeNix.Bars;
using QuabeNix.QuaneVik.Resources;

namespace QuabeNix.QuaneVik.Commands {
    internal sealed class RedeployMenuItem : CommandMenuBarItem {
        public RedeployMenuItem() : base(ConsoleCommands.Redeploy, "Redeploy", ApplicationIcons.DeploymentStart) {}
    }
}
