using QuabeNix.Data;

namespace QuabeNix.Spiceworks
{
	/// <summary>The id of a group on the Spiceworks server.</summary>
	public sealed class SpiceworksGroupId : RowId
	{
		/// <summary>Holds the id.</summary>
		public SpiceworksGroupId(long value)
			: base(value)
		{
		}
	}
}
