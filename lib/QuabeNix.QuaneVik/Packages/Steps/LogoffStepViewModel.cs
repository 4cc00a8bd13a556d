namespace QuabeNix.QuaneVik.Packages.Steps
{
	/// <summary>The view model of a step that logs the user off.</summary>
	public sealed class LogoffStepViewModel : PackageStepViewModel
	{
		/// <summary>Shows the step of the package.</summary>
		public LogoffStepViewModel([NotNull] PackageViewModel package, [NotNull] LogoffStep step)
			: base(package, step)
		{
		}

		/// <summary>The step.</summary>
		[NotNull]
		public new LogoffStep Model => (LogoffStep)base.Model;
	}
}
