namespace QuabeNix.QuaneVik.Library
{
	/// <summary>What can be done with a library package that a schedule auto-deploys.</summary>
	public sealed class AutoDeploySchedulePackageViewModelCommands
	{
		/// <summary>Acts on the schedule's package.</summary>
		internal AutoDeploySchedulePackageViewModelCommands([NotNull] AutoDeploySchedulePackageViewModel schedule)
		{
			SetCurrentVersion = new ViewModelCommand(parameter => schedule.SetCurrentVersion((LibraryPackageVersionViewModel)parameter), parameter => parameter is LibraryPackageVersionViewModel);
			Approve = new ViewModelCommand(parameter => schedule.Approve(), parameter => schedule.IsApprovalPending);
			ChangeApprovalPolicy = new ViewModelCommand(parameter => AutoDeploySchedulePackageViewModel.CommandHandlers.OnPromptChangeApprovalPolicy.OnPublished(schedule));
			AcceptChanges = new ViewModelCommand(parameter => schedule.AcceptChanges());
			GotoPage = new ViewModelCommand(parameter => AutoDeploySchedulePackageViewModel.CommandHandlers.OnGotoPage.OnPublished(schedule));
		}

		/// <summary>Has the schedule deploy the version of the parameter.</summary>
		[NotNull]
		public ViewModelCommand SetCurrentVersion { get; }

		/// <summary>Approves the version waiting for approval.</summary>
		[NotNull]
		public ViewModelCommand Approve { get; }

		/// <summary>Opens the approval policy for editing.</summary>
		[NotNull]
		public ViewModelCommand ChangeApprovalPolicy { get; }

		/// <summary>Saves the edited approval policy.</summary>
		[NotNull]
		public ViewModelCommand AcceptChanges { get; }

		/// <summary>Shows the schedule's package on its auto-deploy page.</summary>
		[NotNull]
		public ViewModelCommand GotoPage { get; }
	}
}
