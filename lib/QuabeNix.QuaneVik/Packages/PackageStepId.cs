using QuabeNix.Data;

namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>The id of a step of a package.</summary>
	public sealed class PackageStepId : RowId
	{
		/// <summary>Holds the id.</summary>
		public PackageStepId(long value)
			: base(value)
		{
		}
	}
}
