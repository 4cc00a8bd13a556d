using System;

namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>The rule of a step's operating-system-version condition.</summary>
	public static class OperatingSystemVersionExtensions
	{
		/// <summary>Returns the version of Windows that a computer reports (its version number and whether it is a server), or null when it is none of those known.</summary>
		[CanBeNull]
		public static OperatingSystemVersion? FromWindowsVersion([NotNull] Version version, bool isServer)
		{
			switch (version.Major * 10 + version.Minor)
			{
				case 61:
					return isServer ? OperatingSystemVersion.Server2008R2 : OperatingSystemVersion.Windows7;
				case 62:
					return isServer ? OperatingSystemVersion.Server2012 : OperatingSystemVersion.Windows8;
				case 63:
					return isServer ? OperatingSystemVersion.Server2012R2 : OperatingSystemVersion.Windows81;
				case 100:
					if (isServer)
					{
						return version.Build >= 20348 ? OperatingSystemVersion.Server2022
							: version.Build >= 17763 ? OperatingSystemVersion.Server2019
							: OperatingSystemVersion.Server2016;
					}
					return version.Build >= 22000 ? OperatingSystemVersion.Windows11 : OperatingSystemVersion.Windows10;
				default:
					return null;
			}
		}

		/// <summary>Tells whether a step with the condition runs on the computer: always without a condition, else when the computer's version is one of those in it.</summary>
		public static bool Allows([CanBeNull] this OperatingSystemVersion? condition, [NotNull] Version version, bool isServer)
		{
			if (condition == null)
			{
				return true;
			}
			var computerVersion = FromWindowsVersion(version, isServer);
			return computerVersion != null && condition.Value.HasFlag(computerVersion.Value);
		}
	}
}
