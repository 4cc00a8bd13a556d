using System;

namespace QuabeNix.QuaneVik
{
	/// <summary>A file name uses the repository variable but no repository folder is set.</summary>
	public sealed class NoPathDefiniedException : Exception
	{
		/// <summary>Tells that the repository folder must be set.</summary>
		public NoPathDefiniedException()
			: base("No repository folder is set for $(Repository): set it in Preferences, Repository.")
		{
		}
	}
}
