using System;

namespace QuabeNix.QuaneVik
{
	/// <summary>Thrown for a target computer that the target filters exclude (see <see cref="TargetFiltersSettingsViewModel.Check"/>).</summary>
	public sealed class TargetExcludedException : Exception
	{
		/// <summary>Names the computer.</summary>
		public TargetExcludedException([NotNull] string computerName)
			: base("{0} is excluded by the target filters.".FormatWith(computerName))
		{
			ComputerName = computerName;
		}

		/// <summary>The computer's name.</summary>
		[NotNull]
		public string ComputerName { get; }
	}
}
