using System;

namespace QuabeNix.QuaneVik.Targets
{
	/// <summary>The DNS status of a computer in a list of targets: being looked up, found under its host name, or failed.</summary>
	public sealed class DnsLookupViewModel
	{
		/// <summary>The lookup of the computer is under way.</summary>
		public DnsLookupViewModel([NotNull] TargetComputerViewModel target)
		{
			Target = target;
		}

		/// <summary>DNS knows the computer under the host name.</summary>
		public DnsLookupViewModel([NotNull] TargetComputerViewModel target, [NotNull] string hostName)
			: this(target)
		{
			HostName = hostName;
		}

		/// <summary>The lookup of the computer failed.</summary>
		public DnsLookupViewModel([NotNull] TargetComputerViewModel target, [NotNull] Exception error)
			: this(target)
		{
			Error = error;
		}

		/// <summary>The computer looked up.</summary>
		[NotNull]
		public TargetComputerViewModel Target { get; }

		/// <summary>The host name DNS gave; null until found.</summary>
		[CanBeNull]
		public string HostName { get; }

		/// <summary>Why the lookup failed; null unless it failed.</summary>
		[CanBeNull]
		public Exception Error { get; }

		/// <summary>The status as shown beside the computer.</summary>
		[NotNull]
		public string Status => Error?.Message ?? (HostName != null ? "Found: " + HostName : "Looking up...");
	}
}
