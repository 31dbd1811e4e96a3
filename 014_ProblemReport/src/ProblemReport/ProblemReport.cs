/*
 * Opens problem-report and crash-report windows and allows only one such window at a time across
 * processes, using a named semaphore. Each Create method acquires the semaphore, configures
 * logging, builds a Report from the values set through the write-only properties, and hands the
 * window, report and semaphore to DisplayReportWindow. That method starts file gathering and wires
 * the view model to the report. Crash reports in the host process run their modal window on a
 * dedicated STA thread, while the other paths show a modeless window on the caller's thread. Set
 * the properties before a Create call, because Initialize reads them only at that point.
 */
using BugReportingUtilityModules.Model;
using BugReportingUtilityModules.ViewModel;
using BugReportingUtilityModules.Views;
using NLog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;

namespace ProblemReport
{
    public class ProblemReport : IApplicationInterface
    {
        /// <summary>
        /// Handle value passed to file gathering when callers give none; CreateDefectReport and
        /// CreateUnhandledExceptionReport always use it.
        /// </summary>
        private const int DEFAULT_SDH = 0;

        private string component = string.Empty;

        private string product = string.Empty;

        private ReportViewModel reportViewModel;

        private FileOperations fileOperations;

        private List<string> attachments;

        private ProvidedException clientException;

        private Window reportWindow;

        /// <summary>
        /// The held semaphore that guards the single report window; it is null when none is held or
        /// after the view model signals it has closed.
        /// </summary>
        public Semaphore BruSemaphore { get; private set; }

        /// <summary>
        /// Selects the crash-report path: false runs the window modally on a new STA thread, and
        /// true shows it modelessly on the calling thread.
        /// </summary>
        public bool IsCreatedInSeparateProcess { get; set; }

        private static Logger logger = LogManager.GetCurrentClassLogger();

        public ProblemReport()
        {
            fileOperations = new FileOperations();
        }

        /// <summary>
        /// Write-only; Initialize turns these paths into report attachments, so setting the list
        /// after a Create call does not change that report.
        /// </summary>
        public List<string> Attachments
        {
            set
            {
                attachments = value;
            }
        }

        public ProvidedException ClientException
        {
            set
            {
                clientException = value;
            }
        }

        public string Component
        {
            set
            {
                this.component = value;
            }
        }

        public string Product
        {
            set
            {
                this.product = value;
            }
        }

        public Window ReportWindow
        {
            get
            {
                return this.reportWindow;
            }
            private set
            {
                this.reportWindow = value;
            }
        }

        /// <summary>
        ///     Ensure multiple windows are not opened.
        /// </summary>
        public void AcquireSingleInstanceSemaphore()
        {
            bool acquired = false;
            try
            {
                // The Global\ prefix puts the name in the machine-wide namespace, so the window is
                // exclusive across sessions; if the semaphore already exists, this opens it with
                // its current count rather than creating a fresh one with count 1.
                BruSemaphore = new Semaphore(initialCount: 1, maximumCount: 1, "Global\\BruSemaphore");
                // A 1 ms wait makes a held semaphore fail almost at once instead of blocking; for
                // example, a second process finds the count at 0, gets false and reaches the throw
                // below.
                acquired = BruSemaphore.WaitOne(millisecondsTimeout: 1);
            }
            catch (Exception)
            {
                // Any failure to create or wait, such as denied access, is treated as the form
                // already being in use.
                acquired = false;
            }
            if (!acquired)
            {
                // The unacquired handle is disposed and cleared, so BruSemaphore never refers to a
                // semaphore this instance does not hold.
                BruSemaphore?.Dispose();
                BruSemaphore = null;
                throw new Exception("The reporting form could not be displayed.  Another program is already using this form.");
            }
        }

        /// <summary>
        /// Raised by the view model once it is done with the semaphore; this drops both references
        /// and unsubscribes, so a later Create call starts without stale state.
        /// </summary>
        void Vm_BruSemaphoreClosed(object sender, EventArgs e)
        {
            BruSemaphore = null;
            if (null != this.reportViewModel)
            {
                this.reportViewModel.BruSemaphoreClosed -= Vm_BruSemaphoreClosed;
                this.reportViewModel = null;
            }
        }

        /// <summary>
        /// Does nothing when the window is null, as after a failed construction on the STA thread.
        /// File gathering starts before the view model is looked up, so it runs even when
        /// DataContext is not a ReportViewModel; in that case the window is stored but never shown.
        /// </summary>
        private void DisplayReportWindow(uint existingSyncDomainHandle, Window reportWindow, Report report, Semaphore BruSemaphore, EventHandler handler, bool waitForCompletion = false)
        {
            if (null != reportWindow)
            {
                fileOperations.StartGatheringFiles(existingSyncDomainHandle);
                this.ReportWindow = reportWindow;
                this.reportViewModel = reportWindow.DataContext as ReportViewModel;
                if (null != reportViewModel)
                {
                    this.fileOperations.SetReportViewModel(this.reportViewModel);
                    this.reportViewModel.TheReport = report;
                    this.reportViewModel.BruSemaphore = BruSemaphore;
                    this.reportViewModel.BruSemaphoreClosed += Vm_BruSemaphoreClosed;
                    try
                    {
                        if (waitForCompletion)
                        {
                            // ShowDialog blocks until the window closes, which keeps the dedicated
                            // STA thread alive for the window's whole lifetime.
                            reportWindow.ShowDialog();
                        }
                        else
                        {
                            reportWindow.Show();
                        }
                    }
                    catch (Exception e)
                    {
                        // Errors from showing the window are logged and swallowed, so the Create
                        // methods still return the view model.
                        logger.Error(e);
                    }
                }
            }
        }

