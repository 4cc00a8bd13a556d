using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using QuabeNix.Containers;
using QuabeNix.Data;
using QuabeNix.MainTree;
using QuabeNix.QuaneVik.Sharing;
using QuabeNix.Sharing;
using QuabeNix.ViewModel;

namespace QuabeNix.QuaneVik
{
	/// <summary>The view model of a folder; the saved folders are kept by id, and each shows in the main tree with its contents.</summary>
	public sealed class FolderViewModel : NotifyObject, IMainTreeNodeViewModel, IChangeTracking, IDeletable, IDuplicatableNode, IExportable, IImportTarget, IShareableItem
	{
		/// <summary>The setting that holds the id of the folder where packages of the library and of shared databases are imported.</summary>
		[NotNull]
		public const string LibraryImportFolderSetting = "Library Import Folder";

		/// <summary>
		/// Only saved folders are here, one view model per id; a copy with the same id hands its
		/// changes to the registered one in AcceptChanges.
		/// </summary>
		[NotNull]
		static readonly Dictionary<FolderId, FolderViewModel> _folders = new Dictionary<FolderId, FolderViewModel>();

		/// <summary>
		/// Saved folders whose parent isn't a registered folder, including those whose parent id is
		/// null.
		/// </summary>
		[NotNull]
		static readonly ViewModelList<FolderViewModel> _rootFolders = new ViewModelList<FolderViewModel>();

		[NotNull]
		string _savedName = string.Empty;

		[CanBeNull]
		FolderId _savedParentId;

		bool? _savedCanShare;

		[CanBeNull]
		FolderViewModelNode _node;

		/// <summary>Shows the folder; a new folder is saved by <see cref="AcceptChanges"/>.</summary>
		public FolderViewModel([NotNull] Folder folder)
		{
			Model = folder;
			// Records the model's values as saved; a new folder still counts as changed because
			// its Id is null.
			MarkSaved();
		}

		/// <summary>The saved folders at the root of the tree.</summary>
		[NotNull]
		public static WatchListView<FolderViewModel> RootFolders => _rootFolders.View;

		/// <summary>The folder where packages of the library and of shared databases are imported, or null for the root.</summary>
		[CanBeNull]
		public static FolderViewModel DefaultLibraryImportFolder => Get(DatabaseManager.ReadSetting(LibraryImportFolderSetting, null).AsRowId<FolderId>());

		/// <summary>The folder.</summary>
		[NotNull]
		public Folder Model { get; private set; }

		/// <summary>The folder's id; null until it is saved.</summary>
		[CanBeNull]
		public FolderId Id => Model.Id;

		/// <summary>The folder's name.</summary>
		[NotNull]
		public string Name
		{
			get => Model.Name;
			set
			{
				Model.Name = value;
				NotifyPropertyChanged(nameof(Name));
			}
		}

		/// <summary>The folder that holds this one; null at the root.</summary>
		[CanBeNull]
		public FolderId ParentId
		{
			get => Model.ParentId;
			set
			{
				Model.ParentId = value;
				NotifyPropertyChanged(nameof(ParentId));
			}
		}

		/// <summary>The shared database the folder was read from; null for a folder of this console.</summary>
		[CanBeNull]
		public SharedDatabaseId SharedDatabaseId => Model.SharedDatabaseId;

		/// <summary>Whether the folder can't be changed: it is of a shared database.</summary>
		public bool IsReadOnly => SharedDatabaseId != null;

		/// <summary>Whether the folder and what it holds are shared with other consoles; null for as its parent is. <see cref="AcceptChanges"/> saves it.</summary>
		[CanBeNull]
		public bool? CanShare
		{
			get => Model.CanShare;
			set
			{
				Model.CanShare = value;
				NotifyPropertyChanged(nameof(CanShare));
			}
		}

		/// <summary>Whether the folder can be shared: it is saved and of this console.</summary>
		public bool AllowSharing => Id != null && !IsReadOnly;

		/// <summary>The folder's node in the main tree.</summary>
		[NotNull]
		public FolderViewModelNode Node => _node ??= new FolderViewModelNode(this);

		MainTreeNode IMainTreeNodeViewModel.Node => Node;

		/// <summary>The names of the folders down to this one, separated by backslashes.</summary>
		[NotNull]
		public string Path
		{
			get
			{
				var parent = Get(ParentId);
				// An unregistered parent ends the path, e.g. "Tools\Scripts" when Tools is at the
				// root.
				return parent == null ? Name : parent.Path + @"\" + Name;
			}
		}

		/// <summary>The nodes of the folders and packages in this folder.</summary>
		[NotNull]
		public IEnumerable<MainTreeNode> PackagesAndFolders => Node.Children.Where(item => item is FolderViewModelNode || item is PackageViewModelNode).ToList();

		/// <summary>The nodes of the folders and target lists in this folder.</summary>
		[NotNull]
		public IEnumerable<MainTreeNode> TargetListsAndFolders => Node.Children.Where(item => item is FolderViewModelNode || item is TargetListViewModelNode).ToList();

		/// <summary>Whether a target list is in this folder or below it.</summary>
		public bool SubTreeContainsTargetList => Node.GetAllChildren().OfType<TargetListViewModelNode>().Any();

		/// <summary>Whether the folder is new or has changed since it was saved.</summary>
		public bool IsChanged => Id == null || Name != _savedName || ParentId != _savedParentId || CanShare != _savedCanShare;

		/// <summary>Whether the folder can be deleted.</summary>
		public bool CanDelete => !IsReadOnly;

		/// <summary>Whether the folder can be copied.</summary>
		public bool CanDuplicate => Id != null && !IsReadOnly;

