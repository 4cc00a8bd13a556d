using System.Collections.Generic;
using System.Linq;
using QuabeNix.QuaneVik.Packages;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>The Package Library page: every library package and those with updates, with the selection's sidebar; it reports what an import of several packages refused.</summary>
	[UsedImplicitly]
	[PageControl(typeof(PackageLibraryViewModel))]
	public partial class LibraryPage
	{
		/// <summary>Creates the page.</summary>
		public LibraryPage()
		{
			InitializeComponent();
		}

		/// <summary>Selects, in the library list shown, the library packages the imported packages were made from.</summary>
		public static void ShowImportedLibraryPackages([NotNull] IList<object> imported)
		{
			// Non-Package items are skipped, as are packages whose library version no longer
			// resolves. Each package name is selected once.
			var names = imported.OfType<Package>().Select(item => LibraryPackageVersionViewModel.Get(item.LibraryPackageVersionId)?.Package.Name).Where(item => item != null).Distinct().ToList();
			// The current list is looked up only when something needs selecting. A null list
			// selects nothing.
			var list = names.Any() ? LibraryPackageList.Current : null;
			names.ForEach(item => list?.SelectPackage(item));
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			LibraryPackageViewModel.CommandHandlers.OnImportMultipleFinished.Subscribe(OnImportMultipleFinished);
		}

		static void OnImportMultipleFinished([NotNull] PackageImportResult result)
		{
			// The result window opens only when at least one package was refused.
			if (result.HasRefused)
			{
				PackageImportResultWindow.Open(result.NotFoundCount, result.ProRequiredCount, result.EnterpriseRequiredCount);
			}
		}
	}
}
