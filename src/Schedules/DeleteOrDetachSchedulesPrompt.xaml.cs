/*
 * A modal prompt that asks whether a set of schedules should be deleted or detached. The static
 * initializer subscribes Open to the view model's prompt event, so each published request opens
 * one dialog over the active window. The user's choice is written into the shared args object:
 * Delete sets AllowDelete, Detach sets AllowDetach, and Cancel closes the dialog leaving both as
 * they were.
 */
using System.Linq;
using System.Windows;

namespace QuabeNix.QuaneVik.Schedules
{
	using QuabeNix.ViewModel;
	using Controls;

	public partial class DeleteOrDetachSchedulesPrompt
	{
		/// <summary>
		/// The same args instance the event publisher passed in, so the flags set by the buttons
		/// are visible to it.
		/// </summary>
		private readonly ScheduleViewModel.CommandHandlers.PromptDeleteOrDetachSchedulesArgs Args;
		private readonly System.Collections.Generic.List<ScheduleViewModel> Schedules = new System.Collections.Generic.List<ScheduleViewModel>();

		public DeleteOrDetachSchedulesPrompt()
		{
			this.InitializeComponent();
		}

		private DeleteOrDetachSchedulesPrompt(ScheduleViewModel.CommandHandlers.PromptDeleteOrDetachSchedulesArgs args) : this()
		{
			this.Args = args;

			this.Schedules.AddRange(args.Schedules);
			string scheduleCount = this.Schedules.Count.ToString(@"1 Schedule", @"{0} Schedules");
			// Distinct counts each package once, so two schedules attached to the same package
			// give a package count of 1.
			var packageCount = this.Schedules.SelectMany(item => item.Packages).Distinct().Count();
			this.CurrentStatusBlock.Text = @"{0} currently attached to {1}.".FormatWith(scheduleCount, packageCount.ToString(@"1 Package", @"{0} Packages"));
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		private void DeleteButton_Click(object sender, RoutedEventArgs e)
		{
			this.Args.AllowDelete = true;
			this.Close();
		}

		private void DetachButton_Click(object sender, RoutedEventArgs e)
		{
			this.Args.AllowDetach= true;
			this.Close();
		}

		/// <summary>
		/// The private constructor is reached only through this handler, and the dialog is shown
		/// modally over the active window.
		/// </summary>
		private static void Open(ScheduleViewModel.CommandHandlers.PromptDeleteOrDetachSchedulesArgs args)
		{
			DeleteOrDetachSchedulesPrompt prompt = new DeleteOrDetachSchedulesPrompt(args);
			prompt.ShowDialog(QuaneVik.App.ActiveWindow);
		}

		[ViewModelEventInitializer]
		private static void ViewModelEventInitializer()
		{
			// Hooks Open to the schedule prompt event so that every request published there opens
			// this dialog.
			ScheduleViewModel.CommandHandlers.OnPromptDeleteOrDetachSchedules.Published += Open;
		}
	}
}
