using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuabeNix.License;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>The view model of a version of a library package: where its install file goes in the repository, and its import as a package of this console.</summary>
	public sealed class LibraryPackageVersionViewModel : NotifyObject
	{
		/// <summary>Identifies <see cref="VersionDisplayLatest"/>.</summary>
		[NotNull]
		public static readonly ReadOnlyNotifyProperty<LibraryPackageVersionViewModel, string> VersionDisplayLatestProperty = new ReadOnlyNotifyProperty<LibraryPackageVersionViewModel, string>(nameof(VersionDisplayLatest));

		/// <summary>
		/// Only one view model per version id: a later one constructed for the same id replaces the
		/// earlier one.
		/// </summary>
		[NotNull]
		static readonly Dictionary<LibraryPackageVersionId, LibraryPackageVersionViewModel> _versions = new Dictionary<LibraryPackageVersionId, LibraryPackageVersionViewModel>();

		/// <summary>Shows the version of the package and registers it by id.</summary>
		internal LibraryPackageVersionViewModel([NotNull] LibraryPackageViewModel package, [NotNull] LibraryPackageVersion model)
		{
			Package = package;
			Model = model;
			// Registers itself here, so every constructed version can be found through Get until
			// Unregister removes it.
			_versions[Assert.NotNull(model.Id)] = this;
			// The command is enabled only when the licence allows the package's mode. Import
			// checks the mode again for callers that bypass the command.
			ImportCommand = new ViewModelCommand(parameter => Import(), parameter => PackageLibraryViewModel.IsAllowed(package.RequiredMode));
		}

		/// <summary>The version.</summary>
		[NotNull]
		public LibraryPackageVersion Model { get; }

		/// <summary>The version's id.</summary>
		[NotNull]
		public LibraryPackageVersionId Id => Assert.NotNull(Model.Id);

		/// <summary>The library package of the version.</summary>
		[NotNull]
		public LibraryPackageViewModel Package { get; }

		/// <summary>The id of the library package of the version.</summary>
		[NotNull]
		public LibraryPackageId PackageId => Package.PackageId;

		/// <summary>The version number.</summary>
		[NotNull]
		public string Version => Model.Version;

		/// <summary>When the vendor released the version.</summary>
		public DateTime Released => Model.Released;

		/// <summary>Whether this is the package's newest version.</summary>
		public bool IsLatest => Package.LatestVersion == this;

		/// <summary>The version number, with "(Latest)" after the newest one.</summary>
		[NotNull]
		public string VersionDisplayLatest => IsLatest ? Version + " (Latest)" : Version;

		/// <summary>Whether a package of this console was imported from this version.</summary>
		public bool IsImported => PackageViewModel.AllLocalPackages.Any(item => item.Model.LibraryPackageVersionId == Id);

		/// <summary>The auto-deploy package of the version's library package; null when none auto-deploys it.</summary>
		[CanBeNull]
		public AutoDeployPackage AutoDeployPackage => Package.AutoDeployPackage?.Package;

		/// <summary>Where the install file is kept in the repository.</summary>
		[NotNull]
		public string RepositoryFileName
		{
			get
			{
				var repository = RepositorySettings.Current.Path;
				// Stops before a path is built from an empty repository folder. Download and
				// Import reach this getter, so they fail here before any network access.
				if (repository.IsEmpty())
				{
					throw new InvalidOperationException("The repository isn't set: choose its folder in Preferences before using the package library.");
				}
				// Catalog folders in the file name are dropped. For example, repository D:\Repo,
				// package Foo, version 1.2 and file files/setup.msi give
				// D:\Repo\Library\Foo\1.2\setup.msi. The name and the version are used unchanged
				// as folder names.
				return Path.Combine(repository, "Library", Package.Name, Version, Path.GetFileName(Model.FileName));
			}
		}

		/// <summary>The install file as an install step names it: in the repository, through its variable.</summary>
		[NotNull]
		public string InstallFileName => RepositorySettings.Variable + Path.DirectorySeparatorChar + Path.Combine("Library", Package.Name, Version, Path.GetFileName(Model.FileName));

		/// <summary>Imports the version (see <see cref="Import"/>).</summary>
		[NotNull]
		public ViewModelCommand ImportCommand { get; }

		/// <summary>Returns the version of the id, or null.</summary>
		[CanBeNull]
		public static LibraryPackageVersionViewModel Get([CanBeNull] LibraryPackageVersionId id)
		{
			// A null id gives null without a lookup.
			return id == null ? null : _versions.GetValue(id);
		}

		/// <summary>Tells whether this version is newer than the other (null: any is).</summary>
		public bool IsNewerThan([CanBeNull] LibraryPackageVersionViewModel other)
		{
			return Model.IsNewerThan(other?.Model);
		}

		/// <summary>Copies the install file from the library server into the repository.</summary>
		public void Download()
		{
			// The target path throws when no repository is set, so nothing is downloaded.
			PackageLibraryServer.Current.Download(Model, RepositoryFileName);
		}

		/// <summary>Downloads the version into the repository and makes a package of this console from it in the default library import folder; refused with a <see cref="LicenseException"/> when the licence doesn't allow the package.</summary>
		[NotNull]
		public PackageViewModel Import()
		{
			// Checked here as well as by the command, because ImportMultiple and other code call
			// Import directly.
			if (!PackageLibraryViewModel.IsAllowed(Package.RequiredMode))
			{
				throw new LicenseException("{0} needs {1} mode; the console runs in {2}.".FormatWith(Package.Name, Package.RequiredMode, ProductLicense.Current.ModeText));
			}
			var import = new ImportPackageViewModel(this);
			import.Run();
			// Run must leave a package on the import; the assert fails otherwise.
			return Assert.NotNull(import.Package);
		}

		/// <summary>Forgets the version, no longer in the catalog.</summary>
		internal static void Unregister([NotNull] LibraryPackageVersionViewModel version)
		{
			// Removes the entry only if it is still this instance, so a newer view model
			// registered for the same id is kept.
			if (_versions.GetValue(version.Id) == version)
			{
				_versions.Remove(version.Id);
			}
		}

		/// <summary>Tells that whether the version is imported may have changed.</summary>
		internal void ImportsChanged()
		{
			NotifyPropertyChanged(nameof(IsImported));
			NotifyPropertyChanged(VersionDisplayLatestProperty);
		}
	}
}
