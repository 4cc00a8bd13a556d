using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using QuabeNix.Data;

namespace QuabeNix.QuaneVik
{
	/// <summary>A computer of a deployment and its result, as the background service records it.</summary>
	public sealed class DeploymentComputer
	{
		/// <summary>The computers of the deployments, with their status, error (as JSON) and times.</summary>
		[NotNull]
		internal static readonly DatabaseTable Table = new DatabaseTable(2, "DeploymentComputers", "DeploymentComputerId INTEGER PRIMARY KEY AUTOINCREMENT, DeploymentId INTEGER NOT NULL, Name TEXT NOT NULL, Status TEXT NOT NULL, Error TEXT, Started TEXT, Finished TEXT");

		/// <summary>The query of the computers, before its condition.</summary>
		internal const string Select = "SELECT DeploymentComputerId, DeploymentId, Name, Status, Error, Started, Finished FROM DeploymentComputers ";

		/// <summary>A queued computer of the deployment.</summary>
		public DeploymentComputer([NotNull] DeploymentId deploymentId, [NotNull] string name)
		{
			// A new computer keeps the default status, Queued, until the service changes it.
			DeploymentId = deploymentId;
			Name = name;
		}

		/// <summary>The computer's id; null until saved.</summary>
		[CanBeNull]
		public DeploymentComputerId Id { get; private set; }

		/// <summary>The deployment.</summary>
		[NotNull]
		public DeploymentId DeploymentId { get; }

		/// <summary>The computer's name.</summary>
		[NotNull]
		public string Name { get; }

		/// <summary>Where the deployment to the computer stands.</summary>
		public DeploymentStatus Status { get; set; }

		/// <summary>Why it failed; <see cref="QuabeNix.Error.Empty"/> when it didn't.</summary>
		[NotNull]
		public Error Error { get; set; } = Error.Empty;

		/// <summary>When the service started on the computer.</summary>
		public DateTime? Started { get; set; }

		/// <summary>When it was done.</summary>
		public DateTime? Finished { get; set; }

		/// <summary>The step results of a computer read from a shared database; null for this console's own.</summary>
		[CanBeNull]
		internal List<DeploymentComputerStep> SharedSteps { get; set; }

		/// <summary>Whether the computer failed or was aborted.</summary>
		public bool IsFailed => Status == DeploymentStatus.Failed || Status == DeploymentStatus.Aborted;

		/// <summary>Whether the deployment to the computer is done.</summary>
		public bool IsFinished => Status != DeploymentStatus.Queued && Status != DeploymentStatus.Running;

		/// <summary>Whether the computer failed because it was offline.</summary>
		public bool IsOffline => Error.Type == typeof(OfflinePolicyException).FullName;

		/// <summary>Reads the results of the steps run on the computer, in order.</summary>
		[NotNull]
		public List<DeploymentComputerStep> OpenSteps()
		{
			// A shared computer's steps come from SharedSteps. An unsaved computer has none and
			// gets an empty list without a query.
			return SharedSteps ?? (Id == null ? new List<DeploymentComputerStep>() : DeploymentComputerStep.Load(Id));
		}

		/// <summary>Writes the computer (adding it when new).</summary>
		public void Save()
		{
			var database = DatabaseManager.Current;
			var error = ErrorJson.Write(Error);
			// An update never changes DeploymentId or Name; those are fixed when the row is
			// inserted.
			if (Id == null)
			{
				Id = database.Insert("INSERT INTO DeploymentComputers (DeploymentId, Name, Status, Error, Started, Finished) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", DeploymentId, Name, Status, error, Started, Finished).AsRowId<DeploymentComputerId>();
			}
			else
			{
				database.Execute("UPDATE DeploymentComputers SET Status = @p0, Error = @p1, Started = @p2, Finished = @p3 WHERE DeploymentComputerId = @p4", Status, error, Started, Finished, Id);
			}
		}

		/// <summary>Stops the deployment to the computer when it is not done: it and its steps not done are aborted.</summary>
		public void Abort()
		{
			// A finished computer is left alone, so its Successful, Failed or Skipped result is
			// never overwritten.
			if (IsFinished)
			{
				return;
			}
			Status = DeploymentStatus.Aborted;
			// The abort is recorded as an error, so the computer counts as failed.
			Error = Error.Create(new AbortedException());
			Finished = DateTime.Now;
			Save();
			// Only steps that are queued or running get the computer's abort error; finished steps
			// keep their results. There is no transaction here: Deployment.Abort wraps this in
			// one, but DeploymentComputerViewModel.Abort calls it directly.
			OpenSteps().Where(item => item.Status == DeploymentStatus.Queued || item.Status == DeploymentStatus.Running).ForEach(item =>
			{
				item.Status = DeploymentStatus.Aborted;
				item.Error = Error;
				item.Save();
			});
		}

		/// <summary>Reads the computers of the condition.</summary>
		[NotNull]
		internal static List<DeploymentComputer> Load([NotNull] string where, [NotNull] params object[] values)
		{
			return DatabaseManager.Current.Query(Select + where, Read, values);
		}

		/// <summary>Reads the computer of a row of <see cref="Select"/>.</summary>
		[NotNull]
		internal static DeploymentComputer Read([NotNull] SqliteDataReader reader)
		{
			// DeploymentId is NOT NULL in the table, so the assertion holds for every row read.
			return new DeploymentComputer(Assert.NotNull(reader.GetRowId<DeploymentId>(1)), reader.GetText(2))
			{
				Id = reader.GetRowId<DeploymentComputerId>(0),
				Status = reader.GetText(3).AsEnum<DeploymentStatus>(),
				Error = ErrorJson.Read(reader.IsDBNull(4) ? null : reader.GetString(4)),
				Started = reader.GetDate(5),
				Finished = reader.GetDate(6)
			};
		}
	}
}
