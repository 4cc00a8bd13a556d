using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using QuabeNix.Authentication;
using QuabeNix.Preferences;
using QuabeNix.QuaneVik.Packages;
using QuabeNix.QuaneVik.Preferences;
using Xunit;

namespace QuabeNix.QuaneVik.Tests
{
	using Assert = Xunit.Assert;

	public class PreferencesTests : DatabaseTest
	{
		[Fact]
		public void SettingsOfEachPanelAreKeptOnOkAndReadBackByTheirUsers()
		{
			var performance = PerformanceSettingsViewModel.Current;
			performance.ComputersPerDeployment = 4;
			performance.CopyMode = AppliedCopyMode.Pull;
			DeployPrintingSettingsViewModel.Current.MarginTop = 75;
			ProxySettingsViewModel.Current.Address = "http://proxy.invalid:8080";
			RepositorySettingsViewModel.Current.Path = Folder;
			VariablesSettingsViewModel.Current.Variables.Add(new CustomVariable { Name = "Tools", Value = @"\\server\tools" });
			// Every panel must report a change before OK; afterwards none may.
			var panels = new IPreferencesViewModel[] { performance, DeployPrintingSettingsViewModel.Current, ProxySettingsViewModel.Current, RepositorySettingsViewModel.Current, VariablesSettingsViewModel.Current };
			Assert.All(panels, panel => Assert.True(panel.IsChanged));
			panels.ToList().ForEach(panel => panel.AcceptChanges());
			// This change comes after the save and is rejected, so after the reload the value is
			// 32, not 2.
			performance.ComputersPerServer = 2;
			performance.RejectChanges();
			Reload();

			Assert.Equal(4, performance.ComputersPerDeployment);
			Assert.Equal(32, performance.ComputersPerServer);
			Assert.Equal(AppliedCopyMode.Pull, performance.CopyMode);
			// The margin set through the deploy printing panel is read back through
			// PrintingSettingsViewModel, so both use one stored value.
			Assert.Equal(75, PrintingSettingsViewModel.Current.MarginTop);
			// The proxy is applied process-wide through HttpClient.DefaultProxy, which normalises
			// the address with a trailing slash.
			Assert.Equal(new Uri("http://proxy.invalid:8080/"), HttpClient.DefaultProxy.GetProxy(new Uri("http://example.com/")));
			Assert.Equal(Folder, RepositorySettings.Current.Path);
			Assert.Equal(@"\\server\tools\setup.exe", RepositorySettings.Current.ExpandVariable(@"$(Tools)\setup.exe"));
			Assert.All(panels, panel => Assert.False(panel.IsChanged));
		}

		[Fact]
		public void TheDefaultCredentialsChangeWhenAnotherIsChosenOrTheDefaultIsDeleted()
		{
			var page = CredentialsSettingsViewModel.Current;
			page.New.Execute();
			page.Selected.UserName = @"CORP\first";
			page.Selected.Password = "one";
			page.New.Execute();
			page.Selected.UserName = @"CORP\second";
			page.AcceptChanges();
			// The first credentials created become the default.
			Assert.Equal(@"CORP\first", CredentialsViewModel.Default.Current.UserName);

			page.Selected = page.Credentials.Single(item => item.UserName == @"CORP\second");
			page.SetDefault.Execute();
			page.AcceptChanges();
			Assert.Equal(@"CORP\second", CredentialsViewModel.Default.Current.UserName);

			page.Selected = page.Credentials.Single(item => item.UserName == @"CORP\second");
			// Deleting the default makes the remaining entry the default, and its password
			// survives the reload.
			page.Delete.Execute();
			page.AcceptChanges();
			Reload();
			Assert.Equal(@"CORP\first", CredentialsViewModel.Default.Current.UserName);
			Assert.Equal("one", CredentialsViewModel.AllCredentials.Single().Password);
		}

		[Fact]
		public void AMissingRepositoryFolderIsReportedAsMissing()
		{
			var repository = RepositorySettingsViewModel.Current;
			repository.Path = Path.Combine(Folder, "Missing");
			// The path is checked in the background, so the test waits up to 10 s for IsTesting to
			// clear. SpinUntil returns false on timeout and fails the assertion.
			Assert.True(SpinWait.SpinUntil(() => !repository.IsTesting, TimeSpan.FromSeconds(10)));
			Assert.True(repository.Error.IsNotEmpty);
			Assert.Contains("missing", repository.Error.Message);

			repository.Path = Folder;
			Assert.True(SpinWait.SpinUntil(() => !repository.IsTesting, TimeSpan.FromSeconds(10)));
			Assert.False(repository.Error.IsNotEmpty);
		}
	}
}
