namespace QuabeNix
{
	/// <summary>State shared with automated tests of the program.</summary>
	public static class UnitTesting
	{
		/// <summary>Set by an automated test run when the steps that need a person (e.g. testing credentials) are to be skipped.</summary>
		public static bool IsTestComplete { get; set; }
	}
}
