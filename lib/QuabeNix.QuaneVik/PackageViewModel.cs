using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;
using QuabeNix.Containers;
using QuabeNix.Data;
using QuabeNix.MainTree;
using QuabeNix.QuaneVik.Packages;
using QuabeNix.QuaneVik.Packages.Steps;
using QuabeNix.QuaneVik.SchemaCore;
using QuabeNix.QuaneVik.Sharing;
using QuabeNix.Sharing;
using QuabeNix.Remote.Agent;
using QuabeNix.ViewModel;

namespace QuabeNix.QuaneVik
{
	/// <summary>
	/// The view model of a package. The saved packages are kept by id, each shown in the main tree; a package is edited as a
	/// <see cref="Clone"/>, and <see cref="AcceptChanges"/> saves it and updates the saved one.
	/// </summary>
	public sealed class PackageViewModel : NotifyObject, IMainTreeNodeViewModel, IChangeTracking, IDeletable, IDuplicatableNode, IExportable, IShareableItem
	{
		/// <summary>
		/// Only saved packages, which have an id, are registered. Clones being edited are not.
		/// </summary>
		[NotNull]
		static readonly Dictionary<PackageId, PackageViewModel> _packages = new Dictionary<PackageId, PackageViewModel>();

		/// <summary>
		/// Kept in step with _packages by Register and Unregister.
		/// </summary>
		[NotNull]
		static readonly ViewModelCollection<PackageViewModel> _allLocalPackages = new ViewModelCollection<PackageViewModel>();

		/// <summary>
		/// Filled through FolderViewModel.Place and Unplace.
		/// </summary>
		[NotNull]
		static readonly ViewModelList<PackageViewModel> _rootPackages = new ViewModelList<PackageViewModel>();

		[NotNull]
		Package _model;

		/// <summary>
		/// The definition JSON as last saved or loaded; IsChanged compares against it.
		/// </summary>
		[NotNull]
		string _savedDefinition;

		[NotNull]
		readonly ViewModelCollection<ScheduleViewModel> _schedules = new ViewModelCollection<ScheduleViewModel>();

		[NotNull]
		readonly NotifyPublisher<IEnumerable<ScheduleViewModel>> _onAttachSchedulesFinished = new NotifyPublisher<IEnumerable<ScheduleViewModel>>();

		[CanBeNull]
		PackageViewModelNode _node;

		/// <summary>Creates a new package in the folder (null: at the root).</summary>
		public PackageViewModel([CanBeNull] FolderViewModel folder)
			: this(new Package("New Package") { FolderId = folder?.Id })
		{
		}

		/// <summary>Shows the package; one without id is new, saved by <see cref="AcceptChanges"/>.</summary>
		public PackageViewModel([NotNull] Package package)
		{
			// The steps and the baseline below are built from this model.
			_model = package;
			RetryQueueSettings = new RetryQueueSettingsViewModel(package.RetryQueueSettings);
			IsNew = package.Id == null;
			Commands = new PackageViewModelCommands(this);
			// Keeps the model's steps mirroring Steps, in the same order, whenever the list
			// changes.
			Steps.Changed.Subscribe((sender, e) => _model.Definition.Steps.ResetWith(Steps.Select(item => item.Model)));
			CreateSteps();
			// Taken last, once the steps exist, so a package that was just shown doesn't count as
			// changed.
			_savedDefinition = Definition;
		}

		/// <summary>The saved packages of this console's database.</summary>
		[NotNull]
		public static WatchCollectionView<PackageViewModel> AllLocalPackages => _allLocalPackages.View;

		/// <summary>The saved packages at the root of the tree.</summary>
		[NotNull]
		public static WatchListView<PackageViewModel> RootPackages => _rootPackages.View;

		/// <summary>Published when schedules were duplicated, with the copies.</summary>
		[NotNull]
		public static NotifySubscriber<IEnumerable<ScheduleViewModel>> OnDuplicateSchedulesFinished => ScheduleViewModel.CommandHandlers.OnDuplicateSchedulesFinished;

		/// <summary>The package.</summary>
		[NotNull]
		public Package Model => _model;

