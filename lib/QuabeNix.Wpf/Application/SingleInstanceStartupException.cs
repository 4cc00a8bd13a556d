using System;

namespace QuabeNix.Application
{
	/// <summary>Thrown when the program is already running but the running instance couldn't be handed this start.</summary>
	public sealed class SingleInstanceStartupException : Exception
	{
		/// <summary>Describes the failure.</summary>
		public SingleInstanceStartupException([NotNull] string message, [CanBeNull] Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
