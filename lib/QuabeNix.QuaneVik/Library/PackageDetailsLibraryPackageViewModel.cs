using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>A package of the package library in a list of chosen packages; two for the same library package are equal.</summary>
	public sealed class PackageDetailsLibraryPackageViewModel : PackageDetailsViewModel
	{
		/// <summary>Shows the library package.</summary>
		public PackageDetailsLibraryPackageViewModel([NotNull] LibraryPackageViewModel libraryPackage)
		{
			LibraryPackage = libraryPackage;
		}

		/// <summary>The library package.</summary>
		[NotNull]
		public LibraryPackageViewModel LibraryPackage { get; }

		/// <summary>The library package's name.</summary>
		public override string Name => LibraryPackage.Name;

		/// <summary>"Package Library", the vendor and the name.</summary>
		public override string Path => @"Package Library\" + LibraryPackage.Vendor + @"\" + LibraryPackage.Name;

		/// <summary>The library package's node.</summary>
		public override MainTreeNode Node => LibraryPackage.Node;

		/// <summary>Tells whether the other shows the same library package.</summary>
		public override bool Equals(object obj)
		{
			return obj is PackageDetailsLibraryPackageViewModel other && other.LibraryPackage == LibraryPackage;
		}

		/// <summary>Returns the library package's hash.</summary>
		public override int GetHashCode()
		{
			return LibraryPackage.GetHashCode();
		}
	}
}
