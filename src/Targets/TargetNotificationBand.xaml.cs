/*
 * A band that lists pending target retrievals and lets each one be cancelled. Setting
 * Notifications moves the change subscription from the old list to the new one and starts a 200 ms
 * one-shot timer. HasNotifications becomes true only when that timer fires and the list is still
 * non-empty, while an emptied list stops the timer and clears the flag at once. The band therefore
 * appears after a short delay but hides without one.
 */
using System;
using System.Windows;
using System.Windows.Input;

using QuabeNix.Containers;

namespace QuabeNix.QuaneVik.Targets
{
	/// <summary>
	/// Interaction logic for TargetNotificationBand.xaml
	/// </summary>
	public partial class TargetNotificationBand
	{
		[NotNull]
		public static readonly DependencyProperty CancelingTextProperty = DependencyProperty.Register("CancelingText", typeof(String), typeof(TargetNotificationBand), new FrameworkPropertyMetadata("Canceling, please wait."));
		[NotNull]
		public static readonly DependencyProperty NotificationsProperty = DependencyProperty.Register("Notifications", typeof(WatchList<TargetRetrievalNotification>), typeof(TargetNotificationBand), new FrameworkPropertyMetadata(null, OnNotificationsChanged));

		/// <summary>
		/// Read-only to outside code: only the private setter holds the key, and
		/// HasNotificationsProperty exposes the public identifier.
		/// </summary>
		[NotNull]
		private static readonly DependencyPropertyKey _hasNotificationsProperty = DependencyProperty.RegisterReadOnly("HasNotifications", typeof(Boolean), typeof(TargetNotificationBand), new FrameworkPropertyMetadata(false));

		[NotNull]
		private readonly SafeDispatcherTimer _delayedLoading = new SafeDispatcherTimer();

		public TargetNotificationBand()
		{
			InitializeComponent();

			_delayedLoading.TickOnce = true;
			_delayedLoading.Interval = TimeSpan.FromMilliseconds(200);
			// Reads the current list at tick time, so a list emptied during the delay leaves
			// HasNotifications false.
			_delayedLoading.Tick.Published += ( sender, args ) => HasNotifications = Notifications.IsNotEmpty();
		}

		public String CancelingText
		{
			get { return (String)GetValue(CancelingTextProperty); }
			set { SetValue(CancelingTextProperty, value); }
		}

		public Boolean HasNotifications
		{
			get { return (Boolean)GetValue(HasNotificationsProperty); }
			private set { SetValue(_hasNotificationsProperty, value); }
		}

		public static DependencyProperty HasNotificationsProperty
		{
			get { return _hasNotificationsProperty.DependencyProperty; }
		}

		public WatchList<TargetRetrievalNotification> Notifications
		{
			get { return (WatchList<TargetRetrievalNotification>)GetValue(NotificationsProperty); }
			set { SetValue(NotificationsProperty, value); }
		}

		private void NotificationsChanged(Object sender, WatchListChangeEventArgs<TargetRetrievalNotification> e)
		{
			// Both checks run against the current list: a non-empty list schedules the delayed
			// show, and an empty one cancels it and hides the band immediately.
			if (Notifications.IsNotEmpty()) {
				_delayedLoading.Start();
			}
			if (Notifications.IsEmpty()) {
				_delayedLoading.Stop();
				HasNotifications = false;
			}
		}

		private static void OnNotificationsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var notificationBand = d as TargetNotificationBand;
			if (notificationBand == null) {
				return;
			}

			notificationBand._delayedLoading.Start();

			var notificationsWatchList = e.OldValue as WatchList<TargetRetrievalNotification>;
			if (notificationsWatchList != null) {
				// Unsubscribing the old list keeps its later changes from reaching this band after
				// it has been replaced.
				notificationsWatchList.Changed.Unsubscribe(notificationBand.NotificationsChanged);
			}

			notificationsWatchList = e.NewValue as WatchList<TargetRetrievalNotification>;
			if (notificationsWatchList != null) {
				notificationsWatchList.Changed.Subscribe(notificationBand.NotificationsChanged);
			}
		}

		private void This_CanExecute(Object sender, CanExecuteRoutedEventArgs e)
		{
			var notification = e.Parameter as TargetRetrievalNotification;

			// Once CancelAsync has been requested, CancellationPending is true, so the command
			// disables itself for that worker.
			e.CanExecute = notification != null && !notification.Worker.CancellationPending;
		}

		private void This_Executed(Object sender, ExecutedRoutedEventArgs e)
		{
			var notification = e.Parameter as TargetRetrievalNotification;
			if (notification == null) {
				return;
			}

			// This only requests cancellation; the worker's own code has to observe
			// CancellationPending and stop.
			notification.Worker.CancelAsync();
		}
	}
}
