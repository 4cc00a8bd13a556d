using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using QuabeNix.Authentication;
using QuabeNix.Data;
using QuabeNix.QuaneVik.Packages;
using QuabeNix.QuaneVik.Reports;
using QuabeNix.QuaneVik.Schedules;
using QuabeNix.QuaneVik.SchemaCore;
using QuabeNix.QuaneVik.ServerConnection;
using QuabeNix.QuaneVik.Sharing;
using QuabeNix.Remote.Agent;

namespace QuabeNix.QuaneVik
{
	/// <summary>
	/// A deployment of a package to computers, queued for the background service, which records its status and each computer's
	/// results. Its public read-write properties are its settings, saved as their transfer form.
	/// </summary>
	public sealed class Deployment
	{
		/// <summary>The deployments, with their status, times and settings as JSON.</summary>
		[NotNull]
		internal static readonly DatabaseTable Table = new DatabaseTable(2, "Deployments", "DeploymentId INTEGER PRIMARY KEY AUTOINCREMENT, PackageId INTEGER, Status TEXT NOT NULL, Created TEXT NOT NULL, Started TEXT, Finished TEXT, Definition TEXT NOT NULL");

		/// <summary>The query of the deployments, before its condition.</summary>
		internal const string Select = "SELECT DeploymentId, Status, Created, Started, Finished, Definition FROM Deployments ";

		/// <summary>
		/// Deployment publishes this itself through OnCreating; others only subscribe.
		/// </summary>
		[NotNull]
		static readonly NotifyEventPublisher<DeploymentCreatingEventArgs> _deploymentCreating = new NotifyEventPublisher<DeploymentCreatingEventArgs>();

		[NotNull]
		static readonly NotifyEventPublisher<DeploymentCreatedEventArgs> _deploymentCreated = new NotifyEventPublisher<DeploymentCreatedEventArgs>();

		/// <summary>
		/// Private: a deployment comes only from Create, or from Import when it is read or copied.
		/// </summary>
		Deployment()
		{
		}

		/// <summary>Published when a deployment's targets start to be resolved into computers.</summary>
		[NotNull]
		public static NotifyEventSubscriber<DeploymentCreatingEventArgs> DeploymentCreating => _deploymentCreating.Subscriber;

		/// <summary>Published when a deployment has been saved with its computers.</summary>
		[NotNull]
		public static NotifyEventSubscriber<DeploymentCreatedEventArgs> DeploymentCreated => _deploymentCreated.Subscriber;

		/// <summary>The deployment's id; null until it is saved.</summary>
		[CanBeNull]
		public DeploymentId Id { get; private set; }

		/// <summary>The package deployed.</summary>
		[CanBeNull]
		public PackageId PackageId { get; set; }

		/// <summary>The package's name when it was deployed.</summary>
		[NotNull]
		public string PackageName { get; set; } = string.Empty;

		/// <summary>The credentials the deployment runs with; null for the default ones.</summary>
		[CanBeNull]
		public CredentialsId CredentialsId { get; set; }

		/// <summary>The account the steps run as.</summary>
		public RunAsUser RunAs { get; set; }

		/// <summary>The report mailed when the deployment is done; null for none.</summary>
		[CanBeNull]
		public DetailReportDefinitionId SendNotify { get; set; }

		/// <summary>The schedule that started the deployment; null when it was started by hand.</summary>
		[CanBeNull]
		public ScheduleId ScheduleId { get; set; }

		/// <summary>What happens to the computers found offline.</summary>
		[NotNull]
		public RetryQueueSettings RetryQueueSettings { get; private set; } = new RetryQueueSettings();

		/// <summary>The computers to deploy to, written as the deployment's computers when it is saved.</summary>
		[NotNull]
		public List<string> ComputerNames { get; } = new List<string>();

		/// <summary>Where the deployment stands.</summary>
		public DeploymentStatus Status { get; set; }

		/// <summary>When the deployment was saved.</summary>
		public DateTime Created { get; private set; }

		/// <summary>When the background service started it; null before.</summary>
		public DateTime? Started { get; set; }

		/// <summary>When it was done; null before.</summary>
		public DateTime? Finished { get; set; }

