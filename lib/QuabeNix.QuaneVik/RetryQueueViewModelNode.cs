using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik
{
	/// <summary>The node of the Retry Queue page in the main tree.</summary>
	public sealed class RetryQueueViewModelNode : MainTreeNode<RetryQueueViewModel>
	{
		/// <summary>Shows the page.</summary>
		public RetryQueueViewModelNode([NotNull] RetryQueueViewModel viewModel)
			: base(viewModel)
		{
		}

		/// <summary>"Retry Queue".</summary>
		public override string Title => "Retry Queue";

		/// <summary>The retry queue icon.</summary>
		public override string Icon => "RetryQueue";

		/// <summary>"RetryQueue".</summary>
		public override string NodeKey => "RetryQueue";

		/// <inheritdoc />
		protected override MainTreeNodeDisplaySettings CreateDisplaySettings()
		{
			return new TreeNodeDisplaySettings(this, -80, true);
		}
	}
}
