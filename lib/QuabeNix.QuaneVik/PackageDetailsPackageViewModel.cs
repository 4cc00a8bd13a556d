using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik
{
	/// <summary>A package of this console in a list of chosen packages, following its name; two for the same package are equal.</summary>
	public sealed class PackageDetailsPackageViewModel : PackageDetailsViewModel
	{
		/// <summary>Shows the package.</summary>
		public PackageDetailsPackageViewModel([NotNull] PackageViewModel package)
		{
			Package = package;
			package.PropertyChanged.Subscribe((sender, e) =>
			{
				if (e.HasProperty(nameof(PackageViewModel.Name)))
				{
					NotifyPropertyChanged(NameProperty);
				}
			});
		}

		/// <summary>The package.</summary>
		[NotNull]
		public PackageViewModel Package { get; }

		/// <summary>The package's name.</summary>
		public override string Name => Package.Name;

		/// <summary>The package's path.</summary>
		public override string Path => Package.Path;

		/// <summary>The package's node.</summary>
		public override MainTreeNode Node => Package.Node;

		/// <summary>Tells whether the other shows the same package.</summary>
		public override bool Equals(object obj)
		{
			return obj is PackageDetailsPackageViewModel other && other.Package == Package;
		}

		/// <summary>Returns the package's hash.</summary>
		public override int GetHashCode()
		{
			return Package.GetHashCode();
		}
	}
}
