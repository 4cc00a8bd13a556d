namespace QuabeNix.QuaneVik.Packages.Steps
{
	/// <summary>The view model of a step that runs a command line.</summary>
	public sealed class CommandStepViewModel : PackageStepViewModel
	{
		/// <summary>Shows the step of the package.</summary>
		public CommandStepViewModel([NotNull] PackageViewModel package, [NotNull] CommandStep step)
			: base(package, step)
		{
		}

		/// <summary>The step.</summary>
		[NotNull]
		public new CommandStep Model => (CommandStep)base.Model;

		/// <summary>The command line run on the target.</summary>
		[NotNull]
		public string Command
		{
			get => Model.Command;
			set
			{
				Model.Command = value;
				NotifyPropertyChanged(nameof(Command));
			}
		}	}
}
