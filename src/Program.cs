using System;
using System.Linq;
using System.Security.Principal;
using System.Windows;

using QuabeNix.Application;
using QuabeNix.Diagnostics;
using QuabeNix.QuaneVik.Preferences;


namespace QuabeNix.QuaneVik
{
    /// <summary>
    /// Entry point for <see cref="App" />.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Gets a value indicating whether debug mode.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Code coverage" )]
        public static bool IsDebug
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
#if DEBUG
                return true || DebugBase.IsProfiling;
#else
                return false;
#endif
            }
        }


        /// <summary>
        /// Gets the splash screen.
        /// </summary>
        /// <value>The splash screen.</value>
        public static SplashScreen SplashScreen { get; private set; }


        /// <summary>
        /// Checks if we are running as an Administrator.
        /// </summary>
        /// <returns>True if we are, false if not.</returns>
        static bool CheckForAdminRole()
        {
            var identity = WindowsIdentity.GetCurrent();

            if( identity != null )
            {
                var principal = new WindowsPrincipal( identity );
                if( !principal.IsInRole( WindowsBuiltInRole.Administrator ) )
                {
                    MessageBox.Show( "{0} must be run as an Administrator, please try again".FormatWith( AppInfo.Executing.ProductName ),
                        AppInfo.Executing.ProductName, MessageBoxButton.OK, MessageBoxImage.Hand );
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Safely Closes the slpash screen.
        /// </summary>
        public static void CloseSplashScreen()
        {
            try
            {
                if( SplashScreen == null )
                    return;

                var activeWindow = App.Current.Windows.Cast<Window>().FirstOrDefault();
                if( activeWindow != null )
                    activeWindow.Focus();

                SplashScreen.Close( TimeSpan.FromSeconds( 1 ) );
                SplashScreen = null;
            }
            catch( Exception ex )
            {
                Log.Current.Debug( ex );
            }
        }


        /// <summary>
        /// ZALVOTO Deploy's executable entry-point method.
        /// </summary>
        /// <param name="args">The command-line parameters.</param>
        [STAThread]
        public static void Main( string[] args )
        {
            try
            {
                if( !CheckForAdminRole() )
                    return;

                try
                {
                    if( !FrameworkApplication.ActivateSingleInstance( args ) )
                    {
                        ShowSplashScreen();

                        new App().Run();
                    }
                }
                catch( SingleInstanceStartupException ex )
                {
                    ex.Message.Warning();
                }
            }
            catch( Exception ex )
            {
                Log.Current.Error( ex );
                ex.Warning();
            }
        }


        [System.Diagnostics.Conditional( "DEBUG" )]
        // ReSharper disable once UnusedParameter.Local
        static void PrepareTestCompleteUnitTests( string[] args )
        {
        }


        /// <summary>
        /// Showes the splash screen.
        /// </summary>
        public static void ShowSplashScreen()
        {
            if( !StartupSettingsViewModel.Current.DisableSplashScreen )
            {
                SplashScreen = new SplashScreen( "/Images/Splash3.png" );
                SplashScreen.Show( true );
            }
        }
    }
}
