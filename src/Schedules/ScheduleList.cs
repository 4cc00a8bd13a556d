/*
 * Schedule grid with multi-row selection mirrored into SelectedSchedules. From that selection it
 * derives the output title, a tri-state enabled summary, the AddSchedule command and the target of
 * Open. It registers with the output manager to export schedules as an XML schedule definition,
 * and it handles copy by writing the selected schedules to the data object. Selection changes hook
 * PropertyChanged on newly selected schedules and unhook removed ones, so a change to IsEnabled on
 * any selected schedule refreshes the summary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Commands;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.Data;
using QuabeNix.DevEx;
using QuabeNix.Output;

namespace QuabeNix.QuaneVik.Schedules {
	public class ScheduleList : TableGrid {
		[NotNull]
		private static readonly DependencyPropertyKey _addScheduleProperty =
			DependencyProperty.RegisterReadOnly("AddSchedule",
			                                    typeof(ICommand),
			                                    typeof(ScheduleList),
			                                    new FrameworkPropertyMetadata(null));

		/// <summary>
		/// True when every selected schedule is enabled. False when none is or nothing is selected.
		/// Null for a mix.
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty SelectedSchedulesEnabledProperty =
			DependencyProperty.Register("SelectedSchedulesEnabled",
			                            typeof(bool?),
			                            typeof(ScheduleList),
			                            new FrameworkPropertyMetadata(null));

		private static readonly DialogFileType _scheduleDefinitionFileType = new DialogFileType("Schedule Definition", "xml");

		private readonly SelectedSchedulesCollection _selectedSchedules = new SelectedSchedulesCollection();

		public ScheduleList() {
			SelectionMode = DevExpress.Xpf.Grid.MultiSelectMode.Row;
			SelectedObjects = SelectedSchedules;

			CopyToDataObject += This_CopyToDataObject;

			SelectedSchedules.Changed.Published += This_SelectionChanged;
			CommandBindings.Add(new AACommandBinding(ApplicationCommands.Open, OpenCommandExecuted, OpenCommandCanExecute));

			OutputManager.AddGetExportFileTypesHandler(this, GetExportFileTypes);
			OutputManager.AddExportFileHandler(this, ExportFile);

			// Once loaded, the view is marked exportable, and the title and enabled summary get
			// their first values.
			Loaded += (sender, args) => {
				          OutputManager.SetIsExportable(View, true);
				          IsSelectedSchedulesEnabledChanged();
			          };
		}

		public ICommand? AddSchedule {
			get { return (ICommand)GetValue(AddScheduleProperty); }
			private set { SetValue(_addScheduleProperty, value); }
		}

		public static DependencyProperty AddScheduleProperty {
			get { return _addScheduleProperty.DependencyProperty; }
		}

		public ScheduleViewModel? SelectedSchedule {
			get { return GetFocusedRow() as ScheduleViewModel; }
			set { View.SelectOneRow(value); }
		}

		public SelectedSchedulesCollection SelectedSchedules {
			get { return _selectedSchedules; }
		}

		public bool? SelectedSchedulesEnabled {
			get { return (bool?)GetValue(SelectedSchedulesEnabledProperty); }
			set { SetValue(SelectedSchedulesEnabledProperty, value); }
		}

		private void ChildPropertyChanged(object? sender, PropertyChangedEventArgs e) {
			if (e.HasProperty(ScheduleViewModel.IsEnabledProperty.Name)) {
				IsSelectedSchedulesEnabledChanged();
			}
		}

		/// <summary>
		/// Acts only for the schedule-definition file type. With nothing selected, every item in
		/// ItemsSource is exported. Failures are shown as a warning and not rethrown.
		/// </summary>
		private void ExportFile(object? sender, ExportFileEventArgs e) {
			try {
				if (e.FileType == _scheduleDefinitionFileType) {
					Prompt.ShowWaitPointer();
					IEnumerable<ScheduleViewModel> schedules = SelectedSchedules.IsEmpty() ? (IEnumerable<ScheduleViewModel>)ItemsSource : SelectedSchedules;
					var doc = Exporter.Export(AppInfo.Executing, schedules);
					doc.Save(e.FileName);
				}
			}
			catch (Exception ex) {
				Prompt.Warning(ex);
			}
		}

		private void GetExportFileTypes(object? sender, GetExportFileTypesEventArgs e) {
			e.FileTypes.Add(_scheduleDefinitionFileType);
			e.Handled = true;
		}

		public void GotoSchedules(params ScheduleViewModel[] schedules) {
			UnselectAll();
			SelectedItems.AddItems(schedules);

			// Focuses the lowest selected row handle: for handles 7 and 3, focus moves to 3. If
			// none of the given schedules ended up selected, the current focus stays.
			View.FocusedRowHandle = GetSelectedRowHandles().DefaultIfEmpty(View.FocusedRowHandle).Min();
		}

		private void IsSelectedSchedulesEnabledChanged() {
			if (SelectedSchedules.Count == 1) {
				// An unnamed schedule is titled by its Id, e.g. "Schedule-12".
				if (SelectedSchedules.First.Name.IsEmpty()) {
					OutputManager.SetTitle(this, "Schedule-{0}".FormatWith(SelectedSchedules.First.Id));
				}
				else {
					OutputManager.SetTitle(this, SelectedSchedules.First.Name);
				}
			}
			else {
				OutputManager.SetTitle(this, "Schedules");
			}

			var enabled = SelectedSchedules.Select(item => item.IsEnabled).ToList();

			// Checked before the All tests because All over an empty list is true, which would
			// report an empty selection as enabled.
			if (SelectedSchedules == null || SelectedSchedules.Count == 0) {
				SelectedSchedulesEnabled = false;
			}
			else if (enabled.All(item => item)) {
				SelectedSchedulesEnabled = true;
			}
			else if (enabled.All(item => !item)) {
				SelectedSchedulesEnabled = false;
			}
			else {
				SelectedSchedulesEnabled = null;
			}
		}

		private void OpenCommandCanExecute(object sender, CanExecuteRoutedEventArgs e) {
			// Marked handled in every case. When there is no Single schedule, CanExecute keeps its
			// default of false.
			e.Handled = true;

			if (SelectedSchedules.Single != null) {
				e.CanExecute = SelectedSchedules.Single.Commands.OpenForEdit.CanExecute();
			}
		}

		private void OpenCommandExecuted(object sender, ExecutedRoutedEventArgs e) {
			if (SelectedSchedules.Single != null) {
				SelectedSchedules.Single.Commands.OpenForEdit.Execute();
			}
		}

		private void This_CopyToDataObject(object sender, CopyToDataObjectArgs e) {
			try {
				Prompt.ShowWaitPointer();

				ScheduleViewModel.CopySchedulesToDataObject(e.DataObject, SelectedSchedules);
			}
			catch (Exception ex) {
				Prompt.Warning(ex);
			}
		}

		private void This_SelectionChanged(object sender, WatchListChangeEventArgs<ScheduleViewModel> e) {
			// The add command is offered only for a single selection and cleared otherwise.
			AddSchedule = SelectedSchedules.Single == null ? null : SelectedSchedules.Single.Commands.AddSchedule;

			// In design mode only AddSchedule is updated, and no property handlers are hooked.
			if (this.GetIsDesignMode()) {
				return;
			}

			if (e.HasOldItem) {
				e.OldItem.PropertyChanged.Unsubscribe(ChildPropertyChanged);
			}

			if (e.HasNewItem) {
				e.NewItem.PropertyChanged.Subscribe(ChildPropertyChanged);
			}

			IsSelectedSchedulesEnabledChanged();
		}
	}
}
