using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Automation.Peers;
using QuabeNix.Diagnostics;

namespace QuabeNix.QA
{
	/// <summary>
	/// Hooks the maker's QA add-in into the program when UI automation first looks at it: the add-in is loaded from its file
	/// beside the program only if that file is there, and is then told of each window that opens.
	/// </summary>
	public static class QAApplication
	{
		static bool _isInitialized;

		[CanBeNull]
		static IQAAddIn _addIn;

		/// <summary>Returns the automation peer that <paramref name="baseFactory"/> makes, loading the add-in from the file on the first call.</summary>
		[CanBeNull]
		public static AutomationPeer Initialize([NotNull] Func<AutomationPeer> baseFactory, [NotNull] string addInFileName)
		{
			var peer = baseFactory();
			if (!_isInitialized)
			{
				_isInitialized = true;
				var fileName = Path.Combine(AppContext.BaseDirectory, addInFileName);
				if (File.Exists(fileName))
				{
					try
					{
						_addIn = Assembly.LoadFrom(fileName).GetExportedTypes()
							.Where(type => !type.IsAbstract && typeof(IQAAddIn).IsAssignableFrom(type))
							.Select(type => type.Construct<IQAAddIn>())
							.FirstOrDefault();
					}
					catch (Exception x)
					{
						Log.Current.Warning(x);
					}
				}
			}
			return peer;
		}

		/// <summary>Tells the add-in, when one is loaded, that the window has opened.</summary>
		public static void WindowOpened([NotNull] Window window)
		{
			_addIn?.WindowOpened(window);
		}
	}
}
