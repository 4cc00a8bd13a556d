using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;
using QuabeNix.Containers;
using QuabeNix.Data;
using QuabeNix.QuaneVik.Packages;
using QuabeNix.QuaneVik.Reports;
using QuabeNix.QuaneVik.Schedules;
using QuabeNix.QuaneVik.SchemaCore;
using QuabeNix.QuaneVik.Targets;
using QuabeNix.Remote.Agent;
using QuabeNix.ScheduleTriggers;

namespace QuabeNix.QuaneVik
{
	/// <summary>
	/// The view model of a schedule. The saved schedules are kept by id (<see cref="AllSchedules"/>); a schedule is edited as a
	/// <see cref="Clone"/>, and <see cref="AcceptChanges"/> saves it and updates the saved one.
	/// </summary>
	public sealed partial class ScheduleViewModel : NotifyObject, IChangeTracking, IExportable
	{
		/// <summary>Identifies <see cref="Id"/>.</summary>
		[NotNull]
		public static readonly ReadOnlyNotifyProperty<ScheduleViewModel, ScheduleId> IdProperty = new ReadOnlyNotifyProperty<ScheduleViewModel, ScheduleId>(nameof(Id));

		/// <summary>Identifies <see cref="Name"/>.</summary>
		[NotNull]
		public static readonly ReadOnlyNotifyProperty<ScheduleViewModel, string> NameProperty = new ReadOnlyNotifyProperty<ScheduleViewModel, string>(nameof(Name));

		/// <summary>Identifies <see cref="IsEnabled"/>.</summary>
		[NotNull]
		public static readonly ReadOnlyNotifyProperty<ScheduleViewModel, bool> IsEnabledProperty = new ReadOnlyNotifyProperty<ScheduleViewModel, bool>(nameof(IsEnabled));

		/// <summary>Identifies <see cref="DisplayText"/>.</summary>
		[NotNull]
		public static readonly ReadOnlyNotifyProperty<ScheduleViewModel, string> DisplayTextProperty = new ReadOnlyNotifyProperty<ScheduleViewModel, string>(nameof(DisplayText));

		/// <summary>Identifies <see cref="NextRunElapsedDisplay"/>.</summary>
		[NotNull]
		public static readonly ReadOnlyNotifyProperty<ScheduleViewModel, string> NextRunElapsedDisplayProperty = new ReadOnlyNotifyProperty<ScheduleViewModel, string>(nameof(NextRunElapsedDisplay));

		/// <summary>Identifies <see cref="LastRunElapsedDisplay"/>.</summary>
		[NotNull]
		public static readonly ReadOnlyNotifyProperty<ScheduleViewModel, string> LastRunElapsedDisplayProperty = new ReadOnlyNotifyProperty<ScheduleViewModel, string>(nameof(LastRunElapsedDisplay));

		/// <summary>Identifies <see cref="LastError"/>.</summary>
		[NotNull]
		public static readonly ReadOnlyNotifyProperty<ScheduleViewModel, string> LastErrorProperty = new ReadOnlyNotifyProperty<ScheduleViewModel, string>(nameof(LastError));

		/// <summary>Identifies <see cref="PackageDetails"/>.</summary>
		[NotNull]
		public static readonly ReadOnlyNotifyProperty<ScheduleViewModel, WatchListView<PackageDetailsViewModel>> PackageDetailsProperty = new ReadOnlyNotifyProperty<ScheduleViewModel, WatchListView<PackageDetailsViewModel>>(nameof(PackageDetails));

		/// <summary>
		/// Holds the same saved schedules as _allSchedules, keyed for Get. Register and Unregister
		/// keep the two in step.
		/// </summary>
		[NotNull]
		static readonly Dictionary<ScheduleId, ScheduleViewModel> _schedules = new Dictionary<ScheduleId, ScheduleViewModel>();

		[NotNull]
		static readonly ViewModelCollection<ScheduleViewModel> _allSchedules = new ViewModelCollection<ScheduleViewModel>();

		/// <summary>
		/// The database the registered schedules came from. Ids can repeat between database files,
		/// so on a switch every schedule is dropped rather than reset in place.
		/// </summary>
		[CanBeNull]
		static DatabaseManager _loadedDatabase;

		[NotNull]
		readonly ViewModelList<PackageDetailsViewModel> _packageDetails = new ViewModelList<PackageDetailsViewModel>();

