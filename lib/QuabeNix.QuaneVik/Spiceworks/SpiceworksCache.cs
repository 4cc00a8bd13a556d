using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using QuabeNix.Data;
using QuabeNix.Spiceworks;

namespace QuabeNix.QuaneVik.Spiceworks
{
	/// <summary>The Spiceworks groups and their computers as last read from the server, kept in the database.</summary>
	public sealed class SpiceworksCache
	{
		const string LastSyncSetting = "Spiceworks Last Sync";

		/// <summary>The groups read from the server.</summary>
		[NotNull]
		internal static readonly DatabaseTable GroupsTable = new DatabaseTable(2, "SpiceworksGroups", "GroupId INTEGER PRIMARY KEY, Name TEXT NOT NULL");

		/// <summary>The computers of each group read from the server.</summary>
		[NotNull]
		internal static readonly DatabaseTable ComputersTable = new DatabaseTable(2, "SpiceworksComputers", "GroupId INTEGER NOT NULL, ComputerId INTEGER NOT NULL, Name TEXT NOT NULL, HostName TEXT NOT NULL");

		/// <summary>When every group was last read from the server (UTC); null when never.</summary>
		public DateTime? LastSync
		{
			get
			{
				var text = DatabaseManager.ReadSetting(LastSyncSetting, null);
				// RoundtripKind keeps the UTC kind of the "o" text written by Sync.
				return text == null ? null : DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			}
		}

		/// <summary>Returns the cached groups.</summary>
		[NotNull]
		public List<SpiceworksGroup> LoadGroups()
		{
			return DatabaseManager.Current.Query("SELECT GroupId, Name FROM SpiceworksGroups", reader => new SpiceworksGroup(reader.GetRowId<SpiceworksGroupId>(0), reader.GetString(1)));
		}

		/// <summary>Returns the cached computers of the group.</summary>
		[NotNull]
		public List<SpiceworksComputer> LoadComputers([NotNull] SpiceworksGroupId id)
		{
			return DatabaseManager.Current.Query("SELECT ComputerId, Name, HostName FROM SpiceworksComputers WHERE GroupId = @p0", reader => new SpiceworksComputer(reader.GetInt32(0), reader.GetString(1), reader.GetString(2)), id);
		}

		/// <summary>Reads every group and its computers from the server into the cache.</summary>
		public void Sync()
		{
			var server = SpiceworksSettings.Current.Server;
			// Every server read happens before the transaction, so a failing server leaves the
			// cache as it was, and no transaction is open during network calls.
			var groups = server.GetAllGroups().ToDictionary(item => item, item => server.GetGroupComputers(item).ToList());
			DatabaseManager.Current.InTransaction(() =>
			{
				// The whole cache is replaced in one transaction, so groups the server no longer
				// has drop out.
				DatabaseManager.Current.Execute("DELETE FROM SpiceworksGroups");
				DatabaseManager.Current.Execute("DELETE FROM SpiceworksComputers");
				foreach (var group in groups)
				{
					DatabaseManager.Current.Execute("INSERT INTO SpiceworksGroups (GroupId, Name) VALUES (@p0, @p1)", group.Key.Id, group.Key.Name);
					WriteComputers(group.Key.Id, group.Value);
				}
			});
			// Written only after the transaction has completed; a failed sync leaves the last sync
			// time unchanged.
			DatabaseManager.WriteSetting(LastSyncSetting, DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
			// Published after the rows are written, so listeners read the new computers. Groups
			// that were dropped get no notice.
			groups.Keys.ForEach(item => SpiceworksGroup.Updated.Publish(item.Id));
		}

		/// <summary>Reads the computers of the cached group again from the server.</summary>
		public void SyncGroup([NotNull] SpiceworksGroupId id)
		{
			// An id not in the cache leaves the database alone, but Updated is still published.
			var group = LoadGroups().FirstOrDefault(item => item.Id == id);
			if (group != null)
			{
				var computers = SpiceworksSettings.Current.Server.GetGroupComputers(group).ToList();
				DatabaseManager.Current.InTransaction(() =>
				{
					DatabaseManager.Current.Execute("DELETE FROM SpiceworksComputers WHERE GroupId = @p0", id);
					WriteComputers(id, computers);
				});
			}
			SpiceworksGroup.Updated.Publish(id);
		}

		static void WriteComputers([NotNull] SpiceworksGroupId id, [NotNull] IEnumerable<SpiceworksComputer> computers)
		{
			computers.ForEach(item => DatabaseManager.Current.Execute("INSERT INTO SpiceworksComputers (GroupId, ComputerId, Name, HostName) VALUES (@p0, @p1, @p2, @p3)", id, item.Id, item.Name, item.HostName));
		}
	}
}
