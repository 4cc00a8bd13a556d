using System.IO;
using System.Linq;
using QuabeNix.QuaneVik.Packages;
using QuabeNix.QuaneVik.Sharing;
using Xunit;

namespace QuabeNix.QuaneVik.Tests
{
	using Assert = Xunit.Assert;

	public class SharingTests : DatabaseTest
	{
		[Fact]
		public void SecondDatabasesSharedPackageIsReadAndIsReadOnly()
		{
			var otherFile = Path.Combine(Folder, "Other.db");
			Data.DatabaseSettings.Initialize(otherFile);
			AppViewModel.Current.Reload.Execute();
			var folder = new FolderViewModel(new Folder { Name = "Apps", CanShare = true });
			folder.AcceptChanges();
			new PackageViewModel(new Package("Shared") { FolderId = folder.Id }).AcceptChanges();
			new PackageViewModel(new Package("Private")).AcceptChanges();
			Reload();
			SharingSettings.Current.IsImportEnabled = true;
			SharingSettings.Current.ImportFileNames = new[] { otherFile };
			Reload();

			var package = SharedDatabaseViewModels.Current.AllSharedDatabases.Single().Packages.Single();
			Assert.Equal("Shared", package.Name);
			Assert.True(package.IsReadOnly);
			Assert.False(package.CanDelete);
			Assert.Empty(PackageViewModel.AllLocalPackages);
		}
	}
}
