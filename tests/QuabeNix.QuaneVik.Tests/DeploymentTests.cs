using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using QuabeNix.QuaneVik.Packages;
using Xunit;

namespace QuabeNix.QuaneVik.Tests
{
	using Assert = Xunit.Assert;

	public class DeploymentTests : DatabaseTest
	{
		/// <summary>
		/// The .invalid top-level domain is reserved and never resolves, so this computer always
		/// turns out offline.
		/// </summary>
		const string Offline = "no-such-computer.invalid";

		[Fact]
		public void TwoStepPackageToLocalhostAndAnUnknownNameGivesOneSuccessfulAndOneOfflineComputer()
		{
			var deployment = Deploy(CreatePackage(CreateFile("setup.exe")), "localhost", Offline);

			// One failed computer makes the whole deployment Failed, even though localhost
			// succeeded.
			Assert.Equal(DeploymentStatus.Failed, deployment.Status);
			var computers = deployment.Computers.ToDictionary(item => item.Name);
			Assert.Equal(DeploymentStatus.Successful, computers["localhost"].Status);
			Assert.Equal(new[] { DeploymentStatus.Successful, DeploymentStatus.Successful }, computers["localhost"].Steps.Select(item => item.Status));
			Assert.True(computers[Offline].Model.IsOffline);
			Assert.Equal(typeof(OfflinePolicyException).FullName, computers[Offline].Error.Type);
			// Both steps of the offline computer count as Failed. Compare the missing-file test,
			// where the step after the failure is Skipped.
			Assert.Equal(new[] { DeploymentStatus.Failed, DeploymentStatus.Failed }, computers[Offline].Steps.Select(item => item.Status));
		}

		[Fact]
		public void StepWhoseFileIsMissingFailsWithThatError()
		{
			var missing = Path.Combine(Folder, "missing.msi");

			var computer = Deploy(CreatePackage(missing), "localhost").Computers.Single();

			Assert.Equal(DeploymentStatus.Failed, computer.Status);
			Assert.Equal(typeof(FileNotFoundException).FullName, computer.Steps[0].Error.Type);
			Assert.Contains(missing, computer.Steps[0].Error.Message);
			// The step after the failing one is not run; it is marked Skipped.
			Assert.Equal(DeploymentStatus.Skipped, computer.Steps[1].Status);
		}

		[Fact]
		public void OfflineComputerEntersTheRetryQueueAndLeavesItAfterItsTries()
		{
			var settings = DeploymentSettingsViewModel.Current.RetryQueueSettings;
			// With an interval of 60, the next try is more than 59 minutes away (checked below),
			// so the service never retries on its own during the test; only RetryNow does.
			settings.RetryInterval = 60;
			settings.RetryCount = 2;
			var retryQueue = RetryQueueViewModel.Current;

			Deploy(CreatePackage(CreateFile("setup.exe")), Offline);
			var waiting = retryQueue.RetryQueue.Single();
			// RetryCount 2 leaves two tries after the first deployment.
			Assert.Equal(2, waiting.RemainingTries);
			Assert.True(waiting.NextTry > DateTime.Now.AddMinutes(59));

			retryQueue.RetryNow.Execute(new[] { waiting });
			// Wait for the count to drop before the second RetryNow; after the last try the
			// computer leaves the queue.
			RunService(() => waiting.RemainingTries == 1);
			retryQueue.RetryNow.Execute(new[] { waiting });
			RunService(() => retryQueue.RetryQueue.Count == 0);

			// The first deployment plus two retries make three deployments, so ids 1 to 4 must
			// find exactly three.
			var deployments = Enumerable.Range(1, 4).Select(item => Deployment.Open(new DeploymentId(item))).Where(item => item != null).ToList();
			Assert.Equal(3, deployments.Count);
			Assert.All(deployments, item => Assert.True(item.OpenComputers().Single().IsOffline));
		}

		[Fact]
		public void PackagesOwnRetryQueueSettingsAreSavedAndQueueItsOfflineComputer()
		{
			var editing = CreatePackage(CreateFile("setup.exe")).Clone();
			editing.RetryQueueSettings.RetryCount = 5;
			// Shows that a change inside the nested retry settings marks the copy as changed.
			Assert.True(editing.IsChanged);
			editing.AcceptChanges();

			// After the reload the package is read from the file, so the count of 5 proves the
			// package's own settings were saved.
			Reload();
			var package = PackageViewModel.Get(editing.Id);
			Assert.Equal(5, package.RetryQueueSettings.RetryCount);
			Deploy(package, Offline);

			// The 5 comes from the package's settings, not from the general retry queue settings.
			Assert.Equal(5, RetryQueueViewModel.Current.RetryQueue.Single().RemainingTries);
		}

		[Fact]
		public void RedeployToTheFailedComputersTargetsOnlyThem()
		{
			var deployment = Deploy(CreatePackage(CreateFile("setup.exe")), "localhost", Offline);

			// Only the failed computers of the first deployment are passed, so the redeployment
			// holds the offline name alone.
			var redeployment = new DeploymentViewModel(deployment, deployment.Model.OpenComputers().Where(item => item.IsFailed));
			redeployment.Save();

			Assert.Equal(new[] { Offline }, redeployment.Model.OpenComputers().Select(item => item.Name));
			Assert.Equal(deployment.PackageId, redeployment.PackageId);
		}

		[Fact]
		public void SavingADeploymentWhosePackageIsGoneRaisesPackageMissingException()
		{
			var package = CreatePackage(CreateFile("setup.exe"));
			var deployment = new DeploymentViewModel(package, new[] { "localhost" });

			package.Delete();

			Assert.Throws<PackageMissingException>(() => deployment.Save());
		}

		string CreateFile(string name)
		{
			var fileName = Path.Combine(Folder, name);
			File.WriteAllText(fileName, "installer");
			return fileName;
		}

		static PackageViewModel CreatePackage(string installFile)
		{
			var package = new PackageViewModel(new Package("Runtime"));
			package.Model.Definition.Steps.Add(new InstallStep { FileName = installFile });
			package.Model.Definition.Steps.Add(new CommandStep());
			package.AcceptChanges();
			// Returns the view model stored under the saved id rather than the one built here.
			return PackageViewModel.Get(package.Id);
		}

		static DeploymentViewModel Deploy(PackageViewModel package, params string[] computerNames)
		{
			var deployment = new DeploymentViewModel(package, computerNames);
			deployment.Save();
			// The deployment runs on the background service, so the service is run until the
			// deployment finishes.
			RunService(() => deployment.IsFinished);
			return deployment;
		}

		/// <summary>Runs the background service until the condition holds, then stops it.</summary>
		static void RunService(Func<bool> done)
		{
			ServerService.Current.Start();
			try
			{
				var watch = Stopwatch.StartNew();
				// Gives up after 20 seconds; the assertion after the loop then fails instead of
				// the test hanging.
				while (!done() && watch.Elapsed < TimeSpan.FromSeconds(20))
				{
					Thread.Sleep(50);
				}
			}
			finally
			{
				// Stopped in finally, so a condition that throws does not leave the service
				// running into the next test.
				ServerService.Current.Stop();
			}
			// Checked once more after stopping, so that a timeout fails the test.
			Assert.True(done());
		}
	}
}
