using QuaneVik.Remote;

namespace QuabeNix.QuaneVik.Packages.Steps
{
	/// <summary>The view model of a step that copies a file or folder to the target.</summary>
	public sealed class FileCopyStepViewModel : PackageStepViewModel
	{
		/// <summary>Shows the step of the package.</summary>
		public FileCopyStepViewModel([NotNull] PackageViewModel package, [NotNull] FileCopyStep step)
			: base(package, step)
		{
		}

		/// <summary>The step.</summary>
		[NotNull]
		public new FileCopyStep Model => (FileCopyStep)base.Model;

		/// <summary>Whether one file or a folder is copied.</summary>
		public FileCopyStepMode Mode
		{
			get => Model.Mode;
			set
			{
				Model.Mode = value;
				NotifyPropertyChanged(nameof(Mode));
			}
		}

		/// <summary>The file or folder copied.</summary>
		[NotNull]
		public string Source
		{
			get => Model.Source;
			set
			{
				Model.Source = value;
				NotifyPropertyChanged(nameof(Source));
			}
		}

		/// <summary>The folder on the target that the files are copied to.</summary>
		[NotNull]
		public string Target
		{
			get => Model.Target;
			set
			{
				Model.Target = value;
				NotifyPropertyChanged(nameof(Target));
			}
		}

		/// <summary>The names of the files of the folder that are copied.</summary>
		[NotNull]
		public string Filter
		{
			get => Model.Filter;
			set
			{
				Model.Filter = value;
				NotifyPropertyChanged(nameof(Filter));
			}
		}	}
}
