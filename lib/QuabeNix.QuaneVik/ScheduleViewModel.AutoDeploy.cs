using System.Collections.Generic;
using System.Linq;
using QuabeNix.QuaneVik.Library;

namespace QuabeNix.QuaneVik
{
	public sealed partial class ScheduleViewModel
	{
		/// <summary>Identifies <see cref="AutoDeployDownloadPending"/>.</summary>
		[NotNull]
		public static readonly ReadOnlyNotifyProperty<ScheduleViewModel, bool> AutoDeployDownloadPendingProperty = new ReadOnlyNotifyProperty<ScheduleViewModel, bool>(nameof(AutoDeployDownloadPending));

		/// <summary>Identifies <see cref="LatestVersionDisplay"/>.</summary>
		[NotNull]
		public static readonly ReadOnlyNotifyProperty<ScheduleViewModel, string> LatestVersionDisplayProperty = new ReadOnlyNotifyProperty<ScheduleViewModel, string>(nameof(LatestVersionDisplay));

		[CanBeNull]
		AutoDeployPackageViewModel _currentPackage;

		/// <summary>The library packages the schedule auto-deploys.</summary>
		[NotNull]
		public IEnumerable<AutoDeploySchedulePackageViewModel> AutoDeploySchedulePackages => AutoDeployPackageViewModel.All.Select(item => item.GetSchedule(Id)).Where(item => item != null).ToList();

		/// <summary>Whether a version the schedule auto-deploys isn't downloaded into the repository yet.</summary>
		public bool AutoDeployDownloadPending => AutoDeploySchedulePackages.Any(item => item.IsDownloadPending);

		/// <summary>The version of the auto-deploy package shown with the schedule (see <see cref="SetCurrentPackage"/>) that the schedule deploys.</summary>
		[NotNull]
		public string LatestVersionDisplay => _currentPackage?.GetSchedule(Id)?.CurrentVersion?.Version ?? string.Empty;

		/// <summary>Shows the schedule with the auto-deploy package, e.g. on the package's page.</summary>
		public void SetCurrentPackage([NotNull] AutoDeployPackageViewModel package)
		{
			_currentPackage = package;
			NotifyPropertyChanged(LatestVersionDisplayProperty);
		}

		/// <summary>Shows the schedule without an auto-deploy package again.</summary>
		public void ResetCurrentPackage()
		{
			_currentPackage = null;
			NotifyPropertyChanged(LatestVersionDisplayProperty);
		}

		/// <summary>Tells that what the schedule auto-deploys changed.</summary>
		internal void AutoDeployChanged()
		{
			NotifyPropertyChanged(nameof(AutoDeploySchedulePackages));
			NotifyPropertyChanged(AutoDeployDownloadPendingProperty);
			NotifyPropertyChanged(LatestVersionDisplayProperty);
		}
	}
}
