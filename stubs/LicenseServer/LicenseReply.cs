// Stand-in for the vendor's licence and trial server: the answer it sends back to the console.
namespace ZALVOTO.Licensing
{
	/// <summary>The licence server's answer to an activation or trial request.</summary>
	public sealed class LicenseReply
	{
		LicenseReply(string message)
		{
			Message = message;
		}

		/// <summary>Whether the server granted the request.</summary>
		public bool IsAccepted { get; }

		/// <summary>The server's message to show.</summary>
		public string Message { get; }

		/// <summary>The mode the server granted ("Pro" or "Enterprise"), when accepted.</summary>
		public string Mode { get; }

		/// <summary>Whether what the server granted is a trial, when accepted.</summary>
		public bool IsTrial { get; }

		/// <summary>A refusal with its message.</summary>
		public static LicenseReply Refused(string message)
		{
			return new LicenseReply(message);
		}
	}
}
