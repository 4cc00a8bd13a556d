namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>Restarts the target and waits for it to come back.</summary>
	public sealed class RebootStep : PackageStep
	{
		/// <summary>Creates the step with its default fields.</summary>
		public RebootStep()
			: base("Reboot")
		{
		}
	}
}
