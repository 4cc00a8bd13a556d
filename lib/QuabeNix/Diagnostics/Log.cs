using System;
using System.Globalization;
using System.IO;

namespace QuabeNix.Diagnostics
{
	/// <summary>The program's log: a text file under the local application data folder.</summary>
	public sealed class Log
	{
		[NotNull]
		readonly object _lock = new object();

		Log([NotNull] string fileName)
		{
			FileName = fileName;
		}

		/// <summary>The log of this program.</summary>
		[NotNull]
		public static Log Current { get; } = new Log(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
			"QuabeNix", AppInfo.Entry.ProductCode + ".log"));

		/// <summary>The file the log is written to.</summary>
		[NotNull]
		public string FileName { get; }

		/// <summary>Logs an exception that was handled and only matters when looking into a problem.</summary>
		public void Debug([NotNull] Exception exception)
		{
			Write("Debug", exception);
		}

		/// <summary>Logs an exception that was handled but may point at a problem.</summary>
		public void Warning([NotNull] Exception exception)
		{
			Write("Warning", exception);
		}

		/// <summary>Logs an exception that stopped something from being done.</summary>
		public void Error([NotNull] Exception exception)
		{
			Write("Error", exception);
		}

		void Write([NotNull] string level, [NotNull] Exception exception)
		{
			var entry = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} {1} [{2}] {3}{4}", DateTime.Now, level,
				Environment.CurrentManagedThreadId, exception, Environment.NewLine);
			System.Diagnostics.Debug.Write(entry);
			try
			{
				lock (_lock)
				{
					Directory.CreateDirectory(Assert.NotNull(Path.GetDirectoryName(FileName)));
					File.AppendAllText(FileName, entry);
				}
			}
			catch (IOException)
			{
				//	a log that can't be written must not stop the program
			}
			catch (UnauthorizedAccessException)
			{
				//	a log that can't be written must not stop the program
			}
		}
	}
}
