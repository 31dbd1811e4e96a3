/*
 * Connects the main window to the view model that App created at startup and gives the view
 * model's two output areas the documents of the two rich text boxes. It computes a default
 * position that centres an 800 by 450 window on the primary screen, and routes closing to the view
 * model's shutdown.
 */
using ScanControllerEmulator.Properties;
using Utilities.OutputArea;
using ScanControllerEmulator.ViewModels;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Threading;

namespace ScanControllerEmulator
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public ViewModelMain ViewModelMain { get; private set; }

        public MainWindow()
        {
            InitializeComponent();
            // Relies on App.ViewModelMain having been set in the Startup handler, which runs
            // before the StartupUri window is constructed.
            DataContext = ViewModelMain = (Application.Current as App).ViewModelMain;
            Loaded += MainWindow_Loaded;

            ViewModelMain.OutputAreaMain.ScrollToEndRequest += OutputAreaMain_ScrollToEndRequest;
        }

        private void OutputAreaMain_ScrollToEndRequest(object sender, EventArgs e)
        {
            MainDisplay.ScrollToEnd();
        }

        [SuppressMessage("Made improvement without testing", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // screen size / 2  - window size / 2 = location for the window to start

            double screenHeightPrimary = SystemParameters.FullPrimaryScreenHeight / 2;
            double screenWidthPrimary = SystemParameters.FullPrimaryScreenWidth / 2;

            ViewModelMain.OutputAreaMain.Document = MainDisplay.Document;
            ViewModelMain.OutputAreaError.Document = ErrorDisplay.Document;

            ViewModelMain.UnsetWindowHeight = 450;
            ViewModelMain.UnsetWindowWidth = 800;

            // For example, a 1920 by 1080 primary screen gives a left of 960 - 400 = 560 and a top
            // of 540 - 225 = 315.
            ViewModelMain.UnsetWindowLeft = screenWidthPrimary - (ViewModelMain.UnsetWindowWidth / 2);
            ViewModelMain.UnsetWindowTop = screenHeightPrimary - (ViewModelMain.UnsetWindowHeight / 2);

            ViewModelMain.InitializeWindow();
        }

        [SuppressMessage("Reviewed. Suppression is OK here.", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is never cancelled here, so both calls run every time the window closes,
            // whether from the title bar or the Close button.
            ViewModelMain.WriteWindowClosing();
            ViewModelMain.Shutdown();
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            // Calls the parameterless Window.Close, which raises Closing and so reaches
            // Window_Closing.
            Close();
        }
    }
}
