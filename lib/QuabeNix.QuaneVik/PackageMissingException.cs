using System;

namespace QuabeNix.QuaneVik
{
	/// <summary>The package of a deployment no longer exists.</summary>
	public sealed class PackageMissingException : Exception
	{
		/// <summary>Tells that the package is gone.</summary>
		public PackageMissingException([NotNull] string packageName)
			: base("The package {0} no longer exists.".FormatWith(packageName))
		{
		}
	}
}
