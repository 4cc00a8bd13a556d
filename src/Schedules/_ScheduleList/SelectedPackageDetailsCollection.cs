/*
 * Grid selection collection typed to schedule package view models, with no members of its own.
 */
using QuabeNix.DevEx;

namespace QuabeNix.QuaneVik.Schedules {
    public class SelectedPackageDetailsCollection : TableGridSelectedObjects<SchedulePackageViewModel> {}
}
