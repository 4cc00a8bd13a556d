// Stand-in for the vendor's background service and its remote agent, which push packages to Windows computers: it runs in the
// console's process (ServerService.Current.Start()), takes the queued deployments from the database, resolves each computer's
// name and records each step's result computed from the input (an unresolved name: failed, offline; a step whose install or copy
// files are missing: failed with that error; else successful), mails the notification a finished deployment names, then retries
// the offline computers as the retry queue says; it first starts the schedules whose trigger came due, and the heartbeat schedules
// on their computers whose names now resolve and did not at its last look.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using QuabeNix;
using QuabeNix.Diagnostics;
using QuabeNix.QuaneVik;
using QuabeNix.QuaneVik.Packages;
using QuabeNix.QuaneVik.Reports;
using QuabeNix.QuaneVik.Schedules;
using QuabeNix.QuaneVik.ServerConnection;
using QuabeNix.ScheduleTriggers;
using QuaneVik.Remote;

namespace QuaneVik.BackgroundService
{
	/// <summary>The background service: every half second, a pass over the queued deployments and the retry queue.</summary>
	public sealed class DeploymentService : Microsoft.Extensions.Hosting.BackgroundService
	{
		static readonly TimeSpan PassInterval = TimeSpan.FromMilliseconds(500);

		/// <summary>For each heartbeat schedule, the names of its computers that were online at the last look.</summary>
		static readonly Dictionary<ScheduleId, HashSet<string>> OnlineComputers = new Dictionary<ScheduleId, HashSet<string>>();

		/// <summary>One pass: starts the schedules that are due and the heartbeat schedules on their computers newly online, runs every queued deployment, then retries the computers of the retry queue that are due.</summary>
		public static void RunOnce()
		{
			StartDueSchedules();
			StartHeartbeatSchedules();
			Deployment.OpenQueued().ForEach(Run);
			RetryDueComputers();
		}

		/// <summary>Runs passes on a thread of its own until the service is stopped.</summary>
		protected override Task ExecuteAsync(CancellationToken stoppingToken)
		{
			return Task.Run(() =>
			{
				while (!stoppingToken.IsCancellationRequested)
				{
					try
					{
						RunOnce();
					}
					catch (Exception x)
					{
						Log.Current.Error(x);
					}
					stoppingToken.WaitHandle.WaitOne(PassInterval);
				}
			}, CancellationToken.None);
		}

		static void Run(Deployment deployment)
		{
			var id = Assert.NotNull(deployment.Id);
			deployment.Status = DeploymentStatus.Running;
			deployment.Started = DateTime.Now;
			deployment.SaveStatus();
			ServiceConnection.DeploymentChanged(id);
			var package = Package.Open(deployment.PackageId);
			foreach (var computer in deployment.OpenComputers().Where(item => !item.IsFinished))
			{
				var current = Deployment.Open(id);
				if (current?.Status != DeploymentStatus.Running)
				{
					return;
				}
				if (current.OpenComputers().FirstOrDefault(item => item.Id == computer.Id)?.IsFinished != false)
				{
					continue;
				}
				RunOn(deployment, package, computer);
				ServiceConnection.DeploymentChanged(id);
			}
			var done = Deployment.Open(id);
			if (done?.Status == DeploymentStatus.Running)
			{
				done.Status = done.OpenComputers().All(item => item.Status == DeploymentStatus.Successful) ? DeploymentStatus.Successful : DeploymentStatus.Failed;
				done.Finished = DateTime.Now;
				done.SaveStatus();
				ServiceConnection.DeploymentChanged(id);
				DeploymentDetailReportNotificationDefinition.SendFor(done);
			}
		}

		static void RunOn(Deployment deployment, Package package, DeploymentComputer computer)
		{
			computer.Status = DeploymentStatus.Running;
			computer.Started = DateTime.Now;
			computer.Save();
			var computerError = package == null ? Error.Create(new PackageMissingException(deployment.PackageName))
				: Excluded(computer.Name) ?? (!Resolves(computer.Name) ? Error.Create(new OfflinePolicyException(computer.Name)) : Error.Empty);
			var stopped = false;
			var steps = package?.Definition.Steps ?? Enumerable.Empty<PackageStep>().ToList();
			for (var index = 0; index < steps.Count; index++)
			{
				var step = steps[index];
				var result = new DeploymentComputerStep(Assert.NotNull(computer.Id), index + 1, step.Title) { Started = DateTime.Now };
				var missing = computerError.IsNotEmpty || stopped || !step.IsEnabled ? null : FindMissingFile(step);
				result.Status = computerError.IsNotEmpty ? DeploymentStatus.Failed
					: stopped || !step.IsEnabled ? DeploymentStatus.Skipped
					: missing != null ? DeploymentStatus.Failed
					: DeploymentStatus.Successful;
				result.Error = computerError.IsNotEmpty ? computerError
					: missing != null && missing.Contains(RepositorySettings.Variable, StringComparison.OrdinalIgnoreCase) ? Error.Create(new NoPathDefiniedException())
					: missing != null ? Error.Create(new FileNotFoundException("The file {0} of step {1} was not found.".FormatWith(missing, index + 1), missing))
					: Error.Empty;
				result.Finished = DateTime.Now;
				result.Save();
				if (missing != null && !step.ContinueOnError)
				{
					stopped = true;
					computer.Error = result.Error;
				}
			}
			if (computerError.IsNotEmpty)
			{
				computer.Error = computerError;
			}
			computer.Status = computer.Error.IsNotEmpty ? DeploymentStatus.Failed : DeploymentStatus.Successful;
			computer.Finished = DateTime.Now;
			computer.Save();
			if (computer.IsOffline)
			{
				RetryQueueComputer.Add(deployment, computer.Name);
				ServiceConnection.RetryQueueChanged();
			}
		}

