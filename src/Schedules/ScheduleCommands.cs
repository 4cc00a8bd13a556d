/*
 * Routed UI commands for schedule actions, each created once through GeneralCommands.NewCommand
 * with this class as owner and its own command name. They are static readonly fields, so every
 * reference to a command shares the same instance.
 */
namespace QuabeNix.QuaneVik.Schedules
{
	using System.Windows.Input;
	/// <summary>
	/// Wraps some singleton schedule commands.
	/// </summary>
	public static class ScheduleCommands
	{
		/// <summary>
		/// Create a new schedule
		/// </summary>
		[NotNull]
		public static readonly RoutedUICommand NewSchedule = QuabeNix.GeneralCommands.NewCommand(typeof(ScheduleCommands), "NewSchedule");

		[NotNull]
		public static readonly RoutedUICommand AttachSchedule = QuabeNix.GeneralCommands.NewCommand(typeof(ScheduleCommands), "AttachSchedule");

		[NotNull]
		public static readonly RoutedUICommand AttachPackages = QuabeNix.GeneralCommands.NewCommand(typeof(ScheduleCommands), "AttachPackage");

		[NotNull]
		public static readonly RoutedUICommand DetachSchedule = QuabeNix.GeneralCommands.NewCommand(typeof(ScheduleCommands), "DetachSchedule");

		[NotNull]
		public static readonly RoutedUICommand StartSchedule = QuabeNix.GeneralCommands.NewCommand(typeof(ScheduleCommands), "StartSchedule");
	}
}