		[NotNull]
		Schedule _model;

		/// <summary>
		/// The Definition as last saved or loaded. IsChanged compares against it.
		/// </summary>
		[NotNull]
		string _savedDefinition;

		/// <summary>Shows the schedule; one without id is new, saved by <see cref="AcceptChanges"/>.</summary>
		public ScheduleViewModel([NotNull] Schedule model)
		{
			_model = model;
			IsNew = model.Id == null;
			Commands = new ScheduleViewModelCommands(this);
			// These handlers copy each view list back into the model's list, so Definition and
			// Save see the edits. Each added trigger is watched, so editing it refreshes the text
			// and run times; a removed trigger is unwatched.
			ScheduleTriggers.Changed.Subscribe((sender, e) =>
			{
				_model.Triggers.ResetWith(ScheduleTriggers.Select(item => item.Model));
				if (e.HasOldItem)
				{
					e.OldItem.PropertyChanged.Unsubscribe(Trigger_PropertyChanged);
				}
				if (e.HasNewItem)
				{
					e.NewItem.PropertyChanged.Subscribe(Trigger_PropertyChanged);
				}
				TriggersChanged();
			});
			Targets.Changed.Subscribe((sender, e) => _model.Targets.ResetWith(Targets.Select(item => item.Model)));
			LocalSchedulePackages.Changed.Subscribe((sender, e) => _model.PackageIds.ResetWith(LocalSchedulePackages.Select(item => item.Package.Id)));
			_packageDetails.BindTo(LocalSchedulePackages.View, item => item.PackageDetails);
			// Runs after the subscriptions, so the items filled in flow back into the model
			// through them.
			CreateItems();
			// Taken after CreateItems, which can change the model's lists (packages without a view
			// model are dropped), so a freshly shown schedule is not IsChanged.
			_savedDefinition = Definition;
		}

		/// <summary>The saved schedules.</summary>
		[NotNull]
		public static WatchCollectionView<ScheduleViewModel> AllSchedules => _allSchedules.View;

		/// <summary>Disables the saved schedules given as parameter when all are enabled, else enables them, and saves them.</summary>
		[NotNull]
		public static ViewModelCommand ToggleEnabled { get; } = new ViewModelCommand(parameter =>
		{
			var schedules = ((IEnumerable<ScheduleViewModel>)parameter).ToList();
			// Mixed states enable them all; only when all are enabled are they disabled. Each
			// schedule is saved on its own.
			var enable = !schedules.All(item => item.IsEnabled);
			foreach (var schedule in schedules)
			{
				schedule.IsEnabled = enable;
				schedule.AcceptChanges();
			}
		}, parameter => parameter is IEnumerable<ScheduleViewModel> schedules && schedules.Any());

		/// <summary>The schedule.</summary>
		[NotNull]
		public Schedule Model => _model;

		/// <summary>The schedule's id; null until it is saved.</summary>
		[CanBeNull]
		public ScheduleId Id => _model.Id;

		/// <summary>Whether the schedule has not been saved yet.</summary>
		public bool IsNew { get; private set; }

		/// <summary>The schedule's name.</summary>
		[NotNull]
		public string Name
		{
			get => _model.Name;
			set
			{
				_model.Name = value;
				NotifyPropertyChanged(NameProperty);
			}
		}

		/// <summary>Whether the schedule's triggers start it.</summary>
		public bool IsEnabled
		{
			get => _model.IsEnabled;
			set
			{
				_model.IsEnabled = value;
				NotifyPropertyChanged(IsEnabledProperty);
				// A disabled schedule has no next run, so the run times change too.
				RunTimesChanged();
			}
		}

		/// <summary>The account the packages run as; null for each package's own.</summary>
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

		/// <summary>After how many failed deployments of a package a computer is no longer deployed to; 0 for never.</summary>
		public int StopAfterFailCount
		{
			get => _model.StopAfterFailCount;
			set
			{
				_model.StopAfterFailCount = value;
				NotifyPropertyChanged(nameof(StopAfterFailCount));
			}
		}

		/// <summary>Whether a computer is no longer deployed a package once its deployment succeeded.</summary>
		public bool StopAfterSuccess
		{
			get => _model.StopAfterSuccess;
			set
			{
				_model.StopAfterSuccess = value;
				NotifyPropertyChanged(nameof(StopAfterSuccess));
			}
		}

