using QuabeNix.Data;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>The id of a version of a package of the package library, as the library's catalog gives it.</summary>
	public sealed class LibraryPackageVersionId : RowId
	{
		/// <summary>Holds the id.</summary>
		public LibraryPackageVersionId(long value)
			: base(value)
		{
		}
	}
}
