using System;

namespace QuabeNix.QuaneVik
{
	/// <summary>The error of a deployment, computer or step that the user aborted.</summary>
	public sealed class AbortedException : Exception
	{
		/// <summary>Tells that the deployment was aborted.</summary>
		public AbortedException()
			: base("The deployment was aborted.")
		{
		}
	}
}