		/// <summary>The mail notification sent with the report of each deployment the schedule starts; null for none.</summary>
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

		/// <summary>Whether the computers the schedule's deployments find offline wait in the retry queue, and how.</summary>
		[NotNull]
		public RetryQueueSettingsViewModel RetryQueueSettings { get; private set; }

		/// <summary>The triggers that start the schedule.</summary>
		[NotNull]
		public ViewModelList<ScheduleTriggerViewModel> ScheduleTriggers { get; } = new ViewModelList<ScheduleTriggerViewModel>();

		/// <summary>Whether a trigger is enabled.</summary>
		public bool IsEnabledTriggers => ScheduleTriggers.Any(item => item.IsEnabled);

		/// <summary>The triggers' texts.</summary>
		[NotNull]
		public string DisplayText => ScheduleTriggers.Select(item => item.DisplayText).JoinWith("; ");

		/// <summary>The targets deployed to, ordered by name.</summary>
		[NotNull]
		public ViewModelSortedList<TargetViewModel> Targets { get; } = new ViewModelSortedList<TargetViewModel>();

		/// <summary>The packages of this console attached, in the order they are deployed.</summary>
		[NotNull]
		public LocalSchedulePackageList LocalSchedulePackages { get; } = new LocalSchedulePackageList();

		/// <summary>The packages attached.</summary>
		[NotNull]
		public IEnumerable<PackageViewModel> Packages => LocalSchedulePackages.Select(item => item.Package);

		/// <summary>The packages attached, as lists of chosen packages show them.</summary>
		[NotNull]
		public WatchListView<PackageDetailsViewModel> PackageDetails => _packageDetails.View;

		/// <summary>What can be done with the schedule.</summary>
		[NotNull]
		public ScheduleViewModelCommands Commands { get; }

		/// <summary>When a trigger next starts the schedule; null when none will.</summary>
		public DateTime? NextRun => _model.GetNextRun(DateTime.Now);

		/// <summary>The time until the next start; null when none will come.</summary>
		public TimeSpan? NextRunElapsed => NextRun - DateTime.Now;

		/// <summary>The time until the next start, as the list shows it.</summary>
		[NotNull]
		public string NextRunElapsedDisplay => FormatElapsed(NextRunElapsed);

		/// <summary>When the schedule was last started; null if never.</summary>
		public DateTime? LastRun => _model.LastRun;

		/// <summary>The time since the last start; null if never started.</summary>
		public TimeSpan? LastRunElapsed => DateTime.Now - LastRun;

		/// <summary>The time since the last start, as the list shows it.</summary>
		[NotNull]
		public string LastRunElapsedDisplay => FormatElapsed(LastRunElapsed);

		/// <summary>Why the last start failed; null if it didn't.</summary>
		[CanBeNull]
		public string LastError => _model.LastError;

		/// <summary>Whether the schedule's options, triggers, targets or packages differ from those last saved.</summary>
		public bool IsChanged => Definition != _savedDefinition;

		/// <summary>
		/// The transfer form holds no package ids, so they are appended in deploy order. Reordering
		/// packages therefore counts as a change: "{…}|3,7" differs from "{…}|7,3".
		/// </summary>
		[NotNull]
		string Definition => _model.ToTransfer().ToJson() + "|" + _model.PackageIds.Select(item => item.AsString()).JoinWith(",");

		/// <summary>Returns the saved schedule of the id, or null.</summary>
		[CanBeNull]
		public static ScheduleViewModel Get([CanBeNull] ScheduleId id)
		{
			return id == null ? null : _schedules.GetValue(id);
		}

		/// <summary>Puts the ids of the saved schedules on the data object (e.g. the clipboard's) as JSON text under the full name of ScheduleId[].</summary>
		/// <param name="dataObject">A data object with a SetData(format, data) method, e.g. WPF's DataObject.</param>
		/// <param name="schedules">The schedules.</param>
		public static void CopySchedulesToDataObject([NotNull] object dataObject, [NotNull] IEnumerable<ScheduleViewModel> schedules)
		{
			// Unsaved schedules are left out.
			var ids = schedules.Where(item => item.Id != null).Select(item => item.Id.Value).ToArray();
			((dynamic)dataObject).SetData(typeof(ScheduleId[]).FullName, JsonSerializer.Serialize(ids));
		}

