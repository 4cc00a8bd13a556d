using System;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.Authentication;
using QuabeNix.Containers;
using QuabeNix.QuaneVik.Packages;
using QuabeNix.QuaneVik.Reports;
using QuabeNix.QuaneVik.SchemaCore;
using QuabeNix.QuaneVik.ServerConnection;
using QuabeNix.QuaneVik.Targets;
using QuabeNix.Remote.Agent;

namespace QuabeNix.QuaneVik
{
	/// <summary>
	/// The view model of a deployment. A new one is set up (targets, credentials ...) and queued by <see cref="Save"/>; the saved ones
	/// are kept by id and read again as the background service changes them.
	/// </summary>
	public sealed class DeploymentViewModel : NotifyObject
	{
		/// <summary>
		/// Holds only saved deployments, keyed by id. Register and Unregister keep this dictionary,
		/// _allLocalDeployments and _packageDeployments in step.
		/// </summary>
		[NotNull]
		static readonly Dictionary<DeploymentId, DeploymentViewModel> _deployments = new Dictionary<DeploymentId, DeploymentViewModel>();

		[NotNull]
		static readonly ViewModelCollection<DeploymentViewModel> _allLocalDeployments = new ViewModelCollection<DeploymentViewModel>();

		/// <summary>
		/// Deployments with a null package id share the key PackageId(0).
		/// </summary>
		[NotNull]
		static readonly Dictionary<PackageId, ViewModelCollection<DeploymentViewModel>> _packageDeployments = new Dictionary<PackageId, ViewModelCollection<DeploymentViewModel>>();

		[NotNull]
		Deployment _model;

		/// <summary>
		/// Null until Computers is first read. Until then Reset does not read the computers.
		/// </summary>
		[CanBeNull]
		ViewModelList<DeploymentComputerViewModel> _computers;

		/// <summary>Shows the deployment; a new one gets the computers (null: none) as its targets.</summary>
		public DeploymentViewModel([NotNull] Deployment model, [CanBeNull] IEnumerable<string> computerNames)
		{
			// Targets is set by its initializer before this body runs, so it can be filled here.
			_model = model;
			RetryQueueSettings = new RetryQueueSettingsViewModel(model.RetryQueueSettings);
			Commands = new DeploymentViewModelCommands(this);
			// Each computer name becomes a target of its own. Save later resolves the targets back
			// into names.
			Targets.AddItems((computerNames ?? Enumerable.Empty<string>()).Select(item => new TargetComputerViewModel(new TargetComputer(item))));
		}

		/// <summary>A new deployment of the package to the computers (null: none yet), with the credentials (null: the default ones).</summary>
		public DeploymentViewModel([NotNull] PackageViewModel package, [CanBeNull] IEnumerable<string> computerNames, [CanBeNull] CredentialsId credentialsId = null)
			: this(Deployment.Create(package.Model, null), computerNames)
		{
			// Runs after the chained constructor, so it overrides whatever credentials the package
			// would otherwise give.
			CredentialsId = credentialsId;
		}

		/// <summary>A new deployment like the one, to the computers (null: all of its computers).</summary>
		public DeploymentViewModel([NotNull] DeploymentViewModel deployment, [CanBeNull] IEnumerable<DeploymentComputerViewModel> computers)
			: this(deployment, computers?.Select(item => item.Model))
		{
		}

		/// <summary>A new deployment like the one, to the computers (null: all of its computers).</summary>
		public DeploymentViewModel([NotNull] DeploymentViewModel deployment, [CanBeNull] IEnumerable<DeploymentComputer> computers)
			: this(deployment.Model.CreateRedeployment(Enumerable.Empty<string>()), (computers ?? deployment.Model.OpenComputers()).Select(item => item.Name))
		{
		}

		/// <summary>The saved deployments of this console's database.</summary>
		[NotNull]
		public static WatchCollectionView<DeploymentViewModel> AllLocalDeployments => _allLocalDeployments.View;

		/// <summary>The deployment.</summary>
		[NotNull]
		public Deployment Model => _model;

		/// <summary>The deployment's id; null until it is saved.</summary>
		[CanBeNull]
		public DeploymentId Id => _model.Id;

		/// <summary>What can be done with the deployment.</summary>
		[NotNull]
		public DeploymentViewModelCommands Commands { get; }

		/// <summary>The targets of a new deployment, resolved into its computers when it is saved.</summary>
		[NotNull]
		public ViewModelSortedList<TargetViewModel> Targets { get; } = new ViewModelSortedList<TargetViewModel>();