		/// <summary>Whether items can be imported into the folder.</summary>
		public bool CanImportTo => !IsReadOnly;

		/// <summary>The folder that imported items go to: this one.</summary>
		public Folder TargetModel => Model;

		/// <summary>Returns the saved folder of the id, or null.</summary>
		[CanBeNull]
		public static FolderViewModel Get([CanBeNull] FolderId id)
		{
			return id == null ? null : _folders.GetValue(id);
		}

		/// <summary>Saves the folder and shows it in the tree under its parent.</summary>
		public void AcceptChanges()
		{
			Model.Save();
			MarkSaved();
			// After Save the id is looked up: the first save registers this instance, and a save
			// through a copy hands the model to the registered one.
			var registered = Get(Id);
			if (registered == null)
			{
				registered = this;
				_folders[Assert.NotNull(Id)] = this;
			}
			else if (registered != this)
			{
				registered.Reset(Model);
			}
			// Only the registered instance is placed, so a copy never shows in the tree.
			Place(registered, ParentId, _rootFolders);
		}

		/// <summary>Returns how folders are counted in the delete question.</summary>
		public string GetDeletePrompt(int count)
		{
			return count.ToString("1 Folder", "{0} Folders");
		}

		/// <summary>Deletes the folder, which must be empty.</summary>
		public void Delete(bool force = false)
		{
			// Only direct children are checked, so a folder holding an empty subfolder still isn't
			// empty.
			if (Node.Children.Any())
			{
				throw new InvalidOperationException("The folder {0} isn't empty.".FormatWith(Name));
			}
			Model.Delete();
			// The node's display settings go with the folder.
			TreeNodeDisplaySettings.Delete(Node.NodeKey);
			// When this is a copy, the registered view model for the id is the one removed.
			Unregister(Get(Id) ?? this);
		}

		/// <summary>Saves a copy of the folder and its contents under the node and returns the copy's node.</summary>
		public MainTreeNode Duplicate(MainTreeNode parentNode)
		{
			// Copies through an export and an import; a parent node that isn't a folder node
			// passes no folder.
			var imported = Importer.Import(Exporter.Export(AppInfo.Executing, this), (parentNode as FolderViewModelNode)?.ViewModel.Model);
			var error = imported.OfType<Exception>().FirstOrDefault();
			if (error != null)
			{
				throw error;
			}
			// Single throws unless the results hold exactly one Folder.
			return Assert.NotNull(Get(imported.OfType<Folder>().Single().Id)).Node;
		}

		/// <summary>Writes the folder with its exportable contents.</summary>
		public XElement ToXml()
		{
			// Only the name and exportable children are written; parent and sharing state are not.
			return new XElement("Folder", new XAttribute("Name", Name), Node.Children.Where(item => item.CanExport).Select(item => item.ToXml()).ToList());
		}

		/// <summary>Reads the folders of the database into the saved folders: a changed folder is updated, a new one added, a deleted one removed.</summary>
		/// <param name="fresh">Whether the database is another one, so that every folder is read anew.</param>
		internal static void Load(bool fresh)
		{
			if (fresh)
			{
				// A fresh database gets new view models for every folder instead of having old
				// ones reset.
				_folders.Values.ToList().ForEach(Unregister);
			}
			var models = Folder.LoadAll();
			var ids = new HashSet<FolderId>(models.Select(item => item.Id));
			// Folders gone from the database are removed; ToList because Unregister changes
			// _folders.
			_folders.Values.Where(item => !ids.Contains(item.Id)).ToList().ForEach(Unregister);
			foreach (var model in models)
			{
				var folder = Get(model.Id);
				if (folder == null)
				{
					_folders[Assert.NotNull(model.Id)] = new FolderViewModel(model);
				}
				else
				{
					folder.Reset(model);
				}
			}
			// Placed only after every folder is registered, so a child read before its parent
			// still finds it.
			_folders.Values.ToList().ForEach(item => Place(item, item.ParentId, _rootFolders));
		}

		/// <summary>Shows the item's node in the folder of the id, or at the root (in the root items) when there is no such folder.</summary>
		internal static void Place<T>([NotNull] T item, [CanBeNull] FolderId folderId, [NotNull] ViewModelList<T> rootItems) where T : IMainTreeNodeViewModel
		{
			var node = item.Node;
			var folder = Get(folderId);
			// Already in place: returning here avoids a remove and add that would change the tree.
			if (folder != null ? node.ParentNode == folder.Node : rootItems.Contains(item))
			{
				return;
			}
			// Taken out of both the old parent and the root list first, so the node is never in
			// two places.
			Unplace(item, rootItems);
			if (folder != null)
			{
				folder.Node.Children.Add(node);
			}
			else
			{
				rootItems.Add(item);
			}
		}

		/// <summary>Takes the item's node out of the tree.</summary>
		internal static void Unplace<T>([NotNull] T item, [NotNull] ViewModelList<T> rootItems) where T : IMainTreeNodeViewModel
		{
			item.Node.ParentNode?.Children.Remove(item.Node);
			rootItems.Remove(item);
		}

		static void Unregister([NotNull] FolderViewModel folder)
		{
			_folders.Remove(Assert.NotNull(folder.Id));
			Unplace(folder, _rootFolders);
		}

		void Reset([NotNull] Folder model)
		{
			Model = model;
			MarkSaved();
			// Every property reads from the model, so any of them may have changed.
			NotifyAllPropertiesChanged();
		}

		void MarkSaved()
		{
			_savedName = Name;
			_savedParentId = ParentId;
			_savedCanShare = CanShare;
		}
	}
}