		/// <summary>Saves the schedule and updates the saved one (adding it when new; then <see cref="CommandHandlers.OnCreateScheduleFinished"/> is published).</summary>
		public void AcceptChanges()
		{
			// Read before Save, which gives a new schedule its id.
			var wasNew = IsNew;
			_model.Save();
			_savedDefinition = Definition;
			IsNew = false;
			NotifyPropertyChanged(nameof(IsNew));
			NotifyPropertyChanged(IdProperty);
			// Registered view models never share this one's model. A new schedule registers a view
			// model over a copy, and when this is a clone the shown one is reset to a copy. When
			// this is the shown one, nothing more is needed.
			var registered = Get(Id);
			if (registered == null)
			{
				registered = new ScheduleViewModel(_model.Copy());
				Register(registered);
			}
			else if (registered != this)
			{
				registered.Reset(_model.Copy());
			}
			// The attached packages may have changed, so the schedule list of every package is
			// rebuilt.
			UpdatePackageSchedules();
			if (wasNew)
			{
				// Published with the shown schedule, not with this editor.
				CommandHandlers.OnCreateScheduleFinished.OnPublished(registered);
			}
		}

		/// <summary>Returns a copy to edit: saving it updates this schedule.</summary>
		[NotNull]
		public ScheduleViewModel Clone()
		{
			// Keeping the saved definition and IsNew makes the clone report unsaved edits of this
			// schedule as changes.
			return new ScheduleViewModel(_model.Copy()) { _savedDefinition = _savedDefinition, IsNew = IsNew };
		}

		/// <summary>Attaches the packages not yet attached, after those that are, and publishes <see cref="ScheduleViewModelCommands.AttachToPackagesFinished"/> with them.</summary>
		public void AttachPackages([NotNull] IEnumerable<PackageViewModel> packages)
		{
			// Unsaved packages, packages already attached and repeats are skipped. Only the newly
			// attached ones are published.
			var attached = packages.Where(item => item.Id != null && !LocalSchedulePackages.IsAttached(item.Id)).Distinct().ToList();
			LocalSchedulePackages.AddItems(attached.Select(item => new SchedulePackageViewModel(this, item)).ToList());
			Commands.OnAttachToPackagesFinished(attached);
		}

		/// <summary>Has the user choose the packages attached (starting from those that are), and attaches and detaches them as chosen.</summary>
		public void PromptAttachPackages()
		{
			var args = new PromptForPackageDetailsEventArgs(LocalSchedulePackages.Select(item => item.Package.Id).ToList(), new List<Library.LibraryPackageId>());
			PackageDetailsViewModel.CommandHandlers.PromptForPackages(args);
			// Detached packages go first; AttachPackages then skips those still attached.
			LocalSchedulePackages.RemoveWhere(item => args.DetachedLocal.Contains(item.Package.Id));
			AttachPackages(args.Selection.OfType<PackageDetailsPackageViewModel>().Select(item => item.Package));
		}

		/// <summary>Detaches the packages.</summary>
		public void DetachPackages([NotNull] IEnumerable<PackageViewModel> packages)
		{
			var ids = packages.Select(item => item.Id).ToList();
			LocalSchedulePackages.RemoveWhere(item => ids.Contains(item.Package.Id));
		}

		/// <summary>Deletes the saved schedule.</summary>
		public void Delete()
		{
			_model.Delete();
			// Removes the registered schedule, even when called on a clone.
			Unregister(Get(Id) ?? this);
			UpdatePackageSchedules();
		}

		/// <summary>Writes the schedule's options, triggers and targets.</summary>
		public XElement ToXml()
		{
			// Package ids are not part of the transfer form, so they are not written.
			return new XElement("Schedule", new XAttribute("Id", Id.AsString()), _model.ToTransfer().ToJson());
		}

		/// <summary>Tells that the run times changed, e.g. as time passed.</summary>
		public void RunTimesChanged()
		{
			NotifyPropertyChanged(nameof(NextRun));
			NotifyPropertyChanged(NextRunElapsedDisplayProperty);
			NotifyPropertyChanged(nameof(LastRun));
			NotifyPropertyChanged(LastRunElapsedDisplayProperty);
			NotifyPropertyChanged(LastErrorProperty);
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			AppViewModel.Current.Loading.Subscribe(Load);
			PackageViewModel.AllLocalPackages.Changed.Subscribe((sender, e) =>
			{
				if (e.HasOldItem)
				{
					// A removed local package is detached from every registered schedule. The
					// change is not saved here.
					_allSchedules.ForEach(item => item.LocalSchedulePackages.RemoveWhere(package => package.Package == e.OldItem));
				}
			});
		}

