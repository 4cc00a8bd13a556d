using System.Linq;
using QuabeNix.Containers;

namespace QuabeNix.QuaneVik.Packages.Steps
{
	/// <summary>The view model of a step that runs an installer, with the details of the additional files it copies.</summary>
	public sealed class InstallStepViewModel : PackageStepViewModel, IAdditionalFiles
	{
		[NotNull]
		readonly ViewModelList<InstallFileDetailsViewModel> _additionalFilesDetails = new ViewModelList<InstallFileDetailsViewModel>();

		/// <summary>Shows the step of the package.</summary>
		public InstallStepViewModel([NotNull] PackageViewModel package, [NotNull] InstallStep step)
			: base(package, step)
		{
			UpdateAdditionalFilesDetails();
		}

		/// <summary>The step.</summary>
		[NotNull]
		public new InstallStep Model => (InstallStep)base.Model;

		/// <summary>The installer or script to run; may start with the repository variable.</summary>
		[NotNull]
		public string FileName
		{
			get => Model.FileName;
			set
			{
				Model.FileName = value;
				NotifyPropertyChanged(nameof(FileName));
				NotifyPropertyChanged(nameof(ExpandedFileName));
			}
		}

		/// <summary>The install file's name with its variables replaced.</summary>
		[NotNull]
		public string ExpandedFileName => RepositorySettings.Current.ExpandVariable(FileName);

		/// <summary>The parameters given to the install file.</summary>
		[NotNull]
		public string Parameters
		{
			get => Model.Parameters;
			set
			{
				Model.Parameters = value;
				NotifyPropertyChanged(nameof(Parameters));
			}
		}

		/// <summary>Whether the install file's whole folder is copied, instead of the additional files.</summary>
		public bool IncludeEntireDirectory
		{
			get => Model.IncludeEntireDirectory;
			set
			{
				Model.IncludeEntireDirectory = value;
				NotifyPropertyChanged(nameof(IncludeEntireDirectory));
				UpdateAdditionalFilesDetails();
			}
		}

		/// <summary>The additional files copied with the install file, one a line.</summary>
		[NotNull]
		public string Files
		{
			get => Model.Files;
			set
			{
				Model.Files = value;
				NotifyPropertyChanged(nameof(Files));
				UpdateAdditionalFilesDetails();
			}
		}

		/// <summary>The exit codes that mean success, separated by commas.</summary>
		[NotNull]
		public string SuccessCodes
		{
			get => Model.SuccessCodes;
			set
			{
				Model.SuccessCodes = value;
				NotifyPropertyChanged(nameof(SuccessCodes));
			}
		}

		/// <summary>The details of the additional files copied: one per line of <see cref="Files"/>, none when the whole folder is copied.</summary>
		public WatchListView<InstallFileDetailsViewModel> AdditionalFilesDetails => _additionalFilesDetails.View;

		void UpdateAdditionalFilesDetails()
		{
			var files = IncludeEntireDirectory ? new string[0] : Files.SplitLines().Select(item => item.Trim()).Where(item => item.IsNotEmpty()).ToArray();
			_additionalFilesDetails.ResetWith(files.Select(item => new InstallFileDetailsViewModel(item)));
		}
	}
}
