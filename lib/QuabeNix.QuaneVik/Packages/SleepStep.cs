namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>Waits before the next step.</summary>
	public sealed class SleepStep : PackageStep
	{
		/// <summary>Creates the step with its default fields.</summary>
		public SleepStep()
			: base("Sleep")
		{
		}

		/// <summary>How long the step waits, in seconds.</summary>
		public int Seconds { get; set; } = 30;
	}
}
