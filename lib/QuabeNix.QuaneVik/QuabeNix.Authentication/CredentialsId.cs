using QuabeNix.Data;

namespace QuabeNix.Authentication
{
	/// <summary>The id of saved credentials.</summary>
	public sealed class CredentialsId : RowId
	{
		/// <summary>Holds the id.</summary>
		public CredentialsId(long value)
			: base(value)
		{
		}
	}
}
