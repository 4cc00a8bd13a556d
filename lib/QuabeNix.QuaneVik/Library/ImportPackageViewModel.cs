using QuabeNix.QuaneVik.Packages;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>The import of a library package version: its install file is downloaded into the repository and a package of this console is made that installs it.</summary>
	public sealed class ImportPackageViewModel : NotifyObject
	{
		[NotNull]
		static readonly NotifyPublisher<ImportPackageViewModel> _onPackageImportFinished = new NotifyPublisher<ImportPackageViewModel>();

		/// <summary>Prepares the import of the version.</summary>
		public ImportPackageViewModel([NotNull] LibraryPackageVersionViewModel version)
		{
			Version = version;
		}

		/// <summary>Published when an import has made its package.</summary>
		[NotNull]
		public static NotifySubscriber<ImportPackageViewModel> OnPackageImportFinished => _onPackageImportFinished.Subscriber;

		/// <summary>The version imported.</summary>
		[NotNull]
		public LibraryPackageVersionViewModel Version { get; }

		/// <summary>The package made; null until the import is done.</summary>
		[CanBeNull]
		public PackageViewModel Package { get; private set; }

		/// <summary>Downloads the install file, saves a package with an install step that runs it in the default library import folder, and publishes <see cref="OnPackageImportFinished"/>.</summary>
		public void Run()
		{
			Version.Download();
			var library = Version.Package;
			var package = new Package("{0} {1}".FormatWith(library.Name, Version.Version))
			{
				FolderId = FolderViewModel.DefaultLibraryImportFolder?.Id,
				Description = library.Description,
				Version = Version.Version,
				LibraryPackageVersionId = Version.Id
			};
			package.Definition.Steps.Add(new InstallStep { FileName = Version.InstallFileName, Parameters = Version.Model.Parameters });
			new PackageViewModel(package).AcceptChanges();
			Package = PackageViewModel.Get(package.Id);
			NotifyPropertyChanged(nameof(Package));
			_onPackageImportFinished.Publish(this);
		}
	}
}
