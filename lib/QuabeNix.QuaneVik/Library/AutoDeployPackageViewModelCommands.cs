using System.Collections;
using System.Linq;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>What can be done with an auto-deploy package.</summary>
	public sealed class AutoDeployPackageViewModelCommands
	{
		/// <summary>Acts on the auto-deploy package.</summary>
		internal AutoDeployPackageViewModelCommands([NotNull] AutoDeployPackageViewModel package)
		{
			GotoPage = new ViewModelCommand(parameter => AutoDeployPackageViewModel.OnGotoPage.OnPublished(package));
			DetachSchedules = new ViewModelCommand(
				parameter => AutoDeployPackageViewModel.CommandHandlers.DetachSchedules(package, ((IEnumerable)parameter).OfType<ScheduleViewModel>()),
				parameter => (parameter as IEnumerable)?.OfType<ScheduleViewModel>().Any() == true);
		}

		/// <summary>Shows the package's page.</summary>
		[NotNull]
		public ViewModelCommand GotoPage { get; }

		/// <summary>Stops the schedules of the parameter (a list of schedules) auto-deploying the package, once the user allows it.</summary>
		[NotNull]
		public ViewModelCommand DetachSchedules { get; }
	}
}
