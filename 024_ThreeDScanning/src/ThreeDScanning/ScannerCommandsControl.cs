/*
 * Builds the drop-down that a property grid shows for a scanner's Name and turns its button clicks
 * into application-wide events. The editor creates a fresh control per edit, fills in the names
 * and waits in DropDownControl until the drop-down closes. Button enabling is fixed once, in the
 * constructor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ThreeDScanning
{
    public partial class ScannerCommandsControl : UserControl
    {
        /// <summary>
        /// These events are static, so one subscription receives clicks from every drop-down
        /// instance. The target is identified only by the name in the arguments.
        /// </summary>
        public static event StartMonitoringWOLockHandler StartMonitoringWOLock;
        public static event JobCommandSendHandler JobCommandSend;

        public ScannerCommandsControl()
        {
            InitializeComponent();
            // A button is enabled only if job commands are switched on globally and the role
            // grants that command. A null role gives false through ?? and disables all three,
            // while the monitor button is never disabled here.
            buttonStart.Enabled = ScanControllers.EnableJobCommands && (ScanControllers.SecurityAtCurrentRole?.IsStartSavedJobsEnabled ?? false);
            buttonStop.Enabled = ScanControllers.EnableJobCommands && (ScanControllers.SecurityAtCurrentRole?.IsStopRemoveSavedJobsEnabled ?? false);
            buttonPause.Enabled = ScanControllers.EnableJobCommands && (ScanControllers.SecurityAtCurrentRole?.IsPauseSavedJobsEnabled ?? false);
        }

        public string ScannerNameSelected { get; set; }

        public string HostNameSelected { get; set; }

        /// <summary>
        /// The host name wins when set. With HostNameSelected "scan01" and ScannerNameSelected "Bay
        /// 2", commands target "scan01"; with an empty host name they target "Bay 2".
        /// </summary>
        private string NameSelected => string.IsNullOrEmpty(HostNameSelected) ? ScannerNameSelected : HostNameSelected;
        
        private void buttonStart_Click(object sender, EventArgs e)
        {
            JobCommandSend?.Invoke(this, new EvrariaScannerJobCommandEventArgs(NameSelected, "START"));
        }

        private void buttonPause_Click(object sender, EventArgs e)
        {
            JobCommandSend?.Invoke(this, new EvrariaScannerJobCommandEventArgs(NameSelected, "PAUSE"));
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            JobCommandSend?.Invoke(this, new EvrariaScannerJobCommandEventArgs(NameSelected, "STOP"));
        }

        private void buttonStartMonitor_Click(object sender, EventArgs e)
        {
            StartMonitoringWOLock?.Invoke(this, new EvrariaScannerMonitorWOLockEventArgs(NameSelected));
        }
    }

    public class ScannerCommandsEditor : System.Drawing.Design.UITypeEditor
    {
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (value == null)
            {
                // strange case, first time we can't get the value beause the value is null...

                object[] instanceArray = context.Instance as object[]; // if there are many objects selected, need to take the last one that is the first one selected...then come after...

                if (instanceArray != null)
                {
                    // With several objects selected, Instance is an array. The property is read by
                    // reflection from the last element, and value falls back to an empty string
                    // when that read gives null.
                    value = instanceArray[instanceArray.Length - 1].GetType().GetProperty(context.PropertyDescriptor.Name).GetValue(instanceArray[instanceArray.Length - 1], null);

                    value = value ?? string.Empty;
                }
            }

            System.Windows.Forms.Design.IWindowsFormsEditorService service = provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService)) as System.Windows.Forms.Design.IWindowsFormsEditorService;

            if (service != null)
            {
                using (ScannerCommandsControl control = new ScannerCommandsControl())
                {
                    control.ScannerNameSelected = value?.ToString();

                    // HostName is filled in only when a single ScanControllerInfo is being edited;
                    // otherwise it is empty, and the scanner name is used.
                    control.HostNameSelected = context.Instance is ScanControllerInfo instance ? instance.HostName : string.Empty;

                    service.DropDownControl(control);

                    // No button changes ScannerNameSelected, so the property's text comes back as it
                    // went in.
                    return control.ScannerNameSelected;
                }
            }

            return value;
        }
    }
}
