/*
 * Reads up to three command-line arguments (a report number, exception text and a message prefix)
 * and builds a problem report marked as created in a separate process. It then asks the report for
 * either an exception report or a plain problem report, and sets the returned view model's version
 * text from the executing assembly. Any exception is shown in a message box and the application
 * shuts down.
 */
using System;
using System.Reflection;
using System.Windows;

namespace BugReportingUtility
{
    public partial class App : Application
    {
        // Arguments: [report number] [exception text] [message prefix]
        // With no arguments a plain problem report is created.
        private void ApplicationStartup( object sender, StartupEventArgs e )
        {
            try
            {
                bool reportingUtilityHasException = false;
                uint reportingUtilityFileNameDateHashNumber = 0;
                string altReportingUtilityKey = string.Empty;
                string altMessageBoxPrePad = string.Empty;

                if( e.Args.Length != 0 )
                {
                    // If the first argument does not parse (for example "abc" or "-5"), TryParse
                    // sets the number to 0 and the report still opens.
                    _ = uint.TryParse( e.Args[ 0 ], out reportingUtilityFileNameDateHashNumber );

                    if( e.Args.Length > 1 )    // an alt message box exception string with key and a pre-pad is given
                    {
                        reportingUtilityHasException = true;
                        altReportingUtilityKey = BugReportingUtilityModules.Extensions.ExtensionMethods.TruncateToTwoFiftyFive( e.Args[ 1 ] );
                        // Two arguments are enough for exception mode, and the prefix then stays
                        // empty.
                        altMessageBoxPrePad = e.Args.Length > 2 ? e.Args[ 2 ] : string.Empty;
                    }
                }

                ZenroFen.Model.CurrentApplication.Instance.SetDispatcher( Dispatcher );

                ProblemReport.ProblemReport problemReport = new ProblemReport.ProblemReport
                {
                    IsCreatedInSeparateProcess = true
                };

                if( reportingUtilityHasException )
                {
                    problemReport.ClientException = new BugReportingUtilityModules.Model.ProvidedException( altReportingUtilityKey, altMessageBoxPrePad );
                    // The version label is read from the executing assembly's version at run time,
                    // not from the VersionInfo constant.
                    problemReport.CreateExceptionReportReturnViewModel( reportingUtilityFileNameDateHashNumber ).Version = $"Version {Assembly.GetExecutingAssembly().GetName().Version}";
                }
                else
                    problemReport.CreateProblemReportReturnViewModel( reportingUtilityFileNameDateHashNumber ).Version = $"Version {Assembly.GetExecutingAssembly().GetName().Version}";
            }
            catch( Exception ex )
            {
                MessageBox.Show( ex.Message, "Report a problem program error", MessageBoxButton.OK, MessageBoxImage.Hand );
                Current.Shutdown();
            }
        }
    }
}
