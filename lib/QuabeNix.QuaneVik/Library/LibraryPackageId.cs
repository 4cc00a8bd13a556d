using QuabeNix.Data;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>The id of a package of the package library.</summary>
	public sealed class LibraryPackageId : RowId
	{
		/// <summary>Holds the id.</summary>
		public LibraryPackageId(long value)
			: base(value)
		{
		}
	}
}
