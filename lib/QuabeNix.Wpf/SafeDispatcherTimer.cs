using System;
using System.Windows.Threading;
using QuabeNix.Diagnostics;

namespace QuabeNix
{
	/// <summary>A timer on the UI thread whose tick handlers can't break the program: an exception they throw is logged.</summary>
	public sealed class SafeDispatcherTimer
	{
		[NotNull]
		readonly DispatcherTimer _timer = new DispatcherTimer();

		[NotNull]
		readonly NotifyEventPublisher<EventArgs> _tick = new NotifyEventPublisher<EventArgs>();

		/// <summary>Makes a stopped timer.</summary>
		public SafeDispatcherTimer()
		{
			_timer.Tick += OnTick;
		}

		/// <summary>Published every interval while the timer runs.</summary>
		[NotNull]
		public NotifyEventSubscriber<EventArgs> Tick => _tick.Subscriber;

		/// <summary>The time between ticks, and before the first.</summary>
		public TimeSpan Interval
		{
			get => _timer.Interval;
			set => _timer.Interval = value;
		}

		/// <summary>Whether the timer stops after one tick (e.g. to run something once things have settled).</summary>
		public bool TickOnce { get; set; }

		/// <summary>Starts the timer, or starts its interval over when it runs.</summary>
		public void Start()
		{
			_timer.Stop();
			_timer.Start();
		}

		/// <summary>Stops the timer.</summary>
		public void Stop()
		{
			_timer.Stop();
		}

		void OnTick(object sender, EventArgs e)
		{
			if (TickOnce)
			{
				_timer.Stop();
			}
			try
			{
				_tick.Publish(this, e);
			}
			catch (Exception x)
			{
				Log.Current.Error(x);
			}
		}
	}
}
