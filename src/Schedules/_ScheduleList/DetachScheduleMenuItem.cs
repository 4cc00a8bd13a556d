/*
 * Menu item that fires the detach-schedule command with its own caption and icon.
 */
using QuabeNix.Bars;
using QuabeNix.QuaneVik.Resources;

namespace QuabeNix.QuaneVik.Schedules {
    class DetachScheduleMenuItem : CommandMenuBarItem {
        public DetachScheduleMenuItem()
            : base(ScheduleCommands.DetachSchedule, "Detach Schedules", ApplicationIcons.DetachSchedule) { }
    }
}
