using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>A library package that a schedule auto-deploys, in a list of the schedule's packages; two for the same one are equal.</summary>
	public sealed class AutoDeploySchedulePackageDetailsViewModel : PackageDetailsViewModel
	{
		/// <summary>Shows the schedule's library package.</summary>
		public AutoDeploySchedulePackageDetailsViewModel([NotNull] AutoDeploySchedulePackageViewModel autoDeploySchedule)
		{
			AutoDeploySchedule = autoDeploySchedule;
		}

		/// <summary>The schedule's library package.</summary>
		[NotNull]
		public AutoDeploySchedulePackageViewModel AutoDeploySchedule { get; }

		/// <summary>The library package's name.</summary>
		public override string Name => AutoDeploySchedule.LibraryPackage?.Name ?? string.Empty;

		/// <summary>"Auto Deploy" and the name.</summary>
		public override string Path => @"Auto Deploy\" + Name;

		/// <summary>The node of the auto-deploy package.</summary>
		public override MainTreeNode Node => AutoDeployPackageViewModel.Get(AutoDeploySchedule.Model.LibraryPackageId)?.Node;

		/// <summary>Tells whether the other shows the same schedule's package.</summary>
		public override bool Equals(object obj)
		{
			return obj is AutoDeploySchedulePackageDetailsViewModel other && other.AutoDeploySchedule == AutoDeploySchedule;
		}

		/// <summary>Returns the schedule's package's hash.</summary>
		public override int GetHashCode()
		{
			return AutoDeploySchedule.GetHashCode();
		}
	}
}
