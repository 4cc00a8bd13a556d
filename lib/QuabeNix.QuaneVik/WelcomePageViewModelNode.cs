using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik
{
	/// <summary>The node of the welcome page, first in the main tree.</summary>
	public sealed class WelcomePageViewModelNode : MainTreeNode<WelcomePageViewModel>
	{
		/// <summary>Shows the welcome page.</summary>
		public WelcomePageViewModelNode([NotNull] WelcomePageViewModel viewModel)
			: base(viewModel)
		{
		}

		/// <summary>"Welcome".</summary>
		public override string Title => "Welcome";

		/// <summary>The welcome page icon.</summary>
		public override string Icon => "WelcomePage";

		/// <summary>"WelcomePage".</summary>
		public override string NodeKey => "WelcomePage";

		/// <inheritdoc />
		protected override MainTreeNodeDisplaySettings CreateDisplaySettings()
		{
			return new TreeNodeDisplaySettings(this, -100, false);
		}
	}
}
