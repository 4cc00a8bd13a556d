using QuabeNix.Data;

namespace QuabeNix.QuaneVik
{
	/// <summary>The id of a folder.</summary>
	public sealed class FolderId : RowId
	{
		/// <summary>Holds the id.</summary>
		public FolderId(long value)
			: base(value)
		{
		}
	}
}
