namespace QuabeNix.QuaneVik.Targets
{
	/// <summary>The view model of a link to a target list in a list of targets.</summary>
	public sealed class TargetTargetListViewModel : TargetViewModel
	{
		/// <summary>Shows the link.</summary>
		public TargetTargetListViewModel([NotNull] TargetTargetList model)
			: base(model)
		{
		}

		/// <summary>The link.</summary>
		[NotNull]
		public new TargetTargetList Model => (TargetTargetList)base.Model;

		/// <summary>The linked list's current name, or its name when linked when it no longer exists.</summary>
		public override string Name => TargetListViewModel.Get(Model.TargetListId)?.Name ?? Model.Name;
	}
}
