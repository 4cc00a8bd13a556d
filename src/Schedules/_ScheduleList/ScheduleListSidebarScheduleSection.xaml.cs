/*
 * Sidebar section that lists a schedule's triggers and keeps the list box selection in a watched
 * collection. Each selection change recomputes AreSelectedTriggersEnabled as a three-state
 * summary. When that property is set to true or false from outside, the value is pushed to every
 * selected trigger and the schedule view model accepts the changes. The _freezeEnabledChanged flag
 * keeps these two directions apart.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.ScheduleTriggers;

namespace QuabeNix.QuaneVik.Schedules
{
	/// <summary>
	/// Interaction logic for ScheduleListSidebarScheduleSection.xaml
	/// </summary>
	public partial class ScheduleListSidebarScheduleSection
	{
		#region AreSelectedTriggersEnabled Property Members

		[NotNull]
		public static readonly DependencyProperty AreSelectedTriggersEnabledProperty = DependencyProperty.Register("AreSelectedTriggersEnabled", typeof(bool?), typeof(ScheduleListSidebarScheduleSection), new FrameworkPropertyMetadata(null, OnAreSelectedTriggersEnabledChanged));

		private static void OnAreSelectedTriggersEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var isEnabled = e.NewValue as bool?;
			// Null means the selection is mixed, so there is nothing to apply.
			if (isEnabled == null) {
				return;
			}

			var sidebarSection = d as ScheduleListSidebarScheduleSection;
			// Skipped while SelectedTriggersChanged is recomputing; otherwise summarizing the
			// selection would rewrite every selected trigger.
			if (sidebarSection != null && !sidebarSection._freezeEnabledChanged) {
				sidebarSection.SelectedTriggers.ForEach(item => item.IsEnabled = isEnabled.Value);

				sidebarSection.SelectedViewModel.AcceptChanges();
			}
		}

		#endregion

		private readonly ScheduleTriggerViewModelCollection _selectedTriggers = new ScheduleTriggerViewModelCollection();
		private Boolean _freezeEnabledChanged;

		public ScheduleListSidebarScheduleSection()
		{
			InitializeComponent();

			// The list box writes its selection into this collection, and each change reaches
			// SelectedTriggersChanged.
			_selectedTriggers.Changed.Subscribe(SelectedTriggersChanged);

			_listBox.SelectedObjects = _selectedTriggers;
		}

		public ScheduleTriggerViewModelCollection SelectedTriggers { get { return _selectedTriggers; } }

		private ScheduleViewModel SelectedViewModel
		{
			get { return DataContext as ScheduleViewModel; }
		}

		/// <summary>
		/// True when all triggers are enabled
		/// False when all triggers are disabled
		/// Null when triggers have mixed enabled/disabled
		/// </summary>
		public Boolean? AreSelectedTriggersEnabled
		{
			get { return (Boolean?)GetValue(AreSelectedTriggersEnabledProperty); }
			set { SetValue(AreSelectedTriggersEnabledProperty, value); }
		}

		private void SelectedTriggersChanged(Object sender, WatchListChangeEventArgs<ScheduleTriggerViewModel> watchListChangeEventArgs)
		{
			try {
				_freezeEnabledChanged = true;
				// An empty selection passes this All check and so yields true; one enabled and one
				// disabled trigger fail both checks and yield null.
				if (SelectedTriggers.All(item => item.IsEnabled)) {
					AreSelectedTriggersEnabled = true;
				}
				else if (SelectedTriggers.All(item => !item.IsEnabled)) {
					AreSelectedTriggersEnabled = false;
				}
				else {
					AreSelectedTriggersEnabled = null;
				}
			}
			finally {
				_freezeEnabledChanged = false;
			}
		}

		private void ListItemDoubleClicked(Object sender, MouseButtonEventArgs e)
		{
			// Queued on the dispatcher instead of running inside the mouse handler; it passes the
			// schedule and the first selected trigger, or null when nothing is selected.
			Dispatcher.BeginInvoke(new Action(() => ScheduleViewModel.CommandHandlers.OnOpenForEdit.OnPublished(new ScheduleViewModel.OpenScheduleEventArgs(SelectedViewModel, _selectedTriggers.FirstOrDefault()))));
		}
	}
}
