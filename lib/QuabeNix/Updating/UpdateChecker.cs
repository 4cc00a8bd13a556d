using System;
using System.IO;
using System.Xml.Linq;
using QuabeNix.Net;

namespace QuabeNix.Updating
{
	/// <summary>
	/// Reads the newest version of the program from the update server and compares it with the version running. The server's address
	/// is the "Server" setting of the product's Updates key (by default the stand-in file UpdateServer\newest-version.xml beside the program);
	/// its answer is an Update element with the newest Version and, when it offers one, the Download address of its installer.
	/// </summary>
	public sealed class UpdateChecker : NotifyObject
	{
		[NotNull]
		static readonly Lazy<UpdateChecker> _current = new Lazy<UpdateChecker>(FromSettings);

		[NotNull]
		static readonly NotifyProperty<UpdateChecker, bool> IsCheckingProperty = new NotifyProperty<UpdateChecker, bool>("IsChecking");

		[NotNull]
		static readonly NotifyProperty<UpdateChecker, Version> NewestVersionProperty = new NotifyProperty<UpdateChecker, Version>("NewestVersion");

		[NotNull]
		static readonly NotifyProperty<UpdateChecker, Uri> DownloadAddressProperty = new NotifyProperty<UpdateChecker, Uri>("DownloadAddress");

		[NotNull]
		static readonly NotifyProperty<UpdateChecker, string> ErrorProperty = new NotifyProperty<UpdateChecker, string>("Error");

		[NotNull]
		readonly Uri _serverAddress;

		/// <summary>Checks the running version against the update server at the address.</summary>
		public UpdateChecker([NotNull] Version currentVersion, [NotNull] Uri serverAddress)
		{
			CurrentVersion = Normalize(currentVersion);
			_serverAddress = serverAddress;
		}

		/// <summary>The program's update check, with the settings of the product.</summary>
		[NotNull]
		public static UpdateChecker Current => _current.Value;

		/// <summary>Whether the program checks for updates when it starts (the "Check Automatically" setting; yes unless set).</summary>
		public bool IsAutoCheckEnabled { get; private set; } = true;

		/// <summary>The version running.</summary>
		[NotNull]
		public Version CurrentVersion { get; }

		/// <summary>Whether a check is under way.</summary>
		public bool IsChecking
		{
			get => GetValue(IsCheckingProperty);
			private set => SetValue(IsCheckingProperty, value);
		}

		/// <summary>The newest version the server offers; null until a check succeeded.</summary>
		[CanBeNull]
		public Version NewestVersion
		{
			get => GetValue(NewestVersionProperty);
			private set => SetValue(NewestVersionProperty, value);
		}

		/// <summary>Whether the server offers a newer version than the one running.</summary>
		public bool IsUpdateAvailable => NewestVersion != null && NewestVersion > CurrentVersion;

		/// <summary>Where the server offers the newest version's installer; null when it offers none.</summary>
		[CanBeNull]
		public Uri DownloadAddress
		{
			get => GetValue(DownloadAddressProperty);
			private set => SetValue(DownloadAddressProperty, value);
		}

		/// <summary>Why the last check failed; null when it didn't.</summary>
		[CanBeNull]
		public string Error
		{
			get => GetValue(ErrorProperty);
			private set => SetValue(ErrorProperty, value);
		}

		/// <summary>Checks for updates on a background thread.</summary>
		public void Start()
		{
			// This is set before the thread starts, so watchers see the check at once. Check sets
			// it again for callers that run it directly.
			IsChecking = true;
			Threads.StartBackgroundThread(Check, "Update Check");
		}

		/// <summary>Reads the newest version and its download address from the update server; a failure is kept in <see cref="Error"/>.</summary>
		public void Check()
		{
			IsChecking = true;
			try
			{
				XElement update;
				using (var stream = Network.OpenRead(_serverAddress))
				{
					// The root element is taken as the Update element; its name isn't checked.
					update = XDocument.Load(stream).Root;
				}
				// A relative Download is resolved against the server address, e.g. "setup.exe"
				// beside newest-version.xml. An absolute address is used as it is.
				var download = Assert.NotNull(update).Attribute("Download")?.Value;
				DownloadAddress = download.IsEmpty() ? null : new Uri(_serverAddress, download);
				// A missing Version attribute makes Parse fail on the empty text, which ends up in
				// Error.
				NewestVersion = Normalize(Version.Parse(update.Attribute("Version")?.Value ?? string.Empty));
				Error = null;
			}
			catch (Exception x)
			{
				Error = "The update server couldn't be read: " + x.Message;
			}
			finally
			{
				IsChecking = false;
			}
			// IsUpdateAvailable is computed, so it is announced after every check, whether it
			// succeeded or failed.
			NotifyPropertyChanged(nameof(IsUpdateAvailable));
		}

		/// <summary>Downloads the installer the server offers into the folder and returns its file name.</summary>
		[NotNull]
		public string Download([NotNull] string folder)
		{
			var address = DownloadAddress ?? throw new InvalidOperationException("The update server offers no download of version " + NewestVersion + ".");
			// The file takes the last segment of the address's path. File.Create overwrites a file
			// of that name.
			var fileName = Path.Combine(folder, Path.GetFileName(address.LocalPath));
			using (var source = Network.OpenRead(address))
			using (var target = File.Create(fileName))
			{
				source.CopyTo(target);
			}
			return fileName;
		}

		/// <summary>The version with missing parts as 0, so that 1.0.0 and 1.0.0.0 are equal.</summary>
		[NotNull]
		static Version Normalize([NotNull] Version version)
		{
			// Parts a Version was built without are -1; they become 0, so 2.1 becomes 2.1.0.0.
			return new Version(version.Major, version.Minor, Math.Max(version.Build, 0), Math.Max(version.Revision, 0));
		}

		[NotNull]
		static UpdateChecker FromSettings()
		{
			var defaultAddress = Path.Combine(AppContext.BaseDirectory, "UpdateServer", "newest-version.xml");
			using (var settings = new RegistrySettings(true, AppInfo.Entry.AssemblyRegistryPath + @"\Updates"))
			{
				// The setting must be an absolute address or a full file path, or the Uri
				// constructor throws. A local path becomes a file address, which OpenRead opens
				// directly.
				return new UpdateChecker(AppInfo.Entry.Version, new Uri(settings.ReadString("Server", defaultAddress)))
				{
					IsAutoCheckEnabled = settings.ReadBoolean("Check Automatically", true)
				};
			}
		}
	}
}
