using System;

namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>Thrown when a package to delete is nested in another package.</summary>
	public sealed class PackageInUseException : Exception
	{
		/// <summary>Names the package.</summary>
		public PackageInUseException([NotNull] string packageName)
			: base("{0} is nested in another package.".FormatWith(packageName))
		{
			PackageName = packageName;
		}

		/// <summary>The package's name.</summary>
		[NotNull]
		public string PackageName { get; }
	}
}
