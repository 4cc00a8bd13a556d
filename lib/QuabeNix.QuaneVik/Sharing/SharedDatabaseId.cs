using QuabeNix.Data;

namespace QuabeNix.QuaneVik.Sharing
{
	/// <summary>The id of a shared database whose items the console shows beside its own.</summary>
	public sealed class SharedDatabaseId : RowId
	{
		/// <summary>Holds the id.</summary>
		public SharedDatabaseId(long value)
			: base(value)
		{
		}
	}
}
