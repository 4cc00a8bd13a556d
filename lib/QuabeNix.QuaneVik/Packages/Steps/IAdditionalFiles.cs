using QuabeNix.Containers;

namespace QuabeNix.QuaneVik.Packages.Steps
{
	/// <summary>A step view model that copies additional files to the target, each shown with its details.</summary>
	public interface IAdditionalFiles
	{
		/// <summary>The details of each additional file the step copies.</summary>
		[NotNull]
		WatchListView<InstallFileDetailsViewModel> AdditionalFilesDetails { get; }
	}
}