		/// <summary>The package deployed (a shared one's from its shared database), or null when it no longer exists.</summary>
		[CanBeNull]
		public PackageViewModel Package => _model.SharedDatabaseId == null ? PackageViewModel.Get(PackageId) : Sharing.SharedDatabaseViewModel.Get(_model.SharedDatabaseId)?.Packages.FirstOrDefault(item => item.Id == PackageId);

		/// <summary>The package's id.</summary>
		[CanBeNull]
		public PackageId PackageId => _model.PackageId;

		/// <summary>The library version that the package was imported from (an auto-deploy package's); null for the console's own packages.</summary>
		[CanBeNull]
		public Library.LibraryPackageVersionViewModel LibraryPackageVersion => Library.LibraryPackageVersionViewModel.Get(Package?.Model.LibraryPackageVersionId);

		/// <summary>The schedule that started the deployment; null when it was started by hand or the schedule is gone.</summary>
		[CanBeNull]
		public ScheduleViewModel Schedule => ScheduleViewModel.Get(_model.ScheduleId);

		/// <summary>The package's path, or its name when it was deployed if it no longer exists.</summary>
		[NotNull]
		public string PackagePath => Package?.Path ?? _model.PackageName;

		/// <summary>The credentials' id; null for the default credentials.</summary>
		[CanBeNull]
		public CredentialsId CredentialsId
		{
			get => _model.CredentialsId;
			set
			{
				// Credentials and UserName are derived from the id, so they are notified as well.
				_model.CredentialsId = value;
				NotifyPropertyChanged(nameof(CredentialsId));
				NotifyPropertyChanged(nameof(Credentials));
				NotifyPropertyChanged(nameof(UserName));
			}
		}

		/// <summary>The credentials the deployment runs with; null for the default ones.</summary>
		[CanBeNull]
		public CredentialsViewModel Credentials
		{
			get => CredentialsViewModel.Get(CredentialsId);
			// Setting null goes back to the default credentials.
			set => CredentialsId = value?.CredentialsId;
		}

		/// <summary>The user of the deployment's credentials; empty when it has none of its own.</summary>
		[NotNull]
		public string UserName => Credentials?.UserName ?? string.Empty;

		/// <summary>The account the steps run as.</summary>
		public RunAsUser RunAs
		{
			get => _model.RunAs;
			set
			{
				_model.RunAs = value;
				NotifyPropertyChanged(nameof(RunAs));
			}
		}

		/// <summary>The report mailed when the deployment is done; null for none.</summary>
		[CanBeNull]
		public DetailReportDefinitionId SendNotify
		{
			get => _model.SendNotify;
			set
			{
				_model.SendNotify = value;
				NotifyPropertyChanged(nameof(SendNotify));
			}
		}

		/// <summary>What happens to the computers found offline.</summary>
		[NotNull]
		public RetryQueueSettingsViewModel RetryQueueSettings { get; private set; }

		/// <summary>Where the deployment stands.</summary>
		public DeploymentStatus Status => _model.Status;

		/// <summary>When it was saved.</summary>
		public DateTime Created => _model.Created;

		/// <summary>When the background service started it.</summary>
		public DateTime? Started => _model.Started;

		/// <summary>When it was done.</summary>
		public DateTime? Finished => _model.Finished;

		/// <summary>How long it has run, or ran.</summary>
		public TimeSpan ElapsedTime => Started == null ? TimeSpan.Zero : (Finished ?? DateTime.Now) - Started.Value;

		/// <summary>Whether the saved deployment is queued or running.</summary>
		public bool IsRunning => Id != null && _model.IsRunning;

		/// <summary>Whether the saved deployment is done.</summary>
		public bool IsFinished => Id != null && !_model.IsRunning;

		/// <summary>Whether it is done and a computer failed or it was aborted.</summary>
		public bool IsFailed => Status == DeploymentStatus.Failed || Status == DeploymentStatus.Aborted;

		/// <summary>Whether it can be deleted: it is this console's and done.</summary>
		public bool CanDelete => IsFinished && _model.SharedDatabaseId == null;

		/// <summary>Whether the new deployment can be saved: it has targets and its package exists.</summary>
		public bool CanSave => Id == null && Targets.IsNotEmpty() && Package != null;