		/// <summary>Reads the schedules of the database: a changed one is updated, a new one added, a deleted one removed.</summary>
		static void Load()
		{
			// Added once, on the first load.
			if (!AllSystemItemsViewModel.Current.RootSystemItems.Contains(AllSchedulesViewModel.Current))
			{
				AllSystemItemsViewModel.Current.RootSystemItems.Add(AllSchedulesViewModel.Current);
			}
			var database = DatabaseManager.Current;
			if (database.FileName != _loadedDatabase?.FileName)
			{
				_allSchedules.ToList().ForEach(Unregister);
				_loadedDatabase = database;
			}
			var models = Schedule.LoadAll();
			var ids = new HashSet<ScheduleId>(models.Select(item => item.Id));
			// Schedules gone from the database are dropped. The others are reset in place, so
			// views bound to them stay, and new ones are added.
			_allSchedules.Where(item => !ids.Contains(item.Id)).ToList().ForEach(Unregister);
			foreach (var model in models)
			{
				var schedule = Get(model.Id);
				if (schedule == null)
				{
					Register(new ScheduleViewModel(model));
				}
				else
				{
					schedule.Reset(model);
				}
			}
			UpdatePackageSchedules();
		}

		static void Register([NotNull] ScheduleViewModel schedule)
		{
			_schedules[Assert.NotNull(schedule.Id)] = schedule;
			_allSchedules.Add(schedule);
		}

		static void Unregister([NotNull] ScheduleViewModel schedule)
		{
			_schedules.Remove(Assert.NotNull(schedule.Id));
			_allSchedules.Remove(schedule);
		}

		/// <summary>Gives each package the saved schedules it is attached to.</summary>
		static void UpdatePackageSchedules()
		{
			PackageViewModel.AllLocalPackages.ForEach(package => package.SetSchedules(_allSchedules.Where(item => item.LocalSchedulePackages.IsAttached(package.Id))));
		}

		[NotNull]
		static string FormatElapsed(TimeSpan? elapsed)
		{
			if (elapsed == null)
			{
				return string.Empty;
			}
			// Duration makes an overdue next run show as a positive time. For example, 2 days 21 h
			// 30 m gives "2d 21h", 1 h 5 m gives "1h 5m", and 45 s gives "< 1m".
			var value = elapsed.Value.Duration();
			if (value.TotalDays >= 1)
			{
				return "{0}d {1}h".FormatWith((int)value.TotalDays, value.Hours);
			}
			if (value.TotalHours >= 1)
			{
				return "{0}h {1}m".FormatWith(value.Hours, value.Minutes);
			}
			return value.TotalMinutes >= 1 ? "{0}m".FormatWith(value.Minutes) : "< 1m";
		}

		/// <summary>
		/// Swaps the model under the same view model, so views bound to it keep it.
		/// </summary>
		void Reset([NotNull] Schedule model)
		{
			_model = model;
			CreateItems();
			_savedDefinition = Definition;
			IsNew = false;
			NotifyAllPropertiesChanged();
		}

		void CreateItems()
		{
			// A new settings view model, since the model it wraps may have been replaced.
			RetryQueueSettings = new RetryQueueSettingsViewModel(_model.RetryQueueSettings);
			// The model's lists are read before any Clear, because the Changed handlers write the
			// view lists back into the model.
			var triggers = _model.Triggers.Select(ScheduleTriggerViewModel.Create).ToList();
			var targets = _model.Targets.Select(TargetViewModel.Create).ToList();
			// Ids without a package view model are dropped.
			var packages = _model.PackageIds.Select(PackageViewModel.Get).Where(item => item != null).Select(item => new SchedulePackageViewModel(this, item)).ToList();
			ScheduleTriggers.Clear();
			ScheduleTriggers.AddItems(triggers);
			Targets.Clear();
			Targets.AddItems(targets);
			LocalSchedulePackages.Clear();
			LocalSchedulePackages.AddItems(packages);
		}

		void Trigger_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			TriggersChanged();
		}

		void TriggersChanged()
		{
			NotifyPropertyChanged(DisplayTextProperty);
			NotifyPropertyChanged(nameof(IsEnabledTriggers));
			RunTimesChanged();
		}
	}
}
