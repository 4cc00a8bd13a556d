using System.Collections;
using System.Linq;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>What can be done with the auto-deploy approvals.</summary>
	public sealed class AutoDeployApprovalsViewModelCommands
	{
		[NotNull]
		readonly NotifyPublisher _onGotoApprovalsPage = new NotifyPublisher();

		/// <summary>Creates the commands.</summary>
		internal AutoDeployApprovalsViewModelCommands()
		{
			GotoApprovalsPage = new ViewModelCommand(parameter => _onGotoApprovalsPage.Publish());
			Approve = new ViewModelCommand(
				parameter => ((IEnumerable)parameter).OfType<AutoDeploySchedulePackageViewModel>().ToList().ForEach(item => item.Approve()),
				parameter => (parameter as IEnumerable)?.OfType<AutoDeploySchedulePackageViewModel>().Any(item => item.IsApprovalPending) == true);
		}

		/// <summary>Published to show the approvals page.</summary>
		[NotNull]
		public NotifySubscriber OnGotoApprovalsPage => _onGotoApprovalsPage.Subscriber;

		/// <summary>Shows the approvals page.</summary>
		[NotNull]
		public ViewModelCommand GotoApprovalsPage { get; }

		/// <summary>Approves the versions waiting for the schedules' packages of the parameter (a list of them).</summary>
		[NotNull]
		public ViewModelCommand Approve { get; }
	}
}
