namespace QuabeNix.MainTree
{
	/// <summary>A node of the main window's tree that shows a view model of type <typeparamref name="TViewModel"/>.</summary>
	public abstract class MainTreeNode<TViewModel> : MainTreeNode
		where TViewModel : class
	{
		/// <summary>Creates the node of the view model.</summary>
		protected MainTreeNode([NotNull] TViewModel viewModel)
			: base(viewModel)
		{
		}

		/// <summary>The view model that the node shows.</summary>
		[NotNull]
		public new TViewModel ViewModel => (TViewModel)base.ViewModel;
	}
}
