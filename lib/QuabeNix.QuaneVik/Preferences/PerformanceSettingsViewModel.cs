using QuabeNix.QuaneVik.Packages;

namespace QuabeNix.QuaneVik.Preferences
{
	/// <summary>The performance settings of deployments: how many computers at once, the bandwidth, and how package files get to the targets.</summary>
	public sealed class PerformanceSettingsViewModel : SettingsViewModel
	{
		PerformanceSettingsViewModel()
		{
		}

		/// <summary>The performance settings.</summary>
		[NotNull]
		public static PerformanceSettingsViewModel Current { get; } = new PerformanceSettingsViewModel();

		/// <summary>How many computers a deployment runs on at once.</summary>
		public int ComputersPerDeployment
		{
			get => GetSetting("Computers Per Deployment", 8);
			set => SetSetting("Computers Per Deployment", value);
		}

		/// <summary>How many computers the background service deploys to at once, over all deployments.</summary>
		public int ComputersPerServer
		{
			get => GetSetting("Computers Per Server", 32);
			set => SetSetting("Computers Per Server", value);
		}

		/// <summary>The most kilobytes per second that copying files to the targets may use; 0: no limit.</summary>
		public int BandwidthLimit
		{
			get => GetSetting("Bandwidth Limit", 0);
			set => SetSetting("Bandwidth Limit", value);
		}

		/// <summary>How package files get to the targets when a package's copy mode is Default: Push or Pull.</summary>
		public AppliedCopyMode CopyMode
		{
			get => GetSetting("Copy Mode", nameof(AppliedCopyMode.Push)).AsEnum<AppliedCopyMode>();
			set => SetSetting("Copy Mode", value);
		}
	}
}
