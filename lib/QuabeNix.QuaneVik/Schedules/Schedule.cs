using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using QuabeNix.Data;
using QuabeNix.QuaneVik.Library;
using QuabeNix.QuaneVik.Packages;
using QuabeNix.QuaneVik.Reports;
using QuabeNix.QuaneVik.SchemaCore;
using QuabeNix.QuaneVik.ServerConnection;
using QuabeNix.QuaneVik.Targets;
using QuabeNix.Remote.Agent;
using QuabeNix.ScheduleTriggers;

namespace QuabeNix.QuaneVik.Schedules
{
	/// <summary>
	/// A schedule: the packages attached to it are deployed to its targets when one of its triggers comes due or when it is started.
	/// Its public read-write properties are its options, saved and exported with its triggers and targets as their transfer form.
	/// </summary>
	public sealed class Schedule
	{
		/// <summary>The schedules, with their name, their definition (options, triggers and targets) as JSON, and their last run.</summary>
		[NotNull]
		internal static readonly DatabaseTable Table = new DatabaseTable(2, "Schedules", "ScheduleId INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT NOT NULL, Definition TEXT NOT NULL, LastRun TEXT, LastError TEXT");

		/// <summary>The packages attached to the schedules, in the order they are deployed.</summary>
		[NotNull]
		internal static readonly DatabaseTable PackagesTable = new DatabaseTable(2, "SchedulePackages", "ScheduleId INTEGER NOT NULL, PackageId INTEGER NOT NULL, PackageOrder INTEGER NOT NULL");

		/// <summary>Creates an enabled schedule of the name, without triggers, targets or packages.</summary>
		public Schedule([NotNull] string name)
		{
			// Other options keep their defaults: enabled, no stop-after, no notification and
			// default retry queue settings.
			Name = name;
		}

		/// <summary>The schedule's id; null until it is saved.</summary>
		[CanBeNull]
		public ScheduleId Id { get; internal set; }

		/// <summary>The schedule's name.</summary>
		[NotNull]
		public string Name { get; set; }

		/// <summary>Whether the schedule's triggers start it.</summary>
		public bool IsEnabled { get; set; } = true;

		/// <summary>The account the packages run as; null for each package's own.</summary>
		[CanBeNull]
		public RunAsUser? RunAs { get; set; }

		/// <summary>After how many failed deployments of a package a computer is no longer deployed to; 0 for never.</summary>
		public int StopAfterFailCount { get; set; }

		/// <summary>Whether a computer is no longer deployed a package once its deployment succeeded.</summary>
		public bool StopAfterSuccess { get; set; }

		/// <summary>The mail notification sent with the report of each deployment the schedule starts; null for none.</summary>
		[CanBeNull]
		public DetailReportDefinitionId SendNotify { get; set; }

		/// <summary>Whether the computers its deployments find offline wait in the retry queue, and how.</summary>
		[NotNull]
		public RetryQueueSettings RetryQueueSettings { get; private set; } = new RetryQueueSettings();

		/// <summary>What starts the schedule.</summary>
		[NotNull]
		public List<ScheduleTrigger> Triggers { get; } = new List<ScheduleTrigger>();

		/// <summary>The targets deployed to.</summary>
		[NotNull]
		public List<Target> Targets { get; } = new List<Target>();

		/// <summary>The packages attached, in the order they are deployed.</summary>
		[NotNull]
		public List<PackageId> PackageIds { get; } = new List<PackageId>();

		/// <summary>When the schedule was last started; null if never.</summary>
		public DateTime? LastRun { get; internal set; }

		/// <summary>Why the schedule's last start failed; null if it didn't.</summary>
		[CanBeNull]
		public string LastError { get; internal set; }

		/// <summary>Reads a schedule (options, triggers and targets) from its transfer form.</summary>
		[NotNull]
		public static Schedule Import([NotNull] Transfer transfer)
		{
			var map = TransferObject.AsMap(transfer);
			var schedule = new Schedule(string.Empty);
			TransferObject.Read(schedule, map);
			// A missing list leaves the schedule without triggers. Likewise, missing targets or
			// retry settings below keep their defaults.
			if (map["Triggers"] is TransferList triggers)
			{
				schedule.Triggers.AddRange(triggers.ListItems.Select(TransferObject.Import<ScheduleTrigger>));
			}
			if (map["RetryQueueSettings"] != null)
			{
				schedule.RetryQueueSettings = RetryQueueSettings.Import(map["RetryQueueSettings"]);
			}
			if (map["Targets"] is TransferList targets)
			{
				schedule.Targets.AddRange(targets.ListItems.Select(Target.Import));
			}
			return schedule;
		}

