using System;

namespace QuabeNix.Diagnostics
{
	/// <summary>Facts about how the program is being run for debugging.</summary>
	public static class DebugBase
	{
		/// <summary>Whether a profiler is attached to the runtime.</summary>
		public static bool IsProfiling => Environment.GetEnvironmentVariable("CORECLR_ENABLE_PROFILING") == "1"
			|| Environment.GetEnvironmentVariable("COR_ENABLE_PROFILING") == "1";
	}
}