		/// <summary>The saved schedules the package is attached to.</summary>
		[NotNull]
		public WatchCollectionView<ScheduleViewModel> Schedules => _schedules.View;

		/// <summary>Published when the package was attached to schedules, with the schedules.</summary>
		[NotNull]
		public NotifySubscriber<IEnumerable<ScheduleViewModel>> OnAttachSchedulesFinished => _onAttachSchedulesFinished;

		/// <summary>The package's id; null until it is saved.</summary>
		[CanBeNull]
		public PackageId Id => _model.Id;

		/// <summary>The package's name.</summary>
		[NotNull]
		public string Name
		{
			get => _model.Name;
			set
			{
				_model.Name = value;
				NotifyPropertyChanged(nameof(Name));
			}
		}

		/// <summary>What the package is for.</summary>
		[NotNull]
		public string Description
		{
			get => _model.Description;
			set
			{
				_model.Description = value;
				NotifyPropertyChanged(nameof(Description));
			}
		}

		/// <summary>The version of what the package installs.</summary>
		[NotNull]
		public string Version
		{
			get => _model.Version;
			set
			{
				_model.Version = value;
				NotifyPropertyChanged(nameof(Version));
			}
		}

		/// <summary>The account the steps run as; null for the one the deployment gives.</summary>
		[CanBeNull]
		public RunAsUser? RunAs
		{
			get => _model.RunAs;
			set
			{
				_model.RunAs = value;
				NotifyPropertyChanged(nameof(RunAs));
			}
		}

		/// <summary>How long a deployment may run on a target, in minutes; 0 for no limit.</summary>
		public int Timeout
		{
			get => _model.Timeout;
			set
			{
				_model.Timeout = value;
				NotifyPropertyChanged(nameof(Timeout));
			}
		}

		/// <summary>How the package's files get to the targets.</summary>
		public AppliedCopyMode CopyMode
		{
			get => _model.CopyMode;
			set
			{
				_model.CopyMode = value;
				NotifyPropertyChanged(nameof(CopyMode));
			}
		}

		/// <summary>Whether the computers its deployments find offline wait in the retry queue, and how; a new deployment of the package starts with them.</summary>
		[NotNull]
		public RetryQueueSettingsViewModel RetryQueueSettings { get; private set; }

		/// <summary>The folder that holds the package; null at the root.</summary>
		[CanBeNull]
		public FolderId FolderId
		{
			get => _model.FolderId;
			set
			{
				_model.FolderId = value;
				NotifyPropertyChanged(nameof(FolderId));
			}
		}

		/// <summary>The shared database the package was read from; null for a package of this console.</summary>
		[CanBeNull]
		public SharedDatabaseId SharedDatabaseId => _model.SharedDatabaseId;

		/// <summary>The shared database the package was read from; null for a package of this console.</summary>
		[CanBeNull]
		public SharedDatabaseViewModel SharedDatabase => SharedDatabaseViewModel.Get(SharedDatabaseId);

		/// <summary>Whether the package can't be changed: it is of a shared database.</summary>
		public bool IsReadOnly => SharedDatabaseId != null;

		/// <summary>Whether the package can be changed.</summary>
		public bool IsNotReadOnly => !IsReadOnly;

		/// <summary>Whether the package is shared with other consoles; null for as its folder is. <see cref="AcceptChanges"/> saves it.</summary>
		[CanBeNull]
		public bool? CanShare
		{
			get => _model.CanShare;
			set
			{
				_model.CanShare = value;
				NotifyPropertyChanged(nameof(CanShare));
			}
		}

		/// <summary>Whether the package can be shared: it is saved and of this console.</summary>
		public bool AllowSharing => Id != null && !IsReadOnly;

		/// <summary>The steps, in the order they run.</summary>
		[NotNull]
		public ViewModelList<PackageStepViewModel> Steps { get; } = new ViewModelList<PackageStepViewModel>();

		/// <summary>What can be done with the package's steps.</summary>
		[NotNull]
		public PackageViewModelCommands Commands { get; }

