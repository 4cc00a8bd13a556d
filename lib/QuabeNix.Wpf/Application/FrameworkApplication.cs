using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Diagnostics;
using QuabeNix.Issues;

namespace QuabeNix.Application
{
	/// <summary>
	/// Base of the program's WPF application. Only one instance runs per user session: a second start hands its command line
	/// to the running one over a named pipe and asks its windows, by <see cref="SingleInstanceActivateMessage"/>, to come forward and read it.
	/// </summary>
	public class FrameworkApplication : System.Windows.Application
	{
		/// <summary>
		/// HWND_BROADCAST posts to every top-level window; ASFW_ANY lets any process set the
		/// foreground window.
		/// </summary>
		const int HWND_BROADCAST = 0xFFFF;
		const int ASFW_ANY = -1;

		/// <summary>The first parameter of <see cref="SingleInstanceActivateMessage"/>.</summary>
		public const int ActivateWParam = 52685;

		/// <summary>The second parameter of <see cref="SingleInstanceActivateMessage"/>.</summary>
		public const int ActivateLParam = 61423;

		[NotNull]
		static readonly object _lock = new object();

		[CanBeNull]
		static Mutex _instanceMutex;

		[CanBeNull]
		static string[] _commandLine;

		/// <summary>The window message the running instance gets when a second start handed it its command line.</summary>
		public static int SingleInstanceActivateMessage { get; } = RegisterWindowMessage("QuabeNix.SingleInstanceActivate." + AppInfo.Entry.ProductCode);

		/// <summary>The running application.</summary>
		[CanBeNull]
		public static new FrameworkApplication Current => System.Windows.Application.Current as FrameworkApplication;

		/// <summary>Whether the program runs under a debugger (work that would get in the way, such as starting the background service, is left out).</summary>
		public static bool IsDebug => Debugger.IsAttached;

		/// <summary>
		/// Makes the application; Help (F1, or a Help button) in any of its windows opens the documentation of the window's topic,
		/// ShowDiagnose of an error opens its <see cref="DiagnoseWindow"/>, and an error nobody handled is shown in the <see cref="ErrorWindow"/>.
		/// </summary>
		public FrameworkApplication()
		{
			CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(ApplicationCommands.Help,
				(sender, e) => Documentation.ShowHelp(e.OriginalSource as DependencyObject ?? (DependencyObject)sender)));
			CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GeneralCommands.ShowDiagnose,
				(sender, e) => DiagnoseWindow.Show((Error)e.Parameter), (sender, e) => e.CanExecute = e.Parameter is Error));
			DispatcherUnhandledException += (sender, e) =>
			{
				// Marked handled, so the application keeps running once the error is shown.
				e.Handled = true;
				ErrorWindow.Show(e.Exception);
			};
		}

		/// <summary>Closes every window but the main one; returns false when one of them stays open (its closing was cancelled).</summary>
		public bool CloseAllSecondaryWindows()
		{
			foreach (var window in Windows.Cast<Window>().Where(item => item != MainWindow).ToList())
			{
				window.Close();
			}
			// A window whose closing was cancelled stays in Windows. With no main window, none may
			// remain.
			return Windows.Count == (MainWindow == null ? 0 : 1);
		}

		/// <summary>Whether Windows is ending the user's session.</summary>
		public bool IsSessionEnding { get; private set; }

		/// <summary>
		/// Returns false when no other instance runs: this one then becomes the running instance. Else hands the arguments to the
		/// running instance, asks it to come forward and returns true: this start should end.
		/// </summary>
		public static bool ActivateSingleInstance([NotNull] string[] args)
		{
			// The mutex is kept in a static field so it stays held for the life of the process.
			// isFirst is false when another process of this session already holds the name.
			_instanceMutex = new Mutex(true, InstanceName, out var isFirst);
			if (isFirst)
			{
				// The listener starts before this start carries on as the running instance.
				Threads.StartBackgroundThread(ListenForInstances, "Single Instance");
				return false;
			}
			try
			{
				using (var pipe = new NamedPipeClientStream(".", InstanceName, PipeDirection.InOut))
				{
					// Waits up to 5000 ms for the running instance to accept.
					pipe.Connect(5000);
					var writer = new BinaryWriter(pipe);
					// Writes the count, then each length-prefixed string; ListenForInstances must
					// read them back in the same order.
					writer.Write(args.Length);
					foreach (var arg in args)
					{
						writer.Write(arg);
					}
					writer.Flush();
					// Waits for the one-byte reply, so the arguments are stored before the windows
					// are asked to read them.
					pipe.ReadByte();
				}
			}
			catch (Exception x) when (x is IOException || x is TimeoutException)
			{
				throw new SingleInstanceStartupException(AppInfo.Entry.ProductName + " is already running, but it doesn't answer.", x);
			}
			// Without this, Windows may refuse to let the running instance take the foreground.
			AllowSetForegroundWindow(ASFW_ANY);
			// Posted without waiting. Receivers tell this message apart by both parameters.
			PostMessage((IntPtr)HWND_BROADCAST, SingleInstanceActivateMessage, (IntPtr)ActivateWParam, (IntPtr)ActivateLParam);
			return true;
		}

		/// <summary>Takes the command line the latest second start handed over, or null when there is none.</summary>
		[CanBeNull]
		public static string[] GetSingleInstanceCommandLine()
		{
			lock (_lock)
			{
				// Taking and clearing under the lock means each command line is read once. A newer
				// one replaces an older one not yet taken.
				var commandLine = _commandLine;
				_commandLine = null;
				return commandLine;
			}
		}

		/// <inheritdoc />
		protected override void OnSessionEnding(SessionEndingCancelEventArgs e)
		{
			IsSessionEnding = true;
			base.OnSessionEnding(e);
		}

		/// <summary>
		/// The session id gives each user session its own instance, mutex and pipe.
		/// </summary>
		[NotNull]
		static string InstanceName => "QuabeNix." + AppInfo.Entry.ProductCode + "." + Process.GetCurrentProcess().SessionId;

		static void ListenForInstances()
		{
			while (true)
			{
				// At most one server instance, made afresh for each client, so clients are served
				// one at a time.
				using (var pipe = new NamedPipeServerStream(InstanceName, PipeDirection.InOut, 1))
				{
					try
					{
						pipe.WaitForConnection();
						var reader = new BinaryReader(pipe);
						var args = new string[reader.ReadInt32()];
						for (var index = 0; index < args.Length; index++)
						{
							args[index] = reader.ReadString();
						}
						lock (_lock)
						{
							_commandLine = args;
						}
						pipe.WriteByte(1);
						pipe.Flush();
					}
					catch (IOException x)
					{
						// A failed exchange is logged, and the loop opens a new pipe for the next
						// start.
						Log.Current.Warning(x);
					}
				}
			}
		}

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		static extern int RegisterWindowMessage(string name);

		[DllImport("user32.dll")]
		static extern bool PostMessage(IntPtr window, int message, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		static extern bool AllowSetForegroundWindow(int processId);
	}
}