		/// <summary>Writes the schedule's options, triggers and targets.</summary>
		[NotNull]
		public Transfer ToTransfer()
		{
			// The id, package ids and last run stay out of the transfer form; packages are saved
			// in SchedulePackages.
			var map = TransferObject.ToTransfer(this);
			var triggers = new TransferList();
			Triggers.ForEach(item => triggers.Add(TransferObject.ToTransfer(item)));
			map["Triggers"] = triggers;
			var targets = new TransferList();
			Targets.ForEach(item => targets.Add(item.ToTransfer()));
			map["Targets"] = targets;
			map["RetryQueueSettings"] = RetryQueueSettings.ToTransfer();
			return map;
		}

		/// <summary>Returns the first time after the given one when an enabled trigger starts the schedule; null when the schedule is disabled or no trigger starts it by time.</summary>
		public DateTime? GetNextRun(DateTime after)
		{
			if (!IsEnabled)
			{
				return null;
			}
			// Disabled triggers and triggers without a next time are ignored. When none is left,
			// the result is null.
			return Triggers.Where(item => item.IsEnabled).Select(item => item.GetNextRun(after)).Where(item => item != null).Min();
		}

		/// <summary>Reads the enabled schedules whose next run after their last start (any time, if never started) has come by the time.</summary>
		[NotNull]
		public static List<Schedule> OpenDue(DateTime now)
		{
			// A never-started schedule counts from DateTime.MinValue, so its first trigger time is
			// already due. A null next run compares false, so a schedule without timed triggers is
			// never due here.
			return LoadAll().Where(item => item.GetNextRun(item.LastRun ?? DateTime.MinValue) <= now).ToList();
		}

		/// <summary>Returns, for each library package the schedule auto-deploys (or the one of the id), the id of the package of this console imported from the version it deploys; null for one none was imported from.</summary>
		[NotNull]
		internal List<PackageId> GetAutoDeployPackageIds([CanBeNull] LibraryPackageId libraryPackageId)
		{
			// An entry is null when the library package has no current version or no package of
			// this console was imported from that version.
			var packages = Package.LoadAll();
			return AutoDeploySchedulePackage.LoadAll().Where(item => item.ScheduleId == Id && (libraryPackageId == null || item.LibraryPackageId == libraryPackageId))
				.Select(item => packages.FirstOrDefault(package => item.CurrentVersionId != null && package.LibraryPackageVersionId == item.CurrentVersionId)?.Id).ToList();
		}

		/// <summary>
		/// Queues a deployment of each package of the ids (null: those attached and those auto-deployed) to the schedule's computers (or those
		/// of the names), but not to a computer its stop-after options exclude, and records the start with why a package could not be deployed.
		/// </summary>
		public void Start([CanBeNull] IEnumerable<PackageId> packageIds, DateTime now, [CanBeNull] IList<string> computerNames = null)
		{
			var errors = new List<string>();
			try
			{
				var names = computerNames ?? GetComputerNames(now);
				var history = Deployment.LoadAll().Where(item => item.ScheduleId == Id).SelectMany(item => item.OpenComputers().Select(computer => (item.PackageId, computer))).ToList();
				// A package both attached and auto-deployed is deployed once. All null ids merge
				// into one error.
				foreach (var packageId in (packageIds ?? PackageIds.Concat(GetAutoDeployPackageIds(null))).Distinct().ToList())
				{
					var package = Package.Open(packageId);
					if (package == null)
					{
						errors.Add(packageId == null ? "No package was imported from the library version auto-deployed." : new PackageMissingException(packageId.AsString()).Message);
						continue;
					}
					// The computers of this schedule's earlier deployments of this package.
					var results = history.Where(item => item.PackageId == packageId).Select(item => item.computer).ToList();
					var deployment = Deployment.Create(package, RetryQueueSettings);
					deployment.ScheduleId = Id;
					deployment.SendNotify = SendNotify;
					// Without RunAs, the deployment keeps its own account.
					deployment.RunAs = RunAs ?? deployment.RunAs;
					// Names match ignoring case. Each computer is judged only on its own results
					// for this package.
					deployment.ComputerNames.AddRange(names.Where(name => !IsStopped(results.Where(item => item.Name.EqualsIgnoreCase(name)).ToList())));
					// A deployment left with no computers is neither saved nor reported as an
					// error.
					if (deployment.ComputerNames.Count > 0)
					{
						deployment.Save();
						ServiceConnection.DeploymentChanged(Assert.NotNull(deployment.Id));
					}
				}
			}
			catch (Exception x)
			{
				// An exception skips the remaining packages, but the start is still recorded
				// below.
				errors.Add(x.Message);
			}
			// Recorded even when everything failed. With no errors, the last error is cleared.
			SaveLastRun(now, errors.Count == 0 ? null : errors.JoinWith(" "));
		}

