/*
 * Provides two ways to show a message box from any thread behind one interface: one queues onto a
 * WinForms control's UI thread and one onto a WPF dispatcher. It also has a disposable timer that
 * logs how long a using block took.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Timers;
using System.Collections.Concurrent;
using NLog.Targets.Wrappers;

using FirmwareUpdateUtilities.Interfaces;
using ZeroConfNetwork.Properties;
using ThreeDScanning;

namespace ZeroConfNetwork
{
    public interface INotifier
    {
        void DisplayMessageBox(string message, string caption);
    }

    public abstract class Notifier : INotifier
    {
        public abstract void DisplayMessageBox(string message, string caption);
    }

    public class NotifierWinForms : Notifier
    {
        Control control;
        public NotifierWinForms(Control control)
        {
            this.control = control;
        }

        public override void DisplayMessageBox(string message, string caption)
        {
            // BeginInvoke queues the call onto the control's UI thread and returns at once, so the
            // caller does not wait for the box to close.
            control.BeginInvoke(new Action(() => System.Windows.Forms.MessageBox.Show(message, caption)));
        }
    }

    public class NotifierWPF : Notifier
    {
        System.Windows.Threading.Dispatcher dispatcher;
        public NotifierWPF(System.Windows.Threading.Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        public override void DisplayMessageBox(string message, string caption)
        {
            // Queued on the dispatcher's thread; the caller returns without waiting for the box.
            dispatcher.BeginInvoke(new Action(() => System.Windows.Forms.MessageBox.Show(message, caption))); 
        }
    }

    public class Timekeeper : IDisposable
    {
        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        private Stopwatch stopwatch;
        private string callingMethod;
        private bool isEnabled;
        /// <summary>
        /// CallerMemberName fills in the caller's name, so the log line names the method that
        /// opened the using block; when disabled, no stopwatch is created.
        /// </summary>
        public Timekeeper(bool enabled, [CallerMemberName] string callingMethod = null)
        {
            isEnabled = enabled;
            this.callingMethod = callingMethod;
            if (callingMethod == null)
                callingMethod = "(null)";
            if (enabled)
            {
                stopwatch = new Stopwatch();
                stopwatch.Start();
            }
        }

        public void Dispose()
        {
            // Only enabled instances have a stopwatch, so this guard keeps Dispose from touching a
            // null one; the elapsed milliseconds are logged at Info level.
            if (isEnabled)
            {
                stopwatch.Stop();
                var msg = $"Timekeeper: {callingMethod}: took: {stopwatch.ElapsedMilliseconds} : ms.";
                logger.Info(msg);
            }
        }
    }
}
