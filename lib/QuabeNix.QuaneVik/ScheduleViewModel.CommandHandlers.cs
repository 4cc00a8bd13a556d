using System.Collections.Generic;
using System.Linq;
using QuabeNix.QuaneVik.Schedules;

namespace QuabeNix.QuaneVik
{
	public sealed partial class ScheduleViewModel
	{
		/// <summary>The tab a schedule window opens on.</summary>
		public enum ScheduleSelectedTabTypes
		{
			/// <summary>The tab the window last showed.</summary>
			Last,

			/// <summary>The triggers tab.</summary>
			Triggers
		}

		/// <summary>Asks the console to open a schedule for editing, on a tab and with a trigger selected.</summary>
		public sealed class OpenScheduleEventArgs
		{
			/// <summary>Opens the schedule; with a trigger, on the triggers tab with it selected.</summary>
			public OpenScheduleEventArgs([NotNull] ScheduleViewModel schedule, [CanBeNull] ScheduleTriggers.ScheduleTriggerViewModel trigger)
			{
				Schedule = schedule;
				Trigger = trigger;
				SelectedTabType = trigger == null ? ScheduleSelectedTabTypes.Last : ScheduleSelectedTabTypes.Triggers;
			}

			/// <summary>The schedule to edit.</summary>
			[NotNull]
			public ScheduleViewModel Schedule { get; }

			/// <summary>The trigger to select; null for none.</summary>
			[CanBeNull]
			public ScheduleTriggers.ScheduleTriggerViewModel Trigger { get; }

			/// <summary>The tab to open on.</summary>
			public ScheduleSelectedTabTypes SelectedTabType { get; set; }
		}

		/// <summary>Asks the console (by publishing what it subscribes to) to open, choose, or confirm the deletion of schedules, and tells it what was done.</summary>
		public static class CommandHandlers
		{
			/// <summary>Published when a new schedule was saved, with the saved schedule.</summary>
			[NotNull]
			public static NotifySubscriber<ScheduleViewModel> OnCreateScheduleFinished { get; } = new NotifyPublisher<ScheduleViewModel>();

			/// <summary>Published when schedules were duplicated, with the copies.</summary>
			[NotNull]
			public static NotifySubscriber<IEnumerable<ScheduleViewModel>> OnDuplicateSchedulesFinished { get; } = new NotifyPublisher<IEnumerable<ScheduleViewModel>>();

			/// <summary>Published when schedules pasted onto a package were attached to it.</summary>
			[NotNull]
			public static NotifySubscriber<IEnumerable<ScheduleViewModel>> PasteFromClipboardFinished { get; } = new NotifyPublisher<IEnumerable<ScheduleViewModel>>();

			/// <summary>Published to open a schedule in its window; the window saves it when the user accepts.</summary>
			[NotNull]
			public static NotifySubscriber<OpenScheduleEventArgs> OnOpenForEdit { get; } = new NotifyPublisher<OpenScheduleEventArgs>();

			/// <summary>Published to have the user choose schedules; the handler adds them to the event's schedules.</summary>
			[NotNull]
			public static NotifySubscriber<PromptForSchedulesEventArgs> OnPromptForSchedules { get; } = new NotifyPublisher<PromptForSchedulesEventArgs>();

			/// <summary>Published to ask whether schedules are deleted; the handler allows it.</summary>
			[NotNull]
			public static NotifySubscriber<PromptAllowSchedulesArgs> OnPromptDeleteSchedules { get; } = new NotifyPublisher<PromptAllowSchedulesArgs>();

			/// <summary>Published to ask whether schedules attached to a package are deleted or detached from it; the handler allows one.</summary>
			[NotNull]
			public static NotifySubscriber<PromptDeleteOrDetachSchedulesArgs> OnPromptDeleteOrDetachSchedules { get; } = new NotifyPublisher<PromptDeleteOrDetachSchedulesArgs>();

			/// <summary>Opens a new schedule, with the packages attached, for editing; it is added once the user saves it.</summary>
			public static void CreateSchedule([NotNull] IEnumerable<PackageViewModel> packages)
			{
				var schedule = new ScheduleViewModel(new Schedule(string.Empty));
				schedule.AttachPackages(packages);
				OnOpenForEdit.OnPublished(new OpenScheduleEventArgs(schedule, null));
			}

			/// <summary>Deletes the saved schedules once the user allows it.</summary>
			public static void DeleteSchedules([NotNull] IEnumerable<ScheduleViewModel> schedules)
			{
				var args = new PromptAllowSchedulesArgs(schedules);
				OnPromptDeleteSchedules.OnPublished(args);
				if (args.Allow)
				{
					args.Schedules.ForEach(item => item.Delete());
				}
			}

