using QuabeNix.Data;

namespace QuabeNix.QuaneVik
{
	/// <summary>The id of a computer waiting in the retry queue.</summary>
	public sealed class RetryQueueComputerId : RowId
	{
		/// <summary>Holds the id.</summary>
		public RetryQueueComputerId(long value)
			: base(value)
		{
		}
	}
}
