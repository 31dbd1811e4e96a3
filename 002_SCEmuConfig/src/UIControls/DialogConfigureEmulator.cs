/*
 * A dialog that hosts the configure user control and centres itself over the main form when it
 * loads. The main form must implement IEmulatorConfigurationLogger. If it does not, the as cast
 * yields null and reading CurrentUICulture throws NullReferenceException. The constructor must
 * call InitializeComponent first, because that creates userControlConfigure before its properties
 * are set. When the control raises UserExitRequest, the dialog closes.
 */
using SCEmuConfig.Interfaces;
using System;
using System.Drawing;
using System.Windows.Forms;
using Utilities;

namespace SCEmuConfig.UIControls
{
    public partial class DialogConfigureEmulator : Form
    {
        Form mainForm;

        public DialogConfigureEmulator(Form mainForm, IScanControllersUserControl scanControllers, bool isFunctionAuthorizedConfigureEmulator)
        {
            this.mainForm = mainForm;

            IEmulatorConfigurationLogger logger = this.mainForm as IEmulatorConfigurationLogger;

            InitializeComponent();

            userControlConfigure.IsFunctionAuthorizedConfigureEmulator = isFunctionAuthorizedConfigureEmulator;

            // Setup the culture before the title is looked up and before calling this.userControlConfigure.SetLogger, which may cause UI display in languages
            Resources.ResourcesNonForms.Culture = logger.CurrentUICulture;
            
            // The title comes from a localized format string, with the base title and the
            // logged-in user ({1}) as its arguments.
            Text = string.Format
            (
                isFunctionAuthorizedConfigureEmulator ? Resources.ResourcesNonForms.FormatConfigureEmulatorDialogTitleAuthorized : Resources.ResourcesNonForms.FormatConfigureEmulatorDialogTitleNotAuthorized,
                Resources.ResourcesNonForms.ConfigureEmulatorDialogTitleBase,
                Environment.UserName
            );

            Load += new EventHandler(DialogConfigureEmulator_Load);

            userControlConfigure.SetLogger(logger);

            userControlConfigure.UserExitRequest += new EventHandler<System.EventArgs>(UserControlConfigure_UserExitRequest);
            userControlConfigure.ScanControllers = scanControllers;
            userControlConfigure.ParentWindow = this;
        }

        /// <summary>
        /// Runs at load, after the size is final. It centres the dialog on mainForm with integer
        /// division. For example, a main form from Left 100 to Right 900 has a middle of 500, and a
        /// dialog 400 wide gets Left 300.
        /// </summary>
        void DialogConfigureEmulator_Load(object sender, EventArgs e)
        {
            Point resizer = new Point(Right - Left, Bottom - Top);
            Point parentMiddle = new Point((mainForm.Right + mainForm.Left) / 2, (mainForm.Bottom + mainForm.Top) / 2);
            Point upperLeft = new Point(parentMiddle.X - resizer.X / 2, parentMiddle.Y - resizer.Y / 2);

            Top = upperLeft.Y;
            Left = upperLeft.X;
        }


        void UserControlConfigure_UserExitRequest(object sender, System.EventArgs e)
        {
            Close();
        }
    }
}
