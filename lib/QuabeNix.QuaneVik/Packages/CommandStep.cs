namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>Runs a command line on the target.</summary>
	public sealed class CommandStep : PackageStep
	{
		/// <summary>Creates the step with its default fields.</summary>
		public CommandStep()
			: base("Command")
		{
		}

		/// <summary>The command line run on the target.</summary>
		[NotNull]
		public string Command { get; set; } = string.Empty;
	}
}
