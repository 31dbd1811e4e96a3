using System;

namespace Utilities
{
    public class DisposeBase : IDisposable
    {
        /// <summary>
        /// Track whether Dispose has been called.
        /// </summary>
        private bool isDisposed;

        // Public implementation of Dispose pattern callable by consumers.
        public void Dispose()
        {
            this.Dispose(true);

            //For XFxCop reasons, but really it is irrelevant as we don't use finalizer.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The dispose.
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            UtilityMethods.DisposeImplementation(disposing, ref this.isDisposed, null, () => { }, null);
        }

        /// <summary>
        /// Utility method to call Dispose() and remove in a NullReference.
        /// This is to minimize booboos caused by having disparate objects hold a read
        /// reference to an object for whose life they shouldn't care.
        /// </summary>
        /// <typeparam name="T">
        /// Any given object (has to implement IDisposable)
        /// </typeparam>
        /// <param name="reference">
        /// The reference of a given object. This is a reference type and thus
        /// will actually null out the original reference.
        /// </param>
        /// <returns>
        /// True means the disposal succeeded.
        /// </returns>
        public static bool DisposeAndNull<T>(ref T reference)
            where T : class, IDisposable
        {
            bool done = true;
            if (reference != null)
            {
                try
                {
                    reference.Dispose();
                }
                catch (System.Exception)
                {
                    done = false;
                }

                reference = null;
            }

            return done;
        }
    }
}
