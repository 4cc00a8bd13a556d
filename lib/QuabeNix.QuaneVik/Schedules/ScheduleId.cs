using QuabeNix.Data;

namespace QuabeNix.QuaneVik.Schedules
{
	/// <summary>The id of a schedule.</summary>
	public sealed class ScheduleId : RowId
	{
		/// <summary>Holds the id.</summary>
		public ScheduleId(long value)
			: base(value)
		{
		}
	}
}