		/// <summary>The shared database the deployment was read from; null for this console's own.</summary>
		[CanBeNull]
		internal SharedDatabaseId SharedDatabaseId { get; set; }

		/// <summary>The computers of a deployment read from a shared database; null for this console's own.</summary>
		[CanBeNull]
		internal List<DeploymentComputer> SharedComputers { get; set; }

		/// <summary>Whether this console's deployment is queued or running (never one read from a shared database).</summary>
		public bool IsRunning => SharedDatabaseId == null && (Status == DeploymentStatus.Queued || Status == DeploymentStatus.Running);

		/// <summary>Creates a new, unsaved deployment of the package with the retry queue settings (null: the package's own).</summary>
		[NotNull]
		public static Deployment Create([NotNull] Package package, [CanBeNull] RetryQueueSettings retryQueueSettings)
		{
			// The retry queue settings are taken through their transfer form instead of holding
			// the object passed in or the package's. A package with no RunAs falls back to
			// DeployUser.
			return new Deployment
			{
				PackageId = package.Id,
				PackageName = package.Name,
				RunAs = package.RunAs ?? RunAsUser.DeployUser,
				RetryQueueSettings = RetryQueueSettings.Import((retryQueueSettings ?? package.RetryQueueSettings).ToTransfer())
			};
		}

		/// <summary>Reads the saved deployment of the id, or returns null.</summary>
		[CanBeNull]
		public static Deployment Open([CanBeNull] DeploymentId id)
		{
			// A null id returns null without a query.
			return id == null ? null : Load("WHERE DeploymentId = @p0", id).FirstOrDefault();
		}

		/// <summary>Reads the deployments waiting for the background service, oldest first.</summary>
		[NotNull]
		public static List<Deployment> OpenQueued()
		{
			// AUTOINCREMENT ids only grow, so ordering by id gives the oldest first.
			return Load("WHERE Status = @p0 ORDER BY DeploymentId", DeploymentStatus.Queued);
		}

		/// <summary>Reads the deployment's computers.</summary>
		[NotNull]
		public List<DeploymentComputer> OpenComputers()
		{
			// A shared deployment's computers come from SharedComputers. An unsaved one has none
			// and gets an empty list without a query.
			return SharedComputers ?? (Id == null ? new List<DeploymentComputer>() : DeploymentComputer.Load("WHERE DeploymentId = @p0 ORDER BY Name", Id));
		}

		/// <summary>Returns a new, unsaved deployment of the same package and settings to the computers.</summary>
		[NotNull]
		public Deployment CreateRedeployment([NotNull] IEnumerable<string> computerNames)
		{
			// The transfer form leaves out Status, Started and Finished, and holds no
			// ComputerNames (that list has no setter). The copy therefore starts unsaved, with no
			// computers of its own until they are added here.
			var copy = Import(ToTransfer());
			copy.ComputerNames.AddRange(computerNames);
			return copy;
		}

		/// <summary>Saves the new deployment, queued, with a computer for each distinct name of <see cref="ComputerNames"/>.</summary>
		public void Save()
		{
			var database = DatabaseManager.Current;
			database.InTransaction(() =>
			{
				// Status and Created are set before the insert so that the row and the object
				// agree.
				Status = DeploymentStatus.Queued;
				Created = DateTime.Now;
				// The new Id must be set before the computers are written, since each computer is
				// keyed by it.
				Id = database.Insert("INSERT INTO Deployments (PackageId, Status, Created, Definition) VALUES (@p0, @p1, @p2, @p3)", PackageId, Status, Created, ToTransfer().ToJson()).AsRowId<DeploymentId>();
				// Names are compared ignoring case, so "PC1" and "pc1" make a single computer. The
				// insert and the computers commit together or not at all.
				ComputerNames.Distinct(StringComparer.OrdinalIgnoreCase).ForEach(item => new DeploymentComputer(Id, item).Save());
			});
		}

		/// <summary>Writes the deployment's status and times.</summary>
		public void SaveStatus()
		{
			// Only the status and times are written; the Definition column keeps what Save wrote.
			DatabaseManager.Current.Execute("UPDATE Deployments SET Status = @p0, Started = @p1, Finished = @p2 WHERE DeploymentId = @p3", Status, Started, Finished, Id);
		}