		/// <summary>The deployment's computers, read when first asked for.</summary>
		[NotNull]
		public ViewModelList<DeploymentComputerViewModel> Computers
		{
			get
			{
				// The first read queries the computers once; Reset keeps them current after that.
				if (_computers == null)
				{
					_computers = new ViewModelList<DeploymentComputerViewModel>();
					ResetComputers();
				}
				return _computers;
			}
		}

		/// <summary>Returns the saved deployment of the id, or null.</summary>
		[CanBeNull]
		public static DeploymentViewModel Get([CanBeNull] DeploymentId id)
		{
			// A null id returns null instead of being used as a dictionary key.
			return id == null ? null : _deployments.GetValue(id);
		}

		/// <summary>The saved deployments of the package.</summary>
		[NotNull]
		public static WatchCollectionView<DeploymentViewModel> GetPackageDeployments([CanBeNull] PackageId packageId)
		{
			// An empty collection is created for a package with no deployments, so the view can
			// watch it before any deployment is added.
			return PackageDeployments(packageId).View;
		}

		/// <summary>Queues the new deployment to the computers of its targets; throws <see cref="PackageMissingException"/> when its package is gone.</summary>
		public void Save()
		{
			// The package is checked in the database, not through the Package view model.
			if (Packages.Package.Open(PackageId) == null)
			{
				throw new PackageMissingException(PackagePath);
			}
			// Published before the targets are resolved, so subscribers can show what is being
			// done while that runs.
			Deployment.OnCreating(this, new DeploymentCreatingEventArgs(PackagePath, "Retrieving targets"));
			// One date is used for every target, so they all resolve as of the same moment.
			var date = DateTime.Now;
			// Names from earlier resolutions are replaced, not added to. Names that appear under
			// more than one target are merged by Deployment.Save.
			_model.ComputerNames.ResetWith(Targets.SelectMany(item => item.Model.GetComputerNames(date)));
			// Register needs the Id that Save sets. OnCreated runs after Register, so subscribers
			// can already find the deployment through Get.
			_model.Save();
			Register(this);
			_model.OnCreated(this);
			// Reads the saved state back: status, creation time and computers.
			Reset(_model);
		}

		/// <summary>Stops the deployment when it is queued or running.</summary>
		public void Abort()
		{
			// Deployment.Abort notifies the service. This view model is updated when Refresh later
			// reads the deployment again.
			_model.Abort();
		}

		/// <summary>Deletes the deployment.</summary>
		public void Delete()
		{
			_model.Delete();
			// Unregister still finds the id, and Schedule still finds its schedule, because _model
			// is kept after the delete.
			Unregister(this);
			Schedule?.ComputersChanged();
		}

		/// <summary>Reads the deployment of the id again (adding or removing it), as the background service changed it.</summary>
		internal static void Refresh([NotNull] DeploymentId id)
		{
			// A deployment missing from the database is unregistered. One not known yet is
			// registered; a known one is reset.
			var model = Deployment.Open(id);
			var deployment = Get(id);
			if (model == null)
			{
				if (deployment != null)
				{
					Unregister(deployment);
				}
			}
			else if (deployment == null)
			{
				Register(new DeploymentViewModel(model, null));
			}
			else
			{
				deployment.Reset(model);
			}
			// After a delete only the old model has the schedule id, so the schedule is still
			// told.
			ScheduleViewModel.Get((model ?? deployment?.Model)?.ScheduleId)?.ComputersChanged();
		}

		/// <summary>Reads the deployments of the database: a changed one is updated, a new one added, a deleted one removed.</summary>
		static void Load()
		{
			// Attached before reading, so that changes after this read can still be heard.
			ServiceConnection.Attach();
			var models = Deployment.LoadAll();
			var ids = new HashSet<DeploymentId>(models.Select(item => item.Id));
			// ToList is needed because Unregister removes entries from _deployments while its
			// values are being walked.
			_deployments.Values.Where(item => !ids.Contains(item.Id)).ToList().ForEach(Unregister);
			foreach (var model in models)
			{
				var deployment = Get(model.Id);
				if (deployment == null)
				{
					Register(new DeploymentViewModel(model, null));
				}
				else
				{
					deployment.Reset(model);
				}
			}
		}

		[NotNull]
		static ViewModelCollection<DeploymentViewModel> PackageDeployments([CanBeNull] PackageId packageId)
		{
			// Keeps the key non-null for packages with a null id.
			var key = packageId ?? new PackageId(0);
			if (!_packageDeployments.TryGetValue(key, out var deployments))
			{
				deployments = new ViewModelCollection<DeploymentViewModel>();
				_packageDeployments[key] = deployments;
			}
			return deployments;
		}

