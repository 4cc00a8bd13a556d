using System.Collections.Generic;
using QuabeNix.Data;
using QuabeNix.QuaneVik.Schedules;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>
	/// A library package that a schedule auto-deploys: the version it deploys, and its approval policy (a new version is approved by hand,
	/// or once it was released the given number of days ago).
	/// </summary>
	public sealed class AutoDeploySchedulePackage
	{
		/// <summary>
		/// Only Save publishes this.
		/// </summary>
		[NotNull]
		static readonly NotifyPublisher _updated = new NotifyPublisher();
		/// <summary>The library packages the schedules auto-deploy, with their approval policy and the version they deploy.</summary>
		[NotNull]
		internal static readonly DatabaseTable Table = new DatabaseTable(3, "AutoDeploySchedulePackages", "ScheduleId INTEGER NOT NULL, LibraryPackageId INTEGER NOT NULL, IsApprovalManual INTEGER NOT NULL, ApprovalDelayDays INTEGER NOT NULL, CurrentVersionId INTEGER, PRIMARY KEY (ScheduleId, LibraryPackageId)");

		/// <summary>Has the schedule auto-deploy the library package.</summary>
		public AutoDeploySchedulePackage([NotNull] ScheduleId scheduleId, [NotNull] LibraryPackageId libraryPackageId)
		{
			ScheduleId = scheduleId;
			LibraryPackageId = libraryPackageId;
		}

		/// <summary>Published when a schedule's auto-deployed package is saved.</summary>
		[NotNull]
		public static NotifySubscriber Updated => _updated.Subscriber;

		/// <summary>The schedule's id.</summary>
		[NotNull]
		public ScheduleId ScheduleId { get; }

		/// <summary>The library package's id.</summary>
		[NotNull]
		public LibraryPackageId LibraryPackageId { get; }

		/// <summary>Whether a new version is deployed only once approved by hand.</summary>
		public bool IsApprovalManual { get; set; }

		/// <summary>How many days after its release a new version is approved, unless approval is by hand.</summary>
		public int ApprovalDelayDays { get; set; }

		/// <summary>The version the schedule deploys.</summary>
		[CanBeNull]
		public LibraryPackageVersionId CurrentVersionId { get; set; }

		/// <summary>Reads the auto-deployed packages of every schedule.</summary>
		[NotNull]
		internal static List<AutoDeploySchedulePackage> LoadAll()
		{
			// The ids are asserted non-null because their columns are NOT NULL; CurrentVersionId
			// may read back as null.
			return DatabaseManager.Current.Query("SELECT ScheduleId, LibraryPackageId, IsApprovalManual, ApprovalDelayDays, CurrentVersionId FROM AutoDeploySchedulePackages", reader =>
				new AutoDeploySchedulePackage(Assert.NotNull(reader.GetRowId<ScheduleId>(0)), Assert.NotNull(reader.GetRowId<LibraryPackageId>(1)))
				{
					// Stored as 1 or 0; any non-zero value reads as true.
					IsApprovalManual = reader.GetInt32(2) != 0,
					ApprovalDelayDays = reader.GetInt32(3),
					CurrentVersionId = reader.GetRowId<LibraryPackageVersionId>(4)
				});
		}

		/// <summary>Writes the schedule's package.</summary>
		internal void Save()
		{
			// The primary key is (ScheduleId, LibraryPackageId), so saving a pair again overwrites
			// its row instead of adding a second one. @p0 to @p4 bind to the arguments in order.
			DatabaseManager.Current.Execute("INSERT OR REPLACE INTO AutoDeploySchedulePackages (ScheduleId, LibraryPackageId, IsApprovalManual, ApprovalDelayDays, CurrentVersionId) VALUES (@p0, @p1, @p2, @p3, @p4)",
				ScheduleId, LibraryPackageId, IsApprovalManual ? 1 : 0, ApprovalDelayDays, CurrentVersionId);
			// Published after the row is written, so subscribers that reload the table see the new
			// values.
			_updated.Publish();
		}

		/// <summary>Deletes the schedule's package.</summary>
		internal void Delete()
		{
			// Matches the same two-column key that Save writes.
			DatabaseManager.Current.Execute("DELETE FROM AutoDeploySchedulePackages WHERE ScheduleId = @p0 AND LibraryPackageId = @p1", ScheduleId, LibraryPackageId);
		}

		/// <summary>Returns a copy, e.g. to edit apart from the one shown.</summary>
		[NotNull]
		internal AutoDeploySchedulePackage Copy()
		{
			// Copies the settings so that edits to the copy leave this one unchanged; the id
			// objects are shared, not copied.
			return new AutoDeploySchedulePackage(ScheduleId, LibraryPackageId) { IsApprovalManual = IsApprovalManual, ApprovalDelayDays = ApprovalDelayDays, CurrentVersionId = CurrentVersionId };
		}
	}
}
