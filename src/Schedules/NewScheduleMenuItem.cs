/*
 * Menu item for the new-schedule command whose caption and tooltip mark it as a pro feature in
 * free mode. Both are recomputed, through the dispatcher, whenever the license changes.
 */
using System;
using QuabeNix.Bars;
using QuabeNix.Controls;
using QuabeNix.License;
using QuabeNix.QuaneVik.Resources;

namespace QuabeNix.QuaneVik.Schedules {
    internal sealed class NewScheduleMenuItem : CommandMenuBarItem {
        public NewScheduleMenuItem() : base(ScheduleCommands.NewSchedule, Caption, ApplicationIcons.ScheduleAdd) {
            // In the designer the tooltip and license subscription are skipped, though the base
            // call has already read Caption.
            if(this.GetIsDesignMode())
                return;

            ToolTip = GetLicenseHint();

            ProductLicense.Current.LicenseChanged.Subscribe(() => Dispatcher.SafeInvoke(() => {
                Text = Caption;
                ToolTip = GetLicenseHint();
            }));
        }

        private static String Caption { 
            // Gives "New Schedule (PRO)" in free mode and "New Schedule" otherwise.
            get { return ProductLicenseViewModel.Current.IsNotFreeMode ? "New Schedule" : "New Schedule (PRO)";}
        }

        private String GetLicenseHint() {
            // Returns null outside free mode, so no tooltip appears.
            return ProductLicenseViewModel.Current.IsNotFreeMode ? null : "(requires pro mode)";
        }
    }
}
