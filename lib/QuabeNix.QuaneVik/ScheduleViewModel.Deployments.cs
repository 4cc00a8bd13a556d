using System;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.QuaneVik.Packages;
using QuabeNix.QuaneVik.Schedules;

namespace QuabeNix.QuaneVik
{
	public sealed partial class ScheduleViewModel
	{
		[CanBeNull]
		ViewModelList<ScheduleComputerViewModel> _computers;

		/// <summary>The computers the schedule's deployments went to, one for each package, with the last result; read when first asked for.</summary>
		[NotNull]
		public ViewModelList<ScheduleComputerViewModel> Computers
		{
			get
			{
				if (_computers == null)
				{
					_computers = new ViewModelList<ScheduleComputerViewModel>();
					ComputersChanged();
				}
				return _computers;
			}
		}

		/// <summary>Starts the saved schedule now: queues a deployment of each package of the ids (null: those attached and those auto-deployed) to its targets.</summary>
		public void Start([CanBeNull] IEnumerable<PackageId> packageIds)
		{
			_model.Start(packageIds, DateTime.Now);
			RunTimesChanged();
		}

		/// <summary>Reads the schedule's computers again from its deployments, once they were asked for.</summary>
		internal void ComputersChanged()
		{
			if (_computers == null)
			{
				return;
			}
			var computers = new List<ScheduleComputerViewModel>();
			foreach (var deployments in DeploymentViewModel.AllLocalDeployments.Where(item => Id != null && item.Model.ScheduleId == Id && item.Package != null).GroupBy(item => item.Package))
			{
				var details = LocalSchedulePackages.FirstOrDefault(item => item.Package == deployments.Key)?.PackageDetails ?? new PackageDetailsPackageViewModel(deployments.Key);
				computers.AddRange(deployments.OrderByDescending(item => item.Created).SelectMany(item => item.Computers)
					.GroupBy(item => item.Name, StringComparer.OrdinalIgnoreCase).Select(item => new ScheduleComputerViewModel(details, item.First())));
			}
			_computers.ResetWith(computers);
		}

		/// <summary>Reads the last start of the schedule of the id again, as the background service started it.</summary>
		internal static void Refresh([NotNull] ScheduleId id)
		{
			var schedule = Get(id);
			var saved = Schedule.LoadAll().FirstOrDefault(item => item.Id == id);
			if (schedule != null && saved != null)
			{
				schedule._model.LastRun = saved.LastRun;
				schedule._model.LastError = saved.LastError;
				schedule.RunTimesChanged();
			}
		}
	}
}
