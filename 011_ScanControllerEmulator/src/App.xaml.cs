/*
 * On application startup, before the main window exists, builds the emulator service and the main
 * view model. It then tries to initialize the view model, lets the service refer to it, and, when
 * running as a service, hands control to the service runtime; on the desktop it starts the
 * service's work (the listening ports) itself.
 */
using ScanControllerEmulator.ServiceInfrastructure;
using ScanControllerEmulator.ViewModels;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace ScanControllerEmulator
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// With the value 1 the do-while runs Initialize exactly once: the counter goes from 0 to
        /// 1, and 1 &lt; 1 ends the loop whether or not IsStarted became true.
        /// </summary>
        private const int MAXIMUM_START_TRIES = 1;
        private const int RETRY_DELAY_SECONDS = 3;

        public ViewModelMain ViewModelMain { get; private set; }
        public EmulatorService EmulatorService { get; private set; }

        private void ApplicationStartup(object sender, StartupEventArgs e)
        {
            int numberOfTries = 0;

            EmulatorService = new EmulatorService();
            ViewModelMain = new ScanControllerEmulator.ViewModels.ViewModelMain(System.Windows.Application.Current.Dispatcher, EmulatorService);

            do
            {
                ViewModelMain.Initialize();
                if (ViewModelMain.IsStarted == true)
                {
                    break;
                }
            }
            while (++numberOfTries < MAXIMUM_START_TRIES);

            // initialization complete so let the EmulatorService refer to the ViewModelMain
            EmulatorService.Initialize(ViewModelMain);

            if (ViewModelMain.IsRunningAsAService == true)
            {
                System.ServiceProcess.ServiceBase.Run(EmulatorService);
            }
            else
            {
                // On the desktop nothing else starts the service: open the listening ports here.
                EmulatorService.CallOnStart();
            }
        }
    }
}