		/// <summary>Stops the deployment when it is queued or running: it and its computers not done are aborted.</summary>
		public void Abort()
		{
			// Finished deployments and deployments read from a shared database are left unchanged.
			if (!IsRunning)
			{
				return;
			}
			DatabaseManager.Current.InTransaction(() =>
			{
				// The computers are aborted in the same transaction as the deployment, so nobody
				// sees a deployment that is aborted while its computers still run. Finished
				// computers keep their results.
				OpenComputers().Where(item => !item.IsFinished).ForEach(item => item.Abort());
				Status = DeploymentStatus.Aborted;
				Finished = DateTime.Now;
				SaveStatus();
			});
			// The background service is told only after the transaction has committed.
			ServiceConnection.DeploymentChanged(Assert.NotNull(Id));
		}

		/// <summary>Publishes that the deployment's targets are being resolved.</summary>
		internal static void OnCreating([CanBeNull] object sender, [NotNull] DeploymentCreatingEventArgs e)
		{
			_deploymentCreating.Publish(sender, e);
		}

		/// <summary>Publishes that the deployment has been saved.</summary>
		internal void OnCreated([CanBeNull] object sender)
		{
			_deploymentCreated.Publish(sender, new DeploymentCreatedEventArgs(this));
		}

		/// <summary>Reads every deployment.</summary>
		[NotNull]
		internal static List<Deployment> LoadAll()
		{
			return Load("ORDER BY DeploymentId");
		}

		/// <summary>Deletes the deployment with its computers and their steps.</summary>
		internal void Delete()
		{
			var database = DatabaseManager.Current;
			database.InTransaction(() =>
			{
				// Steps go first. They are found through the deployment's computers, so once the
				// computers are deleted the subquery would match nothing.
				database.Execute("DELETE FROM DeploymentComputerSteps WHERE DeploymentComputerId IN (SELECT DeploymentComputerId FROM DeploymentComputers WHERE DeploymentId = @p0)", Id);
				database.Execute("DELETE FROM DeploymentComputers WHERE DeploymentId = @p0", Id);
				database.Execute("DELETE FROM Deployments WHERE DeploymentId = @p0", Id);
			});
		}

		[NotNull]
		static Deployment Import([NotNull] Transfer transfer)
		{
			var map = TransferObject.AsMap(transfer);
			var deployment = new Deployment();
			// Status, Started and Finished are not read from the definition; they have their own
			// columns and Read sets them.
			TransferObject.Read(deployment, map, nameof(Status), nameof(Started), nameof(Finished));
			// When the definition has no RetryQueueSettings, the deployment keeps the new default
			// settings.
			if (map["RetryQueueSettings"] != null)
			{
				deployment.RetryQueueSettings = RetryQueueSettings.Import(map["RetryQueueSettings"]);
			}
			return deployment;
		}

		[NotNull]
		Transfer ToTransfer()
		{
			// Leaves out the same three properties that Import skips, because they are saved in
			// their own columns.
			var map = TransferObject.ToTransfer(this, nameof(Status), nameof(Started), nameof(Finished));
			map["RetryQueueSettings"] = RetryQueueSettings.ToTransfer();
			return map;
		}

		/// <summary>Reads the deployment of a row of <see cref="Select"/>.</summary>
		[NotNull]
		internal static Deployment Read([NotNull] SqliteDataReader reader)
		{
			// The Definition column (5) is parsed first. The other columns then set what the
			// definition leaves out.
			var deployment = Import(TransferFormat.Json.Parse(reader.GetText(5)));
			deployment.Id = reader.GetRowId<DeploymentId>(0);
			deployment.Status = reader.GetText(1).AsEnum<DeploymentStatus>();
			deployment.Created = reader.GetDateTime(2);
			deployment.Started = reader.GetDate(3);
			deployment.Finished = reader.GetDate(4);
			return deployment;
		}

		/// <summary>
		/// Select ends in a space, so where must start with a clause such as WHERE or ORDER BY.
		/// </summary>
		[NotNull]
		static List<Deployment> Load([NotNull] string where, [NotNull] params object[] values)
		{
			return DatabaseManager.Current.Query(Select + where, Read, values);
		}
	}
}
