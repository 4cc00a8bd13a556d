using System;

namespace QuabeNix.QuaneVik
{
	/// <summary>A target computer found offline (its name doesn't resolve): it fails, and the offline policy (the retry queue settings) says whether it is retried.</summary>
	public sealed class OfflinePolicyException : Exception
	{
		/// <summary>Tells that the computer is offline.</summary>
		public OfflinePolicyException([NotNull] string computerName)
			: base("{0} is offline: its name doesn't resolve. The offline policy (retry queue settings) says whether it is retried.".FormatWith(computerName))
		{
			Data["Computer Name"] = computerName;
		}
	}
}
