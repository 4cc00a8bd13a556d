using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.License;
using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>The view model of a package of the package library, with its versions newest first and what of it has been imported.</summary>
	public sealed class LibraryPackageViewModel : NotifyObject, IMainTreeNodeViewModel
	{
		/// <summary>
		/// Only one view model per package id: a later one constructed for the same id replaces the
		/// earlier one in Get.
		/// </summary>
		[NotNull]
		static readonly Dictionary<LibraryPackageId, LibraryPackageViewModel> _packages = new Dictionary<LibraryPackageId, LibraryPackageViewModel>();

		/// <summary>
		/// Created on first use of Node.
		/// </summary>
		[CanBeNull]
		LibraryPackageViewModelNode _node;

		/// <summary>Shows the library package and registers it by id.</summary>
		internal LibraryPackageViewModel([NotNull] LibraryPackage model)
		{
			Model = model;
			_packages[Assert.NotNull(model.Id)] = this;
			// Enabled only under an Enterprise licence, and only when there is a version to
			// deploy.
			AttachToSchedules = new ViewModelCommand(parameter => PromptAttachSchedules(), parameter => IsAllowed(LicenseMode.Enterprise) && LatestVersion != null);
			// Runs last, because the versions read Model and this package.
			CreateVersions();
		}

		/// <summary>The library package.</summary>
		[NotNull]
		public LibraryPackage Model { get; private set; }

		/// <summary>The package's id in the library.</summary>
		[NotNull]
		public LibraryPackageId PackageId => Assert.NotNull(Model.Id);

		/// <summary>The package's name.</summary>
		[NotNull]
		public string Name => Model.Name;

		/// <summary>The vendor of what the package installs.</summary>
		[NotNull]
		public string Vendor => Model.Vendor;

		/// <summary>The category the library lists the package in.</summary>
		[NotNull]
		public string Category => Model.Category;

		/// <summary>What the package installs.</summary>
		[NotNull]
		public string Description => Model.Description;

		/// <summary>The licence mode needed to import the package.</summary>
		public LicenseMode RequiredMode => Model.RequiredMode;

		/// <summary>The package's versions, newest first.</summary>
		[NotNull]
		public ViewModelList<LibraryPackageVersionViewModel> Versions { get; } = new ViewModelList<LibraryPackageVersionViewModel>();

		/// <summary>The newest version; null when the catalog gives none.</summary>
		[CanBeNull]
		public LibraryPackageVersionViewModel LatestVersion => Versions.FirstOrDefault();

		/// <summary>The newest version imported as a package of this console; null when none is.</summary>
		[CanBeNull]
		public LibraryPackageVersionViewModel ImportedVersion => Versions.FirstOrDefault(item => item.IsImported);

		/// <summary>Whether a version newer than the newest one imported is in the library.</summary>
		public bool IsUpdated => ImportedVersion != null && ImportedVersion != LatestVersion;

		/// <summary>Whether the licence allows importing the package: its required mode, and during an Enterprise trial the trial's limit.</summary>
		public bool CanImport => LatestVersion != null && IsAllowed(RequiredMode) && (ImportedVersion != null || !PackageLibraryViewModel.Current.IsTrialLimitReached);

		/// <summary>The package's auto-deploy package; null when no schedule auto-deploys it.</summary>
		[CanBeNull]
		public AutoDeployPackageViewModel AutoDeployPackage => AutoDeployPackageViewModel.Get(PackageId);

		/// <summary>Has the user choose schedules that deploy the newest approved version of the package (Enterprise).</summary>
		[NotNull]
		public ViewModelCommand AttachToSchedules { get; }

		/// <summary>The package's node, as trees that choose packages show it.</summary>
		[NotNull]
		public LibraryPackageViewModelNode Node => _node ??= new LibraryPackageViewModelNode(this);

		MainTreeNode IMainTreeNodeViewModel.Node => Node;

		/// <summary>Returns the library package of the id, or null.</summary>
		[CanBeNull]
		public static LibraryPackageViewModel Get([CanBeNull] LibraryPackageId id)
		{
			// A null id gives null without a lookup.
			return id == null ? null : _packages.GetValue(id);
		}

		/// <summary>Imports the newest version of each package the licence allows, and returns what came in and what was refused and why.</summary>
		[NotNull]
		public static PackageImportResult ImportMultiple([NotNull] IEnumerable<LibraryPackageViewModel> packages)
		{
			var result = new PackageImportResult();
			// A snapshot, so the input is enumerated once even though imports change the library's
			// state.
			foreach (var package in packages.ToList())
			{
				// A package without versions counts as not found.
				if (package.LatestVersion == null)
				{
					result.NotFoundCount++;
				}
				else if (!IsAllowed(package.RequiredMode))
				{
					// Any refused mode other than Pro counts as needing Enterprise.
					if (package.RequiredMode == LicenseMode.Pro)
					{
						result.ProRequiredCount++;
					}
					else
					{
						result.EnterpriseRequiredCount++;
					}
				}
				else
				{
					// The trial limit is not checked here. CanImportMultiple, the command's
					// can-execute, checks it.
					try
					{
						result.Imported.Add(package.LatestVersion.Import());
					}
					catch (Exception x) when (x is System.IO.IOException || x is System.Net.Http.HttpRequestException)
					{
						// Only I/O and HTTP failures are counted as not found. Any other
						// exception, such as an unset repository, leaves the loop: later packages
						// aren't tried and the counts so far are lost.
						result.NotFoundCount++;
					}
				}
			}
			return result;
		}

		/// <summary>Tells whether the packages can be imported together: during an Enterprise trial, only as many as its limit leaves.</summary>
		public static bool CanImportMultiple([CanBeNull] IEnumerable<LibraryPackageViewModel> packages)
		{
			var list = packages?.ToList() ?? new List<LibraryPackageViewModel>();
			var library = PackageLibraryViewModel.Current;
			// An empty list is refused. In a trial, only packages with no imported version count
			// against the limit. For example, with a limit of 10 and 8 imported, choosing 3 of
			// which 1 is already imported gives 8 + 2 = 10, which is allowed.
			return list.Any() && (!ProductLicense.Current.IsTrial || library.ImportedPackageCount + list.Count(item => item.ImportedVersion == null) <= PackageLibraryViewModel.TrialImportLimit);
		}

		/// <summary>Forgets the package, no longer in the catalog.</summary>
		internal static void Unregister([NotNull] LibraryPackageViewModel package)
		{
			// The versions are unregistered too, each only if it is still the registered instance
			// for its id.
			_packages.Remove(package.PackageId);
			package.Versions.ForEach(LibraryPackageVersionViewModel.Unregister);
		}

		/// <summary>Shows the package as a new catalog gives it.</summary>
		internal void Reset([NotNull] LibraryPackage model)
		{
			// The model is replaced before CreateVersions, which rebuilds the versions from it.
			Model = model;
			CreateVersions();
			NotifyAllPropertiesChanged();
		}

		/// <summary>Tells that what is imported, updated or can be imported may have changed.</summary>
		internal void ImportsChanged()
		{
			// The versions are notified first, because ImportedVersion and IsUpdated derive from
			// their IsImported.
			Versions.ForEach(item => item.ImportsChanged());
			NotifyPropertyChanged(nameof(ImportedVersion));
			NotifyPropertyChanged(nameof(IsUpdated));
			NotifyPropertyChanged(nameof(CanImport));
		}

		void CreateVersions()
		{
			// The old versions are unregistered before the list is rebuilt. The new ones register
			// themselves in their constructor.
			Versions.ForEach(LibraryPackageVersionViewModel.Unregister);
			Versions.Clear();
			// Keeps the model's order. LatestVersion takes the first item, so Model.Versions must
			// already be newest first.
			Versions.AddItems(Model.Versions.Select(item => new LibraryPackageVersionViewModel(this, item)).ToList());
		}

		void PromptAttachSchedules()
		{
			// Starts the prompt with the schedules that already auto-deploy the package; entries
			// without a schedule view model are dropped.
			var args = new ScheduleViewModel.CommandHandlers.PromptForSchedulesEventArgs(AutoDeployPackage?.Schedules.Select(item => item.Schedule).Where(item => item != null).ToList() ?? new List<ScheduleViewModel>());
			ScheduleViewModel.CommandHandlers.OnPromptForSchedules.OnPublished(args);
			// An empty choice, whether cancelled or nothing picked, attaches nothing.
			if (args.Schedules.Any())
			{
				AutoDeployPackageViewModel.AttachSchedules(this, args.Schedules);
			}
		}

		static bool IsAllowed(LicenseMode requiredMode)
		{
			// Keeps a single licence rule for both the command and ImportMultiple.
			return PackageLibraryViewModel.IsAllowed(requiredMode);
		}

		/// <summary>The commands on several library packages (e.g. those selected).</summary>
		public static class CommandHandlers
		{
			[NotNull]
			static readonly NotifyPublisher<PackageImportResult> _onImportMultipleFinished = new NotifyPublisher<PackageImportResult>();

			/// <summary>Imports the newest version of the packages of the parameter (a list of library packages) and publishes <see cref="OnImportMultipleFinished"/> with the result.</summary>
			[NotNull]
			public static ViewModelCommand ImportMultiple { get; } = new ViewModelCommand(
				parameter => _onImportMultipleFinished.Publish(LibraryPackageViewModel.ImportMultiple(Packages(parameter))),
				parameter => CanImportMultiple(Packages(parameter)));

			/// <summary>Published when library packages were imported, with what came in and what was refused.</summary>
			[NotNull]
			public static NotifySubscriber<PackageImportResult> OnImportMultipleFinished => _onImportMultipleFinished.Subscriber;

			[NotNull]
			static IEnumerable<LibraryPackageViewModel> Packages([CanBeNull] object parameter)
			{
				// A null or non-enumerable parameter gives an empty list, so the command is
				// disabled; items of other types are ignored.
				return (parameter as IEnumerable)?.OfType<LibraryPackageViewModel>() ?? Enumerable.Empty<LibraryPackageViewModel>();
			}
		}
	}
}
