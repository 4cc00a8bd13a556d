using System;
using System.Linq;
using QuabeNix.QuaneVik.Packages;
using QuabeNix.QuaneVik.Packages.Steps;
using QuabeNix.Remote.Agent;
using Xunit;

namespace QuabeNix.QuaneVik.Tests
{
	using Assert = Xunit.Assert;

	public class PackageTests : DatabaseTest
	{
		[Fact]
		public void PackageWithTwoStepsDetailsAndAConditionIsReloadedEqual()
		{
			// Edits go to a clone of an unsaved package; AcceptChanges on the clone saves them.
			var editing = new PackageViewModel((FolderViewModel)null).Clone();
			// The default steps are a single install step, cast as Steps[0] below and titled
			// "Install".
			editing.InitDefaultSteps();
			editing.Name = "Runtime";
			editing.Description = "Installs the runtime";
			editing.Version = "8.0";
			editing.Timeout = 30;
			editing.RunAs = RunAsUser.LocalSystem;
			editing.CopyMode = AppliedCopyMode.Pull;
			((InstallStepViewModel)editing.Steps[0]).FileName = @"$(Repository)\runtime.exe";
			editing.Steps.Add(new CommandStepViewModel(editing, new CommandStep()) { Command = "runtime --check", OperatingSystemVersion = OperatingSystemVersion.Windows10 | OperatingSystemVersion.Windows11 });
			editing.AcceptChanges();
			Reload();

			var saved = PackageViewModel.Get(editing.Id);
			// Equal transfer JSON covers every stored field. The checks after it name the fields
			// that matter here.
			Assert.Equal(editing.Model.ToTransfer().ToJson(), saved.Model.ToTransfer().ToJson());
			Assert.Equal(new[] { "Install", "Command" }, saved.Steps.Select(item => item.Title));
			Assert.Equal("Installs the runtime", saved.Description);
			Assert.Equal(AppliedCopyMode.Pull, saved.CopyMode);
			Assert.Equal(OperatingSystemVersion.Windows10 | OperatingSystemVersion.Windows11, saved.Steps[1].OperatingSystemVersion);
			// A package freshly loaded after the reload must not count as changed.
			Assert.False(saved.IsChanged);
		}

		[Fact]
		public void StepMovedDisabledAndDeletedStaysSoAfterASave()
		{
			var package = new PackageViewModel((FolderViewModel)null);
			package.InitDefaultSteps();
			package.Steps.Add(new CommandStepViewModel(package, new CommandStep()));
			package.Steps.Add(new SleepStepViewModel(package, new SleepStep()));
			package.AcceptChanges();
			var editing = PackageViewModel.Get(package.Id).Clone();

			// Sleep moves above Command, giving Install, Sleep, Command. Steps[2] removed next is
			// therefore Command, leaving Install (disabled) and Sleep.
			editing.Commands.MoveSelectedStepUp.Execute(new object[] { editing.Steps[2] });
			editing.Steps[0].IsEnabled = false;
			editing.Steps.RemoveItems(new[] { editing.Steps[2] });
			Assert.True(editing.IsChanged);
			editing.AcceptChanges();
			Reload();

			var saved = PackageViewModel.Get(package.Id);
			Assert.Equal(new[] { "Install", "Sleep" }, saved.Steps.Select(item => item.Title));
			Assert.Equal(new[] { false, true }, saved.Steps.Select(item => item.IsEnabled));
			// The model's stored definition also has two steps, so the removed step is gone from
			// it too.
			Assert.Equal(2, Package.Open(package.Id).Definition.Steps.Count);
		}

		[Fact]
		public void OperatingSystemVersionConditionLetsThroughTheCheckedVersions()
		{
			var editor = new OperatingSystemVersionAllViewModel();
			// A null version checks every item: no condition means all versions.
			editor.SetVersion(null);
			Assert.All(editor.Items, item => Assert.True(item.IsChecked));

			editor.Items.Where(item => item.Version != OperatingSystemVersion.Windows10 && item.Version != OperatingSystemVersion.Server2019).ToList().ForEach(item => item.IsChecked = false);
			var condition = editor.Value;

			Assert.Equal(OperatingSystemVersion.Windows10 | OperatingSystemVersion.Server2019, condition);
			// With Windows10 and Server2019 checked, build 19045 passes as a client and 22631 does
			// not. With the second argument true, 17763 passes and 20348 does not.
			Assert.True(condition.Allows(new Version(10, 0, 19045), false));
			Assert.False(condition.Allows(new Version(10, 0, 22631), false));
			Assert.True(condition.Allows(new Version(10, 0, 17763), true));
			Assert.False(condition.Allows(new Version(10, 0, 20348), true));
			Assert.False(condition.Allows(new Version(6, 1, 7601), false));
			// A null condition allows any version, even one matching no flag.
			Assert.True(((OperatingSystemVersion?)null).Allows(new Version(6, 1, 7601), false));
		}

		[Fact]
		public void NestedPackageBuiltFromTwoPackagesRefersToBoth()
		{
			var selected = new[] { "First", "Second" }.Select(name =>
			{
				var item = new PackageViewModel((FolderViewModel)null) { Name = name };
				item.AcceptChanges();
				return PackageViewModel.Get(item.Id);
			}).ToList();

			var package = new PackageViewModel((FolderViewModel)null);
			foreach (var item in selected)
			{
				package.Steps.Add(new NestedPackageStepViewModel(package, new NestedPackageStep(item.Id)) { Title = item.Name });
			}
			package.AcceptChanges();
			Reload();

			var nested = PackageViewModel.Get(package.Id).Steps.Cast<NestedPackageStepViewModel>().ToList();
			// Both steps point at the package ids they were built from, in order.
			Assert.Equal(selected.Select(item => item.Id), nested.Select(item => item.TargetPackage.Id));
			Assert.Equal(new[] { "First", "Second" }, nested.Select(item => item.Title));
		}
	}
}
