using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using QuabeNix.Data;
using QuabeNix.License;
using QuabeNix.QuaneVik.Library;
using QuabeNix.QuaneVik.Packages;
using QuabeNix.QuaneVik.Schedules;
using Xunit;

namespace QuabeNix.QuaneVik.Tests
{
	using Assert = Xunit.Assert;

	/// <summary>
	/// Tests run against the catalog in the PackageLibrary folder beside the test binaries, unless
	/// UpdateWithNewerZipTool replaces it.
	/// </summary>
	public class LibraryTests : DatabaseTest
	{
		static PackageLibraryViewModel Library => PackageLibraryViewModel.Current;

		[Fact]
		public void CatalogIsReadIntoVendorsCategoriesPackagesAndVersions()
		{
			Reload();

			// A null Error means the catalog was read without failure; the other checks depend on
			// that.
			Assert.Null(PackageLibraryServer.Current.Error);
			Assert.Contains(Library, AllSystemItemsViewModel.Current.RootSystemItems);
			Assert.Equal(new[] { "Runtime", "TextPad", "ZipTool" }, Library.AllPackages.Select(item => item.Name).OrderBy(item => item));
			// Each vendor is flattened to "Name:pkg,pkg" with its packages sorted, so one
			// comparison checks the grouping regardless of order.
			Assert.Equal(new[] { "Example Tools:TextPad,ZipTool", "Sample Software:Runtime" },
				Library.Vendors.Vendors.Select(item => item.Name + ":" + item.Packages.Select(package => package.Name).OrderBy(name => name).JoinWith(",")).OrderBy(item => item));
			Assert.Equal(new[] { "Editors", "Runtimes", "Utilities" }, Library.Categories.Categories.Select(item => item.Name).OrderBy(item => item));
			// Versions are listed newest first, and only the newest carries the "(Latest)" suffix.
			Assert.Equal(new[] { "2.0 (Latest)", "1.0" }, Package("ZipTool").Versions.Select(item => item.VersionDisplayLatest));
			Assert.Equal(LicenseMode.Pro, Package("TextPad").RequiredMode);
		}

		[Fact]
		public void ImportingAVersionMakesALocalPackageWhoseInstallFileIsInTheRepository()
		{
			var folder = new Folder { Name = "Library" };
			new FolderViewModel(folder).AcceptChanges();
			// The setting holds the folder id as text, so the folder must be saved first to have
			// an Id.
			DatabaseManager.WriteSetting(FolderViewModel.LibraryImportFolderSetting, folder.Id.Value.ToString());
			RepositorySettings.Current.Path = Path.Combine(Folder, "Repository");

			var imported = Package("ZipTool").Versions.Single(item => item.Version == "1.0").Import();
			Reload();

			var saved = PackageViewModel.Get(imported.Id);
			var step = Assert.IsType<InstallStep>(saved.Model.Definition.Steps.Single());
			// The step keeps the repository variable rather than an absolute path; ExpandVariable
			// turns it into the copied file, which must exist.
			Assert.StartsWith(RepositorySettings.Variable, step.FileName);
			Assert.True(File.Exists(RepositorySettings.Current.ExpandVariable(step.FileName)));
			Assert.Equal(folder.Id, saved.FolderId);
			Assert.Equal("ZipTool 1.0", saved.Name);
			Assert.Equal("1.0", Package("ZipTool").ImportedVersion.Version);
		}

		[Fact]
		public void ANewerCatalogVersionShowsAsAnUpdateOfTheImportedOne()
		{
			RepositorySettings.Current.Path = Path.Combine(Folder, "Repository");
			// Importing the latest version (2.0) before the update means no update is pending yet.
			Package("ZipTool").LatestVersion.Import();
			Assert.False(Library.HasUpdatedPackage);

			// Adding 3.0 turns the imported 2.0 into exactly one updated package.
			UpdateWithNewerZipTool(new DateTime(2025, 1, 10));

			Assert.True(Library.HasUpdatedPackage);
			Assert.Equal(1, Library.UpdatedPackageCount);
			Assert.Same(Package("ZipTool"), Library.UpdatedPackages.Single());
			// The update is only offered; the imported version stays at 2.0.
			Assert.Equal("2.0", Package("ZipTool").ImportedVersion.Version);
		}

