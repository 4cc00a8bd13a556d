using QuabeNix.Data;

namespace QuabeNix.QuaneVik.Targets
{
	/// <summary>The id of a target list.</summary>
	public sealed class TargetListId : RowId
	{
		/// <summary>Holds the id.</summary>
		public TargetListId(long value)
			: base(value)
		{
		}
	}
}
