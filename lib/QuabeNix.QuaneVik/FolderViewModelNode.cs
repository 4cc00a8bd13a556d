using System;
using System.Linq;
using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik
{
	/// <summary>The node of a folder in the main tree; its children are the folder's contents.</summary>
	public sealed class FolderViewModelNode : MainTreeNode<FolderViewModel>, IImportTarget
	{
		/// <summary>Shows the folder; the title follows its name.</summary>
		public FolderViewModelNode([NotNull] FolderViewModel viewModel)
			: base(viewModel)
		{
			viewModel.PropertyChanged.Subscribe((sender, e) =>
			{
				if (e.HasProperty(nameof(FolderViewModel.Name)))
				{
					NotifyPropertyChanged(nameof(Title));
				}
			});
		}

		/// <summary>The folder's name.</summary>
		public override string Title => ViewModel.Name;

		/// <summary>The folder icon.</summary>
		public override string Icon => "Folder";

		/// <summary>"Folder:" and the folder's id, followed by "@" and the shared database's id for one of a shared database.</summary>
		public override string NodeKey => "Folder:" + ViewModel.Id + (ViewModel.SharedDatabaseId == null ? string.Empty : "@" + ViewModel.SharedDatabaseId);

		/// <summary>Whether items can be imported into the folder (the folder page passes its node to the Import command).</summary>
		public bool CanImportTo => ViewModel.CanImportTo;

		/// <summary>The folder.</summary>
		public Folder TargetModel => ViewModel.Model;

		/// <summary>Whether the folder can be renamed.</summary>
		public override bool CanRename => !ViewModel.IsReadOnly;

		/// <summary>Gives the folder the name; <see cref="FolderViewModel.AcceptChanges"/> saves it.</summary>
		public override void Rename(string newName)
		{
			ViewModel.Name = newName;
		}

		/// <summary>Whether the folder can go to the root or into another folder that is not below it.</summary>
		public override bool CanMoveTo(MainTreeNode parent)
		{
			return !ViewModel.IsReadOnly && (parent == null || (parent is FolderViewModelNode folder && !folder.ViewModel.IsReadOnly && folder != this && !folder.GetAncestors().Contains(this)));
		}

		/// <summary>Moves the folder into the folder node (null: to the root) and saves it.</summary>
		public override void MoveTo(MainTreeNode parent)
		{
			if (!CanMoveTo(parent))
			{
				throw new InvalidOperationException("The folder {0} can't be moved there.".FormatWith(Title));
			}
			ViewModel.ParentId = (parent as FolderViewModelNode)?.ViewModel.Id;
			ViewModel.AcceptChanges();
		}

		/// <inheritdoc />
		protected override MainTreeNodeDisplaySettings CreateDisplaySettings()
		{
			return new TreeNodeDisplaySettings(this, 0, ViewModel.IsReadOnly);
		}
	}
}
