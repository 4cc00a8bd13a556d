/*
 * Resolves host names for target computers on eight background threads that share one pending
 * list. Start queues a target, and Stop drops it only if no worker has taken it yet. Each worker
 * takes the alphabetically first name, posts a placeholder result to the UI dispatcher, does the
 * lookup, then posts the host name or the error. Dispose only clears the running flag, so workers
 * stop after their current lookup or pause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using QuabeNix.Diagnostics;
using QuabeNix.Net;

namespace QuabeNix.QuaneVik.Targets
{
	sealed class DnsLookup : IDisposable
	{
		const int ThreadCount = 8;
		readonly List<TargetComputerViewModel> _pending = new List<TargetComputerViewModel>();
		bool _isRunning = true;
		readonly List<Thread> _threads = new List<Thread>(ThreadCount);

		public DnsLookup()
		{
			while (_threads.Count < ThreadCount)
				_threads.Add(Threads.StartBackgroundThread(ProcessComputer, "DNS Lookup"));
		}

		public void Dispose()
		{
			_isRunning = false;
		}

		public bool IsDisposed
		{
			get { return !_isRunning; }
		}

		TargetComputerViewModel GetNextComputer()
		{
			lock (_pending)
			{
				// The order ignores case, so with pending names 'beta' and 'Alpha', 'Alpha' is
				// handed out first. An empty list gives null, which the worker loop treats as no
				// work.
				var result = _pending.OrderBy(item => item.Name.AsString().ToLower()).FirstOrDefault();
				_pending.Remove(result);
				return result;
			}
		}

		void ProcessComputer()
		{
			while (_isRunning)
			{
				try
				{
					while (_isRunning)
					{
						var target = GetNextComputer();
						if (target == null) break;

						App.Current.Dispatcher.BeginInvoke(new Action(() => target.DnsLookup = new DnsLookupViewModel(target)));

						try
						{
							if (target.Name.IsEmpty())
								throw new Exception("Target name is empty");

							var hostName = Network.LookupHostName(target.Name);
							if (hostName == null)
								throw new Exception("Computer not found in DNS");

							App.Current.Dispatcher.BeginInvoke(new Action(() => target.DnsLookup = new DnsLookupViewModel(target, hostName)));
						}
						catch (Exception ex)
						{
							// Only the NoData and HostNotFound socket errors are reworded as not
							// found; any other error is shown as it was thrown.
							if (ex is SocketException && (ex as SocketException).ErrorCode.IsOneOf((int)SocketError.NoData, (int)SocketError.HostNotFound))
								App.Current.Dispatcher.BeginInvoke(new Action(() => target.DnsLookup = new DnsLookupViewModel(target, new Exception("Computer not found in DNS"))));
							else
								App.Current.Dispatcher.BeginInvoke(new Action(() => target.DnsLookup = new DnsLookupViewModel(target, ex)));
						}

					}
				}
				catch (Exception ex)
				{
					Log.Current.Debug(ex);
				}

				// Once the list is drained or an error escapes, the worker waits 250 ms before
				// checking the list again.
				Thread.Sleep(TimeSpan.FromMilliseconds(250));
			}
		}

		public void Start(TargetComputerViewModel item)
		{
			lock (_pending)
				_pending.Add(item);
		}

		public void Stop(TargetComputerViewModel item)
		{
			lock (_pending)
				_pending.Remove(item);
		}
	}
}
