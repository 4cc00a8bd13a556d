using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using QuabeNix.Containers;
using QuabeNix.Data;
using QuabeNix.MainTree;
using QuabeNix.QuaneVik.Targets;
using QuabeNix.ViewModel;

namespace QuabeNix.QuaneVik
{
	/// <summary>
	/// The view model of a target list. The saved lists are kept by id, each shown in the main tree; a list is edited as a
	/// <see cref="Clone"/>, and <see cref="AcceptChanges"/> saves it and updates the saved one.
	/// </summary>
	public sealed class TargetListViewModel : NotifyObject, IMainTreeNodeViewModel, IChangeTracking, IDeletable, IDuplicatableNode, IExportable
	{
		/// <summary>
		/// Only saved lists are kept here, by id; the copies being edited never are.
		/// </summary>
		[NotNull]
		static readonly Dictionary<TargetListId, TargetListViewModel> _targetLists = new Dictionary<TargetListId, TargetListViewModel>();

		[NotNull]
		static readonly ViewModelList<TargetListViewModel> _rootTargetLists = new ViewModelList<TargetListViewModel>();

		[NotNull]
		TargetList _model;

		[NotNull]
		string _savedDefinition;

		[CanBeNull]
		TargetListViewModelNode _node;

		/// <summary>Creates a new list in the folder (null: at the root).</summary>
		public TargetListViewModel([CanBeNull] FolderViewModel folder)
			: this(new TargetList("New Target List") { FolderId = folder?.Id })
		{
		}

		/// <summary>Shows the list; one without id is new, saved by <see cref="AcceptChanges"/>.</summary>
		public TargetListViewModel([NotNull] TargetList model)
		{
			_model = model;
			// Keeps the model's targets in step with the sorted view models, so Definition and
			// Save see each edit.
			Targets.Changed.Subscribe((sender, e) => _model.Targets.ResetWith(Targets.Select(item => item.Model)));
			CreateTargets();
			// Taken after the targets are built, so a new list starts out unchanged.
			_savedDefinition = Definition;
		}

		/// <summary>The saved lists at the root of the tree.</summary>
		[NotNull]
		public static WatchListView<TargetListViewModel> RootTargetLists => _rootTargetLists.View;

		/// <summary>The list.</summary>
		[NotNull]
		public TargetList Model => _model;

		/// <summary>The list's id; null until it is saved.</summary>
		[CanBeNull]
		public TargetListId TargetListId => _model.Id;

		/// <summary>The list's name.</summary>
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

		/// <summary>The folder that holds the list; null at the root.</summary>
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

		/// <summary>The targets, ordered by name.</summary>
		[NotNull]
		public ViewModelSortedList<TargetViewModel> Targets { get; } = new ViewModelSortedList<TargetViewModel>();

		/// <summary>The list's node in the main tree.</summary>
		[NotNull]
		public TargetListViewModelNode Node => _node ??= new TargetListViewModelNode(this);

		MainTreeNode IMainTreeNodeViewModel.Node => Node;

		/// <summary>Whether the list's name or targets differ from those last saved.</summary>
		public bool IsChanged => Definition != _savedDefinition;

		/// <summary>Whether the list can be deleted.</summary>
		public bool CanDelete => true;

		/// <summary>Whether the list can be copied.</summary>
		public bool CanDuplicate => TargetListId != null;

		/// <summary>
		/// The JSON of the name and targets. The folder is set apart from the transfer form (see
		/// TargetList.Copy), so moving a list alone doesn't count as a change.
		/// </summary>
		[NotNull]
		string Definition => _model.ToTransfer().ToJson();

		/// <summary>Returns the saved list of the id, or null.</summary>
		[CanBeNull]
		public static TargetListViewModel Get([CanBeNull] TargetListId id)
		{
			return id == null ? null : _targetLists.GetValue(id);
		}

		/// <summary>Saves the list and updates the saved list shown in the tree (adding it when new).</summary>
		public void AcceptChanges()
		{
			_model.Save();
			_savedDefinition = Definition;
			// When this is an edited clone, the registered view model is a different object; it
			// gets its own copy of the model, so the two never share targets.
			var registered = Get(TargetListId);
			if (registered == null)
			{
				// A new list registers a separate view model on a copy, so the editor itself never
				// enters the registry.
				registered = new TargetListViewModel(_model.Copy());
				_targetLists[Assert.NotNull(TargetListId)] = registered;
			}
			else if (registered != this)
			{
				registered.Reset(_model.Copy());
			}
			// Moves the list when its folder changed.
			FolderViewModel.Place(registered, registered.FolderId, _rootTargetLists);
		}

		/// <summary>Returns a copy to edit: saving it updates this list.</summary>
		[NotNull]
		public TargetListViewModel Clone()
		{
			// The clone keeps this list's baseline, so edits here that are not yet saved show as
			// changes in the clone.
			return new TargetListViewModel(_model.Copy()) { _savedDefinition = _savedDefinition };
		}

