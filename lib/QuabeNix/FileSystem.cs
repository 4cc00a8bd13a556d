using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace QuabeNix
{
	/// <summary>File and path helpers that do not throw on a bad path.</summary>
	public static class FileSystem
	{
		/// <summary>Returns the path's extension (with its dot), or an empty string when the path is not valid.</summary>
		[NotNull]
		public static string TryGetExtension([CanBeNull] this string path)
		{
			return Try(() => Path.GetExtension(path)).AsString();
		}

		/// <summary>Returns the path's file name, or an empty string when the path is not valid.</summary>
		[NotNull]
		public static string TryGetFileName([CanBeNull] this string path)
		{
			return Try(() => Path.GetFileName(path)).AsString();
		}

		/// <summary>Returns the path's directory, or an empty string when the path is not valid.</summary>
		[NotNull]
		public static string TryGetDirectoryName([CanBeNull] this string path)
		{
			return Try(() => Path.GetDirectoryName(path)).AsString();
		}

		/// <summary>Tells whether the directory exists; a bad path or a denied access reads as false.</summary>
		public static bool SafeDirectoryExists([CanBeNull] this string path)
		{
			return path.IsNotEmpty() && Try(() => Directory.Exists(path));
		}

		/// <summary>Deletes the file; returns false when it could not be deleted.</summary>
		public static bool TryDeleteFile([CanBeNull] string path)
		{
			return path.IsNotEmpty() && Try(() =>
			{
				File.Delete(path);
				return true;
			});
		}

		/// <summary>Creates the directory and every missing parent.</summary>
		public static void CreateFullPath([NotNull] string path)
		{
			Directory.CreateDirectory(path);
		}

		/// <summary>Returns the text with every character that a file name cannot hold replaced by '_'.</summary>
		[NotNull]
		public static string MakeSafeFileName([NotNull] this string name)
		{
			var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
			return new string(name.Select(c => Array.IndexOf(invalid, c) >= 0 ? '_' : c).ToArray());
		}

		/// <summary>
		/// Returns the network (UNC) form of a path on Windows: a mapped network drive becomes its share and,
		/// when <paramref name="convertLocalDrives"/> is set, a local fixed drive becomes this computer's admin share (\\computer\C$\...).
		/// Any other path is returned as it is.
		/// </summary>
		[CanBeNull]
		public static string PathToUnc([CanBeNull] string path, bool convertLocalDrives = true)
		{
			if (path.IsEmpty() || !OperatingSystem.IsWindows() || path.StartsWith(@"\\", StringComparison.Ordinal))
			{
				return path;
			}
			var root = Try(() => Path.GetPathRoot(path)).AsString();
			if (root.Length < 2 || root[1] != ':')
			{
				return path;
			}
			var drive = root.Substring(0, 2);
			var rest = path.Substring(root.Length).TrimStart('\\');
			var remoteName = new StringBuilder(1024);
			var length = remoteName.Capacity;
			if (WNetGetConnection(drive, remoteName, ref length) == 0)
			{
				return Path.Combine(remoteName.ToString(), rest);
			}
			if (convertLocalDrives && new DriveInfo(drive).DriveType == DriveType.Fixed)
			{
				return @"\\" + Environment.MachineName + @"\" + drive[0] + @"$\" + rest;
			}
			return path;
		}

		static T Try<T>(Func<T> read)
		{
			try
			{
				return read();
			}
			catch (Exception x) when (x is ArgumentException || x is IOException || x is UnauthorizedAccessException || x is NotSupportedException)
			{
				return default;
			}
		}

		[DllImport("mpr.dll", CharSet = CharSet.Unicode)]
		static extern int WNetGetConnection(string localName, StringBuilder remoteName, ref int length);
	}
}
