namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>The view model of a step that runs another package.</summary>
	public sealed class NestedPackageStepViewModel : PackageStepViewModel
	{
		/// <summary>Shows the step of the package.</summary>
		public NestedPackageStepViewModel([NotNull] PackageViewModel package, [NotNull] NestedPackageStep step)
			: base(package, step)
		{
		}

		/// <summary>The step.</summary>
		[NotNull]
		public new NestedPackageStep Model => (NestedPackageStep)base.Model;

		/// <summary>The saved package that the step runs; null when none is chosen or it no longer exists.</summary>
		[CanBeNull]
		public PackageViewModel TargetPackage
		{
			get => PackageViewModel.Get(Model.PackageId);
			set
			{
				Model.PackageId = value?.Id;
				NotifyPropertyChanged(nameof(TargetPackage));
			}
		}
	}
}