			/// <summary>Asks whether the schedules are deleted or detached from the package, and does what the user chose.</summary>
			public static void DeleteOrDetachSchedules([NotNull] IEnumerable<ScheduleViewModel> schedules, [NotNull] PackageViewModel package)
			{
				var args = new PromptDeleteOrDetachSchedulesArgs(schedules);
				OnPromptDeleteOrDetachSchedules.OnPublished(args);
				if (args.AllowDelete)
				{
					args.Schedules.ForEach(item => item.Delete());
				}
				else if (args.AllowDetach)
				{
					package.DetachSchedules(args.Schedules);
				}
			}

			/// <summary>Has the user choose schedules not yet attached to the package, and attaches the package to them.</summary>
			public static void PromptAttachSchedules([NotNull] PackageViewModel package)
			{
				var args = new PromptForSchedulesEventArgs(package.Schedules.ToList());
				OnPromptForSchedules.OnPublished(args);
				if (args.Schedules.Any())
				{
					package.AttachSchedules(args.Schedules);
				}
			}

			/// <summary>Saves a copy of each saved schedule, with its packages, and publishes <see cref="OnDuplicateSchedulesFinished"/> with the copies.</summary>
			public static void DuplicateSchedules([NotNull] IEnumerable<ScheduleViewModel> schedules)
			{
				var copies = new List<ScheduleViewModel>();
				foreach (var schedule in schedules.ToList())
				{
					var model = Schedule.Import(schedule.Model.ToTransfer());
					model.Name = schedule.Name + " (Copy)";
					model.PackageIds.AddRange(schedule.Model.PackageIds);
					var copy = new ScheduleViewModel(model);
					copy.AcceptChanges();
					copies.Add(Get(copy.Id));
				}
				OnDuplicateSchedulesFinished.OnPublished(copies);
			}

			/// <summary>Attaches the package to the saved schedules whose ids the data object holds (as <see cref="CopySchedulesToDataObject"/> put them), and publishes <see cref="PasteFromClipboardFinished"/> with them.</summary>
			/// <param name="dataObject">A data object with GetDataPresent(format) and GetData(format) methods, e.g. WPF's DataObject.</param>
			/// <param name="package">The package.</param>
			public static void PasteSchedules([NotNull] object dataObject, [NotNull] PackageViewModel package)
			{
				var format = typeof(ScheduleId[]).FullName;
				if (!((dynamic)dataObject).GetDataPresent(format))
				{
					return;
				}
				var ids = System.Text.Json.JsonSerializer.Deserialize<long[]>((string)((dynamic)dataObject).GetData(format));
				var schedules = ids.Select(item => Get(new ScheduleId(item))).Where(item => item != null).ToList();
				package.AttachSchedules(schedules);
				PasteFromClipboardFinished.OnPublished(schedules);
			}

			/// <summary>The schedules the user is asked about, and whether the user allows what is asked.</summary>
			public sealed class PromptAllowSchedulesArgs
			{
				/// <summary>Asks about the schedules.</summary>
				public PromptAllowSchedulesArgs([NotNull] IEnumerable<ScheduleViewModel> schedules)
				{
					Schedules = schedules.ToList();
				}

				/// <summary>The schedules.</summary>
				[NotNull]
				public IList<ScheduleViewModel> Schedules { get; }

				/// <summary>Whether the user allows it.</summary>
				public bool Allow { get; set; }
			}

			/// <summary>The schedules the user is asked about, and whether the user chose to delete them or to detach them from the package.</summary>
			public sealed class PromptDeleteOrDetachSchedulesArgs
			{
				/// <summary>Asks about the schedules.</summary>
				public PromptDeleteOrDetachSchedulesArgs([NotNull] IEnumerable<ScheduleViewModel> schedules)
				{
					Schedules = schedules.ToList();
				}

				/// <summary>The schedules.</summary>
				[NotNull]
				public IList<ScheduleViewModel> Schedules { get; }

				/// <summary>Whether the user chose to delete them.</summary>
				public bool AllowDelete { get; set; }

				/// <summary>Whether the user chose to detach them.</summary>
				public bool AllowDetach { get; set; }
			}

			/// <summary>The schedules already attached, which the user is not offered, and those the user chose.</summary>
			public sealed class PromptForSchedulesEventArgs
			{
				/// <summary>Offers the schedules other than those already attached.</summary>
				public PromptForSchedulesEventArgs([NotNull] List<ScheduleViewModel> alreadyAttached)
				{
					AlreadyAttached = alreadyAttached;
				}

				/// <summary>The schedules already attached.</summary>
				[NotNull]
				public List<ScheduleViewModel> AlreadyAttached { get; }

				/// <summary>The schedules the user chose.</summary>
				[NotNull]
				public List<ScheduleViewModel> Schedules { get; } = new List<ScheduleViewModel>();
			}
		}
	}
}
