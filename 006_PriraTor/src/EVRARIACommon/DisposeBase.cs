/*
 * Implements a reusable disposal pattern. The public Dispose runs the virtual Dispose(true),
 * suppresses finalization and marks the object disposed, while the finalizer runs Dispose(false).
 * Derived classes override Dispose(bool) and pass PerformDispose delegates for managed cleanup,
 * unmanaged cleanup and the call to base.Dispose(disposing). The IsDisposed flag makes any later
 * PerformDispose call do nothing. The remaining helpers dispose, clear and null fields by
 * reference, and guard members against use after disposal or null arguments.
 */
using System;
using System.Collections;
using PriraTor.AlignmentObjects.Exceptions;

namespace PriraTor.EVRARIACommon
{
    #region DisposeBase

    [Serializable]
    public class DisposeBase : IDisposable
    {
        #region protected properties

        /// <summary>
        /// Set by Dispose(bool) and by the public Dispose, and read by PerformDispose and
        /// ThrowIfDisposed. The private setter means derived classes can set it only through the
        /// dispose path.
        /// </summary>
        protected bool IsDisposed { get; private set; }

        #endregion

        #region Constructor

        public DisposeBase()
        {}

        #endregion

        #region public Methods

        public void Dispose()
        {
            Dispose( true );
            // Without this, the finalizer would later run Dispose(false) on an object that is
            // already cleaned up.
            GC.SuppressFinalize( this );

            IsDisposed = true;
        }

        #endregion

        #region virtual protected methods

        /// <summary>
        /// Overrides reach this through the actCallBase delegate of PerformDispose, so the flag is
        /// set only after the derived cleanup has run.
        /// </summary>
        protected virtual void Dispose( bool disposing )
        {
            IsDisposed = true;
        }

        /// <summary>
        /// Cleanup runs in a fixed order: managed cleanup only when disposing is true (not from the
        /// finalizer), then unmanaged cleanup in both cases, then the base call. Once IsDisposed is
        /// true, the whole method is skipped.
        /// </summary>
        protected void PerformDispose( bool disposing, Action actManaged,
            Action actCallBase, Action actUnmanaged = null )
        {
            if( IsDisposed == false )
            {
                if( disposing && null != actManaged )
                {
                    actManaged();
                }

                if( null != actUnmanaged )
                {
                    actUnmanaged();
                }

                // This check comes after both cleanup delegates have run, so a missing base
                // delegate still lets the cleanup happen before the exception is thrown.
                if( null == actCallBase )
                    throw new Exception( "Please do not omit the delegate " +
                        "that calls base.Dispose(disposing). It is necessary for " +
                        "proper functioning of this framework." );

                actCallBase();
            }
        }

        /// <summary>
        /// The ref parameter clears the caller's own field, so a second call finds null and does
        /// nothing.
        /// </summary>
        protected void DisposeAndNull<T>( ref T disposable ) where T : class, IDisposable
        {
            if( null != disposable )
            {
                disposable.Dispose();
                disposable = null;
            }
        }

        /// <summary>
        /// If nullIt is false, the list is emptied but the caller keeps the reference. A null
        /// argument is only set to null again.
        /// </summary>
        protected void ClearAndNull<T>( ref T arg, bool nullIt = true ) where T : class, IList
        {
            var list = ( IList ) arg;

            if( null != list ) list.Clear();

            if( true == nullIt )
                arg = default( T );
        }

        protected void ClearDisposeAndNull<T>( ref T disposable ) where T : class, IList, IDisposable
        {
            // The list is cleared without being nulled, so the reference still exists for
            // DisposeAndNull, which disposes it and then sets it to null.
            ClearAndNull( ref disposable, false );
            DisposeAndNull( ref disposable );
        }

        /// <summary>
        /// Null entries and items that do not implement IDisposable give null from the as cast and
        /// are skipped. The list itself is neither cleared nor nulled.
        /// </summary>
        protected void DisposeListItems( IList items )
        {
            if( null != items )
            {
                foreach( object o in items )
                {
                    var disp = o as IDisposable;

                    if( disp != null )
                    {
                        disp.Dispose();
                    }
                }
            }
        }

        protected void ThrowIfNull( object obj, string message )
        {
            if( obj == null )
            {
                throw new ObjectIsNullException( message );
            }
        }

        protected void ThrowIfDisposed()
        {
            if( IsDisposed == true )
            {
                throw new ObjectDisposedException( GetType().Name );
            }
        }

        #endregion

        #region destructor

        /// <summary>
        /// Runs only when Dispose() was never called, because Dispose() suppresses finalization.
        /// disposing is false here, so PerformDispose skips the managed delegate.
        /// </summary>
        ~DisposeBase()
        {
            Dispose( false );
        }

        #endregion
    }

    #endregion
}
