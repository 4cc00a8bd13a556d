// Stand-in for the vendor's licence and trial server (reached over the network by the real console):
// it answers every licence key and every Enterprise trial request with a refusal; it never makes or accepts a key.
namespace ZALVOTO.Licensing
{
	/// <summary>The licence and trial server, as the console's licence check talks to it.</summary>
	public sealed class LicenseServer
	{
		LicenseServer()
		{
		}

		/// <summary>The server the licence check talks to.</summary>
		public static LicenseServer Current { get; } = new LicenseServer();

		/// <summary>Asks the server to activate the licence key on the computer; the answer is always a refusal.</summary>
		public LicenseReply Activate(string licenseKey, string computerName)
		{
			return LicenseReply.Refused("The licence key was not accepted by the licence server.");
		}

		/// <summary>Asks the server for an Enterprise trial for the computer; the answer is always a refusal.</summary>
		public LicenseReply RequestEnterpriseTrial(string computerName)
		{
			return LicenseReply.Refused("This computer isn't eligible for an Enterprise trial.");
		}
	}
}
