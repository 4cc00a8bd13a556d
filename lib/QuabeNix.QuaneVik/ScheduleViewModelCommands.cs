using System.Collections.Generic;
using System.Linq;
using QuabeNix.QuaneVik.Library;

namespace QuabeNix.QuaneVik
{
	/// <summary>What can be done with a schedule.</summary>
	public sealed class ScheduleViewModelCommands
	{
		[NotNull]
		readonly ScheduleViewModel _schedule;

		[NotNull]
		readonly NotifyPublisher<IEnumerable<PackageViewModel>> _attachToPackagesFinished = new NotifyPublisher<IEnumerable<PackageViewModel>>();

		/// <summary>Acts on the schedule.</summary>
		internal ScheduleViewModelCommands([NotNull] ScheduleViewModel schedule)
		{
			_schedule = schedule;
			OpenForEdit = new ViewModelCommand(parameter => ScheduleViewModel.CommandHandlers.OnOpenForEdit.OnPublished(new ScheduleViewModel.OpenScheduleEventArgs(_schedule, null)));
			AddSchedule = new ViewModelCommand(parameter => ScheduleViewModel.CommandHandlers.OnOpenForEdit.OnPublished(
				new ScheduleViewModel.OpenScheduleEventArgs(_schedule, null) { SelectedTabType = ScheduleViewModel.ScheduleSelectedTabTypes.Triggers }));
			StartSchedule = new ViewModelCommand(parameter => _schedule.Start(null), parameter => _schedule.Id != null);
			StartPackageSchedule = new ViewModelCommand(parameter => _schedule.Start(new[] { ((PackageViewModel)parameter).Id }), parameter => _schedule.Id != null && parameter is PackageViewModel);
			StartAutoDeploySchedule = new ViewModelCommand(parameter => _schedule.Start(_schedule.Model.GetAutoDeployPackageIds(((AutoDeployPackageViewModel)parameter).Package.LibraryPackageId)),
				parameter => _schedule.Id != null && parameter is AutoDeployPackageViewModel);
			DeployNowCommand = new ViewModelCommand(parameter => _schedule.Start(_schedule.Model.GetAutoDeployPackageIds(((AutoDeploySchedulePackageViewModel)parameter).Model.LibraryPackageId)),
				parameter => _schedule.Id != null && parameter is AutoDeploySchedulePackageViewModel);
		}

		/// <summary>Opens the schedule in its window.</summary>
		[NotNull]
		public ViewModelCommand OpenForEdit { get; }

		/// <summary>Opens the schedule in its window on the triggers tab, to add a trigger.</summary>
		[NotNull]
		public ViewModelCommand AddSchedule { get; }

		/// <summary>Starts the saved schedule now, deploying each package it deploys.</summary>
		[NotNull]
		public ViewModelCommand StartSchedule { get; }

		/// <summary>Starts the saved schedule now, deploying the package of the parameter alone.</summary>
		[NotNull]
		public ViewModelCommand StartPackageSchedule { get; }

		/// <summary>Starts the saved schedule now, deploying the auto-deploy package of the parameter alone.</summary>
		[NotNull]
		public ViewModelCommand StartAutoDeploySchedule { get; }

		/// <summary>Starts the saved schedule now, deploying the library package it auto-deploys of the parameter alone.</summary>
		[NotNull]
		public ViewModelCommand DeployNowCommand { get; }

		/// <summary>Published when packages were attached to the schedule, with the packages.</summary>
		[NotNull]
		public NotifySubscriber<IEnumerable<PackageViewModel>> AttachToPackagesFinished => _attachToPackagesFinished.Subscriber;

		/// <summary>Moves the attached packages, in their order, to the index (counted among the packages before the move).</summary>
		public void Move([NotNull] IEnumerable<SchedulePackageViewModel> packages, int index)
		{
			var list = _schedule.LocalSchedulePackages;
			var moved = packages.Where(list.Contains).OrderBy(list.IndexOf).ToList();
			var insertAt = index - moved.Count(item => list.IndexOf(item) < index);
			list.RemoveItems(moved);
			insertAt = insertAt.MakeInRange(0, list.Count);
			for (var offset = 0; offset < moved.Count; offset++)
			{
				list.Insert(insertAt + offset, moved[offset]);
			}
		}

		/// <summary>Publishes <see cref="AttachToPackagesFinished"/>.</summary>
		internal void OnAttachToPackagesFinished([NotNull] IEnumerable<PackageViewModel> packages)
		{
			_attachToPackagesFinished.Publish(packages);
		}
	}
}
