using QuabeNix.Data;

namespace QuabeNix.QuaneVik
{
	/// <summary>The id of a deployment.</summary>
	public sealed class DeploymentId : RowId
	{
		/// <summary>Holds the id.</summary>
		public DeploymentId(long value)
			: base(value)
		{
		}
	}
}
