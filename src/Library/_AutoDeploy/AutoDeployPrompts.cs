/*
 * Answers the detach-schedules prompt published by the package view model. It asks the user to
 * confirm detaching the given schedules and, on yes, shows the wait pointer and sets Allow;
 * declining leaves Allow as the caller set it.
 */
namespace QuabeNix.QuaneVik.Library
{
    using System.Linq;

    static class AutoDeployPrompts
    {
        [ViewModelEventInitializer]
        static void ViewModelEventInitializer()
        {
            AutoDeployPackageViewModel.CommandHandlers.PromptDetachSchedules.Published +=
                PromptDetachSchedules_Published;
        }

        static void PromptDetachSchedules_Published(ScheduleViewModel.CommandHandlers.PromptAllowSchedulesArgs args)
        {
            string schedulesMessage =
                Formatting.Plural("1 schedule", "{0} schedules", args.Schedules.Count());

            // The count goes into the question text, so the user sees how many schedules the
            // detach will touch.
            if (Prompt.Ask("Detach {0}?".FormatWith(schedulesMessage)))
            {
                Prompt.ShowWaitPointer();
                args.Allow = true;
            }
        }
    }
}
