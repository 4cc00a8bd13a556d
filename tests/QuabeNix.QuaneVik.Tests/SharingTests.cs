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
			// Initialize points the app at a second database file, so the folder and packages
			// created below are written into Other.db. The test's own database stays without
			// packages, as the last assertion checks.
			var otherFile = Path.Combine(Folder, "Other.db");
			Data.DatabaseSettings.Initialize(otherFile);
			AppViewModel.Current.Reload.Execute();
			var folder = new FolderViewModel(new Folder { Name = "Apps", CanShare = true });
			folder.AcceptChanges();
			new PackageViewModel(new Package("Shared") { FolderId = folder.Id }).AcceptChanges();
			// This package is in no folder that can share, so only "Shared" shows up in the
			// imported database.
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

		[Fact]
		public void SecondDatabasesSharedDeploymentIsReadWithItsComputersAndIsReadOnly()
		{
			var otherFile = Path.Combine(Folder, "Other.db");
			Data.DatabaseSettings.Initialize(otherFile);
			AppViewModel.Current.Reload.Execute();
			var deployment = Deploy(new Package("Shared") { CanShare = true }, "alpha", "beta");
			// Marks one step on the first computer as successful, so the shared copy must carry
			// computers and their steps, not just the deployment.
			new DeploymentComputerStep(deployment.Model.OpenComputers().First().Id, 1, "Install") { Status = DeploymentStatus.Successful }.Save();
			Reload();
			var local = Deploy(new Package("Local"), "gamma");
			SharingSettings.Current.IsImportEnabled = true;
			SharingSettings.Current.ImportFileNames = new[] { otherFile };
			Reload();

			var shared = SharedDatabaseViewModels.Current.AllSharedDatabases.Single();
			var sharedDeployment = shared.Deployments.Deployments.Single();
			// Each database numbers its deployments separately, so the shared and the local
			// deployment have the same id here. The last assertion checks that the two lists stay
			// apart anyway.
			Assert.Equal(local.Id, sharedDeployment.Id);
			Assert.Equal(new[] { "alpha", "beta" }, sharedDeployment.Computers.Select(item => item.Name));
			Assert.Equal("1: Install", sharedDeployment.Computers[0].Steps.Single().Title);
			Assert.Same(shared.Packages.Single(), sharedDeployment.Package);
			Assert.Equal(DeploymentStatus.Queued, sharedDeployment.Status);
			Assert.False(sharedDeployment.IsRunning || sharedDeployment.CanDelete || sharedDeployment.Package.CanDeploy);
			Assert.All(sharedDeployment.Computers, item => Assert.True(item.IsFinished));
			Assert.Same(sharedDeployment, shared.Packages.Single().Deployments.Single());
			Assert.Same(local, DeploymentViewModel.AllLocalDeployments.Single());
		}

		/// <summary>
		/// Adds one CommandStep so the package has a step. The deployment is then built on the
		/// instance returned by Get rather than on the new view model.
		/// </summary>
		static DeploymentViewModel Deploy(Package model, params string[] computerNames)
		{
			var package = new PackageViewModel(model);
			package.Model.Definition.Steps.Add(new CommandStep());
			package.AcceptChanges();
			var deployment = new DeploymentViewModel(PackageViewModel.Get(package.Id), computerNames);
			deployment.Save();
			return deployment;
		}
	}
}
