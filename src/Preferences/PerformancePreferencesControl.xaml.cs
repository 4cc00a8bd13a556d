using System;
using System.Windows;

using QuabeNix.Controls;
using QuabeNix.Preferences;


namespace QuabeNix.QuaneVik.Preferences
{
    /// <summary>
    /// Performance tuning to ensure high responsibility and throughput of deployments.
    /// </summary>
    [PreferencesPanel( typeof( PerformanceSettingsViewModel ) )]
    internal sealed partial class PerformancePreferencesControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PerformancePreferencesControl" /> class.
        /// </summary>
        public PerformancePreferencesControl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Switches the preferences window to the repository panel, showing the wait pointer first;
        /// any failure is reported as a warning instead of leaving the click handler.
        /// </summary>
        private void RepositoryLink_Click( object sender, RoutedEventArgs e )
        {
            try
            {
                Prompt.ShowWaitPointer();
                PreferencesWindow.ShowPanel( typeof( RepositorySettingsViewModel ) );
            }
            catch( Exception ex )
            {
                ex.Warning();
            }
        }
    }
}
