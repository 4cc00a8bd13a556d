namespace QuabeNix.QuaneVik.Targets
{
	/// <summary>The view model of a link to a Spiceworks group in a list of targets.</summary>
	public sealed class TargetSpiceworksGroupViewModel : TargetViewModel
	{
		/// <summary>Shows the link.</summary>
		public TargetSpiceworksGroupViewModel([NotNull] TargetSpiceworksGroup model)
			: base(model)
		{
		}

		/// <summary>The group's name.</summary>
		public override string Name => ((TargetSpiceworksGroup)Model).Name;
	}
}
