using System;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.Diagnostics;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>The auto-deploy schedules' packages whose newest version waits for approval, and the approval policies applied to all of them.</summary>
	public sealed class AutoDeployApprovalsViewModel : NotifyObject
	{
		AutoDeployApprovalsViewModel()
		{
		}

		/// <summary>The auto-deploy approvals.</summary>
		[NotNull]
		public static AutoDeployApprovalsViewModel Current { get; } = new AutoDeployApprovalsViewModel();

		/// <summary>What can be done with the approvals.</summary>
		[NotNull]
		public AutoDeployApprovalsViewModelCommands Commands { get; } = new AutoDeployApprovalsViewModelCommands();

		/// <summary>The schedules' packages whose newest version waits for approval.</summary>
		[NotNull]
		public IList<AutoDeploySchedulePackageViewModel> PendingApprovals => AutoDeployPackageViewModel.All.SelectMany(item => item.Schedules).Where(item => item.IsApprovalPending).ToList();

		/// <summary>How many schedules' packages wait for approval.</summary>
		public int PendingApprovalCount => PendingApprovals.Count;

		/// <summary>Whether a schedule's package waits for approval.</summary>
		public bool HasPendingApprovals => PendingApprovalCount > 0;

		/// <summary>Moves every auto-deploy schedule to the newest version its approval policy approves at the time, then downloads the versions deployed into the repository (a failed download is logged and tried again next time).</summary>
		public void ApplyApprovalPolicies(DateTime now)
		{
			AutoDeployPackageViewModel.All.SelectMany(item => item.Schedules).ToList().ForEach(item => item.ApplyApprovalPolicy(now));
			foreach (var package in AutoDeployPackageViewModel.All.ToList())
			{
				try
				{
					package.Download();
				}
				catch (Exception x)
				{
					Log.Current.Warning(x);
				}
			}
			Refresh();
		}

		/// <summary>Tells that the approvals may have changed.</summary>
		internal void Refresh()
		{
			NotifyPropertyChanged(nameof(PendingApprovals));
			NotifyPropertyChanged(nameof(PendingApprovalCount));
			NotifyPropertyChanged(nameof(HasPendingApprovals));
		}
	}
}
