/*
 * Code-behind for the schedules page that passes selection to its inner List control and reacts to
 * schedule create and duplicate events. A static initializer hooks two ScheduleViewModel
 * publishers. Each handler looks up the main window's current page and moves the list selection to
 * the affected schedules only when that page is an AllSchedulesPage. Printing is off, and
 * reporting is delegated to List as the sole child provider.
 */
using System.Collections.Generic;
using System.Linq;
using QuabeNix;
using QuabeNix.General;
using QuabeNix.Output;
using QuabeNix.QuaneVik;

namespace QuabeNix.QuaneVik.Schedules
{
	/// <summary>
	/// Interaction logic for AllSchedulesPage.xaml
	/// </summary>
	[PageControl(typeof (AllSchedulesViewModel))]
	internal sealed partial class AllSchedulesPage:IReportSourceProvider
	{
		#region Constructor/Initializer

		/// <summary>
		/// Constructor.
		/// </summary>
		public AllSchedulesPage()
		{
			InitializeComponent();
		}

		#endregion

		#region Static properties

		/// <summary>
		/// Null whenever the main window shows another page, which lets the static handlers act
		/// only while this page is displayed.
		/// </summary>
		public static AllSchedulesPage CurrentMainWindowPage
		{
			get
			{
				return App.MainWindow.CurrentPage as AllSchedulesPage;
			}
		}

		#endregion

		#region Public properties

		public SelectedSchedulesCollection SelectedSchedules
		{
			get
			{
				return List.SelectedSchedules;
			}
		}

		#endregion

		#region Public methods

		public void GotoSchedule(ScheduleViewModel schedule)
		{
			// Selection is set on the list nested inside List, not on List itself.
			List.List.SelectedSchedule = schedule;
		}

		#endregion

		#region IPrintSourceProvider Members

		bool IPrintSourceProviderBase.CanPrint
		{
			get
			{
				// Together with the empty print sources, this keeps the page out of printing.
				return false;
			}
		}

		IEnumerable<IPrintSource> IPrintSourceProviderBase.PrintSources
		{
			get
			{
				return PrintableControl.EmptyPrintSources;
			}
		}

		#endregion

		#region IReportableList Members

		IEnumerable<IReportSourceProvider> IReportSourceProvider.ChildProviders
		{
			get
			{
				return new[] { List };
			}
		}

		#endregion

		#region Private static ViewModel event handlers

		/// <summary>
		/// Handles the event where the <see cref="BasicCommand.Executed"/> event is published for 
		/// <c>ScheduleViewModel.OnCreateScheduleFinished</c>.
		/// </summary>
		/// <param name="schedule">The schedule.</param>
		private static void OnCreateScheduleFinished_Published(ScheduleViewModel schedule)
		{
			// An event that arrives while another page is shown is ignored, not queued for later.
			var page = CurrentMainWindowPage;
			if (page != null)
			{
				page.List.List.GotoSchedules(new[] { schedule });
			}
		}

		/// <summary>
		/// Handles the event where the <see cref="BasicCommand.Executed"/> event is published for 
		/// <c>ScheduleViewModel.OnDuplicateSchedulesFinished</c>.
		/// </summary>
		/// <param name="schedules">The schedules.</param>
		private static void OnDuplicateSchedulesFinished_Published(IEnumerable<ScheduleViewModel> schedules)
		{
			var page = CurrentMainWindowPage;
			if (page != null)
			{
				// The sequence is turned into an array to match the array form used for a single
				// created schedule.
				page.List.List.GotoSchedules(schedules.ToArray());
			}
		}

		#endregion

		#region Private static methods

		/// <summary>
		/// Initializer for <c>ViewModel</c> events.
		/// </summary>
		[ViewModelEventInitializer]
		private static void ViewModelEventInitializer()
		{
			// The handlers are static, so they reach the displayed page through
			// CurrentMainWindowPage rather than holding an instance.
			ScheduleViewModel.CommandHandlers.OnDuplicateSchedulesFinished.Published += OnDuplicateSchedulesFinished_Published;
			ScheduleViewModel.CommandHandlers.OnCreateScheduleFinished.Published += OnCreateScheduleFinished_Published;
		}

		#endregion
	}
}
