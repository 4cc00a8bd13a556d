using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using DevExpress.Xpf.Core;

using QuabeNix.Application;
using QuabeNix.Commands;
using QuabeNix.Controls;
using QuabeNix.Diagnostics;
using QuabeNix.QuaneVik.Targets;


namespace QuabeNix.QuaneVik.Schedules
{
    [UsedImplicitly]
    sealed partial class ScheduleWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScheduleWindow" /> class.
        /// </summary>
        public ScheduleWindow()
        {
            InitializeComponent();

            // Restores the size saved for this window.
            using( var settings = this.Settings() )
                settings.ReadWindowSize( this );

            FocusManager.SetFocusedElement( this, Tabs );
        }


        [ViewModelEventInitializer]
        static void InitializeViewModelListeners()
        {
            ScheduleViewModel.CommandHandlers.OnOpenForEdit.Published += OnOpenForEdit_Published;
        }

        private static void OnOpenForEdit_Published( ScheduleViewModel.OpenScheduleEventArgs args )
        {
            Prompt.ShowWaitPointer();

            var window = new ScheduleWindow();

            using( var settings = window.Settings() )
            {
                // in case the same schedule viewmodel is reused 
                //   just clone it so cancel will work

                var schedule = args.Schedule;

                // An existing schedule that is the registered instance for its Id is edited as a
                // clone. Edits then reach the shared view model only through AcceptChanges, and a
                // cancel drops the clone. New or unregistered schedules are edited in place. They
                // get the last stored stop-after values, or keep their own when none are stored.
                if( !schedule.IsNew && ScheduleViewModel.Get( schedule.Id ) == schedule )
                    schedule = schedule.Clone();
                else
                {
                    // carry over stop after settings

                    schedule.StopAfterFailCount = settings.ReadInt( "Last StopAfterFailCount", schedule.StopAfterFailCount );
                    schedule.StopAfterSuccess = settings.ReadBoolean( "Last StopAfterSuccess", schedule.StopAfterSuccess );
                }

                window.DataContext = schedule;

                if( args.SelectedTabType == ScheduleViewModel.ScheduleSelectedTabTypes.Triggers )
                {
                    // The tab and trigger are selected on Loaded, once the editor list exists.
                    // Index 0 is the triggers tab here.
                    window.Loaded += delegate( object sender, RoutedEventArgs eventArgs )
                    {
                        window.Tabs.SelectedIndex = 0;

                        if( args.Trigger != null && window._scheduleTriggersEditor.List != null )
                        {
                            var trigger = window.Schedule.ScheduleTriggers
                                .FirstOrDefault( item => item.Id == args.Trigger.Id );

                            // When no trigger matches the requested Id, the current selection is
                            // kept.
                            window._scheduleTriggersEditor.List.SelectedItem = trigger ?? window._scheduleTriggersEditor.List.SelectedItem;
                        }
                    };
                }

                // Only a confirmed dialog accepts changes and stores the stop-after values for the
                // next schedule opened.
                if( window.ShowDialog( App.ActiveWindow ) )
                {
                    schedule.AcceptChanges();

                    settings.WriteInt( "Last StopAfterFailCount", schedule.StopAfterFailCount );
                    settings.WriteBoolean( "Last StopAfterSuccess", schedule.StopAfterSuccess );
                }
            }
        }


        /// <summary>
        /// Gets the <see cref="Schedule" /> associated with this <see cref="ScheduleWindow" />.
        /// </summary>
        /// <value>The <see cref="Schedule" /> .</value>
        private ScheduleViewModel Schedule
        {
            // Null whenever the DataContext is not a ScheduleViewModel.
            get { return DataContext as ScheduleViewModel; }
        }


        /// <summary>
        /// Processes the Close command; closes this <see cref="Window" />.
        /// </summary>
        /// <param name="sender">The <see cref="object" /> that raised this event.</param>
        /// <param name="e">The <see cref="ExecutedRoutedEventArgs" /> for of this event.</param>
        private void CloseCommand_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            Close();
        }


        /// <summary>
        /// Raises the <see cref="CanExecuteRoutedEventArgs" /> used by the Save command.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">The <see cref="CanExecuteRoutedEventArgs" /> for this event.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Called by WPF." )]
        private void SaveCommand_CanExecute( object sender, [NotNull] CanExecuteRoutedEventArgs e )
        {
            // Save stays disabled until the window has loaded.
            e.CanExecute = false;

            if( !IsLoaded )
                return;

            try
            {
                e.CanExecute = IsLoaded && Schedule != null;
            }
            catch( Exception ex )
            {
                // this may be called during a close event when
                // Schedule has already been nulled out

                Log.Current.Debug( ex );
                e.CanExecute = false;
            }
        }


        /// <summary>
        /// Raises the <see cref="ExecutedRoutedEventArgs" /> used by the Save command.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">The <see cref="ExecutedRoutedEventArgs" /> for this event.</param>
        private void SaveCommand_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // Saving with no targets keeps the dialog open and switches to the second tab.
            if( Schedule.Targets.IsEmpty() )
            {
                "Please add some targets".Notify();
                Tabs.SelectedIndex = 1;
            }
            else
                this.Close( true );
        }


        /// <summary>
        /// Called before the window is closed.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">The event-specific <see cref="CancelEventArgs" />.</param>
        private void Window_Closing( object sender, CancelEventArgs e )
        {
            // The last tab is stored on every close. It is read back on load only for existing
            // schedules.
            using( var settings = this.Settings() )
                settings.WriteInt( "Last Tab", Tabs.SelectedIndex );
        }


        /// <summary>
        /// Invoked when the window is fully loaded.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">The event-specific <see cref="RoutedEventArgs" />.</param>
        private void Window_Loaded( object sender, RoutedEventArgs e )
        {
            TargetsBox.ComputerNameBox.Focus();

            if( Schedule != null && !Schedule.IsNew )
            {
                using( var settings = this.Settings() )
                {
                    // Clamped to the current tab count. For example, a stored 7 with 5 tabs
                    // selects 4.
                    Tabs.SelectedIndex = settings.ReadInt( "Last Tab", Tabs.SelectedIndex )
                        .MakeInRange( 0, Tabs.Items.Count - 1 );
                }
            }
        }


        /// <summary>
        /// Invoked when the user selects a different tab.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="TabControlSelectionChangedEventArgs"/> instance containing the event data.</param>
        private void Tabs_OnSelectionChanged( object sender, TabControlSelectionChangedEventArgs e )
        {
            var newTab = e.NewSelectedItem as DXTabItem;

            if( newTab != null )
            {
                // Tabs not listed below use the plain "Schedule" help topic.
                var tag = "Schedule";

                if( newTab == targetsTab )
                    tag += "#Part3Targets";
                else if( newTab == OptionsTab )
                    tag += "#Part4DeploySettings";
                else if( newTab == ComputerHistoryTab )
                    tag += "#Part5Complete";

                Documentation.SetHelpTopic( this, tag );
            }
        }
    }
}
