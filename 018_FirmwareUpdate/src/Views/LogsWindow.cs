using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FirmwareUpdate.EventArguments;
using FirmwareUpdate.ViewModels;
using FirmwareUpdate.ViewModels.LogEntries;
using FirmwareUpdateUtilities;
using FirmwareUpdateUtilities.Extensions;
using FirmwareUpdateUtilities.Interfaces;

namespace FirmwareUpdate.Views
{
    /// <summary>
    /// View class to manage logs
    /// </summary>
    public partial class LogControl : UserControl
    {
        /// <summary>
        /// LogWindow view model
        /// </summary>
        public ViewModelLogControl DataContext
        {
            get;
            set;
        }

        public ILoggingWindow LoggingWindow
        {
            get;
            set;
        }

        public LogControl()
        {


            InitializeComponent();

        }

        /// <summary>
        /// Handler for the clear log context menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            listViewLogs.Items.Clear();
            DataContext.ClearLogEntries();
        }

        /// <summary>
        /// Load event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LogsWindow_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Change event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LogsWindow_TextChanged(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Event handler for the Save context menu item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataContext.SaveToFile();
        }

        /// <summary>
        /// Event handler for the Copy context menu item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void copyToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataContext.CopyToClipboard();
        }

        /// <summary>
        /// Subscribe to the LogEntryAdded event if subscribe is true
        /// Unsubscribe from the event if subscribe is false
        /// </summary>
        /// <param name="dc">ViewModelLogControl being subscribed/unsubscribed</param>
        /// <param name="subscribe">subscribe if true unsubscribs if false</param>
        private void Subscribe(ViewModelLogControl dc, bool subscribe = true)
        {
            if (dc != null)
            {
                if (subscribe)
                {
                    dc.LogEntryAdded += Dc_LogEntryAdded;
                }
                else
                {
                    dc.LogEntryAdded -= Dc_LogEntryAdded;
                }
            }
        }

        /// <summary>
        /// Event handler for LogEntryAdded event.  Simply adds the new log entry as a listview item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">EventArgsLogEntryAdded</param>
        private void Dc_LogEntryAdded(object sender, EventArgsLogEntryAdded e)
        {
            AddListViewItem(e.LogEntry);
        }

        /// <summary>
        /// Set the view models new data context.  Used to change the
        /// view model in one view to another.
        /// </summary>
        /// <param name="dataContext">new ViewModel to use</param>
        public void SetDataContext(ViewModelLogControl dataContext)
        {
            // Unsubscribe from the LogEntryAdded
            Subscribe(DataContext, false);
            // Set the new data context
            DataContext = dataContext;
            // Subscribe to the new data context's event
            Subscribe(DataContext);

            if (DataContext != null)
            {
                this.InvokeAction(() =>
                {
                    // remove all items from the view
                    listViewLogs.Items.Clear();
                    // set up the items for the new view model
                    AddListViewItems(DataContext.LogEntries);
                });
            }

        }

        /// <summary>
        /// Add a collection of ViewModelLogEntrys to the log control
        /// </summary>
        /// <param name="enumerableQueue">enumerableQueue of ViewModelLogEntrys</param>
        private void AddListViewItems(Queue<ViewModelLogEntry> enumerableQueue)
        {
            ListViewItem lastItem = null;
            listViewLogs.BeginUpdate();
            foreach (ViewModelLogEntry logEntry in enumerableQueue)
            {

                lastItem = new LogControlListViewItem(logEntry, DataContext?.LoggingWindowsConfigurationSet?.ConfigurationFirmwareStatusWindow);

                listViewLogs.Items.Add(lastItem);
            }
            if (listViewLogs.Columns.Count > 0)
            {
                listViewLogs.Columns[0].Width = -1;
            }

            lastItem?.EnsureVisible();
            listViewLogs.EndUpdate();

        }

        /// <summary>
        /// Add a ViewModelLogEntry to the log control
        /// </summary>
        /// <param name="logEntry">ViewModelLogEntry to add to the control</param>
        private void AddListViewItem(ViewModelLogEntry logEntry)
        {

            this.InvokeAction(() =>
            {

                listViewLogs.BeginUpdate();

                ListViewItem lastItem = new LogControlListViewItem(logEntry, DataContext?.LoggingWindowsConfigurationSet?.ConfigurationFirmwareStatusWindow);

                listViewLogs.Items.Add(lastItem);

                if (listViewLogs.Columns.Count > 0)
                {
                    listViewLogs.Columns[0].Width = -1;
                }
                lastItem.EnsureVisible();

                while (listViewLogs.Items.Count > DataContext.MaximumDisplayableLogEntries)
                {
                    listViewLogs.Items[0].Remove();
                }

                listViewLogs.EndUpdate();


            });

        }
    }

    /// <summary>
    /// ListViewItem derivation specific to LogControl use.
    /// </summary>
    public class LogControlListViewItem : ListViewItem
    {
        public LogControlListViewItem(ViewModelLogEntry logEntry, LoggingWindowConfiguration loggingWindowConfiguration)
        {
            ForeColor = logEntry.MessageType.TranslateToColor();
            this.Text = logEntry.DisplayString(loggingWindowConfiguration);
        }
    }
}
