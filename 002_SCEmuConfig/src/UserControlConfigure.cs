/*
 * Connects a view model of process heads, lenses and lasers to three list boxes, read-only text
 * boxes and two buttons. The constructor creates the view model, hands its lists to binding
 * sources, and subscribes to list-box selection changes and to view-model events. Each selection
 * is pushed into the view model, and its SelectedProcessHeadChanged event can push replacement
 * selections back. Configure runs ConfigureEmulator on a pool thread while ConfigurationInProgress
 * is held true, and configuration errors come back as a message box posted to the UI thread. Exit
 * only raises UserExitRequest for the host to handle.
 */
using SCEmuConfig.Interfaces;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities;

namespace SCEmuConfig
{
    using SCEmuConfig.ViewModels;
    using UIControls.Resources;

    public partial class UserControlConfigure : UserControl
    {
        /// <summary>
        /// Backing field for ScanControllers, null until a host assigns one.
        /// </summary>
        private IScanControllersUserControl scanControllers = null;

        public SCEmuConfig.ViewModels.ViewModelConfigure DataContext { get; private set; }

        public event EventHandler<EventArgs> UserExitRequest = null;

        public IWin32Window ParentWindow { get; set; }

        public IScanControllersUserControl ScanControllers
        {
            get
            {
                return scanControllers;
            }

            set
            {
                // Only a changed reference is stored and forwarded, so assigning the same instance
                // again leaves the view model untouched.
                if (value != scanControllers) 
                {
                    scanControllers = value;
                    DataContext.ScanControllers = value;
                }
            }
        }

        /// <summary>
        /// Passes through to the view model, whose property of the same name the designer binds to
        /// the configure group box's Enabled, so setting it enables or disables that whole group.
        /// </summary>
        public bool IsFunctionAuthorizedConfigureEmulator
        {
            get
            {
                return DataContext.IsFunctionAuthorizedConfigureEmulator;
            }
            set
            {
                DataContext.IsFunctionAuthorizedConfigureEmulator = value;
            }
        }

