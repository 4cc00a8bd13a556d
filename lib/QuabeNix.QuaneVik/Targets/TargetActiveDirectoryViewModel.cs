namespace QuabeNix.QuaneVik.Targets
{
	/// <summary>The view model of a link to an Active Directory container in a list of targets.</summary>
	public sealed class TargetActiveDirectoryViewModel : TargetViewModel
	{
		/// <summary>Shows the link.</summary>
		public TargetActiveDirectoryViewModel([NotNull] TargetActiveDirectory model)
			: base(model)
		{
		}

		/// <summary>The container's name.</summary>
		public override string Name => ((TargetActiveDirectory)Model).Name;
	}
}
