using System;
using System.Threading;
using QuabeNix.Diagnostics;

namespace QuabeNix
{
	/// <summary>Starts work on threads of its own.</summary>
	public static class Threads
	{
		/// <summary>Starts the action on a new background thread of the given name; an exception it throws is logged.</summary>
		[NotNull]
		public static Thread StartBackgroundThread([NotNull] Action action, [NotNull] string name)
		{
			var thread = new Thread(() =>
			{
				try
				{
					action();
				}
				catch (Exception x)
				{
					Log.Current.Error(x);
				}
			})
			{
				IsBackground = true,
				Name = name
			};
			thread.Start();
			return thread;
		}
	}
}
