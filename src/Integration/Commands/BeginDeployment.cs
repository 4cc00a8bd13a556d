/*
 * Opens a deployment window for one package against a list of target computers. Targets come
 * either from a file, which is deleted after reading, or from the Targets property. Execute picks
 * the package from PackageId or, if that gives no row id, asks the user to choose one.
 * StartDeployment then builds the deployment view model, attaches credentials matched by user name
 * and opens the window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuabeNix.Authentication;
using QuabeNix.CommandLine;
using QuabeNix.QuaneVik.Deployments;
using QuabeNix.QuaneVik.Packages;

namespace QuabeNix.QuaneVik.Integration.Commands
{
    [FreeModeCommand]
    internal class BeginDeployment : Command
    {
        private string targetFile;
        private string userName;
        private long packageId;

        public string TargetFile
        {
            get { return targetFile; }
            [UsedImplicitly] set { targetFile = value; }
        }

        public string[] Targets { get; set; }

        public string UserName
        {
            get { return userName; }
            [UsedImplicitly] set { userName = value; }
        }

        public long PackageId
        {
            get { return packageId; }
            [UsedImplicitly] set { packageId = value; }
        }

        protected override void Execute()
        {
            if (TargetFile.IsNotEmpty())
            {
                // Lines from the file replace any Targets already set, and the file is removed
                // once read.
                Targets = File.ReadAllLines(TargetFile).ToArray();
                FileSystem.TryDeleteFile(TargetFile);
            }
            // With no targets the command does nothing: there is no prompt and no window.
            if (Targets.IsNotEmpty())
            {
                // When this conversion yields null, the user is asked to pick a package instead;
                // if the prompt returns false, no deployment starts.
                PackageId explicitPackageId = PackageId.AsRowId<PackageId>();
                if (explicitPackageId != null)
                {
                    StartDeployment(explicitPackageId, Targets, UserName);
                }
                else
                {
                    var e = new PromptForSinglePackageEventArgs();
                    if (PackageViewModel.CommandHandlers.PromptForSinglePackage(e))
                    {
                        StartDeployment(Assert.NotNull(e.Selection).Id, Targets, UserName);
                    }
                }
            }
        }

        private static void StartDeployment(PackageId packageId, IEnumerable<string> targets, string userName)
        {
            Prompt.ShowWaitPointer();
            PackageViewModel package = PackageViewModel.Get(packageId);
            // An unknown package id ends here with a notice, before any credentials or deployment
            // are created.
            if (package == null)
            {
                Prompt.Notify("Package not found");
                return;
            }
            try
            {
                // Uses the first stored credentials whose user name matches, ignoring case, and
                // falls back to the default current credentials when none match.
                var credentials = CredentialsViewModel.AllCredentials.FirstOrDefault(item => item.UserName.EqualsIgnoreCase(userName))
                                  ?? CredentialsViewModel.Default.Current;
                var deployment = new DeploymentViewModel(Deployment.Create(package.Model, null), null)
                {
                    CredentialsId = credentials.CredentialsId
                };
                // Each target string becomes its own TargetComputer entry in the deployment.
                deployment.Targets.AddItems(targets.Select(item => new TargetComputerViewModel(new TargetComputer(item))));

                DeploymentWindow.Open(deployment, false, true, null, null);
            }
            catch (Exception ex)
            {
                // Any failure while building or opening the deployment is shown as a warning
                // instead of escaping the command.
                Prompt.Warning(ex);
            }
        }
    }
}
