namespace QuabeNix.QuaneVik.Commands
{
	/// <summary>The groups of step types in the New Step menu, in menu order.</summary>
	public enum PackageStepGroup
	{
		/// <summary>Steps that install or copy something.</summary>
		Install,

		/// <summary>Steps that restart the computer or wait.</summary>
		Reboot,

		/// <summary>Steps that concern the user logged on.</summary>
		User,
	}
}
