using System.IO;
using System.Linq;
using QuabeNix.QuaneVik.Packages;
using QuabeNix.QuaneVik.Packages.Steps;
using QuabeNix.Remote.Agent;
using QuaneVik.Remote;
using Xunit;

namespace QuabeNix.QuaneVik.Tests
{
	using Assert = Xunit.Assert;

	public class PackageStepTests : DatabaseTest
	{
		[Fact]
		public void EveryStepTypeIsSavedWithItsFields()
		{
			// The nested target is saved first so that it has an Id the nested step can refer to.
			var nestedTarget = new PackageViewModel((FolderViewModel)null) { Name = "Nested" };
			nestedTarget.AcceptChanges();
			var package = new PackageViewModel((FolderViewModel)null);
			package.Steps.AddItems(new PackageStepViewModel[]
			{
				new InstallStepViewModel(package, new InstallStep()) { FileName = @"\\server\share\app.msi", Parameters = "/qn", IncludeEntireDirectory = true, Files = @"\\server\share\app.mst", SuccessCodes = "0,3010", ContinueOnError = true },
				new CommandStepViewModel(package, new CommandStep()) { Command = "ipconfig /flushdns", RunAs = RunAsUser.DeployUserInteractive },
				new FileCopyStepViewModel(package, new FileCopyStep()) { Mode = FileCopyStepMode.Directory, Source = @"\\server\share\files", Target = @"C:\Files", Filter = "*.txt" },
				new RebootStepViewModel(package, new RebootStep()) { IsEnabled = false },
				new SleepStepViewModel(package, new SleepStep()) { Seconds = 90 },
				new MessageStepViewModel(package, new MessageStep()) { Message = "Done" },
				new LogoffStepViewModel(package, new LogoffStep()) { Title = "Sign out" },
				new NestedPackageStepViewModel(package, new NestedPackageStep()) { TargetPackage = PackageViewModel.Get(nestedTarget.Id) },
			});
			package.AcceptChanges();
			Reload();

			// Steps are checked by position, so saving must also keep their order.
			var steps = PackageViewModel.Get(package.Id).Steps;
			var install = (InstallStepViewModel)steps[0];
			// Comparing tuples checks all fields at once and shows every mismatch together.
			Assert.Equal((@"\\server\share\app.msi", "/qn", true, @"\\server\share\app.mst", "0,3010", true), (install.FileName, install.Parameters, install.IncludeEntireDirectory, install.Files, install.SuccessCodes, install.ContinueOnError));
			var command = (CommandStepViewModel)steps[1];
			Assert.Equal(("ipconfig /flushdns", RunAsUser.DeployUserInteractive), (command.Command, command.RunAs));
			var fileCopy = (FileCopyStepViewModel)steps[2];
			Assert.Equal((FileCopyStepMode.Directory, @"\\server\share\files", @"C:\Files", "*.txt"), (fileCopy.Mode, fileCopy.Source, fileCopy.Target, fileCopy.Filter));
			Assert.False(Assert.IsType<RebootStepViewModel>(steps[3]).IsEnabled);
			Assert.Equal(90, ((SleepStepViewModel)steps[4]).Seconds);
			Assert.Equal("Done", ((MessageStepViewModel)steps[5]).Message);
			Assert.Equal("Sign out", Assert.IsType<LogoffStepViewModel>(steps[6]).Title);
			Assert.Equal(nestedTarget.Id, ((NestedPackageStepViewModel)steps[7]).TargetPackage.Id);
		}

		[Fact]
		public void InstallStepCopiesItsAdditionalFilesOnlyWithoutTheEntireDirectory()
		{
			var existing = Path.Combine(Folder, "setup.ini");
			var missing = Path.Combine(Folder, "missing.dll");
			File.WriteAllText(existing, "[setup]");
			var package = new PackageViewModel((FolderViewModel)null);
			var install = new InstallStepViewModel(package, new InstallStep()) { FileName = Path.Combine(Folder, "setup.exe") };

			// The empty line between the two paths is dropped: three lines yield two entries, and
			// the missing file is listed with Exists false.
			install.Files = existing + "\n\n" + missing;
			Assert.Equal(new[] { (existing, true), (missing, false) }, install.AdditionalFilesDetails.Select(item => (item.FilePath, item.Exists)));

			install.IncludeEntireDirectory = true;
			// Including the entire directory hides the additional file list.
			Assert.Empty(install.AdditionalFilesDetails);

			install.IncludeEntireDirectory = false;
			// Turning it off brings both entries back, so Files was kept.
			Assert.Equal(2, install.AdditionalFilesDetails.Count);
		}
	}
}
