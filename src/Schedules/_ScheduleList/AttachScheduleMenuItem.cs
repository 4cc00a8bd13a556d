/*
 * Menu item that fires the attach-schedule command with its own caption and icon.
 */
using QuabeNix.Bars;
using QuabeNix.QuaneVik.Resources;

namespace QuabeNix.QuaneVik.Schedules {
    class AttachScheduleMenuItem : CommandMenuBarItem {
        public AttachScheduleMenuItem()
            : base(ScheduleCommands.AttachSchedule, "Attach Schedules", ApplicationIcons.AttachSchedule) { }
    }
}
