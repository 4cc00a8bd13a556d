using System;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>The columns a deployment report shows for each computer, besides its name.</summary>
	[Flags]
	public enum DeploymentDetailReportComputerColumns
	{
		/// <summary>The name only.</summary>
		None = 0,

		/// <summary>Whether the deployment succeeded on the computer.</summary>
		Status = 1,

		/// <summary>Why it failed.</summary>
		Error = 2,

		/// <summary>The result of each step.</summary>
		Steps = 4,

		/// <summary>Every column.</summary>
		All = Status | Error | Steps
	}
}
