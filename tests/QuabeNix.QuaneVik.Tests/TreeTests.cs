using System.IO;
using System.Linq;
using QuabeNix.Data;
using QuabeNix.QuaneVik.Packages;
using QuabeNix.QuaneVik.Packages.Steps;
using QuabeNix.QuaneVik.Targets;
using Xunit;

namespace QuabeNix.QuaneVik.Tests
{
	using Assert = Xunit.Assert;

	public class TreeTests : DatabaseTest
	{
		[Fact]
		public void FolderIsCreatedRenamedMovedAndDeleted()
		{
			var parent = NewFolder("Parent");
			var folder = NewFolder("Child");

			folder.Node.Rename("Renamed");
			folder.AcceptChanges();
			folder.CanShare = true;
			Assert.True(folder.IsChanged);
			// No AcceptChanges follows MoveTo, yet after the reload the folder sits under Parent,
			// so the move is stored on its own.
			folder.Node.MoveTo(parent.Node);
			Reload();

			var moved = FolderViewModel.Get(folder.Id);
			Assert.Equal("Renamed", moved.Name);
			Assert.Same(FolderViewModel.Get(parent.Id).Node, moved.Node.ParentNode);

			moved.Delete();
			Reload();

			Assert.Null(FolderViewModel.Get(folder.Id));
			Assert.Equal(new[] { "Parent" }, FolderViewModel.RootFolders.Select(item => item.Name));
		}

		[Fact]
		public void ExportThenImportOfAFolderGivesEqualItems()
		{
			var folder = NewFolder("Software");
			var package = new PackageViewModel(folder) { Name = "Editor", Description = "Text editor" };
			package.InitDefaultSteps();
			((InstallStepViewModel)package.Steps[0]).FileName = @"\\server\share\editor.msi";
			package.AcceptChanges();
			var targetList = new TargetListViewModel(folder) { Name = "Lab" };
			targetList.Targets.Add(TargetViewModel.Create(new TargetComputer("PC1")));
			targetList.AcceptChanges();
			var file = Path.Combine(Folder, "Export.xml");

			Exporter.Export(AppInfo.Executing, folder.Node).Save(file);
			var imported = Importer.Import(file, null);

			var copy = FolderViewModel.Get(((Folder)imported.Single()).Id);
			var copiedPackage = copy.Node.Children.OfType<PackageViewModelNode>().Single().ViewModel;
			var copiedList = copy.Node.Children.OfType<TargetListViewModelNode>().Single().ViewModel;
			// The copy gets fresh ids but equal transfer JSON, so the transfer form leaves out the
			// item's own id.
			Assert.NotEqual(folder.Id, copy.Id);
			Assert.Equal("Software", copy.Name);
			Assert.NotEqual(package.Id, copiedPackage.Id);
			Assert.Equal(package.Model.ToTransfer().ToJson(), copiedPackage.Model.ToTransfer().ToJson());
			Assert.Equal(targetList.Model.ToTransfer().ToJson(), copiedList.Model.ToTransfer().ToJson());
		}

		[Fact]
		public void DeletingANestedPackageIsRefusedUnlessForced()
		{
			// The cast chooses the folder constructor over the Package one, since a bare null
			// would be ambiguous. A null folder puts the package at the root.
			var inner = new PackageViewModel((FolderViewModel)null) { Name = "Inner" };
			inner.AcceptChanges();
			var outer = new PackageViewModel((FolderViewModel)null) { Name = "Outer" };
			outer.Steps.Add(new NestedPackageStepViewModel(outer, new NestedPackageStep(inner.Id)));
			outer.AcceptChanges();
			var saved = PackageViewModel.Get(inner.Id);

			Assert.Equal("Inner", Assert.Throws<PackageInUseException>(() => saved.Delete()).PackageName);
			saved.Delete(true);
			Reload();

			Assert.Null(PackageViewModel.Get(inner.Id));
			// Package.Open reads storage directly, so this checks the forced delete removed the
			// stored package, not just the cached view model.
			Assert.Null(Package.Open(inner.Id));
		}

		[Fact]
		public void ImporterRefusesAFileThatIsNotAnExport()
		{
			var installer = Path.Combine(Folder, "setup.exe");
			var otherXml = Path.Combine(Folder, "settings.xml");
			File.WriteAllText(installer, "MZ");
			File.WriteAllText(otherXml, "<Settings><Item /></Settings>");

			// Whether a file is importable is judged from its name. The "MZ" content is never
			// looked at here.
			Assert.False(Importer.IsImportableFileName(installer));
			Assert.Throws<InvalidDataException>(() => Importer.Import(installer, null));
			Assert.Throws<InvalidDataException>(() => Importer.Import(otherXml, null));
			// A failed import leaves no folder behind.
			Assert.Empty(FolderViewModel.RootFolders);
		}

		static FolderViewModel NewFolder(string name)
		{
			var folder = new Folder();
			var viewModel = new FolderViewModel(folder);
			folder.Name = name;
			viewModel.AcceptChanges();
			// Returns the instance from Get, not the one built here, so tests work with what the
			// lookup hands out.
			return FolderViewModel.Get(folder.Id);
		}
	}
}