		static void Register([NotNull] DeploymentViewModel deployment)
		{
			// Only saved deployments are registered; an unsaved one has no id to key by.
			_deployments[Assert.NotNull(deployment.Id)] = deployment;
			_allLocalDeployments.Add(deployment);
			PackageDeployments(deployment.PackageId).Add(deployment);
		}

		static void Unregister([NotNull] DeploymentViewModel deployment)
		{
			_deployments.Remove(Assert.NotNull(deployment.Id));
			_allLocalDeployments.Remove(deployment);
			PackageDeployments(deployment.PackageId).Remove(deployment);
		}

		void Reset([NotNull] Deployment model)
		{
			_model = model;
			// A new settings view model is made for the new model's settings, not the replaced
			// one's.
			RetryQueueSettings = new RetryQueueSettingsViewModel(model.RetryQueueSettings);
			if (_computers != null)
			{
				ResetComputers();
			}
			// Every property may have changed, so all of them are notified.
			NotifyAllPropertiesChanged();
		}

		void ResetComputers()
		{
			var models = _model.OpenComputers();
			var computers = Assert.NotNull(_computers);
			// Computers are matched by id. Existing view models are kept and reset, those whose id
			// is gone are removed, and new ones are added.
			var ids = new HashSet<DeploymentComputerId>(models.Select(item => item.Id));
			computers.RemoveWhere(item => !ids.Contains(item.Model.Id));
			foreach (var model in models)
			{
				var computer = computers.FirstOrDefault(item => item.Model.Id == model.Id);
				if (computer == null)
				{
					computers.Add(new DeploymentComputerViewModel(this, model));
				}
				else
				{
					computer.Reset(model);
				}
			}
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			// Loading can be published more than once; Load updates, adds and removes each time
			// rather than starting over.
			AppViewModel.Current.Loading.Subscribe(Load);
		}

		/// <summary>Asks the console to open deployments and their pages, by publishing what it subscribes to.</summary>
		public static class CommandHandlers
		{
			[NotNull]
			static readonly NotifyPublisher<StartPromptArgs> _startPrompt = new NotifyPublisher<StartPromptArgs>();

			[NotNull]
			static readonly NotifyPublisher<DeploymentViewModel> _onPromptToStart = new NotifyPublisher<DeploymentViewModel>();

			[NotNull]
			static readonly NotifyPublisher<DeploymentViewModel> _onGotoPage = new NotifyPublisher<DeploymentViewModel>();

			[NotNull]
			static readonly NotifyPublisher<DeploymentViewModel> _onGotoSchedulePage = new NotifyPublisher<DeploymentViewModel>();

			/// <summary>Published to open the Deploy Once window on a new deployment, with the target list its targets come from.</summary>
			[NotNull]
			public static NotifySubscriber<StartPromptArgs> StartPrompt => _startPrompt.Subscriber;

			/// <summary>Published to open the Deploy Once window on a new deployment, with the settings last used.</summary>
			[NotNull]
			public static NotifySubscriber<DeploymentViewModel> OnPromptToStart => _onPromptToStart.Subscriber;

			/// <summary>Published to show the deployment on its package's page.</summary>
			[NotNull]
			public static NotifySubscriber<DeploymentViewModel> OnGotoPage => _onGotoPage.Subscriber;

			/// <summary>Published to show the deployment's schedule on its package's page.</summary>
			[NotNull]
			public static NotifySubscriber<DeploymentViewModel> OnGotoSchedulePage => _onGotoSchedulePage.Subscriber;

			/// <summary>Opens the Deploy Once window on the new deployment, its targets from the target list (null: none).</summary>
			public static void PromptToStart([NotNull] DeploymentViewModel deployment, [CanBeNull] TargetListViewModel targetList)
			{
				// With no target list, the window opens with the settings last used; with one, the
				// targets come from that list.
				if (targetList == null)
				{
					_onPromptToStart.Publish(deployment);
				}
				else
				{
					_startPrompt.Publish(new StartPromptArgs(deployment, targetList));
				}
			}

			/// <summary>Shows the deployment on its package's page, and its schedule there when a schedule started it.</summary>
			internal static void GotoPage([NotNull] DeploymentViewModel deployment)
			{
				(deployment.Schedule == null ? _onGotoPage : _onGotoSchedulePage).Publish(deployment);
			}
		}
	}
}
