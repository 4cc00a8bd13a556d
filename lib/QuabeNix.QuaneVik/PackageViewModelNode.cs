using System;
using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik
{
	/// <summary>The node of a package in the main tree.</summary>
	public sealed class PackageViewModelNode : MainTreeNode<PackageViewModel>
	{
		/// <summary>Shows the package; the title follows its name.</summary>
		public PackageViewModelNode([NotNull] PackageViewModel viewModel)
			: base(viewModel)
		{
			viewModel.PropertyChanged.Subscribe((sender, e) =>
			{
				if (e.HasProperty(nameof(PackageViewModel.Name)))
				{
					NotifyPropertyChanged(nameof(Title));
				}
			});
		}

		/// <summary>The package's name.</summary>
		public override string Title => ViewModel.Name;

		/// <summary>The package icon, or the shared package icon for a package of a shared database.</summary>
		public override string Icon => ViewModel.IsReadOnly ? "SharedPackage" : "Package";

		/// <summary>"Package:" and the package's id, followed by "@" and the shared database's id for one of a shared database.</summary>
		public override string NodeKey => "Package:" + ViewModel.Id + (ViewModel.SharedDatabaseId == null ? string.Empty : "@" + ViewModel.SharedDatabaseId);

		/// <summary>Whether the package can be renamed.</summary>
		public override bool CanRename => !ViewModel.IsReadOnly;

		/// <summary>Gives the package the name; <see cref="PackageViewModel.AcceptChanges"/> saves it.</summary>
		public override void Rename(string newName)
		{
			ViewModel.Name = newName;
		}

		/// <summary>Whether the package can go to the root or into a folder of this console.</summary>
		public override bool CanMoveTo(MainTreeNode parent)
		{
			return !ViewModel.IsReadOnly && (parent == null || (parent is FolderViewModelNode folder && !folder.ViewModel.IsReadOnly));
		}

		/// <summary>Moves the package into the folder node (null: to the root) and saves it.</summary>
		public override void MoveTo(MainTreeNode parent)
		{
			if (!CanMoveTo(parent))
			{
				throw new InvalidOperationException("The package {0} can't be moved there.".FormatWith(Title));
			}
			ViewModel.FolderId = (parent as FolderViewModelNode)?.ViewModel.Id;
			ViewModel.AcceptChanges();
		}

		/// <inheritdoc />
		protected override MainTreeNodeDisplaySettings CreateDisplaySettings()
		{
			return new TreeNodeDisplaySettings(this, 0, ViewModel.IsReadOnly);
		}
	}
}