		/// <summary>The package's node in the main tree.</summary>
		[NotNull]
		public PackageViewModelNode Node => _node ??= new PackageViewModelNode(this);

		MainTreeNode IMainTreeNodeViewModel.Node => Node;

		/// <summary>The names of the package's folders and its own, separated by backslashes.</summary>
		[NotNull]
		public string Path
		{
			get
			{
				var folder = FolderViewModel.Get(FolderId);
				// For example, folder path Apps\Office and name Setup give Apps\Office\Setup.
				return folder == null ? Name : folder.Path + @"\" + Name;
			}
		}

		/// <summary>The package's deployments (a shared package's from its shared database).</summary>
		[NotNull]
		public WatchCollectionView<DeploymentViewModel> Deployments => SharedDatabaseId == null ? DeploymentViewModel.GetPackageDeployments(Id) : Assert.NotNull(SharedDatabase).Deployments.GetPackageDeployments(Id);

		/// <summary>The computers waiting in the retry queue to be deployed the package again.</summary>
		[NotNull]
		public WatchListView<RetryQueuePackageViewModel> RetryQueue => RetryQueueViewModel.Current.GetPackageRetryQueue(Id);

		/// <summary>Whether the package can be deployed: it is this console's, saved and has a step that runs.</summary>
		public bool CanDeploy => Id != null && !IsReadOnly && Steps.Any(item => item.IsEnabled);

		/// <summary>Whether the package has not been saved yet.</summary>
		public bool IsNew { get; private set; }

		/// <summary>Whether the package's details or steps differ from those last saved.</summary>
		public bool IsChanged => Definition != _savedDefinition;

		/// <summary>Whether the package can be deleted.</summary>
		public bool CanDelete => !IsReadOnly;

		/// <summary>Whether the package can be copied.</summary>
		public bool CanDuplicate => Id != null;

		/// <summary>
		/// Any difference in the transfer form counts as a change.
		/// </summary>
		[NotNull]
		string Definition => _model.ToTransfer().ToJson();

		/// <summary>Returns the saved package of the id, or null.</summary>
		[CanBeNull]
		public static PackageViewModel Get([CanBeNull] PackageId id)
		{
			// A null id gives null without a lookup.
			return id == null ? null : _packages.GetValue(id);
		}

		/// <summary>Puts the ids of the saved packages on the data object (e.g. the clipboard's) as JSON text under the full name of PackageId[], to be pasted as nested package steps.</summary>
		/// <param name="dataObject">A data object with a SetData(format, data) method, e.g. WPF's DataObject.</param>
		/// <param name="packages">The packages.</param>
		public static void CopyPackageIds([NotNull] object dataObject, [NotNull] IEnumerable<PackageViewModel> packages)
		{
			// Unsaved packages, which have no id, are left out. The data object is called through
			// dynamic, so any object with a matching SetData(string, object) works; any other
			// object throws at run time.
			var ids = packages.Select(item => item.Id).Where(item => item != null).ToArray();
			((dynamic)dataObject).SetData(typeof(PackageId[]).FullName, JsonSerializer.Serialize(ids));
		}

		/// <summary>Attaches the package to the saved schedules, saves them, and publishes <see cref="OnAttachSchedulesFinished"/> with them.</summary>
		public void AttachSchedules([NotNull] IEnumerable<ScheduleViewModel> schedules)
		{
			// A snapshot, so each schedule is attached and saved once and the same list is
			// published.
			var list = schedules.ToList();
			foreach (var schedule in list)
			{
				schedule.AttachPackages(new[] { this });
				// Each schedule is saved right away. If one fails, those before it stay saved and
				// nothing is published.
				schedule.AcceptChanges();
			}
			_onAttachSchedulesFinished.Publish(list);
		}

		/// <summary>Detaches the package from the saved schedules and saves them.</summary>
		public void DetachSchedules([NotNull] IEnumerable<ScheduleViewModel> schedules)
		{
			foreach (var schedule in schedules.ToList())
			{
				schedule.DetachPackages(new[] { this });
				schedule.AcceptChanges();
			}
		}

