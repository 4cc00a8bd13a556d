/*
 * Builds menu items that start a schedule, choosing the label, icon, command and command parameter
 * from the object passed in. Each constructor targets one kind of object: the whole schedule, a
 * package details entry, an auto-deploy package or a plain package. The icons separate shared
 * packages, where SharedDatabaseId is set, from local ones.
 */
using System.Windows;
using QuabeNix.Bars;
using QuabeNix.QuaneVik.Library;

namespace QuabeNix.QuaneVik
{
    sealed class StartScheduleMenuItem : CommandMenuBarItem
    {
        /// <summary>
        /// Put in front of the package name in the labels for the current package.
        /// </summary>
        readonly string currentPackagePrefix = "Current Package - ";

        public StartScheduleMenuItem([NotNull] ScheduleViewModel schedule)
        {
            // Takes no command parameter, so the schedule command runs for every attached package.
            Text = "All Attached Packages";
            Icon = ApplicationIcons.Schedule;
            Command = schedule.Commands.StartSchedule;
        }

        public StartScheduleMenuItem([NotNull] PackageDetailsViewModel details, [NotNull] ScheduleViewModel schedule)
        {
            Text = details.Name;

            // Both type checks run in turn. If details matches neither type, only Text is set, and
            // the item has no icon and no command.
            PackageDetailsPackageViewModel packageDetailsPackageViewModel = details as PackageDetailsPackageViewModel;
            if (packageDetailsPackageViewModel != null)
            {
                // A null SharedDatabaseId marks a local package. Any other value marks a shared
                // one.
                if (packageDetailsPackageViewModel.Package.SharedDatabaseId == null)
                    Icon = ApplicationIcons.Package;
                else
                    Icon = ApplicationIcons.SharedPackage;
                Command = schedule.Commands.StartPackageSchedule;
                CommandParameter = packageDetailsPackageViewModel.Package;
            }

            // Auto-deploy entries start a deployment right away, passing their schedule as the
            // parameter, rather than the package itself.
            AutoDeploySchedulePackageDetailsViewModel autoDeploySchedulePackageDetailsViewModel = details as AutoDeploySchedulePackageDetailsViewModel;
            if (autoDeploySchedulePackageDetailsViewModel != null)
            {
                Icon = ApplicationIcons.AutoDeploy;
                Command = schedule.Commands.DeployNowCommand;
                CommandParameter = autoDeploySchedulePackageDetailsViewModel.AutoDeploySchedule;
            }
        }

        /// <summary>
        /// Sends the view model itself to the auto-deploy command as its parameter.
        /// </summary>
        public StartScheduleMenuItem([NotNull] AutoDeployPackageViewModel package, ScheduleViewModel schedule)
        {
            Text = currentPackagePrefix + package.Name;
            Icon = ApplicationIcons.AutoDeploy;
            Command = schedule.Commands.StartAutoDeploySchedule;
            CommandParameter = package;
        }

        public StartScheduleMenuItem([NotNull] PackageViewModel package, [NotNull] ScheduleViewModel schedule)
        {
            Text = currentPackagePrefix + package.Name;
            // The same shared test as in the details constructor, with the branches written in
            // reverse order.
            if (package.SharedDatabaseId != null)
                Icon = ApplicationIcons.SharedPackage;
            else
                Icon = ApplicationIcons.Package;
            Command = schedule.Commands.StartPackageSchedule;
            CommandParameter = package;
        }
    }
}