		/// <summary>Returns the names of the computers the list's targets stand for now, each once; throws <see cref="OperationCanceledException"/> when the worker is cancelled.</summary>
		[NotNull]
		public IEnumerable<string> GetComputers([CanBeNull] BackgroundWorker worker)
		{
			// One moment for every target, so they all resolve as of the same time.
			var date = DateTime.UtcNow;
			// This list's own id counts as visited from the start, so a target linking back to it
			// isn't resolved again.
			var visited = new HashSet<TargetListId>();
			if (TargetListId != null)
			{
				visited.Add(TargetListId);
			}
			var names = new List<string>();
			// A snapshot, so edits to Targets during resolution don't break the loop.
			foreach (var target in Targets.Select(item => item.Model).ToList())
			{
				// Cancellation is only checked between targets.
				if (worker != null && worker.CancellationPending)
				{
					throw new OperationCanceledException();
				}
				names.AddRange(target.GetComputerNames(date, visited));
			}
			// Drops duplicates regardless of case, keeping the first spelling met.
			return names.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
		}

		/// <summary>Returns how target lists are counted in the delete question.</summary>
		public string GetDeletePrompt(int count)
		{
			return count.ToString("1 Target List", "{0} Target Lists");
		}

		/// <summary>Deletes the list; unless forced, refuses with a <see cref="TargetListInUseException"/> when a schedule or another list links it.</summary>
		public void Delete(bool force = false)
		{
			// Only links from other lists count, so a list that links itself can still be deleted.
			if (!force && (_targetLists.Values.Any(item => item.TargetListId != TargetListId && item.Model.LinksTo(TargetListId))
				|| ScheduleViewModel.AllSchedules.Any(item => item.Model.Targets.OfType<TargetTargetList>().Any(target => target.TargetListId == TargetListId))))
			{
				throw new TargetListInUseException(Name);
			}
			_model.Delete();
			TreeNodeDisplaySettings.Delete(Node.NodeKey);
			// A clone being deleted removes the registered view model of its id.
			Unregister(Get(TargetListId) ?? this);
		}

		/// <summary>Saves a copy of the list in the folder of the node (null: at the root) and returns the copy's node.</summary>
		public MainTreeNode Duplicate(MainTreeNode parentNode)
		{
			// Going through Import gives a copy without an id, so AcceptChanges saves it as a new
			// list. A parent node that is not a folder puts it at the root.
			var copy = TargetList.Import(_model.ToTransfer());
			copy.FolderId = (parentNode as FolderViewModelNode)?.ViewModel.Id;
			new TargetListViewModel(copy).AcceptChanges();
			return Assert.NotNull(Get(copy.Id)).Node;
		}

		/// <summary>Writes the list, with its id so that links to it can be kept on import.</summary>
		public XElement ToXml()
		{
			return new XElement("TargetList", new XAttribute("Id", TargetListId.AsString()), _model.ToTransfer().ToJson());
		}

		/// <summary>Reads the lists of the database into the saved lists: a changed list is updated, a new one added, a deleted one removed.</summary>
		/// <param name="fresh">Whether the database is another one, so that every list is read anew.</param>
		internal static void Load(bool fresh)
		{
			if (fresh)
			{
				// For another database every view model is dropped first, so none left over from
				// the old database is reset with a list that happens to share its id.
				_targetLists.Values.ToList().ForEach(Unregister);
			}
			var models = TargetList.LoadAll();
			var ids = new HashSet<TargetListId>(models.Select(item => item.Id));
			// Lists deleted from the database are removed before the others are updated.
			_targetLists.Values.Where(item => !ids.Contains(item.TargetListId)).ToList().ForEach(Unregister);
			foreach (var model in models)
			{
				var targetList = Get(model.Id);
				if (targetList == null)
				{
					targetList = new TargetListViewModel(model);
					_targetLists[Assert.NotNull(model.Id)] = targetList;
				}
				else
				{
					// The existing view model is reset, not replaced, so its tree node and the
					// references to it stay valid.
					targetList.Reset(model);
				}
				FolderViewModel.Place(targetList, targetList.FolderId, _rootTargetLists);
			}
		}

		static void Unregister([NotNull] TargetListViewModel targetList)
		{
			_targetLists.Remove(Assert.NotNull(targetList.TargetListId));
			FolderViewModel.Unplace(targetList, _rootTargetLists);
		}

		void Reset([NotNull] TargetList model)
		{
			_model = model;
			CreateTargets();
			_savedDefinition = Definition;
			NotifyAllPropertiesChanged();
		}

		void CreateTargets()
		{
			// The view models are taken with ToList before Clear, because the Changed handler set
			// up in the constructor rewrites _model.Targets from whatever Targets holds.
			var targets = _model.Targets.Select(TargetViewModel.Create).ToList();
			Targets.Clear();
			Targets.AddItems(targets);
		}
	}
}
