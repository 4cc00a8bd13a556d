namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>Shows a message to the user logged on to the target.</summary>
	public sealed class MessageStep : PackageStep
	{
		/// <summary>Creates the step with its default fields.</summary>
		public MessageStep()
			: base("Message")
		{
		}

		/// <summary>The text shown to the user logged on to the target.</summary>
		[NotNull]
		public string Message { get; set; } = string.Empty;
	}
}
