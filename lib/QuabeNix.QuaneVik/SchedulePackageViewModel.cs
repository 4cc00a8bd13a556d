namespace QuabeNix.QuaneVik
{
	/// <summary>A package attached to a schedule, as the schedule's package list shows it.</summary>
	public sealed class SchedulePackageViewModel : NotifyObject
	{
		/// <summary>Shows the package attached to the schedule.</summary>
		public SchedulePackageViewModel([NotNull] ScheduleViewModel schedule, [NotNull] PackageViewModel package)
		{
			Schedule = schedule;
			Package = package;
			PackageDetails = new PackageDetailsPackageViewModel(package);
		}

		/// <summary>The schedule.</summary>
		[NotNull]
		public ScheduleViewModel Schedule { get; }

		/// <summary>The package.</summary>
		[NotNull]
		public PackageViewModel Package { get; }

		/// <summary>The package as lists of chosen packages show it.</summary>
		[NotNull]
		public PackageDetailsViewModel PackageDetails { get; }
	}
}
