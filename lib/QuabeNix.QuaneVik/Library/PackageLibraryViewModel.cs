using System.Collections.Generic;
using System.Linq;
using QuabeNix.Containers;
using QuabeNix.License;
using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>
	/// The package library: the packages of the last catalog read from the library server, by vendor and by category, shown as a system
	/// item of the main tree. It counts the library packages that have a newer version than the newest one imported, and keeps the
	/// licence's limits on imports: a package's required mode, and during an Enterprise trial at most <see cref="TrialImportLimit"/> packages.
	/// </summary>
	public sealed class PackageLibraryViewModel : NotifyObject, IMainTreeNodeViewModel
	{
		/// <summary>How many library packages can be imported during an Enterprise trial.</summary>
		public const int TrialImportLimit = 10;

		/// <summary>Identifies <see cref="HasUpdatedPackage"/>.</summary>
		[NotNull]
		public static readonly ReadOnlyNotifyProperty<PackageLibraryViewModel, bool> HasUpdatedPackageProperty = new ReadOnlyNotifyProperty<PackageLibraryViewModel, bool>(nameof(HasUpdatedPackage));

		/// <summary>Identifies <see cref="UpdatedPackageCount"/>.</summary>
		[NotNull]
		public static readonly ReadOnlyNotifyProperty<PackageLibraryViewModel, int> UpdatedPackageCountProperty = new ReadOnlyNotifyProperty<PackageLibraryViewModel, int>(nameof(UpdatedPackageCount));

		[NotNull]
		readonly ViewModelCollection<LibraryPackageViewModel> _allPackages = new ViewModelCollection<LibraryPackageViewModel>();

		PackageLibraryViewModel()
		{
			Node = new PackageLibraryViewModelNode(this);
			GetEnterpriseTrial = new ViewModelCommand(parameter => ProductLicenseViewModel.Current.Commands.GetEnterpriseTrial(), parameter => ProductLicense.Current.IsNotEnterpriseMode);
		}

		/// <summary>The package library.</summary>
		[NotNull]
		public static PackageLibraryViewModel Current { get; } = new PackageLibraryViewModel();

		/// <summary>The library's node in the main tree.</summary>
		[NotNull]
		public PackageLibraryViewModelNode Node { get; }

		MainTreeNode IMainTreeNodeViewModel.Node => Node;

		/// <summary>The library's packages.</summary>
		[NotNull]
		public WatchCollectionView<LibraryPackageViewModel> AllPackages => _allPackages.View;

		/// <summary>The library's vendors.</summary>
		[NotNull]
		public LibraryPackageVendorsViewModel Vendors { get; } = new LibraryPackageVendorsViewModel();

		/// <summary>The library's categories.</summary>
		[NotNull]
		public LibraryPackageCategoriesViewModel Categories { get; } = new LibraryPackageCategoriesViewModel();

		/// <summary>The imported library packages that have a newer version than the newest one imported.</summary>
		[NotNull]
		public IEnumerable<LibraryPackageViewModel> UpdatedPackages => AllPackages.Where(item => item.IsUpdated).ToList();

		/// <summary>How many imported library packages have a newer version.</summary>
		public int UpdatedPackageCount => UpdatedPackages.Count();

		/// <summary>Whether an imported library package has a newer version.</summary>
		public bool HasUpdatedPackage => UpdatedPackageCount > 0;

		/// <summary>How many library packages have been imported.</summary>
		public int ImportedPackageCount => AllPackages.Count(item => item.ImportedVersion != null);

		/// <summary>Whether the Enterprise trial's limit of imported library packages has been reached.</summary>
		public bool IsTrialLimitReached => ProductLicense.Current.IsTrial && ImportedPackageCount >= TrialImportLimit;

		/// <summary>Asks the licence server for an Enterprise trial.</summary>
		[NotNull]
		public ViewModelCommand GetEnterpriseTrial { get; }

		/// <summary>Tells whether the licence allows what the mode is required for.</summary>
		public static bool IsAllowed(LicenseMode requiredMode)
		{
			return ProductLicense.Current.Mode >= requiredMode;
		}

		/// <summary>Reads the library's packages from the database: a changed one is updated, a new one added, one no longer in the catalog removed.</summary>
		internal void Load()
		{
			var models = LibraryPackage.LoadAll();
			var ids = new HashSet<LibraryPackageId>(models.Select(item => item.Id));
			_allPackages.Where(item => !ids.Contains(item.PackageId)).ToList().ForEach(item =>
			{
				_allPackages.Remove(item);
				LibraryPackageViewModel.Unregister(item);
			});
			foreach (var model in models)
			{
				var package = LibraryPackageViewModel.Get(model.Id);
				if (package == null)
				{
					package = new LibraryPackageViewModel(model);
					_allPackages.Add(package);
				}
				else
				{
					package.Reset(model);
				}
			}
			Vendors.Load(AllPackages);
			Categories.Load(AllPackages);
			ImportsChanged();
		}

		/// <summary>Tells that the imported packages changed, and so what is updated or can be imported.</summary>
		internal void ImportsChanged()
		{
			AllPackages.ForEach(item => item.ImportsChanged());
			NotifyPropertyChanged(nameof(UpdatedPackages));
			NotifyPropertyChanged(UpdatedPackageCountProperty);
			NotifyPropertyChanged(HasUpdatedPackageProperty);
			NotifyPropertyChanged(nameof(ImportedPackageCount));
			NotifyPropertyChanged(nameof(IsTrialLimitReached));
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			AppViewModel.Current.Loading.Subscribe(OnLoading);
			PackageViewModel.AllLocalPackages.Changed.Subscribe((sender, e) => Current.ImportsChanged());
			ProductLicense.Current.LicenseChanged.Subscribe(Current.ImportsChanged);
		}

		/// <summary>Reads the library of the database and the auto-deploy packages, then updates the library from the library server.</summary>
		static void OnLoading()
		{
			var systemItems = AllSystemItemsViewModel.Current.RootSystemItems;
			if (!systemItems.Contains(Current))
			{
				systemItems.Add(Current);
				systemItems.Add(AutoDeployPackageSystemItemViewModel.Current);
				Current.Node.Children.Add(Current.Vendors.Node);
				Current.Node.Children.Add(Current.Categories.Node);
			}
			Current.Load();
			AutoDeployPackageViewModel.Load();
			PackageLibraryServer.Current.Update();
		}
	}
}
