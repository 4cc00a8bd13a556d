/*
 * A WPF control that lists a package's schedules and offers the selected ones for printing as a
 * report. It builds one print source from the current selection on demand, caches it, and disposes
 * it whenever the selection changes, so the next request rebuilds it. While visible it selects
 * schedules produced by a clipboard paste, and it scrolls to schedules attached to the package
 * held in its data context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using QuabeNix.Output;
using QuabeNix.QuaneVik.Reports;
using QuabeNix.QuaneVik.Schedules;
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>
	/// Interaction logic for PackagePageScheduleList.xaml
	/// </summary>
	internal sealed partial class PackagePageScheduleList : AAUserControl, IReportSourceProvider
	{
		[NotNull]
		public static readonly DependencyProperty PackageProperty =
			DependencyProperty.Register("Package", typeof( PackageViewModel ), typeof( PackagePageScheduleList ),
				new FrameworkPropertyMetadata( null ) );

		/// <summary>
		/// Holds at most one print source, added only when empty; the lock covers the
		/// selection-change handler and the PrintSources getter.
		/// </summary>
		private readonly Collection< ScheduleReportSourceViewModel > _printSource = new Collection<ScheduleReportSourceViewModel>();
		private readonly object _printSourceLock = new object();

		public PackagePageScheduleList()
		{
			InitializeComponent();

			// Disposing and clearing here makes the next PrintSources call build a report from the
			// new selection.
			SelectedSchedules.Changed.Subscribe( ( sender, args ) =>
			{
				lock(_printSourceLock)
				{
					_printSource.ForEach( ps => ps.Dispose() );
					_printSource.Clear();
				}
			} );
		}

		public IEnumerable< ScheduleViewModel > AllSchedules
		{
			// OfType skips any list item that is not a ScheduleViewModel.
			get { return List.ItemsSource.OfType<ScheduleViewModel>(); }
		}

		public PackageViewModel Package
		{
			get { return (PackageViewModel)GetValue( PackageProperty ); }
			set { SetValue( PackageProperty, value ); }
		}

		internal ScheduleViewModel SelectedSchedule {
			get { return List.CurrentItem as ScheduleViewModel; }
			set
			{
				List.SelectedItem = value;
				// The focused row is set with the selection so that focus follows the chosen
				// schedule.
				List.View.FocusedRowHandle = List.GetRowHandleByRowObject( value );
			} }

		public SelectedSchedulesCollection SelectedSchedules
		{
			get { return List.SelectedSchedules; }
		}

		bool IPrintSourceProviderBase.CanPrint
		{
			get
			{
				// Printing is allowed only when at least one schedule is selected.
				return SelectedSchedules.Select( item => item.Model ).IsNotEmpty();
			}
		}

		IEnumerable< IPrintSource > IPrintSourceProviderBase.PrintSources
		{
			get
			{
				lock(_printSourceLock)
				{
					if( _printSource.IsEmpty() ) _printSource.Add( CreatePrintSource() );
					return _printSource;
				}
			}
		}

		IEnumerable< IReportSourceProvider > IReportSourceProvider.ChildProviders
		{
			get { return new List< IReportSourceProvider >(); }
		}

		private ScheduleReportSourceViewModel CreatePrintSource()
		{
			// The report and its model list are both taken from the selection as it stands when
			// this is called.
			return new ScheduleReportSourceViewModel( new ScheduleReportSource( this,
				new SchedulesXtraReport( SelectedSchedules ), SelectedSchedules.Select( item => item.Model ) )
			);
		}

		private void PackagePageScheduleList_OnIsVisibleChanged( object sender, DependencyPropertyChangedEventArgs e )
		{
			// The paste handler is attached only while the control is visible and detached when it
			// is hidden.
			if( IsVisible ) ScheduleViewModel.CommandHandlers.PasteFromClipboardFinished.Published += PasteFromClipboardFinished_Published;
			else ScheduleViewModel.CommandHandlers.PasteFromClipboardFinished.Published -= PasteFromClipboardFinished_Published;
		}

		private void OnAttachSchedulesFinishedOnPublished( IEnumerable< ScheduleViewModel > schedules )
		{
			List.GotoSchedules( schedules.ToArray() );
		}

		private void PackagePageScheduleList_OnDataContextChanged( object sender, DependencyPropertyChangedEventArgs e )
		{
			// Both values are cast directly, so a data context that is not a PackageViewModel or
			// null throws here.
			var oldValue = (PackageViewModel)e.OldValue;
			if( oldValue != null ) oldValue.OnAttachSchedulesFinished.Unsubscribe( OnAttachSchedulesFinishedOnPublished );
			
			var newValue = (PackageViewModel)e.NewValue;
			if( newValue != null ) newValue.OnAttachSchedulesFinished.Subscribe( OnAttachSchedulesFinishedOnPublished );
		}

		private void PasteFromClipboardFinished_Published( IEnumerable< ScheduleViewModel > schedules )
		{
			// Materialized because the schedules are read twice; First throws on an empty
			// sequence.
			schedules = schedules.AsList();
			List.SelectedItems.Clear();
			List.SelectedItems.AddItems( schedules );
			List.View.FocusedRowHandle = List.GetRowHandleByRowObject( schedules.First() );
		}

		public void ShowSchedule( ScheduleViewModel schedule )
		{
			// Unlike the SelectedSchedule setter, this does not move the focused row.
			List.SelectedItem = schedule;
		}
	}
}
