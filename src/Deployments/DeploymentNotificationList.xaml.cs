using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.QuaneVik.Targets;

namespace QuabeNix.QuaneVik.Deployments
{
    /// <summary>
    ///   Interaction logic for DeploymentNotificationList.xaml
    /// </summary>
    public partial class DeploymentNotificationList : AAUserControl
    {
        /// <summary>
        /// Registered read-only: only this class can set the list, through the key. The public
        /// NotificationsProperty exposes the property for binding.
        /// </summary>
        [NotNull]
        private static readonly DependencyPropertyKey _notificationsProperty =
            DependencyProperty.RegisterReadOnly("Notifications", typeof(WatchList<TargetRetrievalNotification>), typeof(DeploymentNotificationList), new FrameworkPropertyMetadata(null));

        public DeploymentNotificationList()
        {
            // Set before InitializeComponent so bindings in the markup find the list already
            // present.
            Notifications = new WatchList<TargetRetrievalNotification>();

            InitializeComponent();

            Deployment.DeploymentCreating.Subscribe(OnCreatingDeployment);
            Deployment.DeploymentCreated.Subscribe(OnDeploymentCreated);
        }

        public WatchList<TargetRetrievalNotification> Notifications
        {
            get { return (WatchList<TargetRetrievalNotification>)GetValue(NotificationsProperty); }
            private set { SetValue(_notificationsProperty, value); }
        }

        public static DependencyProperty NotificationsProperty
        {
            get { return _notificationsProperty.DependencyProperty; }
        }

        private void OnCreatingDeployment(object sender, DeploymentCreatingEventArgs e)
        {
            // Only senders that are BackgroundWorkers are tracked, because the worker identifies
            // the notification when it is later removed.
            var worker = sender as BackgroundWorker;
            if (worker == null) return;

            Dispatcher.BeginInvoke(new Action(() =>
            {
                Notifications.Add(new TargetRetrievalNotification(worker, e.StatusTitle, e.Status));
            }));
        }

        private void OnDeploymentCreated(object sender, DeploymentCreatedEventArgs deploymentCreatedEventArgs)
        {
            var worker = sender as BackgroundWorker;
            if (worker == null) return;

            // Removes every notification for this worker. It runs through the same dispatcher
            // queue as the add, so at equal priority the add is processed first.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                Notifications.RemoveWhere(notification => notification.Worker == worker);
            }));
        }
    }
}
