/*
 * Hooks the delete-schedules prompt during view-model event initialization. When the prompt is
 * published, it asks the user to confirm. On yes it shows the wait pointer and sets Allow.
 */
using System;
using System.Linq;
using QuabeNix.QuaneVik.Schedules;

namespace QuabeNix.QuaneVik.Schedules {
    internal static class SchedulePrompts {
        [ViewModelEventInitializer]
        private static void ViewModelEventInitializer() {
            ScheduleViewModel.CommandHandlers.OnPromptDeleteSchedules.Published += PromptDeleteSchedulesOnPublished;
        }

        private static void PromptDeleteSchedulesOnPublished([NotNull] ScheduleViewModel.CommandHandlers.PromptAllowSchedulesArgs args) {
            // The count sets the wording: 1 gives "Delete 1 schedule?" and 3 gives "Delete 3
            // schedules?".
            string schedulesText = Formatting.Plural("1 schedule", "{0} schedules", args.Schedules.Count());
            if (Prompt.Ask(Formatting.FormatWith("Delete {0}?", schedulesText), false)) {
                Prompt.ShowWaitPointer();
                // Allow is only ever set to true here. If the user declines, it keeps whatever
                // value it already had.
                args.Allow = true;
            }
        }
    }
}
