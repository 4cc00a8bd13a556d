using System;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.Containers;
using QuabeNix.MainTree;
using QuabeNix.QuaneVik.Packages;
using QuabeNix.QuaneVik.Schedules;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>
	/// The view model of a library package that schedules auto-deploy, with those schedules; shown under the Auto Deploy system item.
	/// The auto-deploy packages are kept by library package id.
	/// </summary>
	public sealed class AutoDeployPackageViewModel : NotifyObject, IMainTreeNodeViewModel
	{
		/// <summary>
		/// One view model per library package id; Register and Unregister keep it in step with _all
		/// and the tree.
		/// </summary>
		[NotNull]
		static readonly Dictionary<LibraryPackageId, AutoDeployPackageViewModel> _packages = new Dictionary<LibraryPackageId, AutoDeployPackageViewModel>();

		[NotNull]
		static readonly ViewModelCollection<AutoDeployPackageViewModel> _all = new ViewModelCollection<AutoDeployPackageViewModel>();

		[NotNull]
		readonly ViewModelCollection<AutoDeploySchedulePackageViewModel> _schedules = new ViewModelCollection<AutoDeploySchedulePackageViewModel>();

		/// <summary>
		/// This and _retryQueue are built by Follow on first read; their subscriptions are dropped
		/// by Unregister.
		/// </summary>
		ViewModelCollection<DeploymentViewModel> _deployments;

		ViewModelCollection<RetryQueuePackageViewModel> _retryQueue;

		/// <summary>
		/// Unsubscribe actions of Follow; Unregister runs them so the sources stop updating a
		/// dropped view model.
		/// </summary>
		[NotNull]
		readonly List<Action> _unfollow = new List<Action>();

		AutoDeployPackageViewModel([NotNull] AutoDeployPackage package)
		{
			Package = package;
			Node = new AutoDeployPackageViewModelNode(this);
			Commands = new AutoDeployPackageViewModelCommands(this);
		}

		/// <summary>Published to show an auto-deploy package's page.</summary>
		[NotNull]
		public static NotifySubscriber<AutoDeployPackageViewModel> OnGotoPage { get; } = new NotifyPublisher<AutoDeployPackageViewModel>();

		/// <summary>The auto-deploy packages.</summary>
		[NotNull]
		public static WatchCollectionView<AutoDeployPackageViewModel> All => _all.View;

		/// <summary>The auto-deploy package.</summary>
		[NotNull]
		public AutoDeployPackage Package { get; private set; }

		/// <summary>The library package; null when the catalog no longer has it.</summary>
		[CanBeNull]
		public LibraryPackageViewModel Model => LibraryPackageViewModel.Get(Package.LibraryPackageId);

		/// <summary>The library package's name.</summary>
		[NotNull]
		public string Name => Model?.Name ?? "Library Package " + Package.LibraryPackageId;

		/// <summary>The schedules that auto-deploy the package.</summary>
		[NotNull]
		public WatchCollectionView<AutoDeploySchedulePackageViewModel> Schedules => _schedules.View;

		/// <summary>The deployments of the local packages imported from the library package's versions.</summary>
		[NotNull]
		public WatchCollectionView<DeploymentViewModel> Deployments => (_deployments ??= Follow(DeploymentViewModel.AllLocalDeployments, item => item.PackageId)).View;

		/// <summary>The computers waiting in the retry queue for those packages.</summary>
		[NotNull]
		public WatchCollectionView<RetryQueuePackageViewModel> RetryQueue => (_retryQueue ??= Follow(RetryQueueViewModel.Current.RetryQueue, item => item.Package?.Id)).View;

		/// <summary>The newest version downloaded into the repository; null when none is.</summary>
		[CanBeNull]
		public LibraryPackageVersionViewModel DownloadedVersion => LibraryPackageVersionViewModel.Get(Package.DownloadedVersionId);

		/// <summary>What can be done with the package.</summary>
		[NotNull]
		public AutoDeployPackageViewModelCommands Commands { get; }

		/// <summary>The package's node in the main tree.</summary>
		[NotNull]
		public AutoDeployPackageViewModelNode Node { get; }

		MainTreeNode IMainTreeNodeViewModel.Node => Node;

		/// <summary>Keeps a list of the source's items whose package was imported from this library package.</summary>
		[NotNull]
		ViewModelCollection<T> Follow<T>([NotNull] INotifyCollectionView<T> source, [NotNull] Func<T, PackageId> packageId)
		{
			// An item is own when its package, that package's library version and that version's
			// library package all resolve and match; any null makes it not own.
			bool IsOwn(T item) => LibraryPackageVersionViewModel.Get(PackageViewModel.Get(packageId(item))?.Model.LibraryPackageVersionId)?.Package.Model.Id == Package.LibraryPackageId;
			var items = new ViewModelCollection<T>();
			items.AddItems(source.Where(IsOwn));
			PublishedEventHandler<WatchCollectionChangeEventArgs<T>> changed = (sender, e) =>
			{
				// The old item is removed whether or not it was own, since it may no longer
				// resolve to this library package.
				if (e.HasOldItem)
					items.Remove(e.OldItem);
				if (e.HasNewItem && IsOwn(e.NewItem))
					items.Add(e.NewItem);
			};
			source.Changed.Subscribe(changed);
			_unfollow.Add(() => source.Changed.Unsubscribe(changed));
			return items;
		}

		/// <summary>Returns the auto-deploy package of the library package, or null.</summary>
		[CanBeNull]
		public static AutoDeployPackageViewModel Get([CanBeNull] LibraryPackageId libraryPackageId)
		{
			return libraryPackageId == null ? null : _packages.GetValue(libraryPackageId);
		}

		/// <summary>Has the schedules auto-deploy the library package, from its newest version on, with the approval policy of the library settings.</summary>
		public static void AttachSchedules([NotNull] LibraryPackageViewModel libraryPackage, [NotNull] IEnumerable<ScheduleViewModel> schedules)
		{
			var package = Get(libraryPackage.PackageId);
			if (package == null)
			{
				var model = new AutoDeployPackage(libraryPackage.PackageId);
				model.Save();
				package = Register(model);
			}
			var settings = PackageLibrarySettingsViewModel.Current;
			// Unsaved schedules and those already attached are skipped.
			foreach (var schedule in schedules.Where(item => item.Id != null && package.GetSchedule(item.Id) == null).ToList())
			{
				// A new entry takes the library's default approval and starts at the latest
				// version, or at none when there is none.
				var item = new AutoDeploySchedulePackage(schedule.Id, libraryPackage.PackageId)
				{
					IsApprovalManual = settings.IsDefaultApprovalManual,
					ApprovalDelayDays = settings.DefaultApprovalDelayDays,
					CurrentVersionId = libraryPackage.LatestVersion?.Id
				};
				item.Save();
				package._schedules.Add(new AutoDeploySchedulePackageViewModel(item));
				schedule.AutoDeployChanged();
			}
			// Approvals are refreshed once, after every schedule is attached.
			AutoDeployApprovalsViewModel.Current.Refresh();
		}

		/// <summary>Returns the package's entry of the schedule, or null when the schedule doesn't auto-deploy it.</summary>
		[CanBeNull]
		public AutoDeploySchedulePackageViewModel GetSchedule([CanBeNull] ScheduleId scheduleId)
		{
			return _schedules.FirstOrDefault(item => item.ScheduleId == scheduleId);
		}

		/// <summary>Downloads into the repository the newest version a schedule deploys, when it is newer than the one downloaded, importing it when no package of this console was.</summary>
		public void Download()
		{
			// The first of Versions, in their order, that some schedule currently deploys; null
			// when the package is gone from the catalog.
			var newest = Model?.Versions.FirstOrDefault(version => Schedules.Any(item => item.CurrentVersion == version));
			if (newest == null || !newest.IsNewerThan(DownloadedVersion))
			{
				return;
			}
			if (newest.IsImported)
			{
				newest.Download();
			}
			else
			{
				newest.Import();
			}
			// Recorded only after the download or import returns, so a throw keeps the old
			// version.
			Package.DownloadedVersionId = newest.Id;
			Package.Save();
			NotifyPropertyChanged(nameof(DownloadedVersion));
			Schedules.ForEach(item => item.Schedule?.AutoDeployChanged());
		}

		/// <summary>Stops the schedules auto-deploying the package.</summary>
		internal void RemoveSchedules([NotNull] IEnumerable<ScheduleId> scheduleIds)
		{
			// ToList because the loop removes from _schedules.
			foreach (var item in _schedules.Where(item => scheduleIds.Contains(item.ScheduleId)).ToList())
			{
				item.Model.Delete();
				_schedules.Remove(item);
				item.Schedule?.AutoDeployChanged();
			}
			AutoDeployApprovalsViewModel.Current.Refresh();
		}

		/// <summary>Reads the auto-deploy packages and their schedules from the database anew.</summary>
		internal static void Load()
		{
			// Everything is dropped and rebuilt; Unregister unsubscribes the old view models.
			_all.ToList().ForEach(Unregister);
			var schedules = AutoDeploySchedulePackage.LoadAll();
			foreach (var model in AutoDeployPackage.LoadAll())
			{
				var package = Register(model);
				package._schedules.AddItems(schedules.Where(item => item.LibraryPackageId == model.LibraryPackageId).Select(item => new AutoDeploySchedulePackageViewModel(item)).ToList());
			}
			AutoDeployApprovalsViewModel.Current.Refresh();
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			ScheduleViewModel.AllSchedules.Changed.Subscribe((sender, e) =>
			{
				if (e.HasOldItem && !AppViewModel.Current.IsReloading)
				{
					// Ignored during a reload, when Load rebuilds from the database; otherwise a
					// deleted schedule is detached from every package.
					_all.ToList().ForEach(item => item.RemoveSchedules(new[] { e.OldItem.Id }));
				}
			});
		}

		[NotNull]
		static AutoDeployPackageViewModel Register([NotNull] AutoDeployPackage model)
		{
			var package = new AutoDeployPackageViewModel(model);
			// The indexer replaces any entry for the same library package id.
			_packages[model.LibraryPackageId] = package;
			_all.Add(package);
			AutoDeployPackageSystemItemViewModel.Current.Node.Children.Add(package.Node);
			return package;
		}

		static void Unregister([NotNull] AutoDeployPackageViewModel package)
		{
			_packages.Remove(package.Package.LibraryPackageId);
			_all.Remove(package);
			package._unfollow.ForEach(item => item());
			AutoDeployPackageSystemItemViewModel.Current.Node.Children.Remove(package.Node);
		}

		/// <summary>Asks the console (by publishing what it subscribes to) to allow taking schedules off an auto-deploy package.</summary>
		public static class CommandHandlers
		{
			/// <summary>Published to ask whether the schedules stop auto-deploying the package; the handler allows it.</summary>
			[NotNull]
			public static NotifySubscriber<ScheduleViewModel.CommandHandlers.PromptAllowSchedulesArgs> PromptDetachSchedules { get; } = new NotifyPublisher<ScheduleViewModel.CommandHandlers.PromptAllowSchedulesArgs>();

			/// <summary>Stops the schedules auto-deploying the package once the user allows it.</summary>
			public static void DetachSchedules([NotNull] AutoDeployPackageViewModel package, [NotNull] IEnumerable<ScheduleViewModel> schedules)
			{
				var args = new ScheduleViewModel.CommandHandlers.PromptAllowSchedulesArgs(schedules);
				PromptDetachSchedules.OnPublished(args);
				// The schedules removed are those in the args after the prompt, not the argument
				// passed in.
				if (args.Allow)
				{
					package.RemoveSchedules(args.Schedules.Select(item => item.Id).ToList());
				}
			}
		}
	}
}
