using System;

namespace QuabeNix.License
{
	/// <summary>The licence server refused a request; the message is its answer.</summary>
	public sealed class LicenseException : Exception
	{
		/// <summary>Holds the server's answer.</summary>
		public LicenseException([NotNull] string message)
			: base(message)
		{
		}
	}
}
