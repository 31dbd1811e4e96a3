using System;
using System.Windows.Forms;
using FirmwareUpdateUtilities;
using FirmwareUpdateUtilities.Extensions;

namespace FirmwareUpdate.Views
{
    /// <summary>
    /// Parent form for data context driven forms. Centers itself on its owner when loaded
    /// and disposes its data context when disposed.
    /// </summary>
    /// <typeparam name="T">Custom data context's view model class</typeparam>
    /// <remarks><seealso cref="Form"/></remarks>
    public class FormLocalizable<T> : System.Windows.Forms.Form where T : class, IDisposable
    {
     
        /// <summary>
        /// DataContext property, typically a MVVM-oriented view model
        /// </summary>
        public T DataContext
        {
            get;
            protected set;
        }

        /// <summary>
        /// Construct of a Form with a non-null dataContext.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="dataContext"></param>
        public FormLocalizable(System.Windows.Forms.Form owner, T dataContext)
        {
            // Keep data context strongly typed for building bindings.
            DataContext = dataContext;
            Owner = owner;
            Load += FormLocalizable_Load;
        }

        /// <summary>
        /// For Form Designer's benefit
        /// </summary>
        public FormLocalizable() : base()
        {

        }

        /// <summary>
        /// Center the dialog to the owner for pretty
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormLocalizable_Load(object sender, EventArgs e)
        {
            this.LimitedCenterToOwner(Owner);
        }

        /// <summary>
        /// For non-designer handles, (e.g. TableLayoutPanel), do the disposing.
        /// Implement when necessary.
        /// </summary>
        /// <param name="disposing">true if non-designer allocated resource destruction can be done</param>
        protected virtual void NonDesignerDispose (bool disposing)
        {

        }

        private bool isDisposed = false;

        /// <summary>
        /// Disposes the non-designer resources and the data context, then the form itself.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            UtilityMethods.DisposeImplementation(disposing, ref isDisposed,
                () => 
                    {
                        NonDesignerDispose(disposing);
                        DataContext?.Dispose();
                    },
                () => base.Dispose(disposing));
        }
    }
}
