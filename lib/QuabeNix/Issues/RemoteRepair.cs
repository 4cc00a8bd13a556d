using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace QuabeNix.Issues
{
	/// <summary>
	/// Starts the maker's Remote Repair tool for a computer, where the tool is installed on this computer
	/// (its setup registers RemoteRepair.exe under the App Paths of Windows).
	/// </summary>
	public static class RemoteRepair
	{
		/// <summary>
		/// The tool's setup registers it under this file name in the App Paths of Windows. The same
		/// name is reported as the missing file.
		/// </summary>
		const string ToolFileName = "RemoteRepair.exe";

		/// <summary>Opens Remote Repair for the computer named by the error (its "Computer Name"), as the user running the program.</summary>
		public static void Open([NotNull] Error error)
		{
			Process.Start(NewStartInfo(Assert.NotNull(error.Data.GetValue("Computer Name"))));
		}

		/// <summary>Opens Remote Repair for the computer, running as the user (DOMAIN\user or user@domain) with the password.</summary>
		public static void Open([NotNull] string computerName, [NotNull] string userName, [CanBeNull] string password)
		{
			var startInfo = NewStartInfo(computerName);
			var parts = userName.Split('\\');
			startInfo.Domain = parts.Length == 2 ? parts[0] : null;
			startInfo.UserName = parts[parts.Length - 1];
			startInfo.PasswordInClearText = password;
			startInfo.LoadUserProfile = true;
			Process.Start(startInfo);
		}

		/// <summary>How to start the tool for the computer; throws a <see cref="FileNotFoundException"/> saying so when the tool isn't installed.</summary>
		[NotNull]
		static ProcessStartInfo NewStartInfo([NotNull] string computerName)
		{
			string path;
			// The default (unnamed) value of an App Paths key holds the tool's full path.
			using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\" + ToolFileName))
			{
				// A missing key, or a default value that isn't text, leaves the path null.
				path = key?.GetValue(null) as string;
			}
			if (path.IsEmpty() || !File.Exists(path))
			{
				throw new FileNotFoundException("Remote Repair isn't installed on this computer.", ToolFileName);
			}
			// The credentials set by Open only take effect with UseShellExecute false.
			var startInfo = new ProcessStartInfo(path) { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(path) };
			// ArgumentList quotes the name, so a name with spaces stays one argument.
			startInfo.ArgumentList.Add(computerName);
			return startInfo;
		}
	}
}
