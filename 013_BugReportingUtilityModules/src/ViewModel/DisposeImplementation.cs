/*
 * Applies the usual Dispose pattern by passing the isDisposed flag and an empty managed-cleanup
 * action to UtilityMethods.DisposeImplementation. No unmanaged or base-class action is given.
 */
using BugReportingUtilityModules.Model;
using System;
using System.Windows.Forms;

namespace BugReportingUtilityModules.ViewModel
{
    public class DisposeImplementation : IDisposable
    {
        public DisposeImplementation()
        {
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        protected virtual void Dispose(bool disposing)
        {
            UtilityMethods.DisposeImplementation(disposing, ref this.isDisposed, actUnmanaged: null, actManaged: () =>
            {
            }, actCallBase: null);                        
        }

        private bool isDisposed;
    }
}
