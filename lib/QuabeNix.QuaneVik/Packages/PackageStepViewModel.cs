using System;
using QuabeNix.QuaneVik.Packages.Steps;
using QuabeNix.Remote.Agent;

namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>The view model of a step of a package being shown or edited: its title, whether it runs, its options and its condition.</summary>
	public abstract class PackageStepViewModel : NotifyObject
	{
		/// <summary>Identifies <see cref="IsEnabled"/>.</summary>
		[NotNull]
		public static readonly NotifyProperty<PackageStepViewModel, bool> IsEnabledProperty = new NotifyProperty<PackageStepViewModel, bool>("IsEnabled", true);

		/// <summary>Shows the step of the package.</summary>
		protected PackageStepViewModel([NotNull] PackageViewModel package, [NotNull] PackageStep step)
		{
			Package = package;
			Model = step;
		}

		/// <summary>The package of the step.</summary>
		[NotNull]
		public PackageViewModel Package { get; }

		/// <summary>The step.</summary>
		[NotNull]
		public PackageStep Model { get; }

		/// <summary>The step's id; null until it is saved with its package.</summary>
		[CanBeNull]
		public PackageStepId Id => Model.Id;

		/// <summary>The step's title.</summary>
		[NotNull]
		public string Title
		{
			get => Model.Title;
			set
			{
				Model.Title = value;
				NotifyPropertyChanged(nameof(Title));
			}
		}

		/// <summary>Whether the step runs.</summary>
		public bool IsEnabled
		{
			get => Model.IsEnabled;
			set
			{
				Model.IsEnabled = value;
				NotifyPropertyChanged(IsEnabledProperty);
			}
		}

		/// <summary>Whether the deployment goes on when the step fails.</summary>
		public bool ContinueOnError
		{
			get => Model.ContinueOnError;
			set
			{
				Model.ContinueOnError = value;
				NotifyPropertyChanged(nameof(ContinueOnError));
			}
		}

		/// <summary>The account the step runs as; null for the package's.</summary>
		[CanBeNull]
		public RunAsUser? RunAs
		{
			get => Model.RunAs;
			set
			{
				Model.RunAs = value;
				NotifyPropertyChanged(nameof(RunAs));
			}
		}

		/// <summary>The versions of Windows the step runs on; null for every version.</summary>
		[CanBeNull]
		public OperatingSystemVersion? OperatingSystemVersion
		{
			get => Model.OperatingSystemVersion;
			set
			{
				Model.OperatingSystemVersion = value;
				NotifyPropertyChanged(nameof(OperatingSystemVersion));
			}
		}

		/// <summary>Creates the view model of the step's type for the step of the package.</summary>
		[NotNull]
		public static PackageStepViewModel Create([NotNull] PackageViewModel package, [NotNull] PackageStep step)
		{
			switch (step)
			{
				case InstallStep install:
					return new InstallStepViewModel(package, install);
				case CommandStep command:
					return new CommandStepViewModel(package, command);
				case FileCopyStep fileCopy:
					return new FileCopyStepViewModel(package, fileCopy);
				case RebootStep reboot:
					return new RebootStepViewModel(package, reboot);
				case SleepStep sleep:
					return new SleepStepViewModel(package, sleep);
				case MessageStep message:
					return new MessageStepViewModel(package, message);
				case LogoffStep logoff:
					return new LogoffStepViewModel(package, logoff);
				case NestedPackageStep nested:
					return new NestedPackageStepViewModel(package, nested);
				default:
					throw new ArgumentException("Unknown step type " + step.GetType().Name, nameof(step));
			}
		}
	}
}
