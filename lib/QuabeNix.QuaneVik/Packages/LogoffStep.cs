namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>Logs the user off the target.</summary>
	public sealed class LogoffStep : PackageStep
	{
		/// <summary>Creates the step with its default fields.</summary>
		public LogoffStep()
			: base("Logoff")
		{
		}
	}
}
