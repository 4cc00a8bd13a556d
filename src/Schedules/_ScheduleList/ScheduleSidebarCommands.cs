/*
 * Holds the routed UI command for adding a schedule, owned by ScheduleSidebarCommands.
 */
using System.Windows.Input;

namespace QuabeNix.QuaneVik.Schedules
{
	internal static class ScheduleSidebarCommands
	{
		[NotNull]
		public static readonly RoutedUICommand AddSchedule = GeneralCommands.NewCommand(typeof(ScheduleSidebarCommands), "AddSchedule");
	}
}
