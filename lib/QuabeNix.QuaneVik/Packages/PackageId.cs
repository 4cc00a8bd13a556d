using QuabeNix.Data;

namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>The id of a package.</summary>
	public sealed class PackageId : RowId
	{
		/// <summary>Holds the id.</summary>
		public PackageId(long value)
			: base(value)
		{
		}
	}
}