		/// <summary>Returns the names of the computers the targets stand for at the time, each once.</summary>
		[NotNull]
		public IList<string> GetComputerNames(DateTime date)
		{
			var visited = new HashSet<TargetListId>();
			// "PC1" and "pc1" give one name, and the first spelling is kept.
			return Targets.SelectMany(item => item.GetComputerNames(date, visited)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
		}

		/// <summary>Reads every schedule of the database.</summary>
		[NotNull]
		public static List<Schedule> LoadAll()
		{
			var database = DatabaseManager.Current;
			var schedules = database.Query("SELECT ScheduleId, Definition, LastRun, LastError FROM Schedules", reader =>
			{
				var schedule = Import(TransferFormat.Json.Parse(reader.GetText(1)));
				schedule.Id = reader.GetRowId<ScheduleId>(0);
				// RoundtripKind reads back the "o" text that SaveLastRun writes, keeping the kind.
				schedule.LastRun = reader.IsDBNull(2) ? null : DateTime.Parse(reader.GetString(2), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
				schedule.LastError = reader.IsDBNull(3) ? null : reader.GetString(3);
				return schedule;
			});
			// Ids come from the primary key, so no key repeats here.
			var byId = schedules.ToDictionary(item => Assert.NotNull(item.Id));
			// Ordered by PackageOrder to restore the deploy order; rows of a schedule not read are
			// skipped. The query runs only to fill the lists.
			database.Query("SELECT ScheduleId, PackageId FROM SchedulePackages ORDER BY ScheduleId, PackageOrder", reader =>
			{
				var packageId = reader.GetRowId<PackageId>(1);
				byId.GetValue(Assert.NotNull(reader.GetRowId<ScheduleId>(0)))?.PackageIds.Add(packageId);
				return packageId;
			});
			return schedules;
		}

		/// <summary>Writes the schedule and its packages, giving it its id when it is new.</summary>
		internal void Save()
		{
			var database = DatabaseManager.Current;
			// The schedule row and its package rows are written in one transaction.
			database.InTransaction(() =>
			{
				var definition = ToTransfer().ToJson();
				if (Id == null)
				{
					// A new row has no last run or error.
					Id = database.Insert("INSERT INTO Schedules (Name, Definition) VALUES (@p0, @p1)", Name, definition).AsRowId<ScheduleId>();
				}
				else
				{
					database.Execute("UPDATE Schedules SET Name = @p0, Definition = @p1 WHERE ScheduleId = @p2", Name, definition, Id);
				}
				// All package rows are rewritten, numbered 0 to count-1 in list order.
				database.Execute("DELETE FROM SchedulePackages WHERE ScheduleId = @p0", Id);
				for (var index = 0; index < PackageIds.Count; index++)
				{
					database.Execute("INSERT INTO SchedulePackages (ScheduleId, PackageId, PackageOrder) VALUES (@p0, @p1, @p2)", Id, PackageIds[index], index);
				}
			});
		}

		/// <summary>Writes when the schedule was last started and why that failed (null: it didn't).</summary>
		internal void SaveLastRun(DateTime lastRun, [CanBeNull] string lastError)
		{
			LastRun = lastRun;
			LastError = lastError;
			// Round-trip format, as LoadAll parses it.
			DatabaseManager.Current.Execute("UPDATE Schedules SET LastRun = @p0, LastError = @p1 WHERE ScheduleId = @p2", lastRun.ToString("o", CultureInfo.InvariantCulture), lastError, Id);
		}

		/// <summary>Deletes the schedule and its packages' attachment from the database.</summary>
		internal void Delete()
		{
			var database = DatabaseManager.Current;
			database.InTransaction(() =>
			{
				database.Execute("DELETE FROM SchedulePackages WHERE ScheduleId = @p0", Id);
				database.Execute("DELETE FROM Schedules WHERE ScheduleId = @p0", Id);
			});
		}

		/// <summary>Whether the stop-after options exclude a computer with the results of the package's earlier deployments to it.</summary>
		bool IsStopped([NotNull] List<DeploymentComputer> results)
		{
			// For example, with StopAfterFailCount 3, a computer with two failures is still
			// deployed to, but one with three is not; 0 never stops. When StopAfterSuccess is set,
			// any earlier success stops the computer.
			return (StopAfterSuccess && results.Any(item => item.Status == DeploymentStatus.Successful))
				|| (StopAfterFailCount > 0 && results.Count(item => item.IsFailed) >= StopAfterFailCount);
		}

		/// <summary>Returns a copy of the schedule with the same ids, packages and last run, e.g. to edit it apart from the one shown.</summary>
		[NotNull]
		internal Schedule Copy()
		{
			// The transfer round trip copies the options, triggers and targets. What the transfer
			// form leaves out is copied by hand.
			var copy = Import(ToTransfer());
			copy.Id = Id;
			copy.PackageIds.AddRange(PackageIds);
			copy.LastRun = LastRun;
			copy.LastError = LastError;
			return copy;
		}
	}
}