		/// <summary>Saves the package and its steps, and updates the saved package shown in the tree (adding it when new).</summary>
		public void AcceptChanges()
		{
			// Saved first, so a new package gets its id before the baseline and the registry
			// lookup below.
			_model.Save();
			// Taken after Save, so whatever Save sets on the model is part of the baseline.
			_savedDefinition = Definition;
			IsNew = false;
			NotifyPropertyChanged(nameof(IsNew));
			var registered = Get(Id);
			if (registered == null)
			{
				// A new package registers a copy, not this editor, so later unsaved edits don't
				// show in the tree.
				registered = new PackageViewModel(_model.Copy());
				Register(registered);
			}
			else if (registered != this)
			{
				// This is a clone, so the registered package is updated from a copy. When
				// registered is this instance, it already holds the changes.
				registered.Reset(_model.Copy());
			}
			// Placed again in case the folder changed.
			FolderViewModel.Place(registered, registered.FolderId, _rootPackages);
		}

		/// <summary>Returns a copy to edit: saving it updates this package.</summary>
		[NotNull]
		public PackageViewModel Clone()
		{
			// Set after the constructor, so the clone's IsChanged compares with the last save, not
			// with the clone's starting state.
			return new PackageViewModel(_model.Copy()) { _savedDefinition = _savedDefinition, IsNew = IsNew };
		}

		/// <summary>Makes the package new again (e.g. when the saved one was deleted while it was edited), so that saving adds it anew.</summary>
		public void ResetNew()
		{
			// Step ids are cleared too, so that saving inserts fresh rows instead of updating ones
			// that were deleted.
			_model.Id = null;
			_model.Definition.Steps.ForEach(item => item.Id = null);
			IsNew = true;
			NotifyPropertyChanged(nameof(IsNew));
		}

		/// <summary>Gives a package without steps its first step; a new package whose only step is that first empty install stays unchanged by it.</summary>
		public void InitDefaultSteps()
		{
			if (Steps.IsEmpty())
			{
				AddFirstInstall();
			}
			// Re-baselines only a new package whose single step equals a fresh InstallStep, so
			// opening a new package doesn't ask to be saved. An existing package given its first
			// step here stays changed.
			if (IsNew && Steps.Count == 1 && Steps[0].Model.ToTransfer().ToJson() == new InstallStep().ToTransfer().ToJson())
			{
				_savedDefinition = Definition;
			}
		}

		/// <summary>Adds an empty install step.</summary>
		public void AddFirstInstall()
		{
			Steps.Add(new InstallStepViewModel(this, new InstallStep()));
		}

		/// <summary>Returns how packages are counted in the delete question.</summary>
		public string GetDeletePrompt(int count)
		{
			return count.ToString("1 Package", "{0} Packages");
		}

		/// <summary>Deletes the package; unless forced, refuses with a <see cref="PackageInUseException"/> when another package nests it.</summary>
		public void Delete(bool force = false)
		{
			// A package that nests itself is not counted. Only this console's packages are
			// checked, and force skips the check.
			if (!force && _allLocalPackages.Any(item => item.Id != Id && item.Model.NestsPackage(Id)))
			{
				throw new PackageInUseException(Name);
			}
			_model.Delete();
			// Node is created on demand if needed, so its key is always available.
			TreeNodeDisplaySettings.Delete(Node.NodeKey);
			// This may be a clone, so the registered instance is removed when there is one.
			Unregister(Get(Id) ?? this);
		}

		/// <summary>Saves a copy of the package in the folder of the node (null: at the root) and returns the copy's node.</summary>
		public MainTreeNode Duplicate(MainTreeNode parentNode)
		{
			// A copy made through the transfer form.
			var copy = Package.Import(_model.ToTransfer());
			// A parent node that is not a folder places the copy at the root.
			copy.FolderId = (parentNode as FolderViewModelNode)?.ViewModel.Id;
			new PackageViewModel(copy).AcceptChanges();
			// Relies on AcceptChanges having registered the copy under the id Save gave it.
			return Assert.NotNull(Get(copy.Id)).Node;
		}