		[Fact]
		public void FreeModeAndTheRefusedTrialRefuseProAndEnterprisePackagesAndAutoDeploy()
		{
			RepositorySettings.Current.Path = Path.Combine(Folder, "Repository");
			var expired = 0;
			Action onExpired = () => expired++;
			PackageImportResult result = null;
			Action<PackageImportResult> onImported = item => result = item;
			ProductLicenseViewModel.Current.Commands.OnGetEnterpriseTrialExpired.Subscribe(onExpired);
			LibraryPackageViewModel.CommandHandlers.OnImportMultipleFinished.Subscribe(onImported);
			try
			{
				// The trial is refused, so the expired handler fires once and the product stays in
				// free mode for the import below.
				Library.GetEnterpriseTrial.Execute();
				// Of the three packages only ZipTool imports. TextPad counts as Pro-required and
				// Runtime as Enterprise-required.
				LibraryPackageViewModel.CommandHandlers.ImportMultiple.Execute(Library.AllPackages.ToList());
			}
			finally
			{
				// The handlers are reached through shared static members, so they are removed even
				// on failure; otherwise later tests would write into these locals.
				ProductLicenseViewModel.Current.Commands.OnGetEnterpriseTrialExpired.Unsubscribe(onExpired);
				LibraryPackageViewModel.CommandHandlers.OnImportMultipleFinished.Unsubscribe(onImported);
			}

			Assert.Equal(1, expired);
			Assert.True(ProductLicense.Current.IsFreeMode);
			Assert.Equal(new[] { "ZipTool 2.0" }, result.Imported.Select(item => item.Name));
			Assert.Equal(1, result.ProRequiredCount);
			Assert.Equal(1, result.EnterpriseRequiredCount);
			Assert.Equal(new[] { "ZipTool 2.0" }, PackageViewModel.AllLocalPackages.Select(item => item.Name));
			Assert.False(Package("Runtime").CanImport);
			// A direct import throws; the license is enforced there, not only through CanImport.
			Assert.Throws<LicenseException>(() => Package("TextPad").LatestVersion.Import());
			Assert.False(Package("ZipTool").AttachToSchedules.CanExecute());
		}

		[Fact]
		public void AutoDeployScheduleMovesToTheNewestApprovedVersionAsItsApprovalPolicySays()
		{
			RepositorySettings.Current.Path = Path.Combine(Folder, "Repository");
			var automatic = NewSchedule("Automatic");
			var manual = NewSchedule("Manual");
			AutoDeployPackageViewModel.AttachSchedules(Package("ZipTool"), new[] { automatic, manual });
			var package = AutoDeployPackageViewModel.Get(Package("ZipTool").PackageId);
			var editing = package.GetSchedule(automatic.Id).Clone();
			editing.IsApprovalManual = false;
			// The automatic schedule approves a new version once it is 7 days past its release.
			editing.ApprovalDelayDays = 7;
			editing.AcceptChanges();
			editing = package.GetSchedule(manual.Id).Clone();
			editing.IsApprovalManual = true;
			editing.AcceptChanges();
			var released = DateTime.Today;

			UpdateWithNewerZipTool(released);
			// 3.0 was released today, so neither schedule has approved it. Both stay at 2.0, with
			// two approvals pending.
			Assert.Equal(new[] { "2.0", "2.0" }, new[] { automatic, manual }.Select(item => package.GetSchedule(item.Id).CurrentVersion.Version));
			Assert.Equal(2, AutoDeployApprovalsViewModel.Current.PendingApprovalCount);

			// At release plus 7 days the automatic delay is met and that schedule moves to 3.0.
			// The manual one still holds 3.0 as pending.
			AutoDeployApprovalsViewModel.Current.ApplyApprovalPolicies(released.AddDays(7));
			Assert.Equal("3.0", package.GetSchedule(automatic.Id).CurrentVersion.Version);
			Assert.Equal("3.0", package.GetSchedule(manual.Id).PendingVersion.Version);
			Assert.False(automatic.AutoDeployDownloadPending);

			package.GetSchedule(manual.Id).Approve();
			Reload();
			// Both schedules are read fresh after the reload, so the approval is checked as
			// stored.
			Assert.Equal(new[] { "3.0", "3.0" }, new[] { automatic, manual }.Select(item => AutoDeploySchedulePackageViewModel.Get(item.Id, package.Package.LibraryPackageId).CurrentVersion.Version));
			Assert.False(AutoDeployApprovalsViewModel.Current.HasPendingApprovals);
		}

		static LibraryPackageViewModel Package(string name)
		{
			return Library.AllPackages.Single(item => item.Name == name);
		}

		static ScheduleViewModel NewSchedule(string name)
		{
			var schedule = new ScheduleViewModel(new Schedule(name));
			schedule.AcceptChanges();
			return ScheduleViewModel.Get(schedule.Id);
		}

		/// <summary>Points the library at a copy of the stand-in catalog with a ZipTool 3.0 released at the date (its file is that of 2.0), and updates the library from it.</summary>
		void UpdateWithNewerZipTool(DateTime released)
		{
			var stubFolder = Path.Combine(AppContext.BaseDirectory, "PackageLibrary");
			var catalog = XDocument.Load(Path.Combine(stubFolder, "catalog.xml"));
			// The new version element is appended under the ZipTool package element of the copied
			// catalog.
			catalog.Root.Elements("Package").Single(item => (string)item.Attribute("Name") == "ZipTool").Add(new XElement("Version",
				new XAttribute("Id", 13), new XAttribute("Version", "3.0"), new XAttribute("Released", released.ToString("yyyy-MM-dd")),
				new XAttribute("File", new Uri(Path.Combine(stubFolder, "ZipTool", "2.0", "Install.cmd")).AbsoluteUri)));
			var fileName = Path.Combine(Folder, "catalog.xml");
			catalog.Save(fileName);
			// The setting is accepted before Update so that Update reads this file, not the
			// default catalog.
			PackageLibrarySettingsViewModel.Current.Server = fileName;
			PackageLibrarySettingsViewModel.Current.AcceptChanges();
			PackageLibraryServer.Current.Update();
			Assert.Null(PackageLibraryServer.Current.Error);
		}
	}
}
