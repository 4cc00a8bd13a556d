namespace QuabeNix.QuaneVik.Packages.Steps
{
	/// <summary>The view model of a step that waits.</summary>
	public sealed class SleepStepViewModel : PackageStepViewModel
	{
		/// <summary>Shows the step of the package.</summary>
		public SleepStepViewModel([NotNull] PackageViewModel package, [NotNull] SleepStep step)
			: base(package, step)
		{
		}

		/// <summary>The step.</summary>
		[NotNull]
		public new SleepStep Model => (SleepStep)base.Model;

		/// <summary>How long the step waits, in seconds.</summary>
		public int Seconds
		{
			get => Model.Seconds;
			set
			{
				Model.Seconds = value;
				NotifyPropertyChanged(nameof(Seconds));
			}
		}	}
}
