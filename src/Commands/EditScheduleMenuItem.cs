/*
 * Menu item that fires the standard Open command under the caption "Edit Schedule" with the
 * schedule icon.
 */
using System.Windows.Input;
using QuabeNix.Bars;
using QuabeNix.QuaneVik.Resources;

namespace QuabeNix.QuaneVik.Commands {
    public sealed class EditScheduleMenuItem : CommandMenuBarItem {
        public EditScheduleMenuItem() : base(ApplicationCommands.Open, "Edit Schedule", ApplicationIcons.Schedule) {}
    }
}
