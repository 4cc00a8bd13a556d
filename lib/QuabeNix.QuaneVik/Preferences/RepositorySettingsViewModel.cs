using System;
using System.IO;

namespace QuabeNix.QuaneVik.Preferences
{
	/// <summary>The repository page: the repository's folder, tested in the background for being there (<see cref="Error"/> when missing).</summary>
	public sealed class RepositorySettingsViewModel : SettingsViewModel
	{
		[NotNull]
		static readonly NotifyProperty<RepositorySettingsViewModel, bool> IsTestingProperty = new NotifyProperty<RepositorySettingsViewModel, bool>("IsTesting");

		[NotNull]
		static readonly NotifyProperty<RepositorySettingsViewModel, Error> ErrorProperty = new NotifyProperty<RepositorySettingsViewModel, Error>("Error", Error.Empty);

		[NotNull]
		readonly object _lock = new object();

		int _testNumber;

		RepositorySettingsViewModel()
		{
		}

		/// <summary>The repository settings.</summary>
		[NotNull]
		public static RepositorySettingsViewModel Current { get; } = new RepositorySettingsViewModel();

		/// <summary>The repository's folder as entered, e.g. \\server\share\Repository or %PUBLIC%\Repository.</summary>
		[NotNull]
		public string Path
		{
			get => GetSetting(RepositorySettings.PathSetting, string.Empty).AsString();
			set
			{
				SetSetting(RepositorySettings.PathSetting, value.AsString().Trim());
				NotifyPropertyChanged(nameof(ExpandedPath));
				NotifyPropertyChanged(nameof(ActualPath));
				StartTesting();
			}
		}

		/// <summary>The folder with environment variables replaced by their values.</summary>
		[NotNull]
		public string ExpandedPath => Environment.ExpandEnvironmentVariables(Path);

		/// <summary>The folder's full path, as the program uses it.</summary>
		[NotNull]
		public string ActualPath => ExpandedPath.IsEmpty() ? string.Empty : System.IO.Path.GetFullPath(ExpandedPath);

		/// <summary>Whether the folder is being tested.</summary>
		public bool IsTesting
		{
			get => GetValue(IsTestingProperty);
			private set => SetValue(IsTestingProperty, value);
		}

		/// <summary>Why the folder can't be used (it is missing), or <see cref="QuabeNix.Error.Empty"/>.</summary>
		[NotNull]
		public Error Error
		{
			get => GetValue(ErrorProperty);
			private set => SetValue(ErrorProperty, value);
		}

		/// <summary>Shows the kept folder again and tests it.</summary>
		public override void RejectChanges()
		{
			base.RejectChanges();
			StartTesting();
		}

		/// <summary>Tests in the background whether the folder is there; a later test replaces an earlier one.</summary>
		public void StartTesting()
		{
			var path = ExpandedPath;
			int number;
			lock (_lock)
			{
				number = ++_testNumber;
				IsTesting = true;
			}
			Threads.StartBackgroundThread(() =>
			{
				var error = path.IsEmpty() || Directory.Exists(path) ? Error.Empty : Error.Create(new DirectoryNotFoundException("The repository folder " + path + " is missing."));
				lock (_lock)
				{
					if (number == _testNumber)
					{
						Error = error;
						IsTesting = false;
					}
				}
			}, "Test Repository");
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			AppViewModel.Current.Loading.Subscribe(Current.RejectChanges);
		}
	}
}
