using System;
using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik
{
	/// <summary>The node of a target list in the main tree.</summary>
	public sealed class TargetListViewModelNode : MainTreeNode<TargetListViewModel>
	{
		/// <summary>Shows the list; the title follows its name.</summary>
		public TargetListViewModelNode([NotNull] TargetListViewModel viewModel)
			: base(viewModel)
		{
			viewModel.PropertyChanged.Subscribe((sender, e) =>
			{
				if (e.HasProperty(nameof(TargetListViewModel.Name)))
				{
					NotifyPropertyChanged(nameof(Title));
				}
			});
		}

		/// <summary>The list's name.</summary>
		public override string Title => ViewModel.Name;

		/// <summary>The target list icon.</summary>
		public override string Icon => "TargetList";

		/// <summary>"TargetList:" and the list's id.</summary>
		public override string NodeKey => "TargetList:" + ViewModel.TargetListId;

		/// <summary>Target lists can be renamed.</summary>
		public override bool CanRename => true;

		/// <summary>Gives the list the name; <see cref="TargetListViewModel.AcceptChanges"/> saves it.</summary>
		public override void Rename(string newName)
		{
			ViewModel.Name = newName;
		}

		/// <summary>Whether the list can go to the root or into a folder of this console.</summary>
		public override bool CanMoveTo(MainTreeNode parent)
		{
			return parent == null || (parent is FolderViewModelNode folder && !folder.ViewModel.IsReadOnly);
		}

		/// <summary>Moves the list into the folder node (null: to the root) and saves it.</summary>
		public override void MoveTo(MainTreeNode parent)
		{
			if (!CanMoveTo(parent))
			{
				throw new InvalidOperationException("The target list {0} can't be moved there.".FormatWith(Title));
			}
			ViewModel.FolderId = (parent as FolderViewModelNode)?.ViewModel.Id;
			ViewModel.AcceptChanges();
		}

		/// <inheritdoc />
		protected override MainTreeNodeDisplaySettings CreateDisplaySettings()
		{
			return new TreeNodeDisplaySettings(this, 0, false);
		}
	}
}
