using System.Linq;
using QuabeNix.QuaneVik.Packages;

namespace QuabeNix.QuaneVik
{
	/// <summary>The packages of this console attached to a schedule, in the order they are deployed.</summary>
	public sealed class LocalSchedulePackageList : ViewModelList<SchedulePackageViewModel>
	{
		/// <summary>Tells whether the package of the id is attached.</summary>
		public bool IsAttached([CanBeNull] PackageId packageId)
		{
			return packageId != null && this.Any(item => item.Package.Id == packageId);
		}
	}
}
