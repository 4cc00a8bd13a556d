using System;

namespace QuabeNix
{
	/// <summary>Helpers to treat a value as an <see cref="Error"/>.</summary>
	public static class ErrorExtensions
	{
		/// <summary>Returns the value as an error: itself when it is one, the error of an exception, else null.</summary>
		[CanBeNull]
		public static Error AsError([CanBeNull] this object value)
		{
			return value as Error ?? (value is Exception exception ? Error.Create(exception) : null);
		}
	}
}
