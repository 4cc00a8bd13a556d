using System;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.Data;
using QuabeNix.QuaneVik.Packages;

namespace QuabeNix.QuaneVik
{
	/// <summary>A computer found offline by a deployment, waiting in the retry queue to be deployed the package again, as the deployment's retry queue settings say.</summary>
	public sealed class RetryQueueComputer
	{
		/// <summary>The computers waiting in the retry queue, with the deployment that found them offline.</summary>
		[NotNull]
		internal static readonly DatabaseTable Table = new DatabaseTable(2, "RetryQueue", "RetryQueueComputerId INTEGER PRIMARY KEY AUTOINCREMENT, DeploymentId INTEGER NOT NULL, PackageId INTEGER, ComputerName TEXT NOT NULL, Added TEXT NOT NULL, NextTry TEXT NOT NULL, RemainingTries INTEGER NOT NULL");

		/// <summary>
		/// Private: instances come only from Add and Load, so a new entry always takes its times
		/// and tries from the deployment's settings.
		/// </summary>
		RetryQueueComputer([NotNull] DeploymentId deploymentId, [CanBeNull] PackageId packageId, [NotNull] string computerName)
		{
			DeploymentId = deploymentId;
			PackageId = packageId;
			ComputerName = computerName;
		}

		/// <summary>The id; null until saved.</summary>
		[CanBeNull]
		public RetryQueueComputerId Id { get; private set; }

		/// <summary>The deployment that put the computer in the queue, whose settings the retries use.</summary>
		[NotNull]
		public DeploymentId DeploymentId { get; }

		/// <summary>The package to deploy again.</summary>
		[CanBeNull]
		public PackageId PackageId { get; }

		/// <summary>The computer's name.</summary>
		[NotNull]
		public string ComputerName { get; }

		/// <summary>When the computer entered the queue.</summary>
		public DateTime Added { get; private set; }

		/// <summary>When it is tried next.</summary>
		public DateTime NextTry { get; set; }

		/// <summary>How many more times it is tried.</summary>
		public int RemainingTries { get; set; }

		/// <summary>Puts the offline computer of the deployment in the queue, when its settings say so and it isn't waiting there for the same package.</summary>
		public static void Add([NotNull] Deployment deployment, [NotNull] string computerName)
		{
			var settings = deployment.RetryQueueSettings;
			// "IS" also matches when both package ids are null, which "=" would not. The duplicate
			// check spans the entries of every deployment and ignores the case of the name. A
			// retry count of 0 or less queues nothing.
			if (!settings.IsEnabled || settings.RetryCount <= 0 || Load("WHERE PackageId IS @p0 AND ComputerName = @p1 COLLATE NOCASE", deployment.PackageId, computerName).Any())
			{
				return;
			}
			// One reading of the clock serves both times: with a 15-minute interval, an entry
			// added at 10:00 is first tried at 10:15.
			var now = DateTime.Now;
			// The deployment must already be saved, since the entry keeps its id.
			new RetryQueueComputer(Assert.NotNull(deployment.Id), deployment.PackageId, computerName)
			{
				Added = now,
				NextTry = now.AddMinutes(settings.RetryInterval),
				RemainingTries = settings.RetryCount
			}.Save();
		}

		/// <summary>Reads the computers whose next try is due.</summary>
		[NotNull]
		public static List<RetryQueueComputer> OpenDue()
		{
			// The oldest due entries come first.
			return Load("WHERE NextTry <= @p0 ORDER BY NextTry", DateTime.Now);
		}

		/// <summary>Reads every computer of the queue.</summary>
		[NotNull]
		internal static List<RetryQueueComputer> LoadAll()
		{
			return Load("ORDER BY RetryQueueComputerId");
		}

		/// <summary>Writes the computer (adding it when new).</summary>
		public void Save()
		{
			var database = DatabaseManager.Current;
			if (Id == null)
			{
				Id = database.Insert("INSERT INTO RetryQueue (DeploymentId, PackageId, ComputerName, Added, NextTry, RemainingTries) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", DeploymentId, PackageId, ComputerName, Added, NextTry, RemainingTries).AsRowId<RetryQueueComputerId>();
			}
			else
			{
				// Only the try bookkeeping changes after insertion; the other columns stay as they
				// were added.
				database.Execute("UPDATE RetryQueue SET NextTry = @p0, RemainingTries = @p1 WHERE RetryQueueComputerId = @p2", NextTry, RemainingTries, Id);
			}
		}

		/// <summary>Takes the computer out of the queue.</summary>
		public void Delete()
		{
			DatabaseManager.Current.Execute("DELETE FROM RetryQueue WHERE RetryQueueComputerId = @p0", Id);
		}

		[NotNull]
		static List<RetryQueueComputer> Load([NotNull] string where, [NotNull] params object[] values)
		{
			return DatabaseManager.Current.Query("SELECT RetryQueueComputerId, DeploymentId, PackageId, ComputerName, Added, NextTry, RemainingTries FROM RetryQueue " + where,
				reader => new RetryQueueComputer(Assert.NotNull(reader.GetRowId<DeploymentId>(1)), reader.GetRowId<PackageId>(2), reader.GetText(3))
				{
					Id = reader.GetRowId<RetryQueueComputerId>(0),
					Added = reader.GetDateTime(4),
					NextTry = reader.GetDateTime(5),
					RemainingTries = reader.GetInt32(6)
				}, values);
		}
	}
}