        public void CreateDefectReport()
        {
            this.CreateProblemReport(DEFAULT_SDH);
        }

        public void CreateExceptionReport(uint existingSyncDomainHandle = DEFAULT_SDH)
        {
            this.CreateExceptionReportReturnViewModel(existingSyncDomainHandle);
        }

        /// <summary>
        ///     Gets the ViewModel of the crash report window
        /// </summary>
        /// <param name="existingSyncDomainHandle">
        ///     The Synchronization Handle
        /// </param>
        /// <returns></returns>
        public ReportViewModel CreateExceptionReportReturnViewModel(uint existingSyncDomainHandle = DEFAULT_SDH)
        {
            UnhandledExceptionReport exceptionReport;
            Report report;
            try
            {
                AcquireSingleInstanceSemaphore();
                this.fileOperations.ConfigureNLog(true);
                report = Initialize();
                if (null != clientException)
                {
                    // Logged before any window is built, so the client exception is recorded even
                    // if display later fails.
                    logger.Error($"Crash Report Exception: {this.clientException}");
                }
                // Unhandled Exception specific report dialog.
                ReportViewModel vm = null;
                if (!IsCreatedInSeparateProcess)
                {
                    // The caller waits only until the window and its view model exist, not until
                    // the dialog closes. Set sits in finally, so a failed construction cannot
                    // leave the caller waiting forever; vm is then returned as null.
                    using (ManualResetEventSlim created = new ManualResetEventSlim(false))
                    {
                        Thread thread = new Thread(() =>
                        {
                            UnhandledExceptionReport window = null;
                            try
                            {
                                window = new UnhandledExceptionReport();
                                vm = window.DataContext as ReportViewModel;
                            }
                            catch (Exception ex)
                            {
                                logger.Error(ex);
                            }
                            finally
                            {
                                created.Set();
                            }
                            DisplayReportWindow(existingSyncDomainHandle, window, report, BruSemaphore, Vm_BruSemaphoreClosed, waitForCompletion: true);
                        });
                        // WPF windows need an STA thread, and a foreground thread keeps the
                        // process running until the dialog is closed.
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.IsBackground = false;
                        thread.Start();
                        created.Wait();
                    }
                }
                else
                {
                    exceptionReport = new UnhandledExceptionReport();
                    vm = exceptionReport.DataContext as ReportViewModel;
                    DisplayReportWindow(existingSyncDomainHandle, exceptionReport, report, BruSemaphore, Vm_BruSemaphoreClosed);
                }
                return vm;
            }
            catch (Exception e)
            {
                // Every failure, including the semaphore being in use, is logged here and then
                // rethrown to the caller.
                logger.Error(e);
                throw;
            }
        }

        public void CreateProblemReport(uint existingSyncDomainHandle = DEFAULT_SDH)
        {
            this.CreateProblemReportReturnViewModel(existingSyncDomainHandle);
        }

        /// <summary>
        ///     Gets the window's view model
        /// </summary>
        /// <param name="existingSyncDomainHandle">The Synchronization Handle</param>
        /// <returns>A reference to the problem report window (view)'s view model</returns>
        public ReportViewModel CreateProblemReportReturnViewModel(uint existingSyncDomainHandle = DEFAULT_SDH)
        {
            try
            {
                this.AcquireSingleInstanceSemaphore();
                this.fileOperations.ConfigureNLog(true);
                Report report = this.Initialize();
                BugReportingUtilityModules.Views.ProblemReport reportWindow = new BugReportingUtilityModules.Views.ProblemReport();
                ReportViewModel viewModel = reportWindow.DataContext as ReportViewModel;                
                DisplayReportWindow(existingSyncDomainHandle, reportWindow, report, BruSemaphore, Vm_BruSemaphoreClosed);
                return viewModel;
            }
            catch (Exception e)
            {
                logger.Error(e);
                throw;
            }
        }

        public void CreateUnhandledExceptionReport()
        {
            this.CreateExceptionReportReturnViewModel(DEFAULT_SDH);
        }

        /// <summary>
        /// Builds the Report from the current settings and writes the defaults back into the
        /// fields, so later reports from this instance reuse them.
        /// </summary>
        private Report Initialize()
        {
            Report report = new Report(this.fileOperations);
            if (string.IsNullOrEmpty(this.product))
            {
                this.product = "EVRARIA Scanners";
            }
            report.Product = this.product;
            if (string.IsNullOrEmpty(this.component))
            {
                this.component = "EVRARIAScan";
            }
            report.Component = this.component;
            report.ProvidedException = this.clientException;
            // A null list makes Count null, which is not greater than 0, so both null and empty
            // lists skip attachments.
            if (this.attachments?.Count > 0)
            {
                // AddAttachment converts the raw paths into ArticulatedFilePath entries, and each
                // one is appended to the report.
                foreach (ArticulatedFilePath articulatedFilePath in this.fileOperations.AddAttachment(this.attachments.ToArray()))
                {
                    report.Attachments.Add(articulatedFilePath);
                }
            }
            return report;
        }
    }
}
