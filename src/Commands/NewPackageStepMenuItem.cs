/*
 * Menu entry for one step type that fires the new-step command with the StepTypeInfo as its
 * parameter. Its caption and tooltip depend on the license mode and are recomputed whenever the
 * license changes.
 */
using QuabeNix.Bars;
using QuabeNix.Controls;
using QuabeNix.License;
using QuabeNix.QuaneVik.Packages.Steps;
using QuabeNix.QuaneVik.Resources;
using QuabeNix.Resources;

namespace QuabeNix.QuaneVik.Commands {
    internal sealed class NewPackageStepMenuItem : CommandMenuBarItem {
        public NewPackageStepMenuItem(StepTypeInfo stepInfo)
            : base(ConsoleCommands.NewPackageStep, GetCaption(stepInfo), stepInfo.Icon ) {
            ToolTip = GetLicenseHint();

            // The update is dispatched because Text and ToolTip belong to this UI element. The
            // closure keeps stepInfo so the caption can be rebuilt.
            ProductLicense.Current.LicenseChanged.Subscribe(() => Dispatcher.SafeInvoke(() => {
                Text = GetCaption(stepInfo);
                ToolTip = GetLicenseHint();
            }));

            CommandParameter = stepInfo;
        }

        /// <summary>
        /// Null if CommandParameter has been replaced by something that is not a StepTypeInfo.
        /// </summary>
        public StepTypeInfo StepInfo { get { return CommandParameter as StepTypeInfo; } }

        private static string GetCaption(StepTypeInfo stepInfo) {
            // In free mode a caption "Foo" is shown as "Foo (PRO)". Otherwise it is shown
            // unchanged.
            return ProductLicenseViewModel.Current.IsNotFreeMode ? stepInfo.Caption : stepInfo.Caption + " (PRO)";
        }

        private string GetLicenseHint() {
            // Returns null outside free mode, which leaves the item with no tooltip.
            return ProductLicenseViewModel.Current.IsFreeMode ? "(requires pro mode)" : null;
        }
    }
}
