using System;
using System.Linq;
using QuabeNix.QuaneVik.Schedules;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>
	/// The view model of a library package that a schedule auto-deploys: the version it deploys, which moves to the newest approved
	/// version as its approval policy says (<see cref="ApplyApprovalPolicy"/>), and the newer version waiting for approval. Its approval
	/// policy is edited as a <see cref="Clone"/>; <see cref="AcceptChanges"/> saves it.
	/// </summary>
	public sealed class AutoDeploySchedulePackageViewModel : NotifyObject
	{
		/// <summary>Identifies <see cref="CurrentVersion"/>.</summary>
		[NotNull]
		public static readonly ReadOnlyNotifyProperty<AutoDeploySchedulePackageViewModel, LibraryPackageVersionViewModel> CurrentVersionProperty = new ReadOnlyNotifyProperty<AutoDeploySchedulePackageViewModel, LibraryPackageVersionViewModel>(nameof(CurrentVersion));

		[NotNull]
		readonly NotifyEventPublisher<EventArgs> _changesAccepted = new NotifyEventPublisher<EventArgs>();

		[NotNull]
		AutoDeploySchedulePackage _model;

		/// <summary>Shows the schedule's library package.</summary>
		public AutoDeploySchedulePackageViewModel([NotNull] AutoDeploySchedulePackage model)
		{
			_model = model;
			Commands = new AutoDeploySchedulePackageViewModelCommands(this);
		}

		/// <summary>The schedule's library package.</summary>
		[NotNull]
		public AutoDeploySchedulePackage Model => _model;

		/// <summary>The schedule's id.</summary>
		[NotNull]
		public ScheduleId ScheduleId => _model.ScheduleId;

		/// <summary>The schedule; null when it isn't read.</summary>
		[CanBeNull]
		public ScheduleViewModel Schedule => ScheduleViewModel.Get(ScheduleId);

		/// <summary>The schedule's name.</summary>
		[NotNull]
		public string ScheduleName => Schedule?.Name ?? string.Empty;

		/// <summary>The library package; null when the catalog no longer has it.</summary>
		[CanBeNull]
		public LibraryPackageViewModel LibraryPackage => LibraryPackageViewModel.Get(_model.LibraryPackageId);

		/// <summary>Whether a new version is deployed only once approved by hand.</summary>
		public bool IsApprovalManual
		{
			get => _model.IsApprovalManual;
			set
			{
				_model.IsApprovalManual = value;
				NotifyPropertyChanged(nameof(IsApprovalManual));
				NotifyPropertyChanged(nameof(ApprovalPolicyDisplay));
			}
		}

		/// <summary>How many days after its release a new version is approved, unless approval is by hand.</summary>
		public int ApprovalDelayDays
		{
			get => _model.ApprovalDelayDays;
			set
			{
				_model.ApprovalDelayDays = Math.Max(0, value);
				NotifyPropertyChanged(nameof(ApprovalDelayDays));
				NotifyPropertyChanged(nameof(ApprovalPolicyDisplay));
			}
		}

		/// <summary>The approval policy, as lists show it.</summary>
		[NotNull]
		public string ApprovalPolicyDisplay => IsApprovalManual ? "Manual" : ApprovalDelayDays == 0 ? "Automatic" : "Automatic after {0}".FormatWith(ApprovalDelayDays.ToString("1 day", "{0} days"));

		/// <summary>The version the schedule deploys; null when the catalog no longer has it.</summary>
		[CanBeNull]
		public LibraryPackageVersionViewModel CurrentVersion => LibraryPackageVersionViewModel.Get(_model.CurrentVersionId);

		/// <summary>The newest version when it is newer than the one deployed and so waits for approval; null when none does.</summary>
		[CanBeNull]
		public LibraryPackageVersionViewModel PendingVersion
		{
			get
			{
				var latest = LibraryPackage?.LatestVersion;
				return latest != null && latest.IsNewerThan(CurrentVersion) ? latest : null;
			}
		}

		/// <summary>Whether a newer version waits for approval.</summary>
		public bool IsApprovalPending => PendingVersion != null;

		/// <summary>Whether the version deployed is newer than the one downloaded into the repository.</summary>
		public bool IsDownloadPending
		{
			get
			{
				var package = AutoDeployPackageViewModel.Get(_model.LibraryPackageId);
				return CurrentVersion != null && package != null && CurrentVersion.IsNewerThan(package.DownloadedVersion);
			}
		}

		/// <summary>What can be done with the schedule's package.</summary>
		[NotNull]
		public AutoDeploySchedulePackageViewModelCommands Commands { get; }

		/// <summary>Published when the changes of this copy were saved.</summary>
		[NotNull]
		public NotifyEventSubscriber<EventArgs> ChangesAccepted => _changesAccepted.Subscriber;

		/// <summary>Returns the schedule's package of the library package, or null.</summary>
		[CanBeNull]
		public static AutoDeploySchedulePackageViewModel Get([CanBeNull] ScheduleId scheduleId, [CanBeNull] LibraryPackageId libraryPackageId)
		{
			return AutoDeployPackageViewModel.Get(libraryPackageId)?.GetSchedule(scheduleId);
		}

		/// <summary>Returns a copy to edit: saving it updates this one.</summary>
		[NotNull]
		public AutoDeploySchedulePackageViewModel Clone()
		{
			return new AutoDeploySchedulePackageViewModel(_model.Copy());
		}

		/// <summary>Saves the approval policy, updates the saved one and publishes <see cref="ChangesAccepted"/>.</summary>
		public void AcceptChanges()
		{
			_model.Save();
			var registered = Get(ScheduleId, _model.LibraryPackageId);
			if (registered != null && registered != this)
			{
				registered.Reset(_model.Copy());
			}
			_changesAccepted.Publish(this, EventArgs.Empty);
		}

		/// <summary>Has the schedule deploy the version and saves it.</summary>
		public void SetCurrentVersion([NotNull] LibraryPackageVersionViewModel version)
		{
			_model.CurrentVersionId = version.Id;
			_model.Save();
			VersionChanged();
		}

		/// <summary>Approves the version waiting for approval: the schedule deploys it from now on, and it is downloaded (imported when none was).</summary>
		public void Approve()
		{
			var pending = PendingVersion;
			if (pending != null)
			{
				SetCurrentVersion(pending);
				AutoDeployPackageViewModel.Get(_model.LibraryPackageId)?.Download();
			}
		}

		/// <summary>Moves the version deployed to the newest one the approval policy approves at the time (none by hand, else those released at least the delay's days before), and tells that the versions may have changed.</summary>
		public void ApplyApprovalPolicy(DateTime now)
		{
			var approved = IsApprovalManual ? null : LibraryPackage?.Versions.FirstOrDefault(item => item.Released.AddDays(ApprovalDelayDays) <= now);
			if (approved != null && approved.IsNewerThan(CurrentVersion))
			{
				SetCurrentVersion(approved);
			}
			else
			{
				VersionChanged();
			}
		}

		/// <summary>Shows the schedule's package as saved again.</summary>
		internal void Reset([NotNull] AutoDeploySchedulePackage model)
		{
			_model = model;
			NotifyAllPropertiesChanged();
			VersionChanged();
		}

		void VersionChanged()
		{
			NotifyPropertyChanged(CurrentVersionProperty);
			NotifyPropertyChanged(nameof(PendingVersion));
			NotifyPropertyChanged(nameof(IsApprovalPending));
			NotifyPropertyChanged(nameof(IsDownloadPending));
			Schedule?.AutoDeployChanged();
			AutoDeployApprovalsViewModel.Current.Refresh();
		}

		/// <summary>Asks the console (by publishing what it subscribes to) to edit an approval policy or show a schedule's package.</summary>
		public static class CommandHandlers
		{
			/// <summary>Published to edit the approval policy of a copy of the schedule's package; the handler shows it.</summary>
			[NotNull]
			public static NotifySubscriber<AutoDeploySchedulePackageViewModel> OnPromptChangeApprovalPolicy { get; } = new NotifyPublisher<AutoDeploySchedulePackageViewModel>();

			/// <summary>Published to show the schedule's package on its auto-deploy page.</summary>
			[NotNull]
			public static NotifySubscriber<AutoDeploySchedulePackageViewModel> OnGotoPage { get; } = new NotifyPublisher<AutoDeploySchedulePackageViewModel>();
		}
	}
}