		/// <summary>Starts each enabled schedule whose trigger came due since its last start, once for that due time.</summary>
		static void StartDueSchedules()
		{
			var now = DateTime.Now;
			foreach (var schedule in Schedule.OpenDue(now))
			{
				schedule.Start(null, now);
				ServiceConnection.ScheduleChanged(Assert.NotNull(schedule.Id));
			}
		}

		/// <summary>Starts each enabled schedule with an enabled heartbeat trigger on those of its computers that are online now and were not at the last look (the first look counts as coming online).</summary>
		static void StartHeartbeatSchedules()
		{
			var now = DateTime.Now;
			foreach (var schedule in Schedule.LoadAll().Where(item => item.IsEnabled && item.Triggers.Any(trigger => trigger.IsEnabled && trigger is HeartbeatTrigger)))
			{
				var id = Assert.NotNull(schedule.Id);
				var online = new HashSet<string>(schedule.GetComputerNames(now).Where(Resolves), StringComparer.OrdinalIgnoreCase);
				var seen = OnlineComputers.GetValue(id) ?? new HashSet<string>();
				OnlineComputers[id] = online;
				var cameOnline = online.Where(name => !seen.Contains(name)).ToList();
				if (cameOnline.Count > 0)
				{
					schedule.Start(null, now, cameOnline);
					ServiceConnection.ScheduleChanged(id);
				}
			}
		}

		/// <summary>Deploys the package again to each due computer of the retry queue; one still offline waits for its next try while it has tries left.</summary>
		static void RetryDueComputers()
		{
			foreach (var item in RetryQueueComputer.OpenDue())
			{
				var original = Deployment.Open(item.DeploymentId);
				if (original != null && Package.Open(item.PackageId) != null)
				{
					var retry = original.CreateRedeployment(new[] { item.ComputerName });
					retry.Save();
					Run(retry);
					if (retry.OpenComputers().Single().IsOffline && item.RemainingTries > 1)
					{
						item.RemainingTries--;
						item.NextTry = DateTime.Now.AddMinutes(original.RetryQueueSettings.RetryInterval);
						item.Save();
						ServiceConnection.RetryQueueChanged();
						continue;
					}
				}
				item.Delete();
				ServiceConnection.RetryQueueChanged();
			}
		}

		/// <summary>The error of a computer that the target filters exclude; null for one they keep.</summary>
		static Error Excluded(string name)
		{
			try
			{
				TargetFiltersSettingsViewModel.Check(name);
				return null;
			}
			catch (TargetExcludedException x)
			{
				return Error.Create(x);
			}
		}

		/// <summary>Whether the name resolves to an address; a name under .invalid never does (RFC 6761) and is not looked up.</summary>
		static bool Resolves(string name)
		{
			if (name.EndsWith(".invalid", StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}
			try
			{
				return Dns.GetHostAddresses(name).Length > 0;
			}
			catch (Exception x) when (x is SocketException || x is ArgumentException)
			{
				return false;
			}
		}

		/// <summary>The first file (or folder) the step copies or runs that doesn't exist; null when none is missing.</summary>
		static string FindMissingFile(PackageStep step)
		{
			var repository = RepositorySettings.Current;
			switch (step)
			{
				case InstallStep install:
					var files = new[] { install.FileName }.Concat(install.IncludeEntireDirectory ? new string[0] : install.Files.SplitLines());
					return files.Select(repository.ExpandVariable).FirstOrDefault(item => !File.Exists(item));
				case FileCopyStep copy:
					var source = repository.ExpandVariable(copy.Source);
					var exists = copy.Mode == FileCopyStepMode.File ? File.Exists(source) : Directory.Exists(source);
					return exists ? null : source;
				default:
					return null;
			}
		}
	}
}