		/// <summary>Writes the package, with its id so that nested package steps can be linked on import.</summary>
		public XElement ToXml()
		{
			// The definition is written as the element's JSON text.
			return new XElement("Package", new XAttribute("Id", Id.AsString()), _model.ToTransfer().ToJson());
		}

		/// <summary>Reads the packages of the database into the saved packages: a changed package is updated, a new one added, a deleted one removed.</summary>
		/// <param name="fresh">Whether the database is another one, so that every package is read anew.</param>
		internal static void Load(bool fresh)
		{
			// For another database, every view model is dropped first, so none is reused for a
			// matching id.
			if (fresh)
			{
				_allLocalPackages.ToList().ForEach(Unregister);
			}
			var models = Package.LoadAll();
			var ids = new HashSet<PackageId>(models.Select(item => item.Id));
			// Packages no longer in the database are removed.
			_allLocalPackages.Where(item => !ids.Contains(item.Id)).ToList().ForEach(Unregister);
			foreach (var model in models)
			{
				var package = Get(model.Id);
				if (package == null)
				{
					package = new PackageViewModel(model);
					// Otherwise the existing view model is reset in place, so references to it and
					// its tree node keep working.
					Register(package);
				}
				else
				{
					package.Reset(model);
				}
				// Placed again in case the folder changed.
				FolderViewModel.Place(package, package.FolderId, _rootPackages);
			}
		}

		/// <summary>Makes <see cref="Schedules"/> hold the schedules.</summary>
		internal void SetSchedules([NotNull] IEnumerable<ScheduleViewModel> schedules)
		{
			// Enumerated once. Stale items are removed first, then only the missing ones are
			// added, so schedules that stay aren't removed and added again.
			var list = schedules.ToList();
			_schedules.RemoveWhere(item => !list.Contains(item));
			_schedules.AddItems(list.Where(item => !_schedules.Contains(item)).ToList());
		}

		static void Register([NotNull] PackageViewModel package)
		{
			// Only a saved package can be registered; the indexer replaces any earlier entry for
			// the id.
			_packages[Assert.NotNull(package.Id)] = package;
			_allLocalPackages.Add(package);
		}

		static void Unregister([NotNull] PackageViewModel package)
		{
			_packages.Remove(Assert.NotNull(package.Id));
			_allLocalPackages.Remove(package);
			FolderViewModel.Unplace(package, _rootPackages);
		}

		void Reset([NotNull] Package model)
		{
			_model = model;
			// Rebuilt, because the old settings view model wraps the previous model's settings.
			RetryQueueSettings = new RetryQueueSettingsViewModel(model.RetryQueueSettings);
			CreateSteps();
			// Taken after the steps are rebuilt, so the reset package is unchanged.
			_savedDefinition = Definition;
			IsNew = false;
			NotifyAllPropertiesChanged();
		}

		void CreateSteps()
		{
			// Built into a list before Clear. Clearing Steps raises Changed, whose handler
			// rewrites the model's steps, so a lazy query would read an emptied list.
			var steps = _model.Definition.Steps.Select(item => PackageStepViewModel.Create(this, item)).ToList();
			Steps.Clear();
			Steps.AddItems(steps);
		}

		/// <summary>Asks the console to choose packages, by publishing what it subscribes to.</summary>
		public static class CommandHandlers
		{
			[NotNull]
			static readonly NotifyPublisher<PromptForSinglePackageEventArgs> _onPromptForSinglePackage = new NotifyPublisher<PromptForSinglePackageEventArgs>();

			/// <summary>Published to have the user choose one package; the handler sets the selection, or null when the user cancels.</summary>
			[NotNull]
			public static NotifySubscriber<PromptForSinglePackageEventArgs> OnPromptForSinglePackage => _onPromptForSinglePackage.Subscriber;

			/// <summary>Has the user choose one package, starting from the selection; returns whether one was chosen.</summary>
			public static bool PromptForSinglePackage([NotNull] PromptForSinglePackageEventArgs e)
			{
				_onPromptForSinglePackage.Publish(e);
				// A null selection means the user cancelled.
				return e.Selection != null;
			}
		}
	}
}
