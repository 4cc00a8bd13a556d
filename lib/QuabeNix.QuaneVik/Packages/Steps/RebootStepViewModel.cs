namespace QuabeNix.QuaneVik.Packages.Steps
{
	/// <summary>The view model of a step that restarts the target.</summary>
	public sealed class RebootStepViewModel : PackageStepViewModel
	{
		/// <summary>Shows the step of the package.</summary>
		public RebootStepViewModel([NotNull] PackageViewModel package, [NotNull] RebootStep step)
			: base(package, step)
		{
		}

		/// <summary>The step.</summary>
		[NotNull]
		public new RebootStep Model => (RebootStep)base.Model;
	}
}