        public UserControlConfigure()
        {
            // Must run before InitializeComponent, because the designer code reads
            // DataContext.Lasers, ProcessHeads and Lenses as list-box data sources and would
            // otherwise dereference a null DataContext.
            DataContext = new ViewModelConfigure(this);

            InitializeComponent();

            // Mono takes no table styles from the resources and sizes a column or row only by the
            // controls that do not span it: the two tables with spanning cells get even shares.
            foreach (var table in new[] { tableLayoutPanelMain, tableLayoutPanelSelectConfiguration })
            {
                for (var i = 0; i < table.ColumnCount; i++)
                {
                    table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / table.ColumnCount));
                }
                for (var i = 0; i < table.RowCount; i++)
                {
                    table.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / table.RowCount));
                }
            }

            // With even rows the current configuration takes the empty row below it too, so its
            // three boxes fit.
            tableLayoutPanelMain.SetRowSpan(groupBoxCurrentConfiguration, 2);

            // Replaces the type-only data source set by the designer with the live view model, so
            // the bound text boxes and button states start tracking it.
            bindingSourceDataContext.DataSource = DataContext;

            bindingSourceProcessHeads.DataSource = DataContext.ProcessHeads;
            bindingSourceLenses.DataSource = DataContext.Lenses;
            bindingSourceLasers.DataSource = DataContext.Lasers;

            // These handlers are attached after InitializeComponent, so selection changes caused
            // by the designer assigning the list-box data sources are not forwarded.
            listBoxProcessHead.SelectedValueChanged += ListBoxProcessHead_SelectedValueChanged;
            listBoxLenses.SelectedValueChanged += ListBoxLenses_SelectedValueChanged;
            listBoxLasers.SelectedValueChanged += ListBoxLasers_SelectedValueChanged;
            
            this.Load += UserControlConfigure_Load;

            evrariaScanButtonExit.Click += EvrariaScanButtonExit_Click;
            evrariaScanButtonConfigure.Click += EvrariaScanButtonConfigure_Click;

            DataContext.UseWaitCursor += DataContext_UseWaitCursor;
            DataContext.ConfigurationErrorOccurred += DataContext_ConfigurationErrorOccurred;
            DataContext.SelectedProcessHeadChanged += DataContext_SelectedProcessHeadChanged;
            DataContext.PropertyChanged += DataContext_PropertyChanged;

            // Display formats and the not-found text come from resources and are given to the view
            // model once, here in the constructor.
            DataContext.ProcessHeadFormat = ResourcesNonForms.FormatProcessHead;
            DataContext.LensFormat = ResourcesNonForms.FormatLens;
            DataContext.LaserFormat = ResourcesNonForms.FormatLaser;
            DataContext.ConfigurationNotFound = ResourcesNonForms.ConfigurationNotFound;
        }

        /// <summary>
        /// The as cast yields null when nothing is selected, which clears the view model's selected
        /// laser; the lens and process-head handlers below behave the same way.
        /// </summary>
        private void ListBoxLasers_SelectedValueChanged(object sender, EventArgs e)
        {
            if (DataContext != null)
            {
                DataContext.SelectedLaser = listBoxLasers.SelectedItem as ViewModelLaser;
            }
        }

        private void ListBoxLenses_SelectedValueChanged(object sender, EventArgs e)
        {
            if (DataContext != null)
            {
                DataContext.SelectedLens = listBoxLenses.SelectedItem as ViewModelLens;
            }
        }

        private void ListBoxProcessHead_SelectedValueChanged(object sender, EventArgs e)
        {
            if (DataContext != null)
            {
                DataContext.SelectedProcessHead = listBoxProcessHead.SelectedItem as ViewModelProcessHead;
            }
        }

        /// <summary>
        /// Copies the view model's request onto this control's UseWaitCursor, which Windows Forms
        /// applies to the control and its children.
        /// </summary>
        private void DataContext_UseWaitCursor(object sender, Events.EventArgsUseWaitCursor e)
        {
            this.UseWaitCursor = e.UseWaitCursor;
        }

        /// <summary>
        /// Hands the logger to the view model's Initialize; the control keeps no reference of its
        /// own.
        /// </summary>
        public void SetLogger(Interfaces.IEmulatorConfigurationLogger logger)
        {
            DataContext.Initialize(logger);
        }

        private void RichTextBoxApplicationNote_Paint(object sender, PaintEventArgs e)
        {
            Control sendingControl = sender as Control;
            DrawGroupBox(sendingControl, e.Graphics, sendingControl.ForeColor, Color.Black);
        }

        private void GroupBoxApplicationNote_Paint(object sender, PaintEventArgs e)
        {
            GroupBox sendingControl = sender as GroupBox;
            DrawGroupBox(sendingControl, e.Graphics, sendingControl.ForeColor, Color.Black);
        }

        /// <summary>
        /// Paints a group-box style frame by clearing the surface with this control's BackColor and
        /// then drawing four edges, with the top edge split to leave a gap for the caption.
        /// </summary>
        private void DrawGroupBox(Control box, Graphics g, Color textColor, Color borderColor)
        {
            if (box != null)
            {
                SolidBrush brush = new SolidBrush(textColor);
                Pen pen = new Pen(borderColor);
                SizeF totalSize = g.MeasureString(box.Text, box.Font);
                // The frame starts half a caption height down and shrinks by one pixel so the
                // right and bottom edges land inside the client area; a 14-pixel caption on a 200
                // by 100 area gives (0, 7, 199, 92).
                Rectangle borderRect = new Rectangle(box.ClientRectangle.X, box.ClientRectangle.Y + (int)(totalSize.Height / 2), box.ClientRectangle.Width - 1, box.ClientRectangle.Height - (int)(totalSize.Height / 2) - 1);

                g.Clear(this.BackColor);

                g.DrawLine(pen, borderRect.Location, new Point(borderRect.X, borderRect.Y + borderRect.Height));                                  // Left.
                g.DrawLine(pen, new Point(borderRect.X + borderRect.Width, borderRect.Y), new Point(borderRect.X + borderRect.Width, borderRect.Y + borderRect.Height)); // Right.
                g.DrawLine(pen, new Point(borderRect.X, borderRect.Y + borderRect.Height), new Point(borderRect.X + borderRect.Width, borderRect.Y + borderRect.Height)); // Bottom.
                // The top edge stops at Padding.Left and resumes after the measured caption width;
                // with Padding.Left 8 and a 60-pixel caption the gap spans x = 8 to 68.
                g.DrawLine(pen, new Point(borderRect.X, borderRect.Y), new Point(borderRect.X + box.Padding.Left, borderRect.Y));                      // Top-Left.
                g.DrawLine(pen, new Point(borderRect.X + box.Padding.Left + (int)totalSize.Width, borderRect.Y), new Point(borderRect.X + borderRect.Width, borderRect.Y)); // Top-Right.
                pen.Dispose();
                brush.Dispose();
            }
        }

        /// <summary>
        /// Applies only the parts the event supplies; a null process head, lens or laser leaves
        /// that selection as it is.
        /// </summary>
        private void DataContext_SelectedProcessHeadChanged(object sender, Events.EventArgsSelectedProcessHeadChanged e)
        {
            if (e.SelectedProcessHead != null)
            {
                DataContext.SelectedProcessHead = e.SelectedProcessHead;
            }

            if (e.SelectedLens != null)
            {
                DataContext.SelectedLens = e.SelectedLens;
            }

            if (e.SelectedLaser != null)
            {
                DataContext.SelectedLaser = e.SelectedLaser;
            }
        }

        private async void EvrariaScanButtonConfigure_Click(object sender, EventArgs e)
        {            
            // The two lambdas set ConfigurationInProgress true and false, and because the using
            // block encloses the await, its disposal happens only after ConfigureEmulator has
            // completed or thrown.
            using (new DisposeAndInitActionCaller(() => { DataContext.ConfigurationInProgress = true; }, () => { DataContext.ConfigurationInProgress = false; }))
            {
                await Task.Run(() =>
                {
                    DataContext.ConfigureEmulator();
                });
            }
        }

        private void DataContext_ConfigurationErrorOccurred(object sender, Events.EventArgsConfigurationErrorOccurred e)
        {
            // BeginInvoke queues the message box onto this control's UI thread, so the handler
            // also works when raised from a non-UI thread, and it returns without waiting for the
            // user.
            this.BeginInvoke(new Action(() =>
            {
                MessageBox.Show(ParentWindow, 
                                e.UserFriendlyMessageBoxContents,                               
                                ResourcesNonForms.ConfigureEmulatorMessageBoxCaptionText, 
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Error, 
                                MessageBoxDefaultButton.Button1);
            }));
        }

        /// <summary>
        /// Under Mono a binding does not follow a changed property of its data source's item: as on
        /// Windows, a change of any property makes every binding of the item read it again (the view
        /// model raises it on this thread).
        /// </summary>
        private void DataContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            foreach (Binding binding in bindingSourceDataContext.CurrencyManager.Bindings)
            {
                binding.ReadValue();
            }
        }

        private void EvrariaScanButtonExit_Click(object sender, EventArgs e)
        {
            // With no subscriber the null-conditional call does nothing; closing the panel is left
            // to whoever handles the event.
            UserExitRequest?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Returns null both when index is past the end and when the item is not a T; for an empty
        /// list and index 0, Count 0 &lt;= 0 gives null.
        /// </summary>
        private T FetchListBoxItem<T>(ListBox listBox, int index) where T : class
        {
            if (listBox.Items.Count <= index)
            {
                return null;
            }

            return listBox.Items[index] as T;
        }

        private void UserControlConfigure_Load(object sender, EventArgs e)
        {
            // When the view model was not set from the current configuration, the first entry of
            // each list becomes the selection, or null for an empty list, and only then is the
            // status recomputed.
            if (!DataContext.IsConfiguredFromCurrentConfiguration)
            {               
                DataContext.SelectedProcessHead = this.FetchListBoxItem<SCEmuConfig.ViewModels.ViewModelProcessHead>(listBoxProcessHead, 0);
                DataContext.SelectedLens = this.FetchListBoxItem<SCEmuConfig.ViewModels.ViewModelLens>(listBoxLenses, 0);
                DataContext.SelectedLaser = this.FetchListBoxItem<SCEmuConfig.ViewModels.ViewModelLaser>(listBoxLasers, 0);
                DataContext.SetConfigurationStatus();
            }
        }
    }
}
