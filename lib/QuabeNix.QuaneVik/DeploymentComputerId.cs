using QuabeNix.Data;

namespace QuabeNix.QuaneVik
{
	/// <summary>The id of a computer of a deployment.</summary>
	public sealed class DeploymentComputerId : RowId
	{
		/// <summary>Holds the id.</summary>
		public DeploymentComputerId(long value)
			: base(value)
		{
		}
	}
}
